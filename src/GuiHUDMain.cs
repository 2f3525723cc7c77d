/*
 * Drives the main battle HUD through the UICollection found in Awake. Two dictionaries, filled in
 * Awake, map the label and text enums to the object names that SetText looks up. Three checkboxes
 * (auto play, auto skill and speed) are read and set here. Their button captions are rewritten to
 * match the checkbox state. The quest step slider and its percent label are kept in step, and
 * PlayGoldPlus runs a short fade-and-grow animation for gold gains.
 */
using System.Collections.Generic;
using UnityEngine;

public sealed class GuiHUDMain : MonoBehaviour
{
	public enum LabelType
	{
		Ruby,
		Dia,
		Gold
	}

	public enum TextType
	{
		Information,
		TargetName,
		TitleBoss,
		TitleHunting,
		TitleMission,
		TitleRanking
	}

	private UICollection uiCollection;

	private Dictionary<TextType, string> textTypes = new Dictionary<TextType, string>();

	private Dictionary<LabelType, string> labelTypes = new Dictionary<LabelType, string>();

	public void Show(bool show)
	{
		base.gameObject.SetActive(show);
	}

	/// <summary>
	/// Null or empty text hides the label. Other text shows the label and is passed through
	/// GlobalUtility.Add2Comma before display.
	/// </summary>
	public void SetText(LabelType type, string text)
	{
		if (uiCollection != null)
		{
			// The indexer needs the enum value to be in labelTypes; Awake adds all three.
			UILabel label = uiCollection.GetLabel(labelTypes[type]);
			if (label != null)
			{
				if (string.IsNullOrEmpty(text))
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.gameObject.SetActive(true);
					label.text = GlobalUtility.Add2Comma(text);
				}
			}
		}
	}

	public void SetText(TextType type, string text)
	{
		if (uiCollection != null)
		{
			UILabel label = uiCollection.GetLabel(textTypes[type]);
			if (label != null)
			{
				if (string.IsNullOrEmpty(text))
				{
					label.gameObject.SetActive(false);
				}
				else
				{
					label.gameObject.SetActive(true);
					label.text = text;
				}
			}
		}
	}

	/// <summary>
	/// Difficulty 0 returns the title unchanged. Difficulties 1 to 3 put a color tag and a
	/// bracketed localized level name before it, and [-] closes the color. For example, difficulty
	/// 2 gives "[ffcc00][" + name + "] [-]" + title.
	/// </summary>
	public string GetMissionText(string title, int difficulty)
	{
		string levelName = null;
		string colorTag = null;
		if (difficulty == 0)
		{
			return title;
		}
		if (difficulty == 1)
		{
			levelName = Localization.instance.Get("10004");
			colorTag = "[00f0ff][";
		}
		else if (difficulty == 2)
		{
			levelName = Localization.instance.Get("10005");
			colorTag = "[ffcc00][";
		}
		else if (difficulty == 3)
		{
			levelName = Localization.instance.Get("10006");
			colorTag = "[ff4646][";
		}
		return colorTag + levelName + "] [-]" + title;
	}

	public string GetQuestSubject()
	{
		return uiCollection.GetLabel("Label_QuestSubject").text;
	}

	/// <summary>
	/// Both objects are searched for by name without this object as the root, and each one is
	/// skipped if it is not found.
	/// </summary>
	public void ShowGauge(bool show)
	{
		GameObject stageStep = AssetObject.FindGameObject("GameHudStageStep");
		if (stageStep != null)
		{
			stageStep.SetActive(show);
		}
		GameObject questInfo = AssetObject.FindGameObject("txt_QuestInfo");
		if (questInfo != null)
		{
			questInfo.SetActive(show);
		}
	}

	public void SetQuestSubject(string text)
	{
		uiCollection.GetLabel("Label_QuestSubject").text = text;
	}

	public void SetBonusLabel(string goldBonus, string expBonus)
	{
		UILabel bonusLabel = AssetObject.FindComponent<UILabel>(base.gameObject, "txt_Bonus");
		UISprite goldSprite = AssetObject.FindComponent<UISprite>(base.gameObject, "BonusGold( Sprite )");
		// The four branches cover every empty/non-empty pairing. The gold sprite is shown only
		// when a gold bonus is given.
		if (string.IsNullOrEmpty(goldBonus) && !string.IsNullOrEmpty(expBonus))
		{
			goldSprite.enabled = false;
			bonusLabel.text = "[7bcc01]Exp " + expBonus + "%[-]";
			Vector3 localPosition = bonusLabel.transform.localPosition;
			// Moves the label 15 units left of wherever it is now, so each exp-only call adds
			// another shift.
			localPosition.x -= 15f;
			bonusLabel.transform.localPosition = localPosition;
		}
		else if (!string.IsNullOrEmpty(goldBonus) && string.IsNullOrEmpty(expBonus))
		{
			goldSprite.enabled = true;
			bonusLabel.text = "[ffc602]" + goldBonus + "%[-]";
		}
		else if (!string.IsNullOrEmpty(goldBonus) && !string.IsNullOrEmpty(expBonus))
		{
			goldSprite.enabled = true;
			bonusLabel.text = "[ffc602]" + goldBonus + "%[-] [7bcc01]Exp " + expBonus + "%[-]";
		}
		else if (string.IsNullOrEmpty(goldBonus) && string.IsNullOrEmpty(expBonus))
		{
			goldSprite.enabled = false;
			bonusLabel.text = string.Empty;
		}
	}

	public void SetActiveQuestInfo(bool sw)
	{
		uiCollection.GetLabel("Label_QuestInfo").transform.parent.gameObject.SetActive(sw);
	}

	public bool IsActiveAutoPlayButton()
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_Auto");
		// Returns false when the checkbox is not found.
		return (!(checkbox != null)) ? false : checkbox.isChecked;
	}

	public void SetActiveAutoPlayButton(bool sw)
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_Auto");
		if (checkbox != null)
		{
			// The caption is rewritten right after the check state, so both match whatever sw is.
			checkbox.isChecked = sw;
			SetAutoLabel(sw);
		}
	}

	public bool IsActiveAutoSkillButton()
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_AutoSkill");
		return (!(checkbox != null)) ? false : checkbox.isChecked;
	}

	public void SetActiveAutoSkillButton(bool sw)
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_AutoSkill");
		if (checkbox != null)
		{
			checkbox.isChecked = sw;
			SetAutoSkillLabel(sw);
		}
	}

	public bool IsActiveSpeedButton()
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_Speed");
		return (!(checkbox != null)) ? false : checkbox.isChecked;
	}

	public void SetActiveSpeedButton(bool sw)
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_Speed");
		if (checkbox != null)
		{
			checkbox.isChecked = sw;
			SetSpeedLabel(sw);
		}
	}

	public void SetActiveHPWarning(bool sw)
	{
		uiCollection.SetActive("Object_HpWarning", sw);
	}

	/// <summary>
	/// Sets the caption again from the checkbox's own state, for use after the checkbox changed
	/// without going through SetActiveAutoPlayButton.
	/// </summary>
	public void UpdateButtonAutoPlayText()
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_Auto");
		if (checkbox != null)
		{
			SetAutoLabel(checkbox.isChecked);
		}
	}

	public void UpdateButtonAutoSkillText()
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_AutoSkill");
		if (checkbox != null)
		{
			SetAutoSkillLabel(checkbox.isChecked);
		}
	}

	public void UpdateButtonSpeedText()
	{
		UICheckbox checkbox = uiCollection.GetUIComponent<UICheckbox>("Check_Speed");
		if (checkbox != null)
		{
			SetSpeedLabel(checkbox.isChecked);
		}
	}

	public void SetSlider(float current, float max)
	{
		uiCollection.GetSliderSingle("Slider_QuestStep").InitSlider(current, max);
		// Prints the raw float ratio, e.g. current 1 and max 3 give "33.33333%", unlike the
		// floored value that ChangeSlider prints.
		uiCollection.GetLabel("Label_QuestInfo").text = (current / max * 100f).ToString() + "%";
	}

	public void ChangeSlider(float value)
	{
		SliderControlSingle slider = null;
		slider = uiCollection.GetSliderSingle("Slider_QuestStep");
		// The percent is built from Current plus value before slider.ChangeSlider runs. For
		// example, Current 1, value 1 and Max 3 give floor(66.67), shown as "66%".
		uiCollection.GetLabel("Label_QuestInfo").text = Mathf.FloorToInt((slider.Current + value) / slider.Max * 100f).ToString() + "%";
		slider.ChangeSlider(value);
	}

	public void PlayGoldPlus(long goldPlus)
	{
		// Alpha, position, scale and text are reset before the tweens begin, so each call starts
		// from the same state. Both tweens wait 0.3s, then over 0.5s the alpha goes from 1 to 0
		// and the scale from 22 to 33.
		uiCollection.GetLabel("Label_Gold_Plus").GetComponentInChildren<UIWidget>().alpha = 1f;
		uiCollection.GetLabel("Label_Gold_Plus").transform.localPosition = new Vector3(470f, -231f, 0f);
		uiCollection.GetLabel("Label_Gold_Plus").transform.localScale = new Vector3(22f, 22f, 0f);
		uiCollection.GetLabel("Label_Gold_Plus").text = "+" + GlobalUtility.Add2Comma(goldPlus.ToString());
		TweenAlpha tweenAlpha = TweenAlpha.Begin(uiCollection.GetLabel("Label_Gold_Plus").gameObject, 0.5f, 0f);
		tweenAlpha.delay = 0.3f;
		tweenAlpha.from = 1f;
		TweenScale tweenScale = TweenScale.Begin(uiCollection.GetLabel("Label_Gold_Plus").gameObject, 0.5f, new Vector3(33f, 33f, 0f));
		tweenScale.delay = 0.3f;
		tweenScale.from = new Vector3(22f, 22f, 0f);
	}

	public void SetActiveTouchMe(bool sw)
	{
		GameObject touchMe = AssetObject.FindGameObject(base.gameObject, "txt_TouchMe");
		if (touchMe != null)
		{
			touchMe.SetActive(sw);
		}
	}

	private void Awake()
	{
		uiCollection = GetComponent<UICollection>();
		textTypes.Add(TextType.Information, "Text_Information");
		textTypes.Add(TextType.TargetName, "Text_TargetName");
		textTypes.Add(TextType.TitleBoss, "Text_TitleBoss");
		textTypes.Add(TextType.TitleHunting, "Text_TitleHunting");
		textTypes.Add(TextType.TitleMission, "Text_TitleMission");
		textTypes.Add(TextType.TitleRanking, "Text_TitleRanking");
		labelTypes.Add(LabelType.Dia, "Label_Dia");
		labelTypes.Add(LabelType.Ruby, "Label_Ruby");
		labelTypes.Add(LabelType.Gold, "Label_Gold");
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// Looks for txt_Name under offset_AutoButton, and does nothing if the button or the label is
	/// not found; the two helpers below do the same for their own buttons.
	/// </summary>
	private void SetAutoLabel(bool enable)
	{
		GameObject button = AssetObject.FindGameObject(base.gameObject, "offset_AutoButton");
		if (!(button != null))
		{
			return;
		}
		UILabel nameLabel = AssetObject.FindComponent<UILabel>(button, "txt_Name");
		if ((bool)nameLabel)
		{
			if (enable)
			{
				nameLabel.text = "AUTO\nPLAY ON";
			}
			else
			{
				nameLabel.text = "AUTO\nPLAY OFF";
			}
		}
	}

	private void SetAutoSkillLabel(bool enable)
	{
		GameObject button = AssetObject.FindGameObject(base.gameObject, "offset_AutoSkillButton");
		if (!(button != null))
		{
			return;
		}
		UILabel nameLabel = AssetObject.FindComponent<UILabel>(button, "txt_Name");
		if ((bool)nameLabel)
		{
			if (enable)
			{
				nameLabel.text = "AUTO\nSKILL ON";
			}
			else
			{
				nameLabel.text = "AUTO\nSKILL OFF";
			}
		}
	}

	private void SetSpeedLabel(bool enable)
	{
		GameObject button = AssetObject.FindGameObject(base.gameObject, "offset_SpeedButton");
		if (!(button != null))
		{
			return;
		}
		UILabel nameLabel = AssetObject.FindComponent<UILabel>(button, "txt_Name");
		if ((bool)nameLabel)
		{
			if (enable)
			{
				nameLabel.text = "x2 ON";
			}
			else
			{
				nameLabel.text = "x2 OFF";
			}
		}
	}
}
