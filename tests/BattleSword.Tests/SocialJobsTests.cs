/*
 * Drives the lobby's social features through the game's screens as a user would, against the
 * in-process server world. Each test reaches the lobby with a new account and edits that account's
 * server data directly in world to set up a case. It then clicks through and checks both the
 * screen text and the server's records. Again and Boot restart the game on the same device so the
 * client picks up the changed data. Player adds other accounts, Say chats as one of them over a
 * raw socket, and Site serves local web pages for the option, patch and event views.
 */
using System;
using System.Linq;
using System.Net.Sockets;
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
	/// <summary>
	/// Escapes the text so characters such as = or ( match literally, then counts its occurrences
	/// in the current screen dump.
	/// </summary>
	static int Count(string text) { return Regex.Matches(Screen(), Regex.Escape(text)).Count; }

	[Fact]
	public void ANewDayShowsTheAttendanceThenTheHelperPoints()
	{
		string device = ToLobby("Daily01");
		GameServer.Account me = world.Accounts[0];
		// The first lobby entry has already checked in once.
		Assert.Equal(1, me.AttendCount);

		// Midnight passes while the game runs: the next lobby entry checks in.
		me.AttendDay = DateTime.Today.AddDays(-1);
		// Both sides are moved back a day, the server's attendance day and the client's own
		// check-in time, so that both treat the next entry as a new day.
		MonoSingleton<NetworkSession>.Instant.Data.Account.CheckInTime = DateTime.Now.AddDays(-1);
		Do("click ibtn_Dashboard_Back");
		See("ibtn_EnterGame*");
		Run(1);
		Do("click ibtn_EnterGame");
		See("LoginBonusPopup");
		// AttendCount is read inside the condition, so the stamps on screen are compared with the
		// server's count after it has taken in the new day.
		Assert.True(Until(() => Count("sprite=LoginStemp") == me.AttendCount), Screen());
		See("txt_LoginNumber \"28\"", 0);
		Do("click LoginBonusPopup/ibtn_Close");
		Assert.DoesNotContain("LoginBonusPopup", Screen());

		// Friends took the hero as helper while away: told at the next start.
		me.HelperUses = 2;
		me.HelperPoints = 20;
		Again(device);
		See("Label_Context1 \"2 friends helped you.\"");
		See("Label_Context2 \"Points to receive: 20\"", 0);
		// It is still the same day as the last check-in, so the attendance popup must not come
		// back.
		Assert.DoesNotContain("LoginBonusPopup", Screen());
		Do("click HellperPointInfoPopup/ibtn_Close");
		Assert.DoesNotContain("HellperPointInfoPopup", Screen());
	}

	[Fact]
	public void TheEnergyPotionRefillsWithoutItTheStarterPackageIsOffered()
	{
		string device = ToLobby("Tired01");
		Do("click EnergyButton");
		See("Label_BtnPopup_Notice \"Not enough energy. Refill your energy?\"");
		Do("click ibtn_ButtonOk");
		// With no energy item, OK on the refill prompt leads to the shop with its fourth tab
		// checked instead of refilling.
		See("TabBtn_4* [x]");

		GameServer.Account me = world.Accounts[0];
		// Energy is lowered to 5 and two of item 80006 are given on the server; the restart loads
		// both.
		me.Characters[0].Energy = 5;
		me.Add(Rules.View(80006), 80006, 2, 0, 0);
		Again(device);
		See("Label_Energy \"5/21\"");
		Do("click EnergyButton");
		See("Label_MainTitle \"Buy\"");
		Do("click Button_BuyOK_1");
		// Buying fills energy to 21 and uses one of the two items, leaving an amount of 1.
		See("Label_Energy \"21/21\"");
		Assert.Equal(1, me.Items.Single(i => i.Index == 80006).Amount);
	}

	[Fact]
	public void MailIsListedReadOneByOneAndAllAtOnce()
	{
		ToLobby("Mail01");
		GameServer.Account me = world.Accounts[0];
		// Two more posts join one already in the mailbox, so three rows show, up to
		// PostDragItem_2.
		me.Posts.Add(new Post { Serial = world.PostSerial(), Type = 3, ItemType = Rules.View(70003), ItemIndex = 70003, Amount = 7 });
		me.Posts.Add(new Post { Serial = world.PostSerial(), Type = 2, ItemType = Rules.View(70001), ItemIndex = 70001, Amount = 300 });
		Do("click ibtn_Mail");
		See("PostDragItem_2");
		See("Text_Nickname \"Game Master\"", 0);
		int dia = me.Dia;
		// Receiving the first row pays 5 diamonds and leaves two posts.
		Do("click PostDragItem_0/ibtn_Receive");
		See("Label_NoBtnPopup_Notice \"<Attendance reward: 5 x Diamond> Received!\"");
		See("Label_Dia \"" + (dia + 5) + "\"");
		Assert.Equal(2, me.Posts.Count);
		// Waits up to 200 frames for the notice to close, so the next click is not made while it
		// is up.
		Assert.True(Until(() => !Screen().Contains("NoBtnPopup"), 200));
		Do("click ibtn_OpenAll");
		See("\"All mail was received.\"");
		See("Nomail \"You have no mail.\"");
		// After receiving all: 5 + 7 = 12 diamonds over the start value and gold 10,000 + 300 =
		// 10,300, so the type 3 post paid diamonds and the type 2 post paid gold.
		See("Label_Dia \"" + (dia + 12) + "\"", 0);
		See("Label_Gold \"10,300\"", 0);
		Assert.Empty(me.Posts);
	}

	/// <summary>Another player, registered on the server.</summary>
	GameServer.Account Player(string nickname)
	{
		// The account exists only on the server and no client logs in with it, so tests edit its
		// data directly.
		GameServer.Account a = world.Create();
		a.Nickname = nickname;
		return a;
	}

	[Fact]
	public void FriendsAreAcceptedRefusedInvitedGivenPointsAndRemoved()
	{
		GameServer.Account asker = Player("Asker01"), pest = Player("Pest01"), pal = Player("Pal01"), stranger = Player("Zed01");
		ToLobby("Friend01");
		GameServer.Account me = world.FindByName("Friend01");
		// Both accounts are put on the list as requests before the friend popup opens, so its
		// request tab lists them.
		me.Friends[asker.Serial] = me.Friends[pest.Serial] = (int)FriendData.Relations.Request;
		Do("click ibtn_Friend");
		See("txt_HeadLine \"Game friends(0/30)\"");
		// The first page disappearing is taken as the sign that the tabs are set up.
		Assert.True(Until(() => !Screen().Contains("Page_Tab1")));
		Do("click TabBtn_4/ckb_FriendTab");
		See("txt_NickName \"Pest01\"");
		// Rows shift up as they go: Accept on row 0 takes the first request, and row 0 then holds
		// the other one for Refuse.
		Do("click dragItem_0/ibtn_Accept");
		Assert.True(Until(() => !Screen().Contains("Asker01")));
		Do("click dragItem_0/ibtn_Refuse");
		Assert.True(Until(() => !Screen().Contains("Pest01")));
		// Accepting writes the relation on the asker's side; refusing removes the request from
		// this account's side.
		Assert.Equal((int)FriendData.Relations.Accept, asker.Friends[me.Serial]);
		Assert.False(me.Friends.ContainsKey(pest.Serial));

		Do("click TabBtn_3/ckb_FriendTab");
		See("txt_NickName \"Zed01\"");
		Do("type Input_NickName Pal01", "click Page_Tab3/ibtn_Invite");
		See("\"The friend request was sent.\"");
		Assert.True(Until(() => pal.Friends.ContainsKey(me.Serial)));
		Assert.True(Until(() => !Screen().Contains("NoBtnPopup"), 200));
		// The first recommended row is the other account, so its Invite sends a request there as
		// well.
		Do("click dragItem_0/ibtn_Invite");
		See("\"The friend request was sent.\"");
		Assert.True(stranger.Friends.ContainsKey(me.Serial));
		Assert.True(Until(() => !Screen().Contains("NoBtnPopup"), 200));

		Do("click TabBtn_2/ckb_FriendTab");
		See("txt_HeadLine \"Game friends(1/30)\"");
		See("txt_NickName \"Asker01\"", 0);
		Do("click dragItem_0/PresentButton");
		// The pattern finds the friend's name, one more line, then a PresentButton marked
		// disabled, so it matches the button in that same row.
		Assert.True(Until(() => Regex.IsMatch(Screen(), "\"Asker01\"\n.*\n *PresentButton\\* \\(disabled\\)")));
		// The receiving account gets exactly Rules.PresentPoint from one present.
		Assert.Equal(Rules.PresentPoint, asker.FriendPoint);
		Do("click dragItem_0/ibtn_Delete");
		See("Label_BtnPopup_Notice \"Remove this friend?\"");
		Do("click ibtn_ButtonOk");
		See("txt_HeadLine \"Game friends(0/30)\"");
		// Removing the only friend leaves the Friends dictionary empty.
		Assert.Empty(me.Friends);
	}

	/// <summary>The friend popup opened on a tab, once its tabs are set up.</summary>
	void FriendTab(int tab)
	{
		Do("click ibtn_Friend");
		See("FriendPopup");
		// Ready when the first page is gone or, when tab 1 is the one wanted, when the second page
		// is gone.
		Assert.True(Until(() => !Screen().Contains("Page_Tab1") || tab == 1 && !Screen().Contains("Page_Tab2")));
		Do("click TabBtn_" + tab + "/ckb_FriendTab");
	}

	[Fact]
	public void FacebookLogsInListsInvitesPresentsAndLogsOut()
	{
		// A friend signs in to Facebook on her own device first.
		ToLobby("Ann01");
		GameServer.Account ann = world.FindByName("Ann01");
		FriendTab(1);
		Do("click ibtn_FBLogin");
		// Logged in once the server holds an id for the account and that id equals FB.UserId.
		Assert.True(Until(() => ann.FacebookId != 0 && ann.FacebookId.ToString() == FB.UserId));
		// The expected display name ends in the last four digits of the friend's id: an id of
		// 1234567 gives a name ending in "4567".
		string annName = "Stand-in User " + ann.FacebookId.ToString()[^4..];

		string device = ToLobby("Face01");
		GameServer.Account me = world.FindByName("Face01");
		FriendTab(1);
		Do("click ibtn_FBLogin");
		Assert.True(Until(() => me.FacebookId != 0 && me.FacebookId.ToString() == FB.UserId));
		// After login the popup closes by itself; it is opened again below to see the list.
		Assert.DoesNotContain("FriendPopup", Screen());
		Assert.True(Until(() => !Screen().Contains("NoBtnPopup"), 200));

		FriendTab(1);
		// The account that logged in first must be the first row of the friends grid, while the
		// other name shows elsewhere on screen.
		Assert.True(Until(() => Regex.IsMatch(Screen(), "Object_Tab1_Grid\n *dragItem_0\n *txt_NickName \"" + annName + "\"")), Screen());
		See("txt_NickName \"Ben Stand-in\"", 0);
		Do("click Object_Tab1_Grid/dragItem_0/PresentButton");
		Assert.True(Until(() => Regex.IsMatch(Screen(), "\"" + annName + "\"\n *PresentButton\\* \\(disabled\\)")));
		Assert.Equal(Rules.PresentPoint, ann.FriendPoint);
		// Inviting the first row of the invite grid leaves its button disabled after the notice
		// closes.
		Do("click Object_Tab1_InviteGrid/dragItem_0/ibtn_Invite");
		See("Label_BtnPopup_Notice \"The invitation was sent.\"");
		Do("click ibtn_ButtonCenter");
		Assert.Matches("\"Ben Stand-in\"\n *ibtn_Invite\\* \\(disabled\\)", Screen());

		// Nine hours on the game is started again: its present button is on again after eight hours, but the server
		// takes one present a day to a friend; the invited friend's Invite button stays off.
		lock (world)
			me.PresentTime[ann.Serial] -= 9 * 3600;
		// The change to PresentTime above is made under lock(world), so it cannot interleave with
		// other code locking the same object; the restart then reloads the friend list.
		Again(device);
		See("ibtn_Friend*");
		FriendTab(1);
		Assert.True(Until(() => Regex.IsMatch(Screen(), "\"" + annName + "\"\n *PresentButton\\*\n")), Screen());
		Assert.Matches("\"Ben Stand-in\"\n *ibtn_Invite\\* \\(disabled\\)", Screen());
		Do("click Object_Tab1_Grid/dragItem_0/PresentButton");
		// The server refuses a second present the same day, and the friend's points stay at one
		// present's worth.
		See("\"You already sent points to this friend today.\"");
		Assert.Equal(Rules.PresentPoint, ann.FriendPoint);

		// The Facebook logout is reached through the last options tab, not the friend popup.
		Do("click FriendPopup/ibtn_Close", "click ibtn_Option", "click ckb_EtcTab", "click ibtn_LogoutFacebook");
		See("Label_BtnPopup_Notice \"Log out of Facebook?\"");
		Do("click ibtn_ButtonOk");
		// Logging out clears the server's id for the account, leaves FB.IsLoggedIn false and
		// disables the logout button.
		Assert.True(Until(() => me.FacebookId == 0));
		Assert.False(FB.IsLoggedIn);
		See("ibtn_LogoutFacebook* (disabled)");
	}

	/// <summary>Another player's client (the developer login) saying something in a channel.</summary>
	void Say(GameServer.Account who, int channel, string message)
	{
		// Opens its own TCP connection to the server's port and writes three packets in order:
		// login with the account's credentials, joining the channel, then the message. Nothing is
		// read back, and the connection closes after the last write.
		using (TcpClient client = new TcpClient("127.0.0.1", server.Port))
			foreach (XProtocol rq in new XProtocol[] { new rq_login { account = who.Login, pw = who.Password }, new rq_join_channel { uid = channel }, new rq_send_chat { message = message } })
			{
				MDPacket packet = new MDPacket();
				rq.ProcessPacket(packet);
				client.GetStream().Write(packet.GetBuffer(), 0, packet.Size);
			}
	}

	[Fact]
	public void ChatJoinsAChannelFiltersAWordShowsAUserAndInvitesFromChat()
	{
		GameServer.Account pal = Player("Talker01");
		// A login and password let Say log in as this account, and a level 7 Knight gives it a
		// character, with its id taken from the next value of the shared counter.
		pal.Login = pal.Password = "talker01";
		pal.Characters.Add(new Character { Id = ++GameServer.Account.NextId, ClassType = (sbyte)AvatarData.JobType.Knight, Level = 7 });
		ToLobby("Chat01");
		// Typing 7 into the channel move box joins channel 7, the same channel Say uses.
		Do("click ibtn_Chatting", "click ibtn_ChMove", "type TextInput 7");
		See("txt_Content \"Joined channel 7.\"");
		See("txt_ChName \"Channel 7\"", 0);
		Run(1);
		Do("type TextInput you idiot");
		// The second word of the typed line is filtered and shows as a heart in the chat line.
		See("txt_Content \" you \u2661\"");
		Say(pal, 7, "hello friend");
		See("txt_UserName \"Talker01:\"");
		// The other player's line is the second normal chat line; its name link opens that
		// player's info.
		Do("click TextOuput_Normal#2/NameLink");
		See("txt_Title \"Talker01\"");
		Do("click ibtn_ButtonFriendInvite");
		See("\"The friend request was sent.\"");
		// The invite made from chat reaches the server as a request on that player's list.
		Assert.True(pal.Friends.ContainsKey(world.FindByName("Chat01").Serial));
		Do("click ChattingClose");
	}

	/// <summary>A web site on this machine answering every page with what the function gives for its path (by default
	/// "page PATH"); its address.</summary>
	internal static string Site(Func<string, string> page = null)
	{
		// Picks a random port from 30000 to 39999 on the loopback address and starts listening
		// before the address is returned, so the game's first request finds it listening.
		System.Net.HttpListener site = new System.Net.HttpListener();
		int port = new System.Random().Next(30000, 40000);
		site.Prefixes.Add("http://127.0.0.1:" + port + "/");
		site.Start();
		// Answers requests one at a time on a background task while the listener runs. Each body
		// is the UTF-8 text for the request path, and closing the response ends that request.
		System.Threading.Tasks.Task.Run(() =>
		{
			while (site.IsListening)
			{
				System.Net.HttpListenerContext c = site.GetContext();
				byte[] body = System.Text.Encoding.UTF8.GetBytes(page != null ? page(c.Request.Url.AbsolutePath) : "page " + c.Request.Url.AbsolutePath);
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		});
		return "http://127.0.0.1:" + port + "/";
	}

	[Fact]
	public void OptionsAreKeptAfterARestart_HelpAndTermsPagesOpen()
	{
		string device = ToLobby("Opt01");
		// Sets low graphics quality and turns the sixth game option off; the next line mutes the
		// sound, and OK saves all of it.
		Do("click ibtn_Option", "click OptionList_1/3.ckb_CheckLow", "click Object_GameOption/OptionList_6/ckb_CheckOff");
		Do("click ckb_SoundTab", "click Object_SoundOption/OptionList_1/1.ckb_CheckMute", "click ibtn_Ok");
		Assert.DoesNotContain("Object_SoundOption", Screen());

		Again(device);
		See("ibtn_Option*");
		Do("click ibtn_Option");
		See("3.ckb_CheckLow* [x]");
		// After the restart the sixth option still shows Off checked and On unchecked.
		Assert.Matches("OptionList_6\n *ckb_CheckOn\\* \\[ \\]\n *ckb_CheckOff\\* \\[x\\]", Screen());
		Do("click ckb_SoundTab");
		Assert.Matches("OptionList_1\n *1.ckb_CheckMute\\* \\[x\\]", Screen());

		// The help pages' base address points at the local site, so the guide view loads "page
		// /bbs/faq" from it.
		PlayerPrefs.SetString("BBSListAddress", Site() + "bbs/");
		Do("click ckb_EtcTab", "click ibtn_BeginnerGuide");
		See("web=" + PlayerPrefs.GetString("BBSListAddress") + "faq?user_app_id=");
		// The page counts as loaded when a web view is shown and its content is what the local
		// site answers for the faq path.
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType(typeof(UniWebView)) is UniWebView v && v.shown && v.content == "page /bbs/faq"), Screen());
		Do("back");
		Assert.DoesNotContain("web=", Screen());
		Do("click txt_Police");
		See("txt_Term");
	}

	[Fact]
	public void CommunityAuthReviewRewardAndEventPages()
	{
		// The review is asked for once the tutorial's first battle is cleared: the tutorial is played to its end.
		string device = ToCreate();
		Nickname("Review01");
		CreateKnight();
		PlayTutorial();
		GameServer.Account me = world.FindByName("Review01");
		Do("click ibtn_Option", "click ckb_EtcTab");
		// The partner's page has a fixed address in the game: the page closes before the next frame would fetch it.
		int settle = PlayerHost.SettleFrames;
		// Restored in finally, so a failing step cannot leave the following tests running with
		// zero settle frames.
		PlayerHost.SettleFrames = 0;
		try
		{
			Do("click ibtn_HungryAuth");
			See("web=http://m.hungryapp.co.kr/join/join_relation.php?game_id=" + me.Serial, 0);
			// Set on the server while the page is open, so the button shows disabled once the page
			// closes.
			me.HungryAuth = 1;
			Do("click EventNoticePopup/ibtn_Close");
		}
		finally { PlayerHost.SettleFrames = settle; }
		See("ibtn_HungryAuth* (disabled)");
		Do("click Option/ibtn_Close");

		// A day number that is never today's: day 5 gives 6, day 28 gives 28 % 28 + 1 = 1, day 31
		// gives 4, and every result lies from 1 to 28.
		PlayerPrefs.SetInt("ReviewPopupShowDay", DateTime.Now.Day % 28 + 1);
		// The title's banner is fetched from the local site, so its view shows "page /banner".
		PlayerPrefs.SetString("BannerAddress", Site() + "banner");
		PlayerPrefs.Save();
		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		See("web=" + PlayerPrefs.GetString("BannerAddress") + "?user_app_id=");
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType(typeof(UniWebView)) is UniWebView v && v.shown && v.content == "page /banner"));
		Do("back", "click ibtn_EnterGame");
		// The first lobby entry after the restart shows the tutorial completion notice; the review
		// prompt comes on the entry after it.
		See("\"Tutorial complete\"");
		Do("click ibtn_ButtonCenter", "click ibtn_Dashboard_Back");
		See("ibtn_EnterGame*");
		Run(1);
		Do("click ibtn_EnterGame");
		See("Label_BtnPopup_Notice \"Please leave a review on Google Play and get a reward!\"");
		Assert.Contains("ibtn_ButtonCancel* \"Later\"", Screen());
		Do("click ibtn_ButtonOk");
		// OK opens the store page, which the engine host records, and the server posts the review
		// reward as a type 3 post of Rules.ReviewDia.
		Assert.True(Until(() => EngineHost.OpenedUrls.Contains("market://details?id=net.lannodex.soulheart")));
		Assert.Contains(me.Posts, p => p.Type == 3 && p.Amount == Rules.ReviewDia);

		// The lobby's event page cannot be fetched here (a reserved name): its view is on screen all the same, back
		// closes it, and so does its close button.
		Do("click ibtn_EventButton");
		See("web=https://events.example/lobby");
		// The view counts as open even though its page never loads.
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType(typeof(UniWebView)) is UniWebView v && v.shown));
		Do("back");
		Assert.DoesNotContain("WebViewStyle_1", Screen());
		Do("click ibtn_EventButton", "click WebViewStyle_1/EventBottomBg ( Sprite )/ibtn_Close");
		Assert.DoesNotContain("WebViewStyle_1", Screen());
		// Back closed only the web view; it did not fall through to the lobby's quit prompt.
		Assert.DoesNotContain("Quit the game?", Screen());
	}

	[Fact]
	public void GooglePlayNotSignedIn_TheSavedSignInIsDroppedAndNothingIsUnlocked()
	{
		string device = ToLobby("Gpg01");
		// A saved sign-in flag is written before the restart, while the player is not signed in.
		PlayerPrefs.SetInt("GPG_Service_Login", 1);
		PlayerPrefs.Save();
		Again(device);
		See("ibtn_Option*");
		Assert.False(MonoSingleton<GooglePlay>.Instant.IsSavedLoginState);
		Assert.False(MonoSingleton<GooglePlay>.Instant.IsLogin);
		// With no sign-in, the achievement is not sent and the call returns false.
		Assert.False(ScriptSingleton<AchievementManager>.Instant.SendAchievement(AchievementData.DataTypes.LevelUp, AvatarData.JobType.Knight, 10, 0));
	}
}
