/*
 * Drives one star-mark copy. Awake hides its two effects, and AnimStart plays the star clip. The
 * effect methods show the star effect, play the grade sound and raise "star_end" to the owner,
 * which forwards it. AnimShining turns on the shine effect when all stars are done.
 */
using UnityEngine;

public class GachaItemCardClassMarkStar : MonoBehaviour
{
	private Animation aniCard = null;

	private GameObject fxStarEnd = null;
	private GameObject fxStarShining = null;

	// ACTION HANDLING METHOD.
	public delegate void ActionFinished(GameObject sender, string actKey );
	public event ActionFinished eventFinish;

	// Use this for initialization
	void Awake()
	{
		aniCard = gameObject.GetComponent<Animation>();
		fxStarEnd = transform.FindChild("fx_gacha_star").gameObject;
		fxStarShining = transform.FindChild("fx_gacha_sunshine").gameObject;

		if (fxStarEnd != null)
			fxStarEnd.SetActive(false);
		if (fxStarShining != null)
			fxStarShining.SetActive(false);
	}

	void Start()
	{
    }
	
	// Update is called once per frame
	void Update()
	{

	}

	void OnEffectStarEnd()
	{
		// Star end.
		if (fxStarEnd != null)
			fxStarEnd.SetActive(true);
	}

	void OnEffectCardShaking()
	{
		// Card shaking.
		MonoSingleton<JukeBox>.Instant.Play("GA_CARD_ITEMGRADE");

		// Shaking finish.
		if (eventFinish != null)
		{
			eventFinish(gameObject, "star_end");
		}
	}

	public void AnimStart()
	{
		if (aniCard != null)
			aniCard.Play("GachaCardScene_ClassStar01");
	}

	public void AnimShining()
	{
		if (fxStarShining != null)
			fxStarShining.SetActive(true);
	}
}
