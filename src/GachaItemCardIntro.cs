/*
 * Shows the card intro. Awake chooses the star or level backdrop from soulCardGacha, and Start
 * plays GachaCardScene01. Update deactivates the object once the clip stops playing or once
 * SeceneExit has set sceneExit.
 */
using UnityEngine;

public class GachaItemCardIntro : MonoBehaviour
{
	public bool soulCardGacha = false;
	[HideInInspector] public bool sceneExit = false;
	
	private Animation anim = null;

	void Awake()
	{
		anim = GetComponent<Animation>();

		GameObject objStarBack = transform.FindChild("ItemCardIntro_StarBack").gameObject;
		GameObject objLevelBack = transform.FindChild("ItemCardIntro_LevelBack").gameObject;

		if (this.soulCardGacha == true)
		{
			if (objStarBack != null)
				objStarBack.SetActive(false);
			if (objLevelBack != null)
				objLevelBack.SetActive(true);
		}
		else
		{
			if (objStarBack != null)
				objStarBack.SetActive(true);
			if (objLevelBack != null)
				objLevelBack.SetActive(false);
		}
	}

	void Start()
	{
		if (anim != null)
			anim.Play("GachaCardScene01");
	}

	void Update()
	{
		// Inactive objects get no Update, so this check runs until the intro has switched itself
		// off.
		if (anim.isPlaying == false || sceneExit == true)
			gameObject.SetActive(false); 
	}

	public void SeceneExit()
	{
		sceneExit = true;
	}

	public	void	AssignAttribute(bool soulCardGacha, int starCount)
	{
		this.soulCardGacha = soulCardGacha;
	}
}
