/*
 * Runs the popup that starts a revenge rank battle from an entry in the ranking list. Awake
 * unlocks the UI blind, caches the empty-list comment label and registers the popup as open.
 * Cancelling destroys the object, and OnDestroy then plays the close sound and unregisters the
 * popup. Starting a match walks up from the pressed button to the sibling "Btn_RankList" row,
 * reads that row's IDs and sends the join request only when both IDs are positive.
 */
using UnityEngine;

public class GuiRankingRevengePopup : GuiPopupBehaviour
{
	private UILabel noUserCommentLabel;

	private void Awake()
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		noUserCommentLabel = base.transform.FindChild("5.txt_ListComment").gameObject.GetComponent<UILabel>();
		GuiPopupOpen();
	}

	private void OnDestroy()
	{
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
		GuiPopupClose();
	}

	protected override bool GuiPopupCancel()
	{
		OnRevengePopupClose();
		return true;
	}

	private void OnRevengePopupClose()
	{
		Object.Destroy(base.gameObject);
	}

	private void OnStartRevengeMatch(GameObject target)
	{
		// The row is looked up two parents above the pressed object; if it is not found, no
		// request is sent.
		Transform T_Backto_RankingListPop = target.transform.parent.parent.FindChild("Btn_RankList");

		if (T_Backto_RankingListPop != null)
		{
			// ランキングリストアイテム取得
			GuiRankingUserListItem tParam = T_Backto_RankingListPop.GetComponent<GuiRankingUserListItem>();

			if (tParam != null)
			{
				// 対象のキャラIDを取得
				long CharID = tParam.CharID;
				int RevengeID = tParam.RevengeID;

				// A character or revenge ID of zero or below means the entry cannot be challenged,
				// so the request is skipped.
				if (CharID > 0 && RevengeID > 0)
				{
					// 復讐戦で必要な復讐ID
					MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.RankBattleRevengeID = RevengeID;

					// 復讐戦
					MonoSingleton<NetworkSession>.Instant.On_rq_pvp_spot_join_revenge((int)CharID);
					MonoSingleton<NetworkSession>.Instant.Data.RankBattleData.lastBattlePartner = tParam.UserSerial;

					// The rank is copied to the enemy account only when one already exists at this
					// point.
					if (MonoSingleton<NetworkSession>.Instant.Data.EnermyAccount != null)
					{
						MonoSingleton<NetworkSession>.Instant.Data.EnermyAccount.Rank = tParam.Rank;
					}
				}
			}
		}
	}

	public void SetActiveNoUserComment(bool sw)
	{
		noUserCommentLabel.enabled = sw;
	}
}
