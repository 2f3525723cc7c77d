/*
 * Drives one level-mark copy. Awake hides its two effects, and AnimStart plays the level clip and
 * sets the number sprite. The effect methods then show the star effect, play a sound and raise
 * "level_end". The owner calls AnimShining on the newest copy and HideSpriteLevelIcon on older
 * ones.
 */
using UnityEngine;

public class GachaItemCardClassMarkLevel : MonoBehaviour
{
	public GameObject objLevelIcon;
	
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
		MonoSingleton<JukeBox>.Instant.Play("GA_CARD_PETLEVEL");
		
		// Shaking finish.
		if (eventFinish != null)
		{
			// The owner reacts to this key by hiding the previous copy's icon and the backdrop's
			// level number.
			eventFinish(gameObject, "level_end");
		}
	}
	
	/// <summary>
	/// index is zero-based. After adding one, the sprite name becomes "number_" plus that value
	/// plus "0", so index 2 gives "number_30".
	/// </summary>
	public void AnimStart(int index)
	{
		if (aniCard != null)
			aniCard.Play("GachaCardScene_ClassLevel01");

		if (objLevelIcon != null)
		{
			index += 1;
			UISprite iconSprite = objLevelIcon.GetComponent<UISprite>();
			iconSprite.spriteName = "number_" + index.ToString() + "0";
		}
	}
	
	public void AnimShining()
	{
		
		if (fxStarShining != null)
			fxStarShining.SetActive(true);
	}

	public void HideSpriteLevelIcon()
	{

		if (objLevelIcon != null)
		{
			UISprite iconSprite = objLevelIcon.GetComponent<UISprite>();
			iconSprite.enabled = false;
		}

	}
}
