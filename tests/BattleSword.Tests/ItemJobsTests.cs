/*
 * Drives the game through its screen text. Each fact prepares an account on the server world
 * (through Owning, or as the developer) and restarts the game on that device so the lobby loads
 * the changed account. It then clicks through the inventory, soul card, skill tree, collection and
 * shop screens, checking both the screen and the server account. Screen() is read as an indented
 * tree, and Depth, Block, On and Slot turn it into the subtree of one object or the click path of
 * a list slot. Owning stores the device in a field that Back reuses.
 */
using System;
using System.Linq;
using System.Reflection;
using GameServer;
using Xunit;

/// <summary>
/// The inventory, soul card, skill tree, collection book and shop jobs as a user runs them in the Player, from the
/// lobby, against the server stand-in started here.
/// </summary>
public class ItemJobsTests : GameJobs
{
	/// <summary>The device of the hero made last.</summary>
	private string device;

	/// <summary>A hero whose account the server changed (items given...), back in the lobby after a new start.</summary>
	private GameServer.Account Owning(string name, Action<GameServer.Account> change)
	{
		// ToLobby gives back the device the hero was made on. The account is changed on the server
		// only after that, so the game must start again through Back to load it.
		device = ToLobby(name);
		GameServer.Account account = world.FindByName(name);
		change(account);
		Back(name);
		return account;
	}

	/// <summary>The game started again on the hero's device, back in the lobby.</summary>
	private void Back(string name)
	{
		// Again restarts on the stored device, and the character label shows that the lobby has
		// loaded this hero before Run(3) is called.
		Again(device);
		See("Label_Character \"Knight " + name + "\"");
		Run(3);
	}

	/// <summary>A hero who owns these items (index, amount) besides the starter gear.</summary>
	private GameServer.Account Owning(string name, params int[] items)
	{
		// The items are read in pairs, index then amount. Rules.View gives each index its view for
		// Account.Add, and the last two arguments are fixed at 1 and 0.
		return Owning(name, a => { for (int i = 0; i < items.Length; i += 2) a.Add(Rules.View(items[i]), items[i], items[i + 1], 1, 0); });
	}

	/// <summary>
	/// Depth counts leading whitespace, which is how the screen text nests objects. Block keeps the
	/// line at the given position plus every following line deeper than it, and stops at the first
	/// line at the same or a lesser depth.
	/// </summary>
	private static int Depth(string line) { return line.Length - line.TrimStart().Length; }

	/// <summary>The screen lines of the object at that line and under it.</summary>
	private static string Block(string[] lines, int at) { return string.Join("\n", lines.Skip(at).TakeWhile((l, i) => i == 0 || Depth(l) > Depth(lines[at]))); }

	/// <summary>What the screen shows on the first object of that name and under it.</summary>
	private static string On(string name)
	{
		string[] lines = Screen().Split('\n');
		// A line matches when it is the name alone, or the name followed by a star or a space, so
		// PetSlotUI_1 never matches PetSlotUI_10. With no match the result is empty, so Contains
		// checks fail rather than throw.
		int at = Array.FindIndex(lines, l => l.Trim() == name || l.Trim().StartsWith(name + "*") || l.Trim().StartsWith(name + " "));
		return at < 0 ? "" : Block(lines, at);
	}

	/// <summary>The path of the first unequipped list slot under that panel whose screen shows all the texts.</summary>
	private static string Slot(string panel, params string[] texts)
	{
		string[] lines = Screen().Split('\n');
		int at = Array.FindIndex(lines, l => l.Trim() == panel);
		// The loop walks only the panel's subtree. A slot is a dragItem_ line whose block holds
		// every text and no "Equipped" label. The path is built from the panel, the nearest
		// shallower line above the slot (its parent) and the slot name with a trailing star
		// removed.
		for (int i = at + 1; at >= 0 && i < lines.Length && Depth(lines[i]) > Depth(lines[at]); i++)
			if (lines[i].Trim().StartsWith("dragItem_") && texts.All(Block(lines, i).Contains) && !Block(lines, i).Contains("\"Equipped\""))
				return panel + "/" + lines.Take(i).Last(l => Depth(l) < Depth(lines[i])).Trim() + "/" + lines[i].Trim().TrimEnd('*');
		// With no match, the path names the texts, so a click on it fails with that description.
		return panel + "/no slot showing " + string.Join(", ", texts);
	}

	[Fact]
	public void EquipReplaceAutoEquipSortAndLiftACostume()
	{
		// The attack sort compares a growth stone equal to anything, which leaves the order open: the stones are put away.
		AsDeveloper(a => { a.Items.RemoveAll(i => i.Index == 90001); foreach (int item in new[] { 13001, 11002, 15002 }) a.Add(1, item, 1, 1, 0); }, device = NewDevice());
		Do("click ibtn_MainButton_Inventory");
		See("EquipSlotUI_Chest*");
		// No head slot is shown until a helm is equipped.
		Assert.DoesNotContain("EquipSlotUI_Head", Screen());

		Do("click " + Slot("PanelKnight", "texture=K_3W"));
		See("Front_Label_CardName \"Iron Knight Helm\"");
		// The same button reads Equip when the slot is empty and Replace when it is filled.
		See("txt_Name \"Equip\"", 0);
		Do("click 3.ibtn_RightReplece");
		See("EquipSlotUI_Head*");

		Do("click " + Slot("PanelKnight", "texture=K_1W", "ItemClassIconSmall_High"));
		See("txt_Name \"Replace\"", 0);
		Do("click 3.ibtn_RightReplece");
		// Until repeats the check until the right hand slot shows the high-class sword.
		Assert.True(Until(() => On("EquipSlotUI_RightHand").Contains("ItemClassIconSmall_High")));

		Do("click ibtn_AutoEquip");
		Assert.True(Until(() => On("EquipSlotUI_Chest").Contains("ItemClassIconSmall_High")));

		// Menu entry 10013 sorts by attack, which puts the high-class K_1W sword first in the
		// list.
		Do("click Object_PopupMenu", "click Drop-down List/10013");
		See("Label \"Attack\"");
		Assert.Contains("texture=K_1W", On("dragItem_0"));
		Assert.Contains("ItemClassIconSmall_High", On("dragItem_0"));

		Do("click " + Slot("PanelKnight", "texture=K_10W"), "click 3.ibtn_RightReplece");
		See("EquipSlotUI_Costume*");
		Do("click EquipSlotUI_Costume");
		See("Front_Label_CardName \"Festival Knight Costume\"");
		Do("click 2.ibtn_LeftLift");
		Assert.True(Until(() => !Screen().Contains("EquipSlotUI_Costume")));

		// The sort chosen is kept for the next start.
		DeveloperLogin(device);
		See("Label_Character \"Knight Developer\"");
		Run(3);
		Do("click ibtn_MainButton_Inventory");
		See("Object_PopupMenu* popup=10013");
	}

	[Fact]
	public void ReinforceAHelmWithBoots()
	{
		// Feeding the boots gives the helm 10 of its 100 experience. The server account then holds
		// the helm with 10 experience and no boots.
		GameServer.Account account = Owning("Smith", 13001, 1, 18001, 1);
		Do("click ibtn_MainButton_Inventory");
		See("EquipSlotUI_Chest*");
		Do("click " + Slot("PanelKnight", "texture=K_3W"), "click 4.ibtn_RightReinforce");
		See("Label_ExpPayResult \"Exp 0/100\"");
		Do("click " + Slot("PanelKnight", "texture=K_8W"));
		See("Label_MaterialName \"Iron Knight Boots\"");
		Do("click 4.ibtn_Bottom_Reinforce");
		See("Sprite_ReinforceSucess sprite=Reinforce_Success");
		See("Label_ExpPayResult \"Exp 10/100\"", 0);
		Assert.True(Until(() => On("ItemCardUI(New)").Contains("Front_Label_CardName \"Iron Knight Helm\"")));
		Assert.Equal(10, account.Items.Single(i => i.Index == 13001).Exp);
		Assert.DoesNotContain(account.Items, i => i.Index == 18001);
	}

	[Fact]
	public void SellOneItemAndAStack()
	{
		// Starting from 10,000 gold, the helm sells for 50 (10,050) and the stack of three boots
		// for 3 * 50 = 150 (10,200), leaving 2 of 50 slots used.
		Owning("Seller", 13001, 1, 18001, 3);
		Do("click ibtn_MainButton_Inventory");
		See("EquipSlotUI_Chest*");
		Do("click " + Slot("PanelKnight", "texture=K_3W"), "click 1.ibtn_RightSell");
		See("Label_GoldPayResult \"50\"");
		Do("click ibtn_SellOk");
		See("\"The sale is complete.\"");
		See("Label_Gold \"10,050\"");

		Do("click ibtn_ButtonCenter", "click " + Slot("PanelKnight", "texture=K_8W"), "click 1.ibtn_RightSell");
		See("Label_Amount \"Amount : 3\"");
		See("Label_GoldPayResult \"150\"", 0);
		Do("click ibtn_SellOk");
		See("Label_Gold \"10,200\"");
		See("Label_SlotCount \"2/50\"", 0);
	}

	[Fact]
	public void ExpandTheInventoryThenTheDiamondsAreShort()
	{
		// With 15 diamonds, one expansion raises the 50 slots to 55 and leaves 5 diamonds, so it
		// cost 10 and the second attempt is short. The error opens the instant shop with TabBtn_1
		// selected.
		GameServer.Account account = Owning("Packer", a => a.Dia = 15);
		Do("click ibtn_MainButton_Inventory");
		See("Label_SlotCount \"2/50\"");
		Do("click ibtn_BuySlot");
		See("Label_MainTitle \"Inventory Expansion\"");
		Do("click Button_BuyOK_1");
		See("Label_NoBtnPopup_Title \"Purchase complete\"");
		See("Label_SlotCount \"2/55\"");

		Do("click PopupBack ( Sprite )", "click ibtn_BuySlot", "click Button_BuyOK_1");
		See("ErrorMessageLabel \"Not enough diamonds.\"");
		Assert.Contains("TabBtn_1* [x]", On("ShopUI(Instant)"));
		Assert.Equal((55, 5), (account.MaxInven, account.Dia));
	}

	[Fact]
	public void SoulCardDeckEquipSwapAndAuto()
	{
		// Tamer gets cards 8004 and 8026, and the starter card 8003 is taken off its slot, so deck
		// slot 3 is empty.
		GameServer.Account account = Owning("Tamer", a => { a.Add(3, 8004, 1, 1, 0); a.Add(3, 8026, 1, 1, 0); a.Items.Find(i => i.Index == 8003).Slot = 0; });
		Do("click ibtn_MainButton_MonsterCard");
		See("GoldInfo \"");
		Assert.DoesNotContain("PetSlotUI_3", Screen());

		Do("click ckb_Healer");
		// The healer card at Lv1/10 goes into the empty third slot. The tanker card Pet04 then
		// replaces slot 1, and auto equip puts the Lv1/20 card into slot 3.
		Do("click " + Slot("PanelHealer", "Lv1/10"));
		See("txt_Name \"Equip\"");
		Do("click 3.ibtn_RightReplece");
		Assert.True(Until(() => On("PetSlotUI_3").Contains("Lv1/10")));

		Do("click PetSlotUI_1", "click ckb_Tanker");
		Do("click " + Slot("PanelTanker", "texture=Pet04"));
		See("txt_Name \"Replace\"");
		Do("click 3.ibtn_RightReplece");
		Assert.True(Until(() => On("PetSlotUI_1").Contains("texture=Pet04")));

		Do("click ibtn_AutoEquip");
		Assert.True(Until(() => On("PetSlotUI_3").Contains("Lv1/20")));

		// By drag: a deck card dropped on a card of the list is lifted for it.
		Do("click ckb_Tanker", "drag PetSlotUI_1 " + Slot("PanelTanker", "texture=Pet01"));
		Assert.True(Until(() => On("PetSlotUI_1").Contains("texture=Pet01")));
		// On the server, the lifted card 8004 now has slot 0.
		Assert.Equal(0, account.Items.Find(i => i.Index == 8004).Slot);
		// Deck card dropped on deck card: the two swap slots.
		Do("drag PetSlotUI_1 PetSlotUI_2");
		Assert.True(Until(() => On("PetSlotUI_1").Contains("texture=Pet02") && On("PetSlotUI_2").Contains("texture=Pet01")));
	}

	[Fact]
	public void SoulCardReinforceAndSynthesize()
	{
		GameServer.Account account = AsDeveloper();
		Do("click ibtn_MainButton_MonsterCard");
		See("GoldInfo \"");
		// A growth stone fed to deck card 2 raises it to level 2. The maxed Lv10/10 card is then
		// synthesized into a Rock Golem, after which the account holds no level 10 card of view 3.
		Do("click PetSlotUI_2", "click 3.ibtn_LeftReinforce");
		See("GrowthStone_1*");
		Do("click GrowthStone_1");
		See("txt_ItemName \"Growth Stone\"");
		Do("click 4.ibtn_Popup_Ok");
		See("1.txt_LevelUp \"LEVEL UP\"");
		Assert.Contains("Front_Label_PetLevel \"Lv2\"", On("ItemCardUI(New)"));

		Do("click ItemCardUI(New)", "click ibtn_Popup_Back", "click ckb_All");
		Do("click " + Slot("PanelAll", "Lv10/10"));
		See("txt_Name \"Synthesize\"");
		Do("click 4.ibtn_RightReinforce", "click SynthDragItem_0", "click ibtn_SynthOk");
		Assert.True(Until(() => On("NewCard").Contains("Front_Label_CardName \"Rock Golem\""), 60));
		Assert.DoesNotContain(account.Items, i => i.View == 3 && i.Level == 10);
		// Taps go on until the synthesis scene is gone.
		Assert.True(Until(() => { Do("click"); return !Screen().Contains("ComposeExtract"); }));
	}

	[Fact]
	public void SoulCardSellAndBulkSell()
	{
		// Six cards are added. The Pet05 card sells for 100 (10,100), and three more sell in bulk
		// for 400 (10,500).
		Owning("Trader", a => { foreach (int card in new[] { 8001, 8002, 8003, 8004, 8005, 8006 }) a.Add(3, card, 1, 1, 0); });
		Do("click ibtn_MainButton_MonsterCard");
		See("GoldInfo \"10,000\"");
		Do("click ckb_All");
		Do("click " + Slot("PanelAll", "texture=Pet05"), "click 1.ibtn_RightSell");
		See("Label_CardName \"Fire Drake\"");
		Do("click ibtn_SellPopup_OK");
		See("\"The sale is complete.\"");
		See("GoldInfo \"10,100\"");

		Do("click ibtn_ButtonCenter");
		Do("click " + Slot("PanelAll", "texture=Pet04"), "click 2.ibtn_RightMix");
		See("Object_Slot_1*");
		// The bulk sell button stays disabled until cards are chosen.
		Assert.Contains("(disabled)", On("ibtn_BulkSell"));
		foreach (string[] card in new[] { new[] { "texture=Pet01" }, new[] { "texture=Pet02", "Lv1/10" }, new[] { "texture=Pet02", "Lv1/20" } })
			Do("click " + Slot("PanelAll", card));
		See("Label_ResultGoldPay \"400\"");
		Do("click ibtn_BulkSell");
		See("Label_NoBtnPopup_Title \"Sold\"");
		See("GoldInfo \"10,500\"");
		See("Label_SlotCount \"4/50\"", 0);
	}

	[Fact]
	public void SkillTreeLearnLevelEquipThreeAndReset()
	{
		// Sage is level 10 with 10 skill points. In the steps, a single name switches tab, and a
		// pair learns one level and waits for the slot to show it; the five learns leave 5 points.
		GameServer.Account account = Owning("Sage", a => { a.Characters[0].Level = 10; a.Characters[0].SkillPoint = 10; });
		Do("click ibtn_MainButton_SkillTree");
		See("_txt_SkillPoint \"10\"");
		foreach (string[] step in new[] { new[] { "SkillTreeSlot_1", "1/3" }, new[] { "SkillTreeSlot_1", "2/3" }, new[] { "SkillTreeSlot_2", "1/3" },
			new[] { "SkillTreeSlot_2", "2/3" }, new[] { "ckb_Second" }, new[] { "SkillTreeSlot_7", "1/3" } })
		{
			if (step.Length == 1)
			{
				Do("click " + step[0]);
				continue;
			}
			Do("click " + step[0], "click ibtn_ButtonOk");
			Assert.True(Until(() => On(step[0]).Contains("txt_SkillLevel \"" + step[1] + "\""), 60));
		}
		See("_txt_SkillPoint \"5\"");
		// On a learned skill the cancel button reads Equip, and each use fills the next skill
		// slot, from 1 to 3.
		Do("click ckb_Common", "click SkillTreeSlot_1");
		See("_txt_SkillName \"Lv2. Knight Skill I\"");
		See("Label_Cancel \"Equip\"", 0);
		Do("click ibtn_ButtonCancel");
		See("SkillSlot_Slot1*");
		Do("click SkillTreeSlot_2", "click ibtn_ButtonCancel");
		See("SkillSlot_Slot2*");
		Do("click ckb_Second", "click SkillTreeSlot_7", "click ibtn_ButtonCancel");
		See("SkillSlot_Slot3*");
		Assert.Contains("texture=S113", On("SkillSlot_Slot3"));

		// The reset costs 1000, gives back all 10 points and empties the skill slots, after which
		// the account holds no item of view 2.
		Do("click ibtn_SkillReset");
		See("txt_Price \"1000 Buy\"");
		Do("click Button_BuyOK_1");
		See("_txt_SkillPoint \"10\"");
		Assert.True(Until(() => !Screen().Contains("SkillSlot_Slot")));
		Assert.DoesNotContain(account.Items, i => i.View == 2);
	}

	[Fact]
	public void CollectionBookByElementWithACardsInfo()
	{
		// The added sword 11002 unlocks its entry in the Fire book, whose card shows attack +0/27.
		Owning("Collector", a => a.Add(1, 11002, 1, 2, 0));
		Do("click ibtn_MainButton_Record");
		See("CheckBox_Fire* [ ]");
		Do("click CheckBox_Fire");
		See("CheckBox_Fire* [x]");
		Assert.DoesNotContain("Slot_Lock", On("ItemSlotUI(New)#2"));
		Do("click IllustratedCardListItem#1/Grid/ItemSlotUI(New)#2");
		See("Front_Label_CardName \"Steel Knight Sword\"");
		See("txt_Attack \"Attack +0/27\"", 0);

		Do("click ItemCardUI(New)", "click ckb_Soul", "click SoulPanel/Object_SoulDragPanel/GridRoot/IllustratedCardListItem#1/Grid/ItemSlotUI(New)#1");
		See("Front_Label_CardName \"Aqua Slime\"");
	}

	/// <summary>Into the shop, once its sale data is in (whose arrival closes any popup opened before).</summary>
	private static void ToShop()
	{
		Do("click ibtn_MainButton_Shop");
		See("ShopDragItem_4*");
		// isRefreshDashboard is private, so it is read by reflection. The first wait, of up to 10,
		// lets it turn true, and its result is ignored because the refresh may already be over;
		// the second wait requires it to be false within 60.
		FieldInfo field = typeof(NewShopScene).GetField("isRefreshDashboard", BindingFlags.NonPublic | BindingFlags.Instance);
		Func<bool> waiting = () => (bool)field.GetValue(UnityEngine.Object.FindObjectOfType(typeof(NewShopScene)));
		Until(waiting, 10);
		Assert.True(Until(() => !waiting(), 60));
	}

	[Fact]
	public void BuyWithGoldUntilItIsShort()
	{
		// 700 gold buys five potions for 500, leaving 200, which is short for a second pack.
		GameServer.Account account = Owning("Buyer", a => a.Gold = 700);
		ToShop();
		Do("click TabBtn_3", "click Panel_Item/Grid/ShopDragItem_2");
		See("Label_Product \"Health Potions x5\"");
		Do("click Button_BuyOK_1");
		See("Label_NoBtnPopup_Title \"Purchase complete\"");
		See("txt_Gold \"200\"", 0);
		Assert.Equal(5, account.Items.Single(i => i.Index == 80001).Amount);

		Do("click PopupBack ( Sprite )", "click Panel_Item/Grid/ShopDragItem_2", "click Button_BuyOK_1");
		See("ErrorMessageLabel \"Not enough gold.\"");
		Assert.Contains("TabBtn_3* [x]", On("ShopUI(Instant)"));
		Assert.Equal(200, account.Gold);

		// In the inventory the potion's card names what it restores.
		See("ibtn_Dashboard_Home*");
		Do("click ibtn_Dashboard_Home");
		See("ibtn_MainButton_Inventory*");
		Run(2);
		Do("click ibtn_MainButton_Inventory");
		See("ckb_InvenTab4*");
		Run(2);
		Do("click ckb_InvenTab4", "click dragItem_0");
		See("Front_Label_OptionETC \"Health 30%\"");
	}

	/// <summary>Waits for a gacha's card to be revealed, then taps it away.</summary>
	private static string Reveal()
	{
		// The revealed card's block is captured before the taps, which go on until the gacha scene
		// is gone.
		Assert.True(Until(() => On("ItemCardOpen").Contains("Front_Label_CardName")));
		string card = On("ItemCardOpen");
		Assert.True(Until(() => { Do("click"); return !Screen().Contains("GachaExtract"); }));
		return card;
	}

	[Fact]
	public void EachGachaKindWithItsReveal()
	{
		GameServer.Account account = AsDeveloper();
		(int ruby, int dia) = (account.Ruby, account.Dia);
		ToShop();
		Do("click Panel_Gacha/Grid/ShopDragItem_3", "click Button_BuyOK_1");
		Assert.Contains("Front_Label_PetLevel", Reveal());

		Do("click Panel_Gacha/Grid/ShopDragItem_0");
		See("Label_Title \"Soul Treasure Chest\"");
		Do("click ckb_JobChoiceTab_2", "click ckb_AttributeChoiceTab_3", "click Button_BuyOK_Left");
		Assert.Contains("sprite=ItemCardicon_Attribute_Fire", Reveal());

		Do("click Panel_Gacha/Grid/ShopDragItem_1");
		See("Label_Title \"Equipment Treasure Chest\"");
		Do("click Object_PlayerJobTabs/ckb_JobChoiceTab_2", "click Button_BuyOK_Right");
		Assert.Contains("sprite=Jobicon_Warrior", Reveal());

		Do("click Panel_Gacha/Grid/ShopDragItem_2", "click GrowthStoneBuyPopup/Button_BuyOK_Right");
		Assert.Contains("Growth Stone\"", Reveal());
		Assert.Equal((ruby - 150, dia - 7), (account.Ruby, account.Dia));
	}

	/// <summary>
	/// A tap on an in-app good: the server opens a transaction, the game asks the store (the billing stand-in), which
	/// answers unpaid, and the game closes the transaction.
	/// </summary>
	private void StoreAnswersUnpaid(GameServer.Account account, string good)
	{
		// World's private nextBattle counter is read before the tap. The wait needs it to have
		// grown and the account to hold no transactions, meaning one was opened and then closed.
		FieldInfo opened = typeof(World).GetField("nextBattle", BindingFlags.NonPublic | BindingFlags.Instance);
		int before = (int)opened.GetValue(world);
		Do("click " + good);
		Assert.True(Until(() => (int)opened.GetValue(world) > before && account.Transactions.Count == 0, 60));
	}

	[Fact]
	public void AnInAppGoodFromTheShopStaysUnpaid()
	{
		GameServer.Account account = Owning("Spender", a => { });
		ToShop();
		Do("click TabBtn_4");
		See("Label_Name \"Gold Pouch\"");
		// The gold pouch stays unpaid, so the gold stays at 10,000 and no purchase popup shows.
		StoreAnswersUnpaid(account, "Panel_Gold/Grid/ShopDragItem_0");
		Assert.Contains("txt_Gold \"10,000\"", Screen());
		Assert.DoesNotContain("Purchase complete", Screen());
		Assert.Equal(10000, account.Gold);
	}

	[Fact]
	public void TheInstantShopOverlayBuysAndItsInAppGoodStaysUnpaid()
	{
		GameServer.Account account = Owning("Tired", a => a.Characters[0].Energy = 0);
		// With energy 0, the energy button opens the instant shop on tab 4, where one energy pack
		// bought adds one item 80006.
		Do("click EnergyButton", "click ibtn_ButtonOk");
		See("TabBtn_4* [x]");
		Do("click " + "Panel_Item/Grid/InstantShopDragItem_4");
		See("Label_Product \"Energy Pack x1\"");
		Do("click Button_BuyOK_1");
		See("\"Energy Pack  x1\\n\\nhas been added.\"");
		Assert.Equal(1, account.Items.Single(i => i.Index == 80006).Amount);

		Do("click PopupBack ( Sprite )", "click TabBtn_1");
		// The diamond good stays unpaid and the diamonds stay at 100; closing the shop removes the
		// overlay.
		StoreAnswersUnpaid(account, "Panel_Diamond/Grid/InstantShopDragItem_0");
		Assert.Contains("txt_Dia \"100\"", On("AssetPopup"));
		Assert.Equal(100, account.Dia);
		Do("click ibtn_Close");
		Assert.DoesNotContain("ShopUI(Instant)", Screen());
	}
}
