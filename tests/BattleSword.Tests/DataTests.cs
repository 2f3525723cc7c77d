/*
 * Checks the game's data layer against the real asset tables. LoadTables gives each fact a fresh
 * engine world with its own temporary persistent folder and waits until the Document singleton has
 * read every table. The facts then query DocumentTable directly, or through the models built on
 * it: avatar specs, spots and the world map, tutorials and rank rewards. The battle, mail and
 * cinema facts build their objects without loading any table.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class DataTests
{
	/// <summary>
	/// A fresh world whose Document has loaded every table from the asset files.
	/// </summary>
	internal static DocumentTable LoadTables()
	{
		// A new folder name on every call keeps files saved by one fact from being read by the
		// next; Reset then starts the engine over with that folder.
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));
		EngineHost.Reset();
		BattleSword.InitializeAssetFiles();
		// Initialize only starts the load; the loop steps at most 100 engine frames until IsReady,
		// and the assert fails the fact if loading needs more.
		MonoSingleton<Document>.Instant.Initialize();
		for (int i = 0; i < 100 && !MonoSingleton<Document>.Instant.IsReady; i++)
			EngineHost.Frame();
		Assert.True(MonoSingleton<Document>.Instant.IsReady);
		return MonoSingleton<Document>.Instant.Table;
	}

	[Fact]
	public void EveryTableLoadsAndTheRowsTheJobsUseAreFound()
	{
		DocumentTable table = LoadTables();
		// GetDataCount is generic, so reflection closes it over each record type found at run
		// time. Every BS_BASE_DATA subclass but BS_SHOP_ITEM must have at least one row, and the
		// type name is the failure message.
		foreach (Type record in typeof(BS_BASE_DATA).Assembly.GetTypes())
			if (record.IsSubclassOf(typeof(BS_BASE_DATA)) && record != typeof(BS_SHOP_ITEM))
				Assert.True(0 < (int)typeof(DocumentTable).GetMethod("GetDataCount").MakeGenericMethod(record).Invoke(table, null), record.Name);

		// Every job and sex pair must find its creation row, and the first equipment and pet slots
		// of that row must name existing rows. A dummy character must exist for the arguments 1000
		// and 2000, and the stat row keyed by the job's number must name a base skill that exists.
		foreach (AvatarData.JobType job in Enum.GetValues(typeof(AvatarData.JobType)))
			foreach (AvatarData.SexType sex in Enum.GetValues(typeof(AvatarData.SexType)))
			{
				BS_CHARACTER_CREATE_DATA create = table.FindCharacterCreateData(sex, job);
				Assert.NotNull(table.FindData<BS_ITEM_INFO>(create.itemEquipSlot[0]));
				Assert.NotNull(table.FindData<BS_PET_CARD>(create.petEquipSlot[0]));
				Assert.NotNull(table.FindCharacerDummyData(sex, job, 1000, 2000));
				Assert.NotNull(table.FindData<BS_SKILL_ACTIVE>(table.FindData<BS_CHAR_STAT>((int)job).charBaseSkill));
			}
		Assert.Equal("CHARACTER/KNIGHT/KNI_M_BONE.prefab", new AvatarSpec(AvatarData.SexType.Man, AvatarData.JobType.Knight, 1).bonePath);

		// Spot 1001's normal mob group and clear mob must be real rows, and SpotData turns the
		// same row into its intro cinema path and its world prefab path.
		BS_SPOT_INFO spot = table.FindData<BS_SPOT_INFO>(1001);
		Assert.NotNull(table.FindData<BS_BATCH_MOB>(spot.batchNormalMobGroup));
		Assert.NotNull(table.FindData<BS_MOB_INFO>(spot.batchClearMob));
		Assert.Equal("CINEMA/Forest_Start.bytes", new SpotData(spot).IntroCinemaPath);
		Assert.Equal("WORLD/FOREST/Forest_Map.prefab", new SpotData(spot).Resource.worldPath);

		// The odd attendance table holds exactly 28 rows.
		Assert.Equal(28, table.GetDataCount<BS_ATTENDANCE_REWARD_ODD>());
		BS_ATTENDANCE_REWARD_EVEN day = table.GetData<BS_ATTENDANCE_REWARD_EVEN>(0);
		// A day names its posts through postIndex, which GetArrayInt turns into numbers; the
		// attachment of the first post must be an existing item.
		Assert.NotNull(table.FindData<BS_ITEM_INFO>(table.FindData<BS_POST_INFO>(day.GetArrayInt(day.postIndex)[0]).attachmentItemIndex));
		Assert.True(table.FindData<BS_POST_INFO>(5).CheckAttribute(BS_POST_INFO.AttributeValues.PostGacha));
		Assert.NotNull(table.FindData<BS_SPOT_INFO>(table.FindData<BS_TOWERSET>(1).spotIndex));
		Assert.True(table.GetDataCount<BS_TUTORIAL_DATA>() > 13);
		Assert.True(table.GetDataCount<BS_RANK_BATTLE_MSG>() > 0);
		Assert.True(table.GetDataCount<BS_LOADING_TOOLTIP>() > 0);
		// World 1's name key is looked up through Localization, so the localized text must be
		// loaded along with the tables.
		Assert.Equal("Verdant Plains", Localization.instance.Get(table.FindData<BS_WORLD_INFO>(1).worldNameLoc.ToString()));
	}

	[Fact]
	public void LevelTablesGiveTheValuesOfTheLevelAndTheGrowthType()
	{
		DocumentTable table = LoadTables();
		// Character level 2 needs 400 experience and gives 22 energy and 2 skill points. The pet
		// and item lookups take a second argument, so the same level differs by it: pet level 2
		// has capacity 480 with 3 and sell cost 300 with 2.
		Assert.Equal(400, table.GetCharacterLevelExperienceCapacity(2));
		Assert.Equal(22, table.GetCharacterLevelEnergy(2));
		Assert.Equal(2, table.GetCharacterSkillPoint(2));
		Assert.Equal(480, table.GetPetLevelExperienceCapacity(2, 3));
		Assert.Equal(300, table.GetPetLevelSellCost(2, 2));
		Assert.Equal(300, table.GetItemLevelExperienceCapacity(3, 1));
		Assert.Equal(900, table.GetItemLevelGoldValue(3, 3));
		// Item level 3 has a gold value of 900 with 3 but 0 with 4, and level 99, past the table,
		// gives 0 energy rather than failing.
		Assert.Equal(0, table.GetItemLevelGoldValue(3, 4));
		Assert.Equal(0, table.GetCharacterLevelEnergy(99));

		// Knight hp "60//300" with the formula A * level + B.
		AvatarSpec spec = new AvatarSpec(AvatarData.SexType.Man, AvatarData.JobType.Knight, 5);
		Assert.Equal(600, spec.ability.health);
		// The experience capacity of the level 5 spec comes from the character level table.
		Assert.Equal(2500, spec.experienceCapacity);
	}

	[Fact]
	public void SpotsOpenOneAfterAnotherAndAreasAndWorldsFollowTheirSpots()
	{
		// WorldMapData builds itself from the loaded tables, so they must be loaded even though
		// the returned table is not used here.
		LoadTables();
		WorldMapData map = new WorldMapData();
		WorldData world = map.GetWorldData(0);
		AreaData area = world.FindAreaData(101);
		// Before anything is cleared, only the first spot of area 101 is New and the others are
		// Lock. The area takes New from its spots, while area 102 and world 2, with no open spot,
		// report None.
		Assert.Equal(new[] { OpenData.OpenTypes.New, OpenData.OpenTypes.Lock, OpenData.OpenTypes.Lock },
			new[] { area.GetSpotData(0).OpenType, area.GetSpotData(1).OpenType, area.GetSpotData(2).OpenType });
		Assert.Equal(OpenData.OpenTypes.New, area.GetOpenTypes());
		Assert.Equal(OpenData.OpenTypes.None, world.FindAreaData(102).GetOpenTypes());
		Assert.Equal(OpenData.OpenTypes.None, map.FindWorldData(2).GetOpenTypes());

		// Clearing a spot opens the spots naming it; a boss spot opens from either of two.
		Assert.Equal(new[] { 1011, 1021 }, map.FindSpotDataToTableIndex(1003).OpenSpotIndex.ToArray());
		foreach (int index in new[] { 1001, 1002, 1003 })
			map.FindSpotDataToTableIndex(index).OpenType = OpenData.OpenTypes.Clear;
		// With its three spots cleared, area 101 reports Clear, but world 0 stays New because only
		// 3 of its 9 spots are clear.
		Assert.Equal(OpenData.OpenTypes.Clear, area.GetOpenTypes());
		Assert.Equal(3, world.GetClearSpotCount());
		Assert.Equal(9, world.GetAllSpotCount());
		Assert.Equal(OpenData.OpenTypes.New, world.GetOpenTypes());
		// World 0's boss counts as cleared only once spot 1021, one of the two spots that 1003
		// opens, is clear.
		Assert.False(map.IsBossClear(0));
		map.FindSpotDataToTableIndex(1021).OpenType = OpenData.OpenTypes.Clear;
		Assert.True(map.IsBossClear(0));

		int areaIndex = 0, worldIndex = 0;
		// Spot 20003 lies in the spatiotemporal tower, so both the area and the world come back as
		// SpatiotemporalTowerIndex rather than as a position in the normal list.
		Assert.True(map.GetCurrentSpotAreaWorld(20003, ref areaIndex, ref worldIndex));
		Assert.Equal(WorldMapData.SpatiotemporalTowerIndex, areaIndex);
		Assert.Equal(WorldMapData.SpatiotemporalTowerIndex, worldIndex);
		Assert.Equal(AreaData.AreaTypes.Tower, map.GetSpatiotemporalTowerData().GetAreaData(0).AreaType);
		Assert.NotNull(map.GetTutorialWorldData().GetAreaData(0).FindSpotData(9001));

		// Rebuilding starts every spot over.
		map.ReGerneraterWorldData();
		// After the rebuild, spot 1002 is Lock again. The level range 1 to 4 is read from the area
		// object taken before the rebuild.
		Assert.Equal(OpenData.OpenTypes.Lock, map.FindSpotDataToTableIndex(1002).OpenType);
		Assert.Equal(1, area.MonsterMinLevel);
		Assert.Equal(4, area.MonsterMaxLevel);
	}

	[Fact]
	public void BattleRewardsQueueUntilTakenAndGoldKeepsItsTotal()
	{
		BattleData battle = new BattleData();
		battle.PushBattleID(7);
		battle.PushGold(100);
		battle.PushGold(50);
		battle.PushExp(30);
		// Gold pushed twice is popped as one sum, 100 + 50 = 150, and the next pop finds 0, while
		// TotalGold still holds the 150.
		Assert.Equal(150, battle.PopGold());
		Assert.Equal(0, battle.PopGold());
		Assert.Equal(150, battle.TotalGold);
		Assert.Equal(30, battle.PopExp());
		int id = 0;
		Assert.True(battle.VerifyBattleID());
		// The battle ID comes out once; a second pop returns false.
		Assert.True(battle.PopBattleID(ref id));
		Assert.Equal(7, id);
		Assert.False(battle.PopBattleID(ref id));

		battle.PushMonsterCardUpgrade(new MonsterCardUpgrade(3, 8001, 2, 10, 100));
		MonsterCardUpgrade upgrade = null;
		// An upgrade is popped only by the first value it was built with. Asking for 4 returns
		// false and leaves it queued, so the pop with 3 still finds it.
		Assert.False(battle.PopMonsterCardUpgrade(4, ref upgrade));
		Assert.True(battle.PopMonsterCardUpgrade(3, ref upgrade));
		Assert.Equal(2, upgrade.level);
		battle.IsTowerJoin = true;
		// Clear resets both TotalGold and the tower flag.
		battle.Clear();
		Assert.False(battle.IsTowerJoin);
		Assert.Equal(0, battle.TotalGold);
	}

	[Fact]
	public void MailIsReadInBatchesAndCinemasAreWatchedOnce()
	{
		PostList posts = new PostList();
		for (int i = 1; i <= 12; i++)
			posts.Add(new PostData(i, "friend", 8001, string.Empty, 1, 80001, 1, 0));
		// A post whose id is already in the list is not added, so the count stays 12.
		posts.Add(new PostData(3, "again", 8001, string.Empty, 1, 80001, 1, 0));
		Assert.Equal(12, posts.Count);
		// Reads go out in batches of ten. The first list holds ten ids and ReadAllListCount keeps
		// the 2 left over; the next call returns 11 and 12, and the count drops to 0.
		Assert.True(posts.SyncPostReadList());
		Assert.Equal(10, posts.GetReadPostList().Count);
		Assert.Equal(2, posts.ReadAllListCount);
		Assert.Equal(new long[] { 11, 12 }, posts.GetReadPostList().ToArray());
		Assert.Equal(0, posts.ReadAllListCount);
		// An expiry value of 3600 gives 10:00 on 1 January 1970, so the expiry is counted from the
		// epoch rather than from the current time.
		Assert.Equal(new DateTime(1970, 1, 1, 10, 0, 0), new PostData(1, "", 0, "", 1, 0, 0, 3600).ExpireDate);

		CinemaData cinema = new CinemaData();
		// The first path asked about becomes the path GetPath returns, and Complete marks only
		// that path as watched.
		Assert.False(cinema.IsComplete("CINEMA/A.bytes"));
		Assert.Equal("CINEMA/A.bytes", cinema.GetPath());
		cinema.Complete();
		Assert.True(cinema.IsComplete("CINEMA/A.bytes"));
		Assert.False(cinema.IsComplete("CINEMA/B.bytes"));
	}

	[Fact]
	public void TutorialEntriesTakeTheirStepsAndTheDropsOfTheJob()
	{
		DocumentTable table = LoadTables();
		// Tutorial row 0 belongs to spot 9001 and has two steps: a message, then a step with no
		// target.
		TutorialData first = new TutorialData(table.GetData<BS_TUTORIAL_DATA>(0));
		Assert.Equal(9001, first.SpotIndex);
		Assert.Equal(2, first.GetStepCount());
		Assert.Equal(TutorialStep.StepTypes.Message, first.GetStep(0).StepType);
		Assert.False(string.IsNullOrEmpty(first.GetStep(0).GetMessage()));
		Assert.True(first.GetStep(1).IsEmptyTarget());

		// The second step of row 1 points at the monster card main button and places its hint at
		// the bottom.
		TutorialStep touch = new TutorialData(table.GetData<BS_TUTORIAL_DATA>(1)).GetStep(1);
		Assert.Equal("ibtn_MainButton_MonsterCard", touch.TargetName);
		Assert.Equal(TutorialStep.LocationType.Bottom, touch.GetLocationType());

		// Drops depend on the job. For an Assassin the first is item 21001, and the second has
		// element 1 and names an existing pet card.
		var drops = new TutorialItem(table.GetData<BS_TUTORIAL_ITEM>(0)).GetItemDataList(AvatarData.JobType.Assassin);
		Assert.Equal(21001, drops[0].tableIndex);
		Assert.Equal(1, drops[1].element);
		Assert.NotNull(table.FindData<BS_PET_CARD>(drops[1].tableIndex));
	}

	[Fact]
	public void RankRewardsAreFoundByRankRateAndBattlesJoined()
	{
		LoadTables();
		RankBattleRewardData rewards = ScriptSingleton<RankBattleRewardData>.Instant;
		// By absolute rank, rank 1 finds reward 1 while rank 50 finds none and gives index 0.
		// Relative rate 85 finds reward 3, and 12 battles joined find join reward 5.
		Assert.Equal(1, rewards.GetRankRewardDataByABS(1).index);
		Assert.Equal(0, rewards.GetRankRewardDataByABS(50).index);
		Assert.Equal(3, rewards.GetRankRewardDataByREL(85).index);
		Assert.Equal(5, rewards.GetJoinRewardDataByCount(12).index);
		Assert.Equal(4, rewards.GetRankRewardData().Count);
		Assert.Equal(2, rewards.GetJoinRewardData().Count);

		// Floor keys differ from floor indexes: key 1 holds the floor with Index 2,
		// FindFloorKeyIndex(2) returns 1, and key 5 holds no floor.
		FloorInfo floor = FloorInfoManager.Instance.FindFloor(1);
		Assert.Equal(2, floor.Index);
		Assert.Equal(1, FloorInfoManager.Instance.FindFloorKeyIndex(2));
		Assert.Null(FloorInfoManager.Instance.FindFloor(5));
	}
}
