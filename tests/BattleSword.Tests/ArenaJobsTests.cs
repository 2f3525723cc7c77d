using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using UnityEngine;
using GameServer;
using Xunit;

/// <summary>The asset-build helpers called as the build tool calls them (both classes are internal to the game).</summary>
public class AssetBuildJobTests
{
	[Fact]
	public void SvnLogBecomesThePatchMakeList_ErrorLogWritesItsFile()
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

/// <summary>Card hunting, the ranking and revenge from the lobby as a user runs them in the Player; the rivals are accounts of the same server run.</summary>
public class ArenaJobsTests : GameJobs
{
	/// <summary>A rival registered on the server as its own client would be: a Knight, bare of gear and soul cards.</summary>
	private GameServer.Account Rival(string name)
	{
		lock (world)
		{
			GameServer.Account rival = world.Create();
			GameServer.Character ch = new GameServer.Character { Id = ++GameServer.Account.NextId, ClassType = 1, Gender = 1, Slot = 1 };
			rival.Nickname = name;
			rival.Characters.Add(ch);
			rival.Selected = ch.Id;
			return rival;
		}
	}

	/// <summary>
	/// Into the arena as a new hero, of whom the server first records more (as earlier play would have): the game is
	/// started again on the device and loads it.
	/// </summary>
	private GameServer.Account ToArena(string name, Action<GameServer.Account> before = null)
	{
		string device = ToLobby(name);
		GameServer.Account me = world.FindByName(name);
		lock (world)
			before?.Invoke(me);
		Again(device);
		return IntoArena(me);
	}

	/// <summary>From the lobby into the arena.</summary>
	private static GameServer.Account IntoArena(GameServer.Account me)
	{
		See("ibtn_MainButton_PvP*");
		Run(1);
		Do("click ibtn_MainButton_PvP");
		See("\"No skill is equipped. Go on without skills?\"");
		Do("click ibtn_ButtonOk");
		See("ibtn_PvpCardHunting*");
		Run(1);
		return me;
	}

	/// <summary>A ranked fight (ranking or revenge) against that character: the two boards of its intro, then auto.</summary>
	private static void FightOnAuto(string scene, string character)
	{
		Assert.True(Until(() => Application.loadedLevelName == scene));
		See("txt_Character \"" + character + "\"");
		Assert.True(Until(() => Screen().Contains("ckb_AutoButton* [ ]") && !Screen().Contains("UserInfo_Offset")));
		Do("click ckb_AutoButton");
	}

	/// <summary>A ranked fight on auto to the win message.</summary>
	private void FightToTheWinMessage(string scene, string enemy)
	{
		FightOnAuto(scene, "Lv1 " + enemy);
		See("WinMessageSendPopup", 200);
		Run(1);
	}

	[Fact]
	public void CardHuntingFindsHoldersHuntsAPieceAndCombinesTheCard()
	{
		// Another player wins the first spot on his device: its monsters drop Rock Golem Piece 1.
		ToLobby("Prey");
		ToHelperList();
		IntoFirstBattle();
		Run(3);
		Do("click ckb_AutoButton");
		See("ClearReward", 120);
		GameServer.Account prey = world.FindByName("Prey");
		int held = prey.Items.Single(i => i.View == 4 && i.Index == 11).Amount;

		string device = NewDevice();
		GameServer.Account me = IntoArena(AsDeveloper(null, device));
		Do("click ibtn_PvpCardHunting");
		See("\"Defeat players who hold the piece you need.\"");
		Do("click ibtn_ButtonCenter");
		See("Label_PlayerName \"Prey\"");
		Assert.Contains("Label_CardName \"Rock Golem Pieces\"", Screen());
		Assert.Equal(5, Screen().Split("Label_NoticeCount \"1\"").Length - 1);
		Do("click ibtn_Hunting");
		See("ckb_AutoButton* [ ]");
		Run(1);
		Do("click ckb_AutoButton");
		See("Front_Label_CardName \"Rock Golem\"", 200);
		Run(2);
		Do("click");
		See("ComposeItemCardUI(New)_03", 10);
		Assert.Contains("Piece6 texture=Piece", Screen());
		Run(1);
		Do("click");
		Assert.True(Until(() => Application.loadedLevelName == "ArenaSelectScene", 60));
		See("Label_CardName \"Rock Golem Pieces\"");
		Assert.DoesNotContain("Label_NoticeCount", Screen());
		Assert.Contains(me.Items, i => i.View == 3 && i.Index == 8004);
		Assert.Equal(held - 1, prey.Items.Where(i => i.View == 4 && i.Index == 11).Sum(i => i.Amount));

		// Started again, the game still counts down to the next hunt, and a hunt before it is offered the wait's reset.
		DeveloperLogin(device);
		IntoArena(me);
		See("Label_HuntingComment \"Next search in ");
		Do("click ibtn_PvpCardHunting", "click ibtn_ButtonCenter");
		See("Label_StandByTime \"Next search in ");
		See("ibtn_Hunting*");
		Do("click ibtn_Hunting");
		See("Label_MainTitle \"Hunting Cool Time Reset\"");
	}

	[Fact]
	public void RankingShowsStatusListsRewardAndAWonMatch()
	{
		// The rival plays on a device of his own; the hero, stronger, leads the week.
		string rivalDevice = ToLobby("Rival");
		GameServer.Account rival = world.FindByName("Rival"), buddy = Rival("Buddy");
		GameServer.Account me = ToArena("Climber", a =>
		{
			a.Friends[buddy.Serial] = buddy.Friends[a.Serial] = (int)FriendData.Relations.Accept;
			a.Characters[0].Level = 10;
			rival.RankPoint = a.RankPoint - Rules.RankStep;
			buddy.RankPoint = a.RankPoint - 10 * Rules.RankStep;
		});
		Do("click ibtn_PvpRanking");
		See("Label_JoinNumber \"Joined 0battles\"");
		Assert.Contains("Label_Ranking \"Rank 1th\"", Screen());
		Do("click ibtn_Ok");
		See("\"Win battles to climb the weekly ranking.\"");
		Do("click ibtn_ButtonCenter");
		See("txt_Comment \"Lv.1 Rival\"");
		Assert.Contains(me.Posts, p => p.Type == 30 && p.Amount == 300);
		Do("click ckb_FriendLank");
		See("txt_Comment \"Lv.1 Buddy\"");
		Assert.DoesNotContain("Lv.1 Rival", Screen());
		Do("click ckb_MyLank");
		See("txt_Comment \"Lv.1 Rival\"");
		Do("click DragPanel_MyLank/Panel/Grid/dragItem_2/ibtn_RankList");
		See("txt_NickName \"Buddy\"");
		Run(1);
		Do("click RankingUserInfoPopup/ibtn_Close", "click ibtn_RewardInfo");
		See("Label_Reward1 \"300 diamonds\"");
		Do("click RankingRewardInfoPopup/ibtn_Close", "click ibtn_RankingStart");
		FightToTheWinMessage("BattleRankingScene", "Rival");
		Assert.Contains("Win\n            txt_MyName \"Climber\"", Screen());
		Do("click dragItem_1", "click ibtn_Send");
		Assert.True(Until(() => Application.loadedLevelName == "ArenaSelectScene"));
		See("Label_Win \"1wins\"");
		Assert.Contains("Label_Ranking \"1th\"", Screen());

		// The rival reads the win message in his mailbox.
		Again(rivalDevice);
		See("ibtn_Mail*");
		Run(1);
		Do("click ibtn_Mail");
		See("Text_FriendShipPoint \"Too easy!\"");
		See("Text_Nickname \"Climber\"", 0);

		// The rival's own match, against the hero, is lost: it counts in his battles and moves the points.
		int points = rival.RankPoint;
		Do("click MailPopup/ibtn_Close");
		IntoArena(rival);
		Do("click ibtn_PvpRanking");
		See("Label_JoinNumber \"Joined 0battles\"");
		Do("click ibtn_Ok");
		See("\"Win battles to climb the weekly ranking.\"");
		Do("click ibtn_ButtonCenter", "click ibtn_RankingStart");
		FightOnAuto("BattleRankingScene", "Lv10 Climber");
		Assert.True(Until(() => Application.loadedLevelName == "ArenaSelectScene", 200));
		See("Label_Challenge \"1battles\"");
		See("Label_Win \"0wins\"", 0);
		Assert.Equal(points - Rules.RankStep, rival.RankPoint);
	}

	[Fact]
	public void RevengeBeatsTheLastWinner_RealTimeSearchAnswers()
	{
		GameServer.Account bully = Rival("Bully");
		GameServer.Account me = ToArena("Avenger", a =>
		{
			a.Revenge.Add(bully.Serial);
			a.RankRound = GameServer.World.Round;
		});
		Do("click ibtn_PvpRanking");
		See("\"Win battles to climb the weekly ranking.\"");
		Do("click ibtn_ButtonCenter", "click ibtn_Revenge");
		See("RevengePopup");
		Run(1);
		Do("click RevengePopup/Panel/Grid/dragItem_0/Btn_RevengeStart/ibtn_RevengeStart");
		FightToTheWinMessage("BattleRevengeScene", "Bully");
		Do("click WinMessageSendPopup/ibtn_Close");
		Assert.True(Until(() => Application.loadedLevelName == "ArenaSelectScene"));
		See("Label_Win \"1wins\"");
		Assert.Empty(me.Revenge);
		Assert.True(me.RankPoint > bully.RankPoint);

		Do("click RankingMainUIPopup/ibtn_Close");
		See("ibtn_PvPMenuRevenge*");
		Do("click ibtn_PvPMenuRevenge");
		See("\"No match partner: try again\"");
		Do("click ibtn_ButtonCenter");
		using (TcpClient device = AnotherDeviceSearches("seeker"))
			See("\"Matched!\"");
	}

	/// <summary>A second device, on the developer login, asks for a real-time match with the game's own requests.</summary>
	private TcpClient AnotherDeviceSearches(string id)
	{
		TcpClient device = new TcpClient("127.0.0.1", server.Port);
		foreach (XProtocol rq in new XProtocol[] { new rq_account_create { account = id, pw = id }, new rq_login { account = id, pw = id }, new rq_pvp_battle_search() })
		{
			MDPacket packet = new MDPacket();
			rq.ProcessPacket(packet);
			device.GetStream().Write(packet.GetBuffer(), 0, packet.Size);
		}
		return device;
	}
}
