using UnityEngine;

using System.Collections;

/// <summary>
/// Plays the armor-break label, which shows the lowered defence value.
/// </summary>
public class GuiBattleHuntingDirectionUI : MonoBehaviour {

	private enum HuntingDirectionType
	{
		HDNone,
		HDArmorBreakAfter,
	}

	// Armor Break 부하 연출에서 스케일 값
	private const float scaleArmorBreak				= 1.2f;

	private HuntingDirectionType hdType				= HuntingDirectionType.HDNone;
	private UICollection compUI						= null;

	void Awake () {
		compUI = GetComponent<UICollection>();
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnDisable()
	{
		// hdType never returns to HDNone, so after the first play every disable hides AB_Root.
		switch (hdType)
		{
		case HuntingDirectionType.HDArmorBreakAfter:
				compUI.SetActive("AB_Root", false);
			break;
		}
	}

	/// <summary>
	/// Timeline: scale over 0.15 s, then move starts at 0.5 s and runs to 2.0 s. The fade starts at
	/// 1.5 s and ends at 1.8 s, before the move finishes.
	/// </summary>
	IEnumerator CoroutineArmorBreakAfter(GameObject target)
	{
		iTween.ScaleTo(target, new Vector3(scaleArmorBreak, scaleArmorBreak, scaleArmorBreak), 0.15f);
		
		// wait for seconds
		yield return new WaitForSeconds(0.5f);

		// 2. 저항력 단일 수치 하강
		iTween.MoveTo(target, iTween.Hash("y", -20.0f, "time", 1.5f, "easetype", iTween.EaseType.linear));

		// wait for seconds
		yield return new WaitForSeconds(1.0f);
		
		// 3. Fadeout
		iTween.FadeTo(target, 0.0f, 0.3f);
	}

	public void PlayaArmorBreakAfter(int decDefence)
	{
		this.gameObject.SetActive(true);

		// Root show
		compUI.SetActive("AB_Root", true);

		// 방어력 관련 표시
		GameObject objAB = compUI.GetUIGameObject("AB_Root");

		if (null != objAB)
		{
			UILabel labelDecDefence = compUI.GetLabel("AB_Defence");

			if(null != labelDecDefence)
			{
				labelDecDefence.text = " "+ Localization.instance.Get("10080") + " \n" + decDefence.ToString();
			}

			// 1. 초기 위치, 크기 설정
			objAB.transform.localScale = new Vector3(scaleArmorBreak, 0.5f, scaleArmorBreak);
			objAB.transform.localPosition = new Vector3(300.0f, 0.0f, 0.0f);

			// Restores full alpha, because the previous play faded the label to 0.
			iTween.FadeTo(objAB, 1.0f, 0.01f);

			StartCoroutine(CoroutineArmorBreakAfter(objAB));
		}

		hdType = HuntingDirectionType.HDArmorBreakAfter;
	}
}
