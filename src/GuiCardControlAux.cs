/*
 * Fills and toggles the auxiliary overlay on a card (auto-sell gold, bonus stats, a new-card
 * marker and an auto-reinforce title) through a UICollection supplied from outside, which must be
 * assigned before any call. SetDefault hides all four groups, and each label setter switches its
 * own group back on before writing text.
 */
using UnityEngine;

public class GuiCardControlAux : MonoBehaviour
{
	public UICollection cardAuxUI;

	public void SetDefault()
	{
		this.SetActiveAutoSell(false);
		this.SetActiveAuxStat(false);
		this.SetActiveNewIcon(false);
		this.SetActiveAutoReinforceTitle(false);
	}

	public void SetLabelAutoSell(long gold)
	{
		this.SetActiveAutoSell(true);
		this.cardAuxUI.SetLabel("Label_AutoSell", GlobalUtility.Add2Comma(gold.ToString()));
	}

	/// <summary>
	/// Each stat is written as its localized name plus " +" and the value, so atk 5 reads as that
	/// name followed by +5.
	/// </summary>
	public void SetLabelAuxStat(int atk, int def, int hp, int mp)
	{
		this.SetActiveAuxStat(true);
		this.cardAuxUI.SetLabel("Label_StatAtk", Localization.instance.Get("10079") + " +" + atk.ToString());
		this.cardAuxUI.SetLabel("Label_StatDef", Localization.instance.Get("10080") + " +" + def.ToString());
		this.cardAuxUI.SetLabel("Label_StatHp", Localization.instance.Get("10081") + " +" + hp.ToString());
		this.cardAuxUI.SetLabel("Label_StatMp", Localization.instance.Get("10082") + " +" + mp.ToString());
	}

	/// <summary>
	/// Also sets a localized title. Each positive stat is wrapped in the gold highlight tag and
	/// zero or negative ones in white; atk 5 becomes "[d7b536]" plus the label, " +5" and "[-]".
	/// </summary>
	public void SetLabelAuxStatEx(int atk, int def, int hp, int mp)
	{
		this.SetActiveAuxStat(true);
		string colorTag = null;
		string normalColor = "[ffffff]";
		string highlightColor = "[d7b536]";
		this.cardAuxUI.SetLabel("Label_StatTitle", Localization.instance.Get("10258"));
		if (atk > 0)
		{
			colorTag = highlightColor;
		}
		else
		{
			colorTag = normalColor;
		}
		this.cardAuxUI.SetLabel("Label_StatAtk", colorTag + Localization.instance.Get("10079") + " +" + atk.ToString() + "[-]");
		if (def > 0)
		{
			colorTag = highlightColor;
		}
		else
		{
			colorTag = normalColor;
		}
		this.cardAuxUI.SetLabel("Label_StatDef", colorTag + Localization.instance.Get("10080") + " +" + def.ToString() + "[-]");
		if (hp > 0)
		{
			colorTag = highlightColor;
		}
		else
		{
			colorTag = normalColor;
		}
		this.cardAuxUI.SetLabel("Label_StatHp", colorTag + Localization.instance.Get("10081") + " +" + hp.ToString() + "[-]");
		if (mp > 0)
		{
			colorTag = highlightColor;
		}
		else
		{
			colorTag = normalColor;
		}
		this.cardAuxUI.SetLabel("Label_StatMp", colorTag + Localization.instance.Get("10082") + " +" + mp.ToString() + "[-]");
	}

	public void SetActiveAutoReinforceTitle(bool sw)
	{
		this.cardAuxUI.SetActive("Object_AutoReinforceTitle", sw);
	}

	/// <summary>
	/// Toggles the label's parent so the whole gold row hides, and does nothing when the label is
	/// absent.
	/// </summary>
	public void SetActiveAutoSell(bool sw)
	{
		GameObject uIGameObject = this.cardAuxUI.GetUIGameObject("Label_AutoSell");
		if (uIGameObject != null)
		{
			uIGameObject.transform.parent.gameObject.SetActive(sw);
		}
	}

	public void SetActiveAuxStat(bool sw)
	{
		this.cardAuxUI.SetActive("Object_CardAuxStat", sw);
	}

	public void SetActiveNewIcon(bool sw)
	{
		this.cardAuxUI.SetActive("Sprite_NewCard", sw);
	}
}
