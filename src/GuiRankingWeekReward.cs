/*
 * Shows the player's result for a finished ranking week. SetData fills the rank, percentile and
 * play-count labels and remembers roundid, but only when the round ID is non-zero. Closing
 * confirms that round with the server when one was set. The first close in a session also opens
 * the season-end message and sets NetworkSession.RankingNoticeMessageFlag so it is not shown
 * again. The object is then destroyed, and OnDestroy unregisters the popup and plays the close
 * sound.
 */
using UnityEngine;

public class GuiRankingWeekReward : GuiPopupBehaviour
{
	private UICollection rankingWeekRewardUI;
	private int roundId;

	private void Awake()
	{
		rankingWeekRewardUI = base.GetComponent<UICollection>();
		GuiPopupOpen();
	}

	private void OnDestroy()
	{
		GuiPopupClose();
		MonoSingleton<JukeBox>.Instant.Play("UI_17", false);
	}

	public void SetData(rs_rb_weekresult Protocol)
	{
		if (Protocol.roundid != 0)
		{
			roundId = Protocol.roundid;

			string startWord = Localization.instance.Get("10370") + " ";
			string endWord = Localization.instance.Get("10377");

			string processWord = Localization.instance.Get("10371") + " ";

			// The rank number is formatted by GlobalUtility.Add2Comma before being placed between
			// the localized words.
			string numberOfCommas = GlobalUtility.Add2Comma(Protocol.rank);

			rankingWeekRewardUI.SetLabel("Label_Ranking", startWord + numberOfCommas + endWord);
			// rankrate is in tenths of a percent: 125 becomes "12.5%".
			rankingWeekRewardUI.SetLabel("Label_RankingPercentage", "("+ processWord + string.Format("{0:0.0}%", Protocol.rankrate * 0.1) + ")");

			string jStartWord = Localization.instance.Get("10394") + " ";
			string jEndWord = Localization.instance.Get("10378");
			rankingWeekRewardUI.SetLabel("Label_JoinNumber", jStartWord + Protocol.playcount.ToString() + jEndWord);
		}
	}

	private void SetIconRankItem(int rank, int rankrate)
	{
		Transform objectTrans = rankingWeekRewardUI.GetUIGameObject("Object_RankingItems").transform;

		if (objectTrans != null)
		{
			if (ScriptSingleton<RankBattleRewardData>.Verify())
			{
				// Looks up the reward by absolute rank first and falls back to the relative rate
				// when that gives no entry (index 0 or below).
				RankRewadItem item = ScriptSingleton<RankBattleRewardData>.Instant.GetRankRewardDataByABS(rank);

				// 絶対順位でなかったら比較順位で
				if (item.index <= 0)
				{
					item = ScriptSingleton<RankBattleRewardData>.Instant.GetRankRewardDataByREL(rankrate);
				}

				if (item.index > 0)
				{
					for (int i = 0; i < item.postIndex.Length; i++)
					{
						// Reward slots are 1-based, so reward 0 goes to "ShopIcon_Texture1"; a
						// slot with no icon path keeps its current state.
						Transform rewardSlot = objectTrans.FindChild("ShopIcon_Texture" + (i + 1).ToString());

						if (rewardSlot != null)
						{
							UITexture tex = rewardSlot.GetComponent<UITexture>();
							string itemPath = item.GetIconPath(i);

							if (!string.IsNullOrEmpty(itemPath) && tex != null)
							{
								tex.enabled = true;
								SetTexture(itemPath, tex);
							}
						}
					}
				}
			}
		}
	}

	private void SetIconJoinItem(int joinCount)
	{
		Transform objectTrans = rankingWeekRewardUI.GetUIGameObject("Object_JoinItems").transform;

		if (objectTrans != null)
		{
			if (ScriptSingleton<RankBattleRewardData>.Verify())
			{
				// The join reward is chosen by the number of plays, and the icons are filled the
				// same way as the rank rewards.
				RankRewadItem item = ScriptSingleton<RankBattleRewardData>.Instant.GetJoinRewardDataByCount(joinCount);

				if (item.index > 0)
				{
					for (int i = 0; i < item.postIndex.Length; i++)
					{
						Transform rewardSlot = objectTrans.FindChild("ShopIcon_Texture" + (i + 1).ToString());

						if (rewardSlot != null)
						{
							UITexture tex = rewardSlot.GetComponent<UITexture>();
							string itemPath = item.GetIconPath(i);

							if (!string.IsNullOrEmpty(itemPath) && tex != null)
							{
								tex.enabled = true;
								SetTexture(itemPath, tex);
							}
						}
					}
				}
			}
		}
	}

	private void SetTexture(string path, UITexture texture)
	{
		Texture2D Texture = null;

		Texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;

		if (Texture != null && texture != null)
		{
			texture.mainTexture = Texture;
		}
	}

	protected override bool GuiPopupCancel()
	{
		OnPopupClose();
		return true;
	}

	private void OnPopupClose()
	{
		// A round ID of 0 means SetData received no result, so there is nothing to confirm with
		// the server.
		if (roundId != 0)
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

			MonoSingleton<NetworkSession>.Instant.On_rq_rb_confirm_weekresult(roundId);
		}

		// ランキングシーズン終了メッセージ表示
		if (MonoSingleton<NetworkSession>.Verify())
		{
			// The flag limits the season-end message to the first time a popup closes in this
			// session.
			if (!MonoSingleton<NetworkSession>.Instant.RankingNoticeMessageFlag)
			{
				MonoSingleton<NetworkSession>.Instant.RankingNoticeMessageFlag = true;

				MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, Localization.instance.Get("10477"), Localization.instance.Get("10478"), MESSAGE_TYPE.TYPE_OK);
			}
		}

		Object.Destroy(gameObject);
	}
}
