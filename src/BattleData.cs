using System.Collections.Generic;

/// <summary>
/// The battle in progress: its battle ids, what it earned (queued for the battle and result
/// screens to show), and the arena and tower state.
/// </summary>
public sealed class BattleData
{
	public static class Types
	{
		public const int RankBattle = 4;			// 랭킹 복수전
	}

	public static class BattleTowerClear
	{
		public const int ClearFloor = 1;
		public const int GiveUpFloor = 2;
	}

	private Queue<int> battleIDs = new Queue<int>();
	private Queue<ItemData> clearItemCards = new Queue<ItemData>();
	private Queue<SoulCardData> clearSoulCards = new Queue<SoulCardData>();
	private Queue<ItemData> selectItemCards = new Queue<ItemData>();
	private Queue<ItemData> items = new Queue<ItemData>();
	private Queue<SoulCardData> monsterCards = new Queue<SoulCardData>();
	private Queue<SoulPieceData> monsterPieces = new Queue<SoulPieceData>();
	private Queue<MonsterCardPieceCombine> monsterCombines = new Queue<MonsterCardPieceCombine>();
	private Dictionary<int, ItemCardUpgrade> itemUpgrades = new Dictionary<int, ItemCardUpgrade>();
	private Dictionary<int, MonsterCardUpgrade> monsterUpgrades = new Dictionary<int, MonsterCardUpgrade>();
	private long exp;
	private long gold;

	public int SpotIndex { get; set; }
	public int BattleCount { get; set; }
	public bool IsSpotRejoin { get; set; }
	public bool IsTowerJoin { get; set; }
	public bool IsGoldRoom { get; set; }
	public rs_tower_result TowerReward { get; set; }
	public long TotalGold { get; private set; }
	/// <summary>
	/// Cards this battle gave, by kind, and whether one of a kind is new to the account.
	/// </summary>
	public CardCounter CardCounter { get; private set; }

	public bool BattleSceneToWorldMap { get; set; }
	public bool HuntingSceneToArena { get; set; }

	public int BattleType { get; set; }
	public int PvpBattleID { get; set; }
	public int PvpMatchID { get; set; }
	public int PvpSlot { get; set; }
	public byte[] PvpCharOrders { get; private set; }

	public BattleData()
	{
		CardCounter = new CardCounter();
		PvpCharOrders = new byte[10];
		Clear();
	}

	/// <summary>
	/// Starts a new spot or floor: battle ids, rewards and tower state are dropped.
	/// </summary>
	public void Clear()
	{
		battleIDs.Clear();
		clearItemCards.Clear();
		clearSoulCards.Clear();
		selectItemCards.Clear();
		items.Clear();
		monsterCards.Clear();
		monsterPieces.Clear();
		monsterCombines.Clear();
		itemUpgrades.Clear();
		monsterUpgrades.Clear();
		exp = 0;
		gold = 0;
		TotalGold = 0;
		SpotIndex = 0;
		BattleCount = 0;
		IsTowerJoin = false;
		IsGoldRoom = false;
		TowerReward = null;
		CardCounter.Clear();
	}

	public void PushBattleID(int battleID) { battleIDs.Enqueue(battleID); }
	public bool PopBattleID(ref int battleID) { return Pop(battleIDs, ref battleID); }
	public int GetBattleIDCount() { return battleIDs.Count; }
	public bool VerifyBattleID() { return battleIDs.Count > 0; }

	public void PushExp(long value) { exp += value; }
	public void PushGold(long value) { gold += value; TotalGold += value; }

	/// <summary>
	/// Experience gained since the last call.
	/// </summary>
	public long PopExp()
	{
		long value = exp;
		exp = 0;
		return value;
	}

	/// <summary>
	/// Gold gained since the last call; TotalGold keeps the battle's sum.
	/// </summary>
	public long PopGold()
	{
		long value = gold;
		gold = 0;
		return value;
	}

	public void PushClearItemCardData(ItemData item) { clearItemCards.Enqueue(item); }
	public bool PopClearItemCardData(ref ItemData item) { return Pop(clearItemCards, ref item); }
	public bool PopClearSoulCardData(ref SoulCardData card) { return Pop(clearSoulCards, ref card); }
	public int GetClearItemCount() { return clearItemCards.Count + clearSoulCards.Count; }

	public void PushSelectItemCardData(ItemData item) { selectItemCards.Enqueue(item); }
	public bool PopSelectItemCardData(ref ItemData item) { return Pop(selectItemCards, ref item); }

	public void PushItemData(ItemData item)
	{
		items.Enqueue(item);
		if (item != null)
			CardCounter.Increase(GetCardType(item));
	}
	public bool PopItemData(ref ItemData item) { return Pop(items, ref item); }
	public void SetNewItemData(ItemData item) { CardCounter.SetNewCard(GetCardType(item), true); }

	public void PushMonsterCard(SoulCardData card)
	{
		monsterCards.Enqueue(card);
		CardCounter.Increase(CardCounter.CardTypes.Soul);
	}
	public bool PopMonsterCard(ref SoulCardData card) { return Pop(monsterCards, ref card); }
	public void SetNewMonsterCard(SoulCardData card) { CardCounter.SetNewCard(CardCounter.CardTypes.Soul, true); }

	/// <summary>
	/// A piece already waiting is not queued twice (a hunting win reports it to both the session and the scene).
	/// </summary>
	public void PushMonsterPiece(SoulPieceData piece)
	{
		if (monsterPieces.Contains(piece))
			return;
		monsterPieces.Enqueue(piece);
		CardCounter.Increase(CardCounter.CardTypes.Piece);
	}
	public bool PopMonsterPiece(ref SoulPieceData piece) { return Pop(monsterPieces, ref piece); }
	public void SetNewMonsterPiece(SoulPieceData piece) { CardCounter.SetNewCard(CardCounter.CardTypes.Piece, true); }

	public void PushMonsterCombine(MonsterCardPieceCombine combine) { monsterCombines.Enqueue(combine); }
	public bool PopMonsterCombine(ref MonsterCardPieceCombine combine) { return Pop(monsterCombines, ref combine); }

	/// <summary>
	/// Level before the upgrade, kept by the card's ID until the result screen takes it.
	/// </summary>
	public void PushItemCardUpgrade(ItemCardUpgrade upgrade) { itemUpgrades[upgrade.ID] = upgrade; }
	public bool PopItemCardUpgrade(int id, ref ItemCardUpgrade upgrade) { return Pop(itemUpgrades, id, ref upgrade); }
	public void PushMonsterCardUpgrade(MonsterCardUpgrade upgrade) { monsterUpgrades[upgrade.ID] = upgrade; }
	public bool PopMonsterCardUpgrade(int id, ref MonsterCardUpgrade upgrade) { return Pop(monsterUpgrades, id, ref upgrade); }

	private static CardCounter.CardTypes GetCardType(ItemData item)
	{
		if (item is ItemGrowthStoneData)
			return CardCounter.CardTypes.Stone;
		if (item is ItemPotionData)
			return CardCounter.CardTypes.Potion;
		return CardCounter.CardTypes.Item;
	}

	private static bool Pop<T>(Queue<T> queue, ref T value)
	{
		if (queue.Count == 0)
			return false;
		value = queue.Dequeue();
		return true;
	}

	private static bool Pop<T>(Dictionary<int, T> map, int id, ref T value)
	{
		if (!map.TryGetValue(id, out value))
			return false;
		map.Remove(id);
		return true;
	}
}
