using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The battle jobs as a user runs them in the Player: simulation starts, cutscenes, and from the lobby.</summary>
public class BattleJobsTests
{
	/// <summary>A fresh process for the game: its once-a-run start-up and plain singletons forgotten, then the scene.</summary>
	private static void Start(string scene)
	{
		EngineHost.Reset();
		typeof(BattleSword).GetField("once", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		typeof(ResourceLoader).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(BattleSword).GetProperty("IsSimulation").GetSetMethod(true).Invoke(null, new object[] { false });
		foreach (Type t in typeof(BattleSword).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null))
			typeof(ScriptSingleton<>).MakeGenericType(t).GetField("instant", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		EngineHost.PersistentDataPath = Path.Combine(Path.GetTempPath(), "battle-jobs-" + Guid.NewGuid().ToString("N"));
		PlayerHost.Start(scene);
	}

	/// <summary>Runs the game (virtual time only) until the condition holds, at most that many seconds.</summary>
	private static bool RunUntil(Func<bool> done, float seconds)
	{
		for (float t = 0; t < seconds && !done(); t += 0.5f)
			EngineHost.Run(0.5f, false);
		if (!done()) Console.Error.WriteLine("DBG " + Application.loadedLevelName + " " + Time.time + "\n" + Screen());
		return done();
	}

	private static string Screen() { return PlayerHost.Execute("screen"); }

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
	public void J43_MissionSimulationFightsWithSkillsSummonAndPauseToTheResult()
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
	public void J43_BossSimulationDiesRevivesAndWins_TowerSimulationClearsTheFloor()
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
	public void J44_MonsterTestListsMonstersAndFightsThePickedOne()
	{
		Start("DevelopTestMissionScene");
		Assert.True(RunUntil(() => Screen().Contains("1201/Stone Golem*"), 20));
		PlayerHost.Execute("click 1201/Stone Golem");
		Assert.Contains("SelectedMonster \"1201/Stone Golem\"", Screen());
		PlayerHost.Execute("click ckb_AutoButton");
		Assert.True(RunUntil(() => Screen().Contains("\"LV1 Stone Golem\"") && Field("battleState.CurrentState") == "Battle", 20));
		EngineHost.PressKey(KeyCode.F9);
		Assert.True(RunUntil(() => Field("battleState.CurrentState") == "GameClear", 60));
	}
}
