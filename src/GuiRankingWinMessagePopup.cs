using UnityEngine;

/// <summary>
/// After a ranking win, the winner picks one of the table's tease messages and sends it to the
/// beaten player, or skips; either way the manager goes on with the victory.
/// </summary>
public class GuiRankingWinMessagePopup : MonoBehaviour
{
	private GuiRankingWinMessageManager manager;

	/// <summary>
	/// Table index of the chosen message; 0 while none is chosen.
	/// </summary>
	public int SelectMessage { get; set; }

	void Awake()
	{
		UIEventListener.Get(transform.FindChild("ibtn_Send").gameObject).onClick += OnSendButton;
		UIEventListener.Get(transform.FindChild("ibtn_Close").gameObject).onClick += OnCloseButton;
	}

	public void SetManager(GuiRankingWinMessageManager manager)
	{
		this.manager = manager;
	}

	/// <summary>
	/// Marks the chosen row; the grid redraws its rows.
	/// </summary>
	public void Select(int messageIndex)
	{
		SelectMessage = messageIndex;
		foreach (GuiRankingWinMessageDragGrid grid in GetComponentsInChildren<GuiRankingWinMessageDragGrid>())
		{
			grid.ReGernerater();
		}
	}

	private void OnSendButton(GameObject button)
	{
		BS_RANK_BATTLE_MSG message = MonoSingleton<Document>.Instant.Table.FindData<BS_RANK_BATTLE_MSG>(SelectMessage);
		if (message != null)
		{
			RankBattleData data = MonoSingleton<NetworkSession>.Instant.Data.RankBattleData;
			MonoSingleton<NetworkSession>.Instant.On_rq_send_teasemsg(data.lastBattlePartner, message.index, GuiRankingWinMessageDragList.GetText(message));
			Close();
		}
	}

	private void OnCloseButton(GameObject button)
	{
		Close();
	}

	private void Close()
	{
		gameObject.SetActive(false);
		if (manager != null)
		{
			manager.PushWinMessagePopupClose();
		}
	}
}
