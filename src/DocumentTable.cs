/// <summary>
/// Document의 테이블단: every Document/<Name>.bytes read into its record list.
/// 짝꿍: Document.cs
/// </summary>
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class DocumentTable : AsyncMonoBehaviour
{
	/// <summary>
	/// File name -> record class. A file starts with its row count (Int32), then the rows.
	/// </summary>
	private static readonly Dictionary<string, Type> Files = new Dictionary<string, Type>()
	{
		{ "AreaInfo",				typeof(BS_AREA_INFO) },
		{ "AttendenceRewardEven",	typeof(BS_ATTENDANCE_REWARD_EVEN) },
		{ "AttendenceRewardOdd",	typeof(BS_ATTENDANCE_REWARD_ODD) },
		{ "BatchMob",				typeof(BS_BATCH_MOB) },
		{ "CharCreate",				typeof(BS_CHARACTER_CREATE_DATA) },
		{ "CharCreateDummy",		typeof(BS_CHARACTER_CREATE_DUMMY) },
		{ "CharStat",				typeof(BS_CHAR_STAT) },
		{ "CineDub",				typeof(BS_CINE_DUBBING) },
		{ "CineInfo",				typeof(BS_CINE_INFO) },
		{ "ChoiceGachaCase",		typeof(BS_CHOICE_GACHA_CASE) },
		{ "ElementConnect",			typeof(BS_ELEMENT_CONNECT) },
		{ "ElementResistStep",		typeof(BS_ELEMENT_RESIST_STEP) },
		{ "Formal",					typeof(BS_FORMAL) },
		{ "ItemCollection",			typeof(BS_ITEM_COLLECTION) },
		{ "ItemInfo",				typeof(BS_ITEM_INFO) },
		{ "ItemLevelup",			typeof(BS_ITEM_LEVELUP) },
		{ "Level",					typeof(BS_LEVELUP) },
		{ "LoadingTooltip",			typeof(BS_LOADING_TOOLTIP) },
		{ "MobInfo",				typeof(BS_MOB_INFO) },
		{ "PetCard",				typeof(BS_PET_CARD) },
		{ "PetCardCollection",		typeof(BS_PET_CARD_COLLECTION) },
		{ "PetCardPiece",			typeof(BS_PET_CARD_PIECE) },
		{ "PetCardPieceGroup",		typeof(BS_PET_CARD_PIECE_GROUP) },
		{ "PostInfo",				typeof(BS_POST_INFO) },
		{ "ResCharCostume",			typeof(BS_RES_CHAR_COSTUME) },
		{ "ResItem",				typeof(BS_RES_ITEM) },
		{ "ResMob",					typeof(BS_RES_MOB) },
		{ "ResPetcard",				typeof(BS_RES_PET_CARD) },
		{ "ResPetCardPiece",		typeof(BS_RES_PET_CARD_PIECE) },
		{ "ResSkill",				typeof(BS_RES_SKILL) },
		{ "ResSpot",				typeof(BS_RES_SPOT) },
		{ "ShopItem",				typeof(BS_SHOP_ITEM_NEW) },
		{ "SkillActive",			typeof(BS_SKILL_ACTIVE) },
		{ "SkillAiInfo",			typeof(BS_SKILL_AI_INFO) },
		{ "SkillPassive",			typeof(BS_SKILL_PASSIVE) },
		{ "SkillTree",				typeof(BS_SKILLTREE_INFO) },
		{ "SpotInfo",				typeof(BS_SPOT_INFO) },
		{ "Status",					typeof(BS_STATUS) },
		{ "TutorialData",			typeof(BS_TUTORIAL_DATA) },
		{ "TutorialItem",			typeof(BS_TUTORIAL_ITEM) },
		{ "TutorialStep",			typeof(BS_TUTORIAL_STEP) },
		{ "WorldInfo",				typeof(BS_WORLD_INFO) },
		{ "RankBattleMsg",			typeof(BS_RANK_BATTLE_MSG) },
		{ "RankBattleReward",		typeof(RankRewadItem) },
		{ "TowerSet",				typeof(BS_TOWERSET) },
	};

	/// <summary>
	/// Rows per record class, in the order they were read; a row whose Read failed is left out, so
	/// the rows after it move up one index.
	/// </summary>
	private readonly Dictionary<Type, List<BS_BASE_DATA>> rows = new Dictionary<Type, List<BS_BASE_DATA>>();
	/// <summary>
	/// Per record class, maps a row index to the first row with that index; FindData looks only
	/// here.
	/// </summary>
	private readonly Dictionary<Type, Dictionary<int, BS_BASE_DATA>> indexes = new Dictionary<Type, Dictionary<int, BS_BASE_DATA>>();

	void Start()
	{
		foreach (var file in Files)
		{
			LoadTable("Document/" + file.Key + ".bytes", file.Value);
		}

		// RankBattleRewardData gets this table only after every file has been read, and Ready is
		// called last.
		ScriptSingleton<RankBattleRewardData>.Instant.Assign(this);
		Ready();
	}

	/// <summary>
	/// Reads the rows of one file; a missing file leaves its table empty. A repeated index keeps
	/// the first row for FindData.
	/// </summary>
	private void LoadTable(string path, Type type)
	{
		var list = new List<BS_BASE_DATA>();
		var map = new Dictionary<int, BS_BASE_DATA>();
		// Both maps get their entries before the asset check, so a missing file still gives null
		// from FindData and 0 from GetDataCount. Two file names mapped to the same class would
		// make the later file replace the earlier one's rows.
		rows[type] = list;
		indexes[type] = map;

		var asset = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as TextAsset;
		if (asset == null)
		{
			Debug.LogWarning("DocumentTable: no table " + path);
			return;
		}

		var reader = new TextAssetReader(asset, 0);
		int count = reader.ReadInt32();
		// The count from the file is an upper bound, because reading also stops once IsReadable is
		// false.
		for (int i = 0; i < count && reader.IsReadable(); i++)
		{
			// Every class in Files must derive from BS_BASE_DATA and have a public parameterless
			// constructor, because rows are built with Activator.CreateInstance and then cast.
			var data = (BS_BASE_DATA)Activator.CreateInstance(type);
			if (data.Read(reader))
			{
				list.Add(data);
				// With rows indexed 5, 7, 5 in that order, the map keeps the first 5, while
				// GetData still sees all three rows.
				if (!map.ContainsKey(data.index))
					map.Add(data.index, data);
			}
		}
	}

	public T FindData<T>(int index) where T : BS_BASE_DATA
	{
		Dictionary<int, BS_BASE_DATA> map;
		BS_BASE_DATA data;
		// Lookup uses the exact type T, so T must be the class registered in Files, not a base or
		// derived class.
		if (indexes.TryGetValue(typeof(T), out map) && map.TryGetValue(index, out data))
			return (T)data;
		return null;
	}

	/// <summary>
	/// The i-th row in file order, or null.
	/// </summary>
	public T GetData<T>(int i) where T : BS_BASE_DATA
	{
		List<BS_BASE_DATA> list;
		// i counts only the rows that read successfully, in file order.
		if (rows.TryGetValue(typeof(T), out list) && i >= 0 && i < list.Count)
			return (T)list[i];
		return null;
	}

	public int GetDataCount<T>() where T : BS_BASE_DATA
	{
		List<BS_BASE_DATA> list;
		return rows.TryGetValue(typeof(T), out list) ? list.Count : 0;
	}

	public BS_CHARACTER_CREATE_DATA FindCharacterCreateData(AvatarData.SexType sex, AvatarData.JobType job)
	{
		// Converts the enums to the table's sex and job indexes and hands over to the int
		// overload.
		return FindCharacterCreateData(AvatarData.GetSexIndex(sex), AvatarData.GetJobIndex(job));
	}

	public BS_CHARACTER_CREATE_DATA FindCharacterCreateData(int sexIndex, int jobIndex)
	{
		// A linear scan that returns the first row in file order with that sex and job index.
		for (int i = 0; i < GetDataCount<BS_CHARACTER_CREATE_DATA>(); i++)
		{
			var data = GetData<BS_CHARACTER_CREATE_DATA>(i);
			if (data.charSex == sexIndex && data.charClass == jobIndex)
				return data;
		}
		return null;
	}

	/// <summary>
	/// The dummy row of that sex and job whose index lies in [minIndex, maxIndex).
	/// </summary>
	public BS_CHARACTER_CREATE_DUMMY FindCharacerDummyData(AvatarData.SexType sex, AvatarData.JobType job, int minIndex, int maxIndex)
	{
		int sexIndex = AvatarData.GetSexIndex(sex);
		int jobIndex = AvatarData.GetJobIndex(job);
		for (int i = 0; i < GetDataCount<BS_CHARACTER_CREATE_DUMMY>(); i++)
		{
			var data = GetData<BS_CHARACTER_CREATE_DUMMY>(i);
			// The range is half-open: with minIndex 100 and maxIndex 200, index 199 matches and
			// 200 does not.
			if (data.charSex == sexIndex && data.charClass == jobIndex && data.index >= minIndex && data.index < maxIndex)
				return data;
		}
		return null;
	}

	public int GetCharacterLevelEnergy(int level)
	{
		var data = FindData<BS_LEVELUP>(level);
		// A missing level row gives 0, the same as a stored zero.
		return (data != null) ? data.charLVEnegy : 0;
	}

	public long GetCharacterLevelExperienceCapacity(int level)
	{
		var data = FindData<BS_LEVELUP>(level);
		return (data != null) ? data.charLVupExp : 0;
	}

	public int GetCharacterSkillPoint(int level)
	{
		var data = FindData<BS_LEVELUP>(level);
		return (data != null) ? data.charSkillPoint : 0;
	}

	/// <summary>
	/// Level tables hold one column per growth type; type 1 is the first column.
	/// </summary>
	public long GetItemLevelExperienceCapacity(int level, int type)
	{
		var data = FindData<BS_ITEM_LEVELUP>(level);
		// The row is found by level, and type then picks the column through GetColumn.
		return (data != null) ? GetColumn(data.itemLVupExp, type) : 0;
	}

	public int GetItemLevelGoldValue(int level, int type)
	{
		var data = FindData<BS_ITEM_LEVELUP>(level);
		return (data != null) ? (int)GetColumn(data.itemLVupGold, type) : 0;
	}

	public long GetPetLevelExperienceCapacity(int level, int type)
	{
		var data = FindData<BS_LEVELUP>(level);
		return (data != null) ? GetColumn(data.petLVupExp, type) : 0;
	}

	public int GetPetLevelSellCost(int level, int type)
	{
		var data = FindData<BS_LEVELUP>(level);
		return (data != null) ? (int)GetColumn(data.petSellCost, type) : 0;
	}

	private static long GetColumn(long[] columns, int type)
	{
		// type is 1-based and any out-of-range type gives 0: with three columns, type 1 reads
		// columns[0], type 3 reads columns[2], and type 0 or 4 gives 0.
		return (type >= 1 && type <= columns.Length) ? columns[type - 1] : 0;
	}

	private static long GetColumn(int[] columns, int type)
	{
		return (type >= 1 && type <= columns.Length) ? columns[type - 1] : 0;
	}
}
