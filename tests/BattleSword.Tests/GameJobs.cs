using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// A job as a user runs it in the Player, against a server stand-in of its own started here: the game booted as a fresh
/// process on a device, the Player's commands, and waiting for what the screen shows.
/// </summary>
public abstract class GameJobs : IDisposable
{
	protected readonly World world = new World();
	protected readonly Server server;

	/// <summary>A server stand-in of its own on a free port the client can name (its port setting is a short).</summary>
	protected GameJobs()
	{
		if (Rules.Table is null)
			Rules.Table = GameServer.Program.LoadTables();
		server = new Server(world);
		for (int port = 20000 + new System.Random().Next(10000); ; port++)
			try { server.Start(port); break; } catch (SocketException) { }
	}

	public void Dispose() { server.Stop(); }

	protected static string NewDevice() { return Path.Combine(Path.GetTempPath(), "start-jobs-" + Guid.NewGuid().ToString("N")); }

	/// <summary>
	/// The game started on a device (its PlayerPrefs folder) as a fresh process: the once-a-run start-up and plain
	/// singletons forgotten, the server setting pointing here. A returning device has seen the prologue and the terms.
	/// </summary>
	protected void Boot(string device, bool returning, string scene = null)
	{
		typeof(BattleSword).GetField("once", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		typeof(Tutorial).GetField("once", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
		typeof(ResourceLoader).GetField("loaded", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
		typeof(NORDEVEXAndroidManager).GetField("nordevexJava", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		typeof(BattleSword).GetProperty("IsSimulation").GetSetMethod(true).Invoke(null, new object[] { false });
		FacebookWrapApi.isGetFriendList = false;
		foreach (Type t in typeof(BattleSword).Assembly.GetTypes().Where(t => t.IsClass && !t.IsAbstract && !t.ContainsGenericParameters && t.GetConstructor(Type.EmptyTypes) != null))
			typeof(ScriptSingleton<>).MakeGenericType(t).GetField("instant", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		// The last run ends on its own device, before this one's data is read.
		EngineHost.Reset();
		EngineHost.PersistentDataPath = device;
		PlayerPrefs.SetInt("ServerPort", server.Port);
		if (returning)
		{
			PlayerPrefs.SetInt("Show_Prologue", 0);
			PlayerPrefs.SetInt("PolicyVersion", 1);
			PlayerPrefs.SetInt("TermVersion", 1);
		}
		PlayerHost.Start(scene);
	}

	/// <summary>
	/// Frames until the condition holds, giving the server's replies time to arrive: at least that many seconds of
	/// the game's clock, and half as many of real time for a slow machine.
	/// </summary>
	protected static bool Until(Func<bool> done, float seconds = 20)
	{
		var clock = System.Diagnostics.Stopwatch.StartNew();
		for (float t = 0; !done() && (t < seconds || clock.Elapsed.TotalSeconds < seconds / 2); t += EngineHost.FixedStep)
			Run(0);
		return done();
	}

	/// <summary>The game runs on for a while (a screen that shows before it is fully built).</summary>
	protected static void Run(float seconds)
	{
		float t = 0;
		do
		{
			EngineHost.Frame();
			Thread.Sleep(1);
		}
		while ((t += EngineHost.FixedStep) < seconds);
	}

	protected static string Screen() { return PlayerHost.Execute("screen"); }

	protected static void See(string text, float seconds = 20)
	{
		Assert.True(Until(() => Screen().Contains(text), seconds), "no " + text + " in " + Application.loadedLevelName + ":\n" + Screen());
	}

	protected static void Do(params string[] commands)
	{
		foreach (string command in commands)
			Assert.Equal("", PlayerHost.Execute(command));
	}

	protected string ToCreate(string device = null)
	{
		device = device ?? NewDevice();
		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		See("Input_Nickname* input=\"S");
		return device;
	}

	protected void Nickname(string name)
	{
		Do("type Input_Nickname " + name, "click Button_Check");
		See("\"The nickname is available.\"");
		Do("click Button_Send");
		See("ckb_JobWarrior*");
	}

	protected void CreateKnight()
	{
		Do("click ckb_JobWarrior", "click ibtn_CreateOk");
		See("EventPage");
		Do("back");
		See("txt_CharacterName \"Knight\"");
	}

	protected string ToLobby(string name)
	{
		string device = ToCreate();
		Nickname(name);
		CreateKnight();
		Enter();
		return device;
	}

	/// <summary>The game started again on the device, into the lobby with the hero made before.</summary>
	protected void Again(string device)
	{
		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		See("EventPage");
		Do("back");
		See("ibtn_EnterGame*");
		Do("click ibtn_EnterGame");
	}

	/// <summary>
	/// The server's developer account, made as the server stand-in makes it when it starts (and changed, to be short),
	/// logged in to through the game's developer login form into the lobby.
	/// </summary>
	protected GameServer.Account AsDeveloper(Action<GameServer.Account> change = null, string device = null)
	{
		GameServer.Account developer = world.Developer();
		change?.Invoke(developer);
		DeveloperLogin(device ?? NewDevice());
		See("LoginBonusPopup");
		Do("click LoginBonusPopup/ibtn_Close");
		See("Label_Character \"Knight Developer\"");
		Run(3);
		return developer;
	}

	/// <summary>The game started on the device from the developer login form, into the game with the developer's hero.</summary>
	protected void DeveloperLogin(string device)
	{
		Boot(device, true, "LoginEditorScene");
		See("ibtn_Login*");
		Do("type ID " + World.DeveloperId, "type PW " + World.DeveloperPassword, "click ibtn_Login");
		See("EventPage");
		Do("back");
		See("ibtn_EnterGame*");
		Do("click ibtn_EnterGame");
	}

	/// <summary>
	/// Into the game with the new hero, the tutorial accepted and followed to its end in the lobby: a board is tapped on,
	/// the control its step points at is tapped (the shown one), reward chests are opened, the soul card is bought, else
	/// the screen is tapped (battles, reveals). The boards' messages in order.
	/// </summary>
	protected static System.Collections.Generic.List<string> PlayTutorial()
	{
		Do("click ibtn_EnterGame");
		See("\"Start the tutorial?\"");
		Do("click ibtn_ButtonOk");
		var seen = new System.Collections.Generic.List<string>();
		int chests = 0;
		Assert.True(Until(() =>
		{
			string screen = Screen();
			TutorialStep step = MonoSingleton<Tutorial>.Instant.IsPlaying ? MonoSingleton<Tutorial>.Instant.GetCurrentStep() : null;
			string message = System.Text.RegularExpressions.Regex.Match(screen, "txt_Message \"[^\"]*\"").Value;
			if (message.Length > 0 && !seen.Contains(message)) seen.Add(message);
			string said = "";
			if (screen.Contains("TutorialBoard*")) said = PlayerHost.Execute("click TutorialBoard");
			else if (screen.Contains("Label_BtnPopup_Notice")) said = PlayerHost.Execute("click ibtn_ButtonOk");
			else if (step != null && step.TargetName.Length > 0 && screen.Contains(step.TargetName + "*"))
			{
				said = PlayerHost.Execute("click " + step.TargetName);
				if (said.StartsWith("ambiguous")) said = PlayerHost.Execute("click " + said.Substring(said.IndexOf(" is ") + 4).Split(',')[0]);
			}
			else if (screen.Contains("ItemCardUIForSpotClear#1*") && !screen.Contains("txt_RewardNumber \"0\"")) said = PlayerHost.Execute("click ItemCardUIForSpotClear#" + (++chests % 5 + 1));
			else if (screen.Contains("Button_BuyOK_Left*") && !screen.Contains("GachaExtract")) said = PlayerHost.Execute("click Button_BuyOK_Left");
			else PlayerHost.Execute("click");
			Assert.Equal("", said);
			Run(0.5f);
			return !MonoSingleton<Tutorial>.Instant.IsPlaying && Application.loadedLevelName == "MainLobbyScene";
		}, 300), string.Join("\n", seen) + "\n" + Application.loadedLevelName + "\n" + Screen());
		return seen;
	}

	/// <summary>Into the game with the selected hero, skipping the tutorial; the day's attendance shows first.</summary>
	protected void Enter()
	{
		Do("click ibtn_EnterGame");
		See("\"Start the tutorial?\"");
		Do("click ibtn_ButtonCancel");
		See("LoginBonusPopup");
		Do("click LoginBonusPopup/ibtn_Close");
		See("\"Tutorial complete\"");
		Do("click ibtn_ButtonCenter");
	}

	/// <summary>From the lobby to the first spot's helper list on the world map.</summary>
	protected static void ToHelperList()
	{
		Run(2);
		Do("click ibtn_MainButton_Mission");
		// A hero with no skill equipped is asked first; the user goes on without.
		Assert.True(Until(() => Screen().Contains("txt_Comment \"(0/9)\"") || Screen().Contains("\"No skill is equipped.")));
		if (Screen().Contains("\"No skill is equipped."))
			Do("click ibtn_ButtonOk");
		See("txt_Comment \"(0/9)\"");
		ToFirstSpot();
	}

	/// <summary>From the world map to the first spot's helper list.</summary>
	protected static void ToFirstSpot()
	{
		Run(1);
		Do("click ibtn_world_1");
		See("ibtn_missionButton_1*");
		Do("click ibtn_missionButton_1");
		See("txt_Name \"Forest Edge\"");
		Do("click ibtn_levelButton_1");
		See("txt_NickName \"GM\"");
	}

	/// <summary>Alone into the first spot: its story cutscene plays, and a tap skips it into the battle.</summary>
	protected static void IntoFirstBattle()
	{
		Do("click ibtn_PlayAlone");
		See("Dubbng_Label \"The forest is restless tonight...\"");
		Do("click");
		See("Label_QuestSubject \"[Normal] Whispering Woods\"");
	}
}
