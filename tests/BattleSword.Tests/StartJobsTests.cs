/*
 * Drives the client through its startup flow, from the prologue and the terms through login,
 * account and hero creation, to the lobby, in the order a user would. Each test works by
 * alternating `Do` (send input), `See` (wait for the screen to show something) and `Assert` (check
 * the outcome). Outcomes are checked both on the client (`PlayerPrefs`, the loaded level,
 * singletons) and on the in-process server's `world.Accounts`. A device id from `NewDevice` or
 * `ToCreate` can be booted again, so a later boot reuses the earlier stored prefs and account.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs from the start to the lobby as a user runs them in the Player, against the server stand-in started here.
/// </summary>
public class StartJobsTests : GameJobs
{
	[Fact]
	public void AFirstStartShowsThePrologueALaterOneTheTitle()
	{
		// The false argument gives the prologue on a fresh device, and the true argument on a
		// second new device goes straight to "Touch to start", as the paired asserts show.
		Boot(NewDevice(), false);
		See("\"Long ago, the sword of light sealed the gate between the worlds.\\n\\nNow the seal is breaking, and monsters pour into the land.\"");
		See("Button_Next* \"Next\"", 0);
		Assert.DoesNotContain("TitlePage", Screen());

		string device = NewDevice();
		Boot(device, true);
		See("Label_EnterComment \"Touch to start\"");
		Assert.DoesNotContain("Label_Content", Screen());

		// A version reply whose number does not read counts as no update, and the start goes on.
		PlayerPrefs.SetString("VersionAddress", SocialJobsTests.Site(path => "1a.0|"));
		PlayerPrefs.Save();
		Boot(device, true);
		Assert.True(Until(() => Application.loadedLevelName == "ApplicationPatchScene"));
	}

	[Fact]
	public void PrologueThenTheTermsThenTouchToStart_ALaterPatchBringsNewTermsAndTheFilesAreChecked()
	{
		string device = NewDevice();
		Boot(device, false);
		See("Button_Next*");
		Do("click Button_Next");
		See("Your journey begins now.\"");
		See("Button_Prev*");
		Do("click Button_Prev");
		See("\"Long ago");
		See("Button_Next*");
		Do("click Button_Next");
		See("Button_Prev*");
		// The second page's Next leaves the prologue, so the terms screen follows.
		Do("click Button_Next");
		See("AccessTerms", 0);
		// OK with neither box ticked keeps the terms open; both boxes must be checked first.
		Do("click ibtn_Ok");
		See("AccessTerms", 0);
		Do("click ckb_AgreeTerm", "click ckb_AgreePolicy", "click ibtn_Ok");
		See("Label_EnterComment \"Touch to start\"");
		Assert.DoesNotContain("AccessTerms", Screen());
		// `Show_Prologue` is read with a default of 1, so 0 proves the prologue was marked as
		// seen; both agreed versions start at 1.
		Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("Show_Prologue", 1), PlayerPrefs.GetInt("PolicyVersion"), PlayerPrefs.GetInt("TermVersion")));

		// A patch list served from this machine: new terms, and the policy with its CRC-32 (a gzip stream ends with it).
		string term = "Terms of the patch.", policy = "Policy of the patch.";
		MemoryStream gz = new MemoryStream();
		// The `true` argument keeps `gz` open after the `using` block. Disposing the `GZipStream`
		// writes the trailer, which ends with the 4-byte CRC-32 followed by the 4-byte length, so
		// the CRC sits at `Length - 8`.
		using (GZipStream z = new GZipStream(gz, CompressionLevel.Fastest, true)) z.Write(Encoding.UTF8.GetBytes(policy));
		// Each `SIZE` matches the UTF-8 byte count of the served text: 19 for the term and 20 for
		// the policy. `VER=2` is the version the prompt later stores.
		string list = "BUILD_INFO=1;0;0;0;1\r\nVER=2\tFILENAME=policy/english_term.txt.asb\tREVISION=1\tCRC=0\tSIZE=19\r\n"
			+ "VER=2\tFILENAME=policy/english_policy.txt.asb\tREVISION=1\tCRC=" + BitConverter.ToUInt32(gz.ToArray(), (int)gz.Length - 8) + "\tSIZE=20";
		// One site answers every path: the list file, any `_term.txt.asb` with the term text, and
		// everything else with the policy.
		PlayerPrefs.SetString("PatchAddress", SocialJobsTests.Site(path => path.EndsWith("/FullPatchList.bytes.asb") ? list : path.EndsWith("_term.txt.asb") ? term : policy).TrimEnd('/'));
		PlayerPrefs.Save();
		Boot(device, true);
		See("txt_Term \"" + term + "\"");
		See("txt_Policy \"" + policy + "\"", 0);
		// Lets the terms screen settle before the boxes are ticked.
		Run(1);
		Do("click ckb_AgreeTerm", "click ckb_AgreePolicy", "click ibtn_Ok");
		See("ibtn_ButtonOk* \"Check files\"");
		// Agreeing to the patched texts raises both stored versions from 1 to 2.
		Assert.Equal((2, 2), (PlayerPrefs.GetInt("PolicyVersion"), PlayerPrefs.GetInt("TermVersion")));
		// The path prefix picks the title page's OK button over the popup's button of the same
		// name, which is clicked next.
		Do("click TitlePage/ibtn_ButtonOk");
		See("Label_BtnPopup_Notice \"Check the game files again?\"", 0);
		Do("click PopupButton/ibtn_ButtonOk");
		See("txt_PatchFileName \"Checking files...\"", 0);
		See("Label_EnterComment \"Touch to start\"");
		Assert.Equal("ApplicationPatchScene", Application.loadedLevelName);
	}

	[Fact]
	public void TouchLoadsTablesLanguageAndFrameThenLogsIn()
	{
		Boot(NewDevice(), true);
		See("\"Touch to start\"");
		Do("click");
		See("txt_PatchFileName \"Checking the game data...\"", 0);
		Assert.True(Until(() => Application.loadedLevelName == "LoginBeginScene"));
		// Passing the touch step leaves the table data ready, the language strings loaded, and the
		// dashboard attached to the frame.
		Assert.True(MonoSingleton<Document>.Instant.IsReady);
		Assert.Equal("Knight", Localization.instance.Get("10009"));
		Assert.NotNull(MonoSingleton<GuiFrame>.Instant.Component<GuiDashBoard>());
	}

	[Fact]
	public void AGuestAccountIsRegisteredOnceAndLogsInAgain()
	{
		// `ToCreate` returns the device id, so calling it again with that id logs the same guest
		// back in without adding an account.
		string device = ToCreate();
		Assert.Single(world.Accounts);
		long serial = MonoSingleton<NetworkSession>.Instant.Data.Account.UserSerial;
		Assert.Equal(world.Accounts[0].Serial, serial);
		// The shown id is the serial offset by 172064 and prefixed with `S`; serial 5 would read
		// `"S172069"`.
		See("input=\"S" + (serial + 172064) + "\"", 0);

		ToCreate(device);
		Assert.Single(world.Accounts);
		Assert.Equal(serial, MonoSingleton<NetworkSession>.Instant.Data.Account.UserSerial);
	}

	[Fact]
	public void DeveloperFormCreatesAnAccountAndLogsIn()
	{
		string device = NewDevice();
		Boot(device, true, "LoginEditorScene");
		See("ibtn_CreateAccount*");
		Do("type ID tester01", "type PW secret01", "click ibtn_CreateAccount");
		// Creating the account logs it in at once, so the nickname prompt of avatar creation
		// appears.
		Assert.True(Until(() => Application.loadedLevelName == "AvatarCreateScene" && Screen().Contains("NoticeNicknamePopup")));
		Assert.Equal("secret01", world.Accounts.Single(a => a.Login == "tester01").Password);

		// The stored ID is filled in on the next boot, so Login alone needs no typing.
		Boot(device, true, "LoginEditorScene");
		See("ID* input=\"tester01\"");
		Do("click ibtn_Login");
		Assert.True(Until(() => Application.loadedLevelName == "AvatarCreateScene"));
		Assert.Single(world.Accounts);
	}

	[Fact]
	public void ABlockedNicknameIsRefusedAGoodOneTakenWithTheCountry()
	{
		ToCreate();
		// A name containing a blocked word is refused before the country is chosen; the refusal
		// only shows a message.
		Do("type Input_Nickname gamemaster1", "click Button_Check");
		See("Label_Message \"The nickname has a blocked word.\"", 0);
		Do("click ChooseNationBtn", "click Germany");
		See("NationName \"Germany\"", 0);
		Nickname("Hero01");
		Assert.DoesNotContain("NoticeNicknamePopup", Screen());
		// Choosing `Germany` stores the country code `"de"` on the server account together with
		// the nickname.
		Assert.Equal(("Hero01", "de"), (world.Accounts[0].Nickname, world.Accounts[0].Country));
	}

	[Fact]
	public void EachJobShowsItsInfoAndTheChosenOneIsCreated()
	{
		ToCreate();
		Nickname("Maker01");
		Do("click ckb_JobWizard");
		See("Label_JobName \"Wizard\"", 0);
		Do("click ckb_JobWarrior");
		See("Label_JobInfo \"A sturdy fighter with sword and shield who guards the party.\"", 0);
		Do("click ckb_Men");
		// The `[x]` marks the checkbox as ticked.
		See("ckb_Men* [x]", 0);
		// The blind over a man Wizard's select motion is lifted too.
		Run(3);
		Do("click ckb_JobWizard");
		Run(3);
		// After the wizard's select motion has played for a man, the blind is no longer active.
		Assert.False(GuiFrame.Instant.Component<UIBlind>().gameObject.activeSelf);
		CreateKnight();
		See("Label_UserInfo \"Lv1 Maker01\"", 0);
		Character hero = world.Accounts[0].Characters.Single();
		// Whatever was clicked before, `CreateKnight` decides the stored class, and the gender
		// stays on the `Man` ticked earlier.
		Assert.Equal(((sbyte)AvatarData.JobType.Knight, (sbyte)AvatarData.SexType.Man), (hero.ClassType, hero.Gender));
	}

	[Fact]
	public void TheHeroEntersTheGame_ASlotIsBoughtWithDiamonds()
	{
		string device = ToLobby("Buyer01");
		Assert.Equal("MainLobbyScene", Application.loadedLevelName);
		// The tutorial leaves the client 15 diamonds; the next login brings the server's.
		world.Accounts[0].Dia = 100;
		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		See("EventPage");
		Do("back");
		// The second slot appears after the event page is closed with back.
		See("CharStatusSlot2*");
		Run(1);
		Do("click CharStatusSlot2");
		See("Label_MainTitle \"Character Slot\"", 0);
		// OK asks the server to open the slot (OnAutoAddSlot) and buys it with the diamonds: it opens at once.
		Do("click Button_BuyOK_1");
		See("ibtn_CharacterCreate2*\n");
		// The balance falls from 100 to 0, so opening the slot took all 100 diamonds.
		Assert.Equal(0, world.Accounts[0].Dia);
		Do("click ibtn_CharacterCreate2");
		See("ckb_JobWarrior*");
	}

	[Fact]
	public void ABackupKeyMovesTheAccountToAnotherDevice()
	{
		ToLobby("Mover01");
		Do("click ibtn_Option", "click ckb_DeviceChangeTab", "type txt_Label_Password secret7", "type txt_Label_PasswordConfirm secret7", "click Button_SetPassword");
		See("Label_ExpirDate");
		// Setting the password makes the server issue a backup key, which the option screen then
		// shows as the ID.
		string key = world.Accounts[0].BackupKey;
		See("Label_ID \"" + key + "\"", 0);

		string device = ToCreate();
		// On a new device the key and the password `secret7` find the account, whose nickname is
		// shown before confirming.
		Do("click ibtn_RestoreBackup", "type Input_Password " + key, "type Input_PasswordConfirm secret7", "click Object_Load/ibtn_Ok");
		See("Label_NickName \"Mover01\"");
		Do("click Object_Confirm/ibtn_Ok");
		See("\"The account was restored. The game restarts.\"");
		Do("click ibtn_ButtonCenter");
		// Restoring ends in a quit request rather than continuing the session.
		Assert.True(EngineHost.QuitRequested);

		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		See("EventPage");
		Do("back");
		See("Label_UserInfo \"Lv1 Mover01\"");
		// The new device now logs into the moved account, and the server still holds a single
		// account.
		Assert.Single(world.Accounts);
	}

	[Fact]
	public void LobbyShowsMoneyEnergyAndInfo_TheMenuJumps_BackAsksToQuit()
	{
		ToLobby("Lobby01");
		See("Label_Character \"Knight Lobby01\"");
		See("Label_Gold \"10,000\"", 0);
		See("Label_Energy \"21/21\"", 0);
		// The tower button is present but disabled for a new level-1 hero.
		See("ibtn_MainButton_Tower* (disabled)", 0);
		Do("click ibtn_SkillInfo");
		See("2.txt_SkillName \"Knight Skill I\"", 0);
		Do("back", "click ibtn_SoulCardInfo");
		See("Front_Label_CardName \"Aqua Slime\"", 0);
		Do("click Object_SoulCard/ibtn_Close", "click ibtn_EquipInfo");
		See("Front_Label_CardName \"Iron Knight Sword\"", 0);
		Do("click ibtn_MoveInventory");
		See("ItemInventoryScene");
		See("BtnMenu*");
		Do("click BtnMenu", "click ibtn_MenuButton_Lobby");
		See("Label_Character \"Knight Lobby01\"");
		Run(1);
		Do("click ibtn_MainButton_Shop");
		See("BtnMenu*");
		Do("click BtnMenu");
		// In the shop the menu disables the entry for the current screen.
		See("ibtn_NaviButton_Shop* (disabled)", 0);
		Do("click ibtn_MenuButton_Lobby");
		See("Label_Character \"Knight Lobby01\"");
		Run(1);
		// Back from the lobby asks to quit instead of leaving the scene.
		Do("back");
		See("Label_BtnPopup_Notice \"Quit the game?\"");
		Do("click ibtn_ButtonOk");
		Assert.True(EngineHost.QuitRequested);
	}
}
