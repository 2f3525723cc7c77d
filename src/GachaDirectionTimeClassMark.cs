/*
 * Plays the class-mark stage of the gacha card direction, as stars for item cards or as level
 * numbers for soul cards. Awake picks the backdrop and keeps a hidden star or level template from
 * soulCardGacha. Start plays the clip for that mode. Each OnEventStar or OnEventLevel call clones
 * the template and starts the copy's animation until starCount copies exist. A coroutine then
 * lights the shining effect, plays a sound and raises eventFinish with a scene-end key. The
 * copies' own finish events come back through OnDelegateActionFinished and are passed on to this
 * component's listeners.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GachaDirectionTimeClassMark : MonoBehaviour
{
	/// <summary>
	/// Awake and Start each read this once. A later AssignAttribute call therefore changes neither
	/// the backdrops nor which template was kept.
	/// </summary>
	public bool soulCardGacha = false;

	private Animation aniCard = null;

	private GameObject objStarBack = null;
	private GameObject objLevelBack = null;

	// ----------------------------------
	// Class Star
	// ----------------------------------
	private GachaItemCardClassMarkStar  classMarkStar = null;
	private List<GachaItemCardClassMarkStar> listMarkStar = new List<GachaItemCardClassMarkStar>();

	/// <summary>
	/// Number of marks to create. When currStarId reaches it, further events return at once and the
	/// end coroutine has been started exactly once.
	/// </summary>
	public int starCount = 1;
	/// <summary>
	/// Shared by the star and level paths. It counts copies made so far and is also the position
	/// index for star spacing and the number passed to a level copy.
	/// </summary>
	private int currStarId = 0;
	public float starShiningDelayTime = 1.0f;
	public float starEndDelayTime = 1.0f;
	/// <summary>
	/// Horizontal step between stars. With the template at x = 0, the third star (currStarId 2) is
	/// placed at x = 120.
	/// </summary>
	[HideInInspector] public float starOffset = 60.0f;
	
	// ----------------------------------
	// Class Level
	// ----------------------------------
	private GachaItemCardClassMarkLevel classMarkLevel = null;
	private List<GachaItemCardClassMarkLevel> listMarkLevel = new List<GachaItemCardClassMarkLevel>();

	// ACTION HANDLING METHOD.
	public delegate void ActionFinished(GameObject sender, string actKey );
	public event ActionFinished eventFinish;

	// Use this for initialization

	void Awake()
	{
		// Star back.
		aniCard = GetComponent<Animation>();
		objStarBack = transform.FindChild("ItemCardIntro_StarBack").gameObject;
		objLevelBack = transform.FindChild("ItemCardIntro_LevelBack").gameObject;

		GameObject objStar = transform.FindChild("ItemCardClassMark_Star").gameObject;
		GameObject objLevel = transform.FindChild("ItemCardClassMark_Level").gameObject;

		// The template that does not match the mode is only hidden and never stored, so the
		// matching OnEvent method is the only one that can create copies.
		if (this.soulCardGacha == true)
		{
			if (objStarBack != null)
				objStarBack.SetActive(false);
			if (objLevelBack != null)
				objLevelBack.SetActive(true);

			// Mark setting.
			if (objStar != null)
			{
				objStar.SetActive(false);
			}
			if (objLevel != null)
			{
				objLevel.SetActive(false);
				// The template itself stays hidden. Only its copies are shown.
				classMarkLevel = objLevel.GetComponent<GachaItemCardClassMarkLevel>();
			}
		}
		else
		{
			if (objStarBack != null)
				objStarBack.SetActive(true);
			if (objLevelBack != null)
				objLevelBack.SetActive(false);

			// Mark setting.
			if (objStar != null)
			{
				objStar.SetActive(false);
				classMarkStar = objStar.GetComponent<GachaItemCardClassMarkStar>();
			}
			if (objLevel != null)
			{
				objLevel.SetActive(false);
			}
		}
	}

	void Start()
	{
		// Star back.
		if (aniCard != null)
		{
			if (soulCardGacha == true)
				aniCard.Play("GachaCardScene_TimeClassMark_Level");
			else
				aniCard.Play("GachaCardScene_TimeClassMark");
		}
    }
	
	// Update is called once per frame
	void Update()
	{
	}

	void OnDestroy()
	{
		// The copies are parented to this object, so clearing the lists only drops the references
		// held here.
		listMarkStar.Clear();
		listMarkLevel.Clear();
	}

	/// <summary>
	/// Adds one star per call, each shifted right by starOffset times its index.
	/// </summary>
	void OnEventStar()
	{
		if (classMarkStar == null)
			return;

		if (currStarId >= starCount)
			return;

		GachaItemCardClassMarkStar GetMarkStar = AssetObject.CreateAsset(classMarkStar) as GachaItemCardClassMarkStar;
		Vector3 startPos = classMarkStar.transform.localPosition;
		Vector3 createScale = classMarkStar.transform.localScale;
		Vector3 createPos = new Vector3(startPos.x + (float)currStarId * starOffset, startPos.y, startPos.z);
		Vector3 createScaleEnd = new Vector3(createScale.x, createScale.y, createScale.z);
		// The parent is set before localPosition and localScale, so those values are read relative
		// to this object.
		GetMarkStar.transform.parent = transform;
		GetMarkStar.transform.localPosition = createPos;
		GetMarkStar.transform.localScale = createScaleEnd;
		// Routes the copy's "star_end" key through OnDelegateActionFinished to this component's
		// listeners.
		GetMarkStar.eventFinish += new GachaItemCardClassMarkStar.ActionFinished(OnDelegateActionFinished);
		GetMarkStar.gameObject.SetActive(true);
		GetMarkStar.AnimStart();
		listMarkStar.Add(GetMarkStar);
		currStarId++;

		// The count is raised before this check. With starCount 3, the third call makes currStarId
		// 3 and starts the end coroutine, and any later call stops at the guard above.
		if (currStarId >= starCount)
		{
			StartCoroutine(StarMarkEnd());
		}
	}

	/// <summary>
	/// Waits starShiningDelayTime, makes every star shine together, then waits starEndDelayTime
	/// before reporting "star_scene_end".
	/// </summary>
	IEnumerator StarMarkEnd()
	{
		yield return new WaitForSeconds(starShiningDelayTime);
		foreach (GachaItemCardClassMarkStar markStar in listMarkStar)
		{
			markStar.AnimShining();
		}
		MonoSingleton<JukeBox>.Instant.Play("GA_SPARKLE");
		yield return new WaitForSeconds(starEndDelayTime);
		eventFinish(gameObject, "star_scene_end");
	}

	// =================================================================
	// LEVEL ICON
	// =================================================================
	void OnEventLevel()
	{
		if (classMarkLevel == null)
			return;
		
		if (currStarId >= starCount)
			return;
		
		GachaItemCardClassMarkLevel GetMarkLevel = AssetObject.CreateAsset(classMarkLevel) as GachaItemCardClassMarkLevel;
		Vector3 startPos = classMarkLevel.transform.localPosition;
		Vector3 createScale = classMarkLevel.transform.localScale;
		Vector3 createPos = new Vector3(startPos.x, startPos.y, startPos.z);
		Vector3 createScaleEnd = new Vector3(createScale.x, createScale.y, createScale.z);
		GetMarkLevel.transform.parent = transform;
		GetMarkLevel.transform.localPosition = createPos;
		GetMarkLevel.transform.localScale = createScaleEnd;
		GetMarkLevel.eventFinish += new GachaItemCardClassMarkLevel.ActionFinished(OnDelegateActionFinished);
		GetMarkLevel.gameObject.SetActive(true);
		// The first copy receives 0 and shows "number_10", and the second receives 1 and shows
		// "number_20".
		GetMarkLevel.AnimStart(currStarId);
		listMarkLevel.Add(GetMarkLevel);
		currStarId++;
		
		if (currStarId >= starCount)
		{
			StartCoroutine(LevelMarkEnd());
		}
	}
	
	IEnumerator LevelMarkEnd()
	{
		yield return new WaitForSeconds(starShiningDelayTime);

		// Only the newest copy shines, because all level copies share one position.
		GachaItemCardClassMarkLevel markLevel = listMarkLevel[listMarkLevel.Count -1];

		if ( markLevel != null )
			markLevel.AnimShining();

		MonoSingleton<JukeBox>.Instant.Play("GA_SPARKLE");
		yield return new WaitForSeconds(starEndDelayTime);
		eventFinish(gameObject, "level_scene_end");
	}

	/// <summary>
	/// On "level_end" this hides the level number under the level backdrop and the icon of the
	/// second-newest copy. With three copies, currlev is 3 - 1 - 1 = 1. With one copy, currlev is
	/// -1 and no icon is hidden.
	/// </summary>
	public void OnDelegateActionFinished(GameObject sender, string actKey)
	{
		if (actKey == "level_end")
		{
			GameObject objLevelNum = objLevelBack.transform.FindChild("ItemCardIntro_LevelNum").gameObject;
			if (objLevelNum != null)
			{
				objLevelNum.SetActive(false);
			}
			int currlev = listMarkLevel.Count - 1;
			currlev -= 1;
			if (currlev >= 0)
				listMarkLevel[currlev].HideSpriteLevelIcon();
		}

		// Every key is forwarded, including "level_end" and "star_end".
		if (eventFinish != null)
		{
			eventFinish(sender, actKey);
		}
	}

	/// <summary>
	/// Stores both values. Awake has usually run already, so only Start and the OnEvent counts see
	/// them.
	/// </summary>
	public void AssignAttribute(bool soulCardGacha, int starCount)
	{
		this.soulCardGacha = soulCardGacha;
		this.starCount = starCount;
	}
}
