/*
 * Drives a boss skill gauge in the battle UI. A counter runs from zero to a total, shown on a
 * slider and a formatted label, and a blinking warning follows once the total is reached. Awake
 * finds the child objects and hides everything. Initialize shows the gauge with a new total, Next
 * advances it, and Clear hides the warning again.
 */
using UnityEngine;
using System.Collections;

public class GuiBattleBossTimer : MonoBehaviour
{
	#region Field	

	//보스 스킬
	private int currentCount;
	private int totalCount;

	//보스 스킬 경고
	private UILabel warningNoticeLabel;
	private UISprite warningNoticeSprite;
	private GameObject warningNoticeObject;

	//보스 스킬 게이지
	private string skillTimerForm;
	private UILabel skillTimerLabel;
	private GameObject skillTimerObject;
	private SliderControlSingle skillTimerSlider;

	#endregion

	#region Method

	/// <summary>
	/// Resets the count to zero. With a total of 3, the label formats 0 and 3 through the localized
	/// form that Awake read.
	/// </summary>
	public void Initialize(int total)
	{
		//스킬 초기화
		currentCount = 0;
		totalCount = total;

		gameObject.SetActive(true);

		//스킬 게이지 초기화
		skillTimerSlider.InitSlider(currentCount, totalCount);
		skillTimerLabel.text = string.Format(skillTimerForm, currentCount, totalCount);
	}

	/// <summary>
	/// Stops at the total, so extra calls do nothing. On the step that reaches it (3 of 3), the
	/// warning is scheduled and the slider and label still update in the same call.
	/// </summary>
	public void Next()
	{
		if (currentCount < totalCount)
		{
			if (++currentCount == totalCount)
			{
				StartCoroutine(ShowWarning());
			}

			skillTimerSlider.ChangeSlider(1.0f);
			skillTimerLabel.text = string.Format(skillTimerForm, currentCount, totalCount);
		}
	}

	public void Clear()
	{
		warningNoticeObject.SetActive(false);
	}

	/// <summary>
	/// Hides this object at the end, so the gauge stays invisible until Initialize activates it.
	/// </summary>
	private void Awake()
	{
		warningNoticeObject = AssetObject.FindGameObject(gameObject, "offset_BossSkillWarning");
		if (warningNoticeObject != null)
		{
			warningNoticeLabel = AssetObject.FindComponent<UILabel>(warningNoticeObject, "txt_WarningMessage");
			if(warningNoticeLabel != null)
			{
				warningNoticeLabel.text = Localization.instance.Get("52070");
			}

			warningNoticeSprite = AssetObject.FindComponent<UISprite>(warningNoticeObject, "Warning( Background )");

            warningNoticeObject.SetActive(false);
		}

		skillTimerObject = AssetObject.FindGameObject(gameObject, "offset_BossSkillTimer");
		if( skillTimerObject != null)
		{
			skillTimerSlider = AssetObject.FindComponent<SliderControlSingle>(skillTimerObject, "sld_BossSkillTimer");

			skillTimerLabel = AssetObject.FindComponent<UILabel>(skillTimerObject, "txt_BossSkillTimer");
			skillTimerForm = Localization.instance.Get("52069");
		}

        gameObject.SetActive(false);
	}

	/// <summary>
	/// After two seconds, swaps the gauge for the warning and ping-pongs the background sprite's
	/// alpha toward 0 over one second. The blinking continues until the object is hidden.
	/// </summary>
	private IEnumerator ShowWarning()
	{
		yield return new WaitForSeconds(2.0f);

		skillTimerObject.SetActive(false);
		warningNoticeObject.SetActive(true);

		TweenAlpha tweenAlpha = TweenAlpha.Begin(warningNoticeSprite.gameObject, 1.0f, 0.0f);
		tweenAlpha.style = UITweener.Style.PingPong;
	}

	#endregion
}
