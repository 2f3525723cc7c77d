using System;
using System.Linq;
using System.Text.RegularExpressions;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The lobby's social jobs as a user runs them in the Player: attendance, energy, mail, friends, Facebook, chat,
/// options, community and event pages, Google Play; against the server stand-in started here.
/// </summary>
public class SocialJobsTests : GameJobs
{
	/// <summary>The game started again on the device, into the lobby with the hero made before.</summary>
	void Again(string device)
	{
		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		See("EventPage");
		Do("back");
		See("ibtn_EnterGame*");
		Do("click ibtn_EnterGame");
	}

	static int Count(string text) { return Regex.Matches(Screen(), Regex.Escape(text)).Count; }

	[Fact]
	public void J13_ANewDayShowsTheAttendanceThenTheHelperPoints()
	{
		string device = ToLobby("Daily01");
		GameServer.Account me = world.Accounts[0];
		Assert.Equal(1, me.AttendCount);

		me.AttendDay = DateTime.Today.AddDays(-1);
		me.HelperUses = 2;
		me.HelperPoints = 20;
		Again(device);
		See("LoginBonusPopup");
		Assert.True(Until(() => Count("sprite=LoginStemp") == me.AttendCount), Screen());
		See("txt_LoginNumber \"28\"", 0);
		Do("click LoginBonusPopup/ibtn_Close");
		See("Label_Context1 \"2 friends helped you.\"");
		See("Label_Context2 \"Points to receive: 20\"", 0);
		Do("click HellperPointInfoPopup/ibtn_Close");
		Assert.DoesNotContain("HellperPointInfoPopup", Screen());
	}

	[Fact]
	public void J14_TheEnergyPotionRefillsWithoutItTheStarterPackageIsOffered()
	{
		string device = ToLobby("Tired01");
		Do("click EnergyButton");
		See("Label_BtnPopup_Notice \"Not enough energy. Refill your energy?\"");
		Do("click ibtn_ButtonOk");
		See("TabBtn_1* [x]");

		GameServer.Account me = world.Accounts[0];
		me.Characters[0].Energy = 5;
		me.Add(Rules.View(80006), 80006, 2, 0, 0);
		Again(device);
		See("Label_Energy \"5/21\"");
		Do("click EnergyButton");
		See("Label_MainTitle \"Buy\"");
		Do("click Button_BuyOK_1");
		See("Label_Energy \"21/21\"");
		Assert.Equal(1, me.Items.Single(i => i.Index == 80006).Amount);
	}

	[Fact]
	public void J15_MailIsListedReadOneByOneAndAllAtOnce()
	{
		ToLobby("Mail01");
		GameServer.Account me = world.Accounts[0];
		me.Posts.Add(new Post { Serial = world.PostSerial(), Type = 3, ItemType = Rules.View(70003), ItemIndex = 70003, Amount = 7 });
		me.Posts.Add(new Post { Serial = world.PostSerial(), Type = 2, ItemType = Rules.View(70001), ItemIndex = 70001, Amount = 300 });
		Do("click ibtn_Mail");
		See("PostDragItem_2");
		See("Text_Nickname \"Game Master\"", 0);
		int dia = me.Dia;
		Do("click PostDragItem_0/ibtn_Receive");
		See("Label_NoBtnPopup_Notice \"<Attendance reward: 5 x Diamond> Received!\"");
		See("Label_Dia \"" + (dia + 5) + "\"");
		Assert.Equal(2, me.Posts.Count);
		Assert.True(Until(() => !Screen().Contains("NoBtnPopup"), 200));
		Do("click ibtn_OpenAll");
		See("\"All mail was received.\"");
		See("Nomail \"You have no mail.\"");
		See("Label_Dia \"" + (dia + 12) + "\"", 0);
		See("Label_Gold \"10,300\"", 0);
		Assert.Empty(me.Posts);
	}
}
