using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>J45: the asset-build helpers called as the build tool calls them (both classes are internal to the game).</summary>
public class AssetBuildJobTests
{
	[Fact]
	public void J45_SvnLogBecomesThePatchMakeList_ErrorLogWritesItsFile()
	{
		string dir = Directory.CreateTempSubdirectory("asset-build-").FullName, svnLog = Path.Combine(dir, BADefine.svnLogFilename);
		string asset = "/trunk/Assets/BattleSword/Resource/AssetFiles/";
		File.WriteAllLines(svnLog, new[] {
			"------------------------------------------------------------------------",
			"r12 | dev | 2014-03-02 10:00:00 +0900 (Sun, 02 Mar 2014) | 1 line", "Changed paths:",
			"   M " + asset + "GUI/LobbyMain.prefab", "   A " + asset + "Document/ItemInfo.bytes", "   M " + asset + "GUI/LobbyMain.prefab.meta",
			"   M /trunk/src/MainLobbyScene.cs", "", "M " + asset + "GUI/OnlyInTheMessage.prefab",
			"------------------------------------------------------------------------",
			"r11 | dev | 2014-03-01 09:00:00 +0900 (Sat, 01 Mar 2014) | 1 line", "Changed paths:",
			"   D " + asset + "GUI/Old.prefab", "   M " + asset + "GUI/LobbyMain.prefab", "", "Old popup removed" });
		AutoBuildConfig.Instance.resRootDirectory = "D:/BattleSword";
		AutoBuildConfig.Instance.abMakeFilename = Path.Combine(dir, "ABMakeList.txt");
		object log = typeof(BattleSword).Assembly.GetType("ErrorLog").GetProperty("Instance").GetValue(null);
		Action<string, object[]> call = (method, args) => log.GetType().GetMethod(method).Invoke(log, args);

		call("LogStart", null);
		Activator.CreateInstance(typeof(BattleSword).Assembly.GetType("SVNLog"), svnLog);
		call("LogWaring", new object[] { "GUI/Old.prefab is deleted" });
		call("LogError", new object[] { "ItemInfo.bytes failed" });
		call("LogEnd", null);
		call("PrintFile", new object[] { Path.Combine(dir, BADefine.errorLogFilename) });

		Assert.Equal(new[] { "D:/BattleSword" + asset + "GUI/LobbyMain.prefab", "D:/BattleSword" + asset + "Document/ItemInfo.bytes", "D:/BattleSword" + asset + "GUI/Old.prefab" },
			File.ReadAllLines(AutoBuildConfig.Instance.GetABMakeFilename()));
		string[] lines = File.ReadAllLines(Path.Combine(dir, BADefine.errorLogFilename));
		Assert.Equal("========== Build Start ==========", lines[0]);
		Assert.Equal(new[] { "Warning : GUI/Old.prefab is deleted", "Error : ItemInfo.bytes failed" }, lines.Where(l => l.Contains(" : ") && !l.Contains("count")));
		Assert.Equal(new[] { "Warnig log count : 1", "Error log count : 1" }, lines.Skip(lines.Length - 2));
	}
}

/// <summary>J40-J42 from the lobby as a user runs them in the Player; the rivals are accounts of the same server run.</summary>
public class ArenaJobsTests : GameJobs
{
	/// <summary>A rival registered on the server as its own client would be: a Knight, bare of gear and soul cards.</summary>
	private GameServer.Account Rival(string name, params int[] pieces)
	{
		lock (world)
		{
			GameServer.Account rival = world.Create();
			GameServer.Character ch = new GameServer.Character { Id = ++GameServer.Account.NextId, ClassType = 1, Gender = 1, Slot = 1 };
			rival.Nickname = name;
			rival.Characters.Add(ch);
			rival.Selected = ch.Id;
			foreach (int piece in pieces)
				rival.Add(4, piece, 1, 0, 0);
			return rival;
		}
	}

	/// <summary>
	/// Into the arena as a new hero who (as the server records) already owns these (view, index, amount): back at the
	/// character select after the tutorial, the hero is entered again and the game loads them.
	/// </summary>
	private GameServer.Account ToArena(string name, params int[][] owned)
	{
		ToLobby(name);
		GameServer.Account me = world.FindByName(name);
		lock (world)
			foreach (int[] o in owned)
				me.Add(o[0], o[1], o[2], 0, o[0] == 5 ? me.Characters[0].Id : 0);
		Do("click ibtn_Dashboard_Back");
		See("ibtn_EnterGame*");
		Run(1);
		Do("click ibtn_EnterGame");
		See("ibtn_MainButton_PvP*");
		Run(1);
		Do("click ibtn_MainButton_PvP");
		See("\"No skill is equipped. Go on without skills?\"");
		Do("click ibtn_ButtonOk");
		See("ibtn_PvpCardHunting*");
		Run(1);
		return me;
	}

	[Fact]
	public void J40_CardHuntingFindsHoldersHuntsAPieceAndCombinesTheCard()
	{
		Console.SetError(new StreamWriter("/tmp/arena-test.err") { AutoFlush = true });
		Rival("Prey", 11);
		var hunter = ToArena("Hunter", new[] { 5, 1021, 1 }, new[] { 4, 12, 1 }, new[] { 4, 13, 1 }, new[] { 4, 14, 1 }, new[] { 4, 15, 1 }, new[] { 4, 16, 1 });
		Do("click ibtn_PvpCardHunting");
		See("\"Defeat players who hold the piece you need.\"");
		Do("click ibtn_ButtonCenter");
		See("Label_PlayerName \"Prey\"");
		Do("click ibtn_Hunting");
		Assert.True(Until(() => Application.loadedLevelName == "BattleHuntingScene"));
		See("ckb_AutoButton* [ ]");
		Run(1);
		Do("click ckb_AutoButton");
		Until(() => Screen().Contains("ItemCardUI(New)"), 60);
		Run(2);
		{ object sc = EngineHost.Roots.First(r => r.name == Application.loadedLevelName).GetComponents<MonoBehaviour>()[0];
		  Func<string, object> F = n => { for (Type t = sc.GetType(); t != null; t = t.BaseType) { var f = t.GetField(n, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly); if (f != null) return f.GetValue(sc); } return null; };
		  var bs = F("battleState"); var ui = (BattleGUI)F("ui");
		File.WriteAllText("/tmp/arena-dbg0.txt", bs.GetType().GetProperty("CurrentState").GetValue(bs) + " show=" + ui.IsShowCard() + " end=" + ui.IsCardDirectionEnd() + " cam=" + MonoSingleton<GuiFrame>.Instant.Camera.enabled + string.Join(",", MonoSingleton<GuiFrame>.Instant.Camera.GetComponents<Camera>().Select(k => k.enabled)) + " cams=" + UnityEngine.Object.FindObjectsOfType(typeof(UICamera)).Length); }
		Do("click");
		Run(3);
		{ var ex = UnityEngine.Object.FindObjectOfType(typeof(CardPieceExtract)) as CardPieceExtract; var an = ex == null ? null : ex.objCurSceneControl.GetComponent<Animation>();
		  File.WriteAllText("/tmp/arena-dbg.txt", (ex == null ? "no extract" : "extract " + an.isPlaying + " " + string.Join(",", an.Cast<AnimationState>().Select(x => x.name + ":" + x.length + ":" + x.enabled))) + " server: " + string.Join(",", hunter.Items.Where(i => i.View >= 3).Select(i => i.View + "/" + i.Index + "x" + i.Amount))); }
		See("ComposeItemCardUI(New)_03", 10);
		Run(1);
		File.WriteAllText("/tmp/arena-test-screen1.txt", Screen());
		Do("click");
		bool back = Until(() => Application.loadedLevelName == "ArenaSelectScene", 60);
		File.WriteAllText("/tmp/arena-test-screen.txt", Screen());
		Assert.True(back);
	}
}
