/*
 * Each row keeps the message it shows and labels it with the localized text of its loc index. It
 * also marks even rows and the chosen row, and on a click hands the message index to the enclosing
 * GuiRankingWinMessagePopup.
 */
using UnityEngine;

/// <summary>
/// One row of the win message grid; tapping it chooses the message.
/// </summary>
public class GuiRankingWinMessageDragList : MonoBehaviour
{
	private BS_RANK_BATTLE_MSG message;

	void Awake()
	{
		// Subscribing in Awake attaches the handler once per row object, even when its data is set
		// again.
		UIEventListener.Get(gameObject).onClick += OnSelect;
	}

	public static string GetText(BS_RANK_BATTLE_MSG message)
	{
		return Localization.instance.Get(message.rankBattleMsgLoc.ToString());
	}

	public void SetListData(BS_RANK_BATTLE_MSG message, bool even, bool selected)
	{
		this.message = message;
		UILabel label = AssetObject.FindComponent<UILabel>(gameObject, "txt_Message");
		if (label != null)
		{
			label.text = GetText(message);
		}
		transform.FindChild("spr_BgEven").gameObject.SetActive(even);
		transform.FindChild("spr_Select").gameObject.SetActive(selected);
	}

	private void OnSelect(GameObject item)
	{
		if (message != null)
		{
			NGUITools.FindInParents<GuiRankingWinMessagePopup>(gameObject).Select(message.index);
		}
	}
}
