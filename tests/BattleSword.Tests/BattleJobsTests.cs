using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// The battle jobs as a user runs them in the Player: the simulation starts offline on the dummy data, and from the
/// lobby against the server stand-in started here: world map and helper, cutscenes, battles, result, resume, tower.
/// </summary>
public class BattleJobsTests : GameJobs
{
	/// <summary>A content scene started directly: a simulation on the dummy data.</summary>
	private void Start(string scene)
	{
		EngineHost.Reset();
		Boot(NewDevice(), false, scene);
	}

	/// <summary>Runs the game (virtual time only) until the condition holds, at most that many seconds.</summary>
	private static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f)
			EngineHost.Run(0.5f, false);
		return done();
	}

	/// <summary>A field or property of the scene's script, e.g. "missionState.CurrentState", as text.</summary>
	private static string Field(string path)
	{
		object o = EngineHost.Roots.First(r => r.name == Application.loadedLevelName).GetComponents<MonoBehaviour>()[0];
		const BindingFlags all = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;
		foreach (string name in path.Split('.'))
			for (Type t = o.GetType(); o != null && t != null; t = t.BaseType)
			{
				MemberInfo m = (MemberInfo)t.GetField(name, all) ?? t.GetProperty(name, all);
				if (m != null) { o = m is FieldInfo f ? f.GetValue(o) : ((PropertyInfo)m).GetValue(o); break; }
			}
		return o == null || (o is UnityEngine.Object u && !u) ? null : o.ToString();
	}

	[Fact]
	public void MissionSimulationFightsWithSkillsSummonAndPauseToTheResult()
	{
		Start("BattleMissionScene");
		Assert.True(RunUntil(() => Screen().Contains("\"[Normal] Proving Field\"") && Field("isLockTouch") == "False", 20));
		Assert.Equal("", PlayerHost.Execute("click"));
		Assert.True(RunUntil(() => Field("missionState.CurrentState") == "WaitingBattle" || Screen().Contains("Goblin"), 10));
		PlayerHost.Execute("click ibtn_PetSummons1");
		PlayerHost.Execute("click ibtn_SkillButton1");
		Assert.Contains("Knight Skill I", Screen());
		PlayerHost.Execute("click ibtn_PauseButton");
		Assert.Contains("ibtn_Play*", Screen());
		PlayerHost.Execute("click ibtn_Play");
		Assert.DoesNotContain("ibtn_Play*", Screen());
		PlayerHost.Execute("click ckb_AutoButton");
		Assert.Contains("AUTO\\nPLAY ON", Screen());
		Assert.True(RunUntil(() => Application.loadedLevelName == "BattleResultScene" && Screen().Contains("ClearReward"), 120));
		Assert.Contains("ItemCardUIForSpotClear", Screen());
	}

	[Fact]
	public void BossSimulationDiesRevivesAndWins_TowerSimulationClearsTheFloor()
	{
		Start("BattleBossScene");
		Assert.True(RunUntil(() => Screen().Contains("AUTO\\nPLAY OFF"), 20));
		PlayerHost.Execute("click ckb_AutoButton");
		Assert.True(RunUntil(() => Field("bossState.CurrentState") == "GameOver", 60));
		Assert.True(RunUntil(() => Field("bossState.CurrentState") == "Battle", 20));
		Assert.True(RunUntil(() => Application.loadedLevelName == "WorldMapScene", 120));

		Start("BattleTowerScene");
		Assert.True(RunUntil(() => Screen().Contains("AUTO\\nPLAY OFF"), 20));
		PlayerHost.Execute("click ckb_AutoButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "SpatiotemporalTowerScene" && Screen().Contains("\"Floor 1\""), 120));
	}

	[Fact]
	public void MonsterTestListsMonstersAndFightsThePickedOne()
	{
		Start("DevelopTestMissionScene");
		Assert.True(RunUntil(() => Screen().Contains("1201/Stone Golem*"), 20));
		PlayerHost.Execute("click 1201/Stone Golem");
		Assert.Contains("SelectedMonster \"1201/Stone Golem\"", Screen());
		PlayerHost.Execute("click ckb_AutoButton");
		Assert.True(RunUntil(() => Screen().Contains("\"LV1 Stone Golem\"") && Field("battleState.CurrentState") == "Battle", 20));
		Do("key F9");
		Assert.True(RunUntil(() => Field("battleState.CurrentState") == "GameClear", 60));
	}

	[Fact]
	public void WorldMapSpotHelperAndTheSpotsCutscene()
	{
		ToLobby("Mapper");
		ToHelperList();
		Do("click dragItem_0/Info/ibtn_WithPlay");
		See("\"No video is ready. Please wait.\"");
		IntoFirstBattle();
		Assert.Equal("BattleMissionScene", Application.loadedLevelName);
	}

	/// <summary>From the lobby (the hero has no skill equipped) to that area of world 1: the first tap selects, the second opens.</summary>
	private static void ToWorld1Area(int area)
	{
		See("ibtn_MainButton_Mission*\n");
		Run(2);
		Do("click ibtn_MainButton_Mission");
		See("\"No skill is equipped.");
		Assert.DoesNotContain("ibtn_ButtonCenter", Screen());
		Do("click ibtn_ButtonOk");
		See("ibtn_world_1*");
		Run(1);
		Do("click ibtn_world_1", "click ibtn_missionButton_" + area);
		Run(1);
		Do("click ibtn_missionButton_" + area);
	}

	[Fact]
	public void AnAreaOpenedBeforeItsFirstSpotIsCleared_ItsSecondSpotPlaysOnlyAfterTheFirst()
	{
		GameServer.Account me = AsDeveloper();
		ToWorld1Area(4);
		See("txt_Name \"Proving Arena\"");
		// The second spot waits for the first: its join is refused and costs no energy.
		int energy = me.Characters[0].Energy;
		Do("click ibtn_levelButton_2");
		Run(1);
		Do("click ibtn_levelButton_2");
		See("ibtn_PlayAlone*");
		Do("click ibtn_PlayAlone");
		See("\"You cannot enter this spot.\"");
		Assert.Equal("WorldMapScene", Application.loadedLevelName);
		Assert.Equal(energy, me.Characters[0].Energy);
		Do("click ibtn_Close", "click ibtn_levelButton_1");
		Run(1);
		Do("click ibtn_levelButton_1");
		See("txt_NickName \"GM\"");
		Do("click ibtn_PlayAlone");
		See("Label_QuestSubject \"[Normal] Proving Field\"");
		Run(3);
		Do("click ckb_AutoButton");
		See("ClearReward", 120);
		// Cleared, the first spot opens the second, which now plays.
		Assert.True(Until(() => Enumerable.Range(1, 3).All(k => PlayerHost.Execute("click ItemCardUIForSpotClear#" + k) != null) && Screen().Contains("txt_RewardNumber \"0\""), 60));
		See("ibtn_NextStage*\n");
		Do("click ibtn_NextStage");
		See("ibtn_PlayAlone*");
		Do("click ibtn_PlayAlone");
		// Its monsters are the second spot's (levels 9 and 10).
		Assert.True(Until(() => Regex.IsMatch(Screen(), "Label_MonsterName \"LV(9|10) ")));
	}

	[Fact]
	public void MissionWonToTheResultChestsAndTheNextSpot()
	{
		ToLobby("Fighter");
		ToHelperList();
		IntoFirstBattle();
		Run(3);
		// Paused in the fight (a monster hit below 100), the battle holds its health figures; resumed, it goes on.
		Do("click ckb_AutoButton");
		Assert.True(Until(() => Regex.IsMatch(Screen(), "Label_SliderValue \"[1-9][0-9]?\"")));
		Func<string> health = () => string.Join("\n", Regex.Matches(Screen(), "(Label_SliderValue|sld_CharacterHP|pgsb_PetHp) .*").Select(m => m.Value));
		Do("click ibtn_PauseButton");
		Run(1);
		string paused = health();
		Run(5);
		Assert.Equal(paused, health());
		Do("click ibtn_Play");
		Assert.True(Until(() => health() != paused));
		// Left through the pause menu while the world turns to the next wave, the spot is played again to its result.
		Assert.True(Until(() => Field("world.IsPlaying") == "True", 60));
		Do("click ibtn_PauseButton", "click ibtn_WorldMap", "click ibtn_ButtonOk");
		See("txt_Comment \"(0/9)\"");
		ToFirstSpot();
		Do("click ibtn_PlayAlone");
		Assert.True(Until(() => Application.loadedLevelName == "BattleMissionScene"));
		See("ClearReward", 120);
		Assert.Equal("BattleResultScene", Application.loadedLevelName);
		See("txt_RewardNumber \"3\"");
		// The user taps the chests until all three are opened.
		Assert.True(Until(() => Enumerable.Range(1, 3).All(k => PlayerHost.Execute("click ItemCardUIForSpotClear#" + k) != null) && Screen().Contains("txt_RewardNumber \"0\""), 60));
		// Three different cards of the spot's five turn face up; the kills gave soul pieces.
		See("ibtn_NextStage*\n");
		Assert.Equal(3, Regex.Matches(Screen(), "Front_Label_CardName \"([^\"]+)\"").Select(m => m.Groups[1].Value).Distinct().Count());
		Assert.Matches("txt_RewardPiece \"Soul pieces x [1-9]", Screen());
		Do("click ibtn_NextStage");
		See("ibtn_PlayAlone*");
		Do("click ibtn_PlayAlone");
		Assert.True(Until(() => Application.loadedLevelName == "BattleMissionScene" && Screen().Contains("ckb_AutoButton")));
	}

	[Fact]
	public void ABossFightLost_RevivedForRubiesAndWonToTheResult()
	{
		// Below the highest level, so that the boss can fell the hero.
		GameServer.Account me = AsDeveloper(a => { a.Characters[0].Level = 50; a.Add(1, (int)ItemTableData.PresetIndexes.HEALTH_POTION, 3, 0, 0); });
		int rubies = me.Ruby;
		ToWorld1Area(3);
		See("txt_Name \"Golem Gate\"");
		Do("click ibtn_levelButton_1");
		// The hero stands idle under the boss until he falls; the revive costs rubies.
		See("Label_MainTitle \"Battle Revive\"", 400);
		Assert.Contains("sld_CharacterHP slider=0\n", Screen());
		Do("click Button_BuyOK_1");
		See("sld_CharacterHP slider=1\n");
		Assert.Equal(rubies - 5, me.Ruby);
		// The potion counts are the inventory's again.
		Assert.Contains("txt_HPPotion \"3\"", Screen());
		// Revived, the hero fights on (on auto) to the boss's defeat and the result.
		Do("click ckb_AutoButton");
		See("ClearReward", 300);
		Assert.Equal("BattleResultScene", Application.loadedLevelName);
	}

	[Fact]
	public void ABattleCutOffResumesOnTheNextStart()
	{
		string device = ToLobby("Quitter");
		ToHelperList();
		IntoFirstBattle();
		Run(5);
		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		Assert.True(Until(() => Application.loadedLevelName == "BattleContinueScene"));
		See("Label_QuestSubject \"[Normal] Whispering Woods\"");
		Assert.Equal("BattleMissionScene", Application.loadedLevelName);
	}

	[Fact]
	public void TowerFloorsBattleAndReward()
	{
		AsDeveloper();
		See("ibtn_MainButton_Tower*\n");
		Run(2);
		Do("click ibtn_MainButton_Tower");
		See("Label_FloorEntrance");
		Assert.Contains("txt_Floor \"Floor 1\"", Screen());
		Do("click ibtn_GameStart");
		Assert.True(Until(() => Application.loadedLevelName == "BattleTowerScene" && Screen().Contains("ckb_AutoButton")));
		Run(3);
		Do("click ckb_AutoButton");
		See("Label_RewardItemList \"", 120);
		See("\"Floor 1 cleared!\"", 0);
		Do("click ibtn_Ok");
		See("Label_FloorEntrance");
		See("\"Enter floor 2\"", 0);
	}

	[Fact]
	public void TheTutorialAfterTheFirstCharacterThroughItsScenesAndBattles()
	{
		string device = ToCreate();
		Nickname("Pupil");
		CreateKnight();
		System.Collections.Generic.List<string> seen = PlayTutorial();
		string[] steps = { "Monsters!", "Defeat them all.", "You got a soul card.", "Soul cards in your deck", "New equipment!", "Drag equipment",
			"Use your skills", "Reinforce your weapon.", "Feed spare equipment", "Go out on a mission.", "Pick a spot", "Build up combos",
			"Open two chests", "Hunt other heroes", "A rival hero!", "Defeat the rival", "Visit the shop.", "Here is a soul card",
			"That is all." };
		Assert.Equal(steps.Length, seen.Count);
		Assert.All(steps.Zip(seen), step => Assert.Contains(step.First, step.Second));
		Assert.NotNull(NetworkSession.Instant.Data.Account.MonsterInventory.FindDataByTableIndex(8026));

		// The next start goes to the lobby: the tutorial is not offered again.
		Again(device);
		See("\"Tutorial complete\"");
		Assert.Equal("MainLobbyScene", Application.loadedLevelName);
	}
}
