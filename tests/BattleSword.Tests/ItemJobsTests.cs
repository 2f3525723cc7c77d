using System;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

/// <summary>
/// The inventory, soul card, skill tree, collection book and shop jobs as a user runs them in the Player, from the
/// lobby, against the server stand-in started here.
/// </summary>
public class ItemJobsTests : GameJobs
{
	/// <summary>A hero whose account the server changed (items given...), back in the lobby after a new start.</summary>
	private GameServer.Account Owning(string name, Action<GameServer.Account> change)
	{
		string device = ToLobby(name);
		GameServer.Account account = world.FindByName(name);
		change(account);
		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		See("EventPage");
		Do("back");
		See("ibtn_EnterGame*");
		Do("click ibtn_EnterGame");
		See("Label_Character \"Knight " + name + "\"");
		Run(3);
		return account;
	}

	/// <summary>A hero who owns these items (index, amount) besides the starter gear.</summary>
	private GameServer.Account Owning(string name, params int[] items)
	{
		return Owning(name, a => { for (int i = 0; i < items.Length; i += 2) a.Add(Rules.View(items[i]), items[i], items[i + 1], 1, 0); });
	}

	/// <summary>The path of the first unequipped list slot under that panel whose screen shows all the texts.</summary>
	private static string Slot(string panel, params string[] texts)
	{
		string[] lines = Screen().Split('\n');
		int at = Array.FindIndex(lines, l => l.Trim() == panel);
		for (int i = at + 1; at >= 0 && i < lines.Length && Depth(lines[i]) > Depth(lines[at]); i++)
			if (lines[i].Trim().StartsWith("dragItem_") && texts.All(Block(lines, i).Contains) && !Block(lines, i).Contains("\"Equipped\""))
				return panel + "/" + Enumerable.Range(at + 1, i - at - 1).Where(j => Depth(lines[j]) == Depth(lines[i]) - 2 && Depth(lines[j]) > Depth(lines[at])).Select(j => lines[j].Trim()).LastOrDefault() + "/" + lines[i].Trim().TrimEnd('*');
		return panel + "/no slot showing " + string.Join(", ", texts);
	}

	private static int Depth(string line) { return line.Length - line.TrimStart().Length; }

	/// <summary>The screen lines of the object at that line and under it.</summary>
	private static string Block(string[] lines, int at) { return string.Join("\n", lines.Skip(at).TakeWhile((l, i) => i == 0 || Depth(l) > Depth(lines[at]))); }

	private static void Dump(string tag) { Console.Error.WriteLine("=== " + tag + "\n" + Screen()); }

	[Fact]
	public void J22_EquipReplaceAutoEquipSortAndLiftACostume()
	{
		Owning("Gearhand", 13001, 1, 11002, 1, 15002, 1, 41001, 1);
		Do("click ibtn_MainButton_Inventory");
		See("EquipSlotUI_Chest*");
		Dump("inv");
		Do("click PanelKnight/Object_AdapterKnight/dragItem_2");
		See("Front_Label_CardName \"Iron Knight Helm\"");
		Do("click 3.ibtn_RightReplece");
		See("EquipSlotUI_Head*");
		Do("click PanelKnight/Object_AdapterKnight/dragItem_1");
		Do("click 3.ibtn_RightReplece");
		Run(1);
		Do("click ibtn_AutoEquip");
		Run(1);
		Do("click EquipSlotUI_Chest");
		Dump("auto");
		Do("click ibtn_CloseLeft", "click Object_PopupMenu", "click Drop-down List/10013");
		Dump("sorted");
		Do("click PanelKnight/Object_AdapterKnight/dragItem_5");
		Dump("costume");
		Do("click 3.ibtn_RightReplece");
		Run(1);
		Do("click EquipSlotUI_Costume");
		Dump("costume2");
		Do("click 2.ibtn_LeftLift");
		Run(1);
		Dump("lifted");
	}

	[Fact]
	public void J23_ReinforceWithAnotherItem()
	{
		Owning("Smith", 13001, 1, 18001, 1, 18002, 1);
		Do("click ibtn_MainButton_Inventory");
		See("EquipSlotUI_Chest*");
		Dump("inv");
		Do("click PanelKnight/Object_AdapterKnight/dragItem_1");
		Dump("card");
		Do("click 4.ibtn_RightReinforce");
		Dump("window");
		Do("click PanelKnight/Object_AdapterKnight/dragItem_3");
		Dump("material");
		Do("click 4.ibtn_Bottom_Reinforce");
		Run(2);
		Dump("done");
	}

	[Fact]
	public void J24_SellOneItemAndAStack()
	{
		Owning("Seller", 13001, 1, 18001, 3);
		Do("click ibtn_MainButton_Inventory");
		See("EquipSlotUI_Chest*");
		Do("click PanelKnight/Object_AdapterKnight/dragItem_1");
		Do("click 1.ibtn_RightSell");
		Dump("sellpopup");
		Do("click ibtn_SellOk");
		Run(1);
		Dump("sold");
		Do("click ibtn_ButtonCenter", "click PanelKnight/Object_AdapterKnight/dragItem_2");
		Do("click 1.ibtn_RightSell");
		Dump("sellpopup2");
		Do("click ibtn_SellOk");
		Run(1);
		Dump("sold2");
	}

	[Fact]
	public void J25_ExpandTheInventory()
	{
		Owning("Packer");
		Do("click ibtn_MainButton_Inventory");
		See("EquipSlotUI_Chest*");
		Do("click ibtn_BuySlot");
		Dump("popup");
		Do("click Button_BuyOK_1");
		Run(1);
		Dump("bought");
		world.FindByName("Packer").Dia = 5;
		Do("click PopupBack ( Sprite )", "click ibtn_BuySlot");
		Dump("popup2");
		Do("click Button_BuyOK_1");
		Run(1);
		Dump("short");
	}

	[Fact]
	public void J26_SoulCardDeckEquipLiftSwapAndAuto()
	{
		Owning("Tamer", a => { a.Add(3, 8004, 1, 1, 0); a.Add(3, 8026, 1, 1, 0); a.Items.Find(i => i.Index == 8003).Slot = 0; });
		Do("click ibtn_MainButton_MonsterCard");
		See("GoldInfo \"");
		Do("click ckb_Healer");
		Dump("healer");
		Do("click PanelHealer/Grid/dragItem_0");
		Dump("card");
		Do("click 3.ibtn_RightReplece");
		Run(1);
		Dump("equipped");
		Do("click PetSlotUI_1", "click ckb_Tanker", "click PanelTanker/Grid/dragItem_0");
		Dump("swapcards");
		Do("click 3.ibtn_RightReplece");
		Run(1);
		Dump("swapped");
		Do("click ibtn_AutoEquip");
		Run(2);
		Dump("auto");
	}

	[Fact]
	public void J27_SoulCardReinforceAndSynthesize()
	{
		Owning("Breeder", a => { a.Add(1, 90001, 5, 1, 0); a.Add(3, 8002, 1, 1, 0).Level = 10; a.Add(3, 8003, 1, 2, 0).Level = 10; });
		Do("click ibtn_MainButton_MonsterCard");
		See("GoldInfo \"");
		Do("click PetSlotUI_2");
		Dump("left");
		Do("click 3.ibtn_LeftReinforce");
		Dump("choice");
		Do("click GrowthStone_1");
		Dump("stone");
		Do("click 4.ibtn_Popup_Ok");
		Run(2);
		Dump("reinforced");
		Do("click ItemCardUI(New)", "click ibtn_Popup_Back", "click ckb_All");
		Dump("all");
		Do("click " + Slot("PanelAll", "Lv10/10"));
		Dump("maxcard");
		Do("click 4.ibtn_RightReinforce");
		Dump("synth");
		Do("click SynthDragItem_0");
		Dump("material");
		Do("click ibtn_SynthOk");
		Dump("c0");
		Run(1);
		Dump("c1");
		Run(3);
		Dump("composed");
	}

	[Fact]
	public void J28_SoulCardSellAndBulkSell()
	{
		Owning("Trader", a => { foreach (int card in new[] { 8001, 8002, 8003, 8004, 8005, 8006 }) a.Add(3, card, 1, 1, 0); });
		Do("click ibtn_MainButton_MonsterCard");
		See("GoldInfo \"");
		Do("click ckb_All");
		Dump("all");
		Do("click " + Slot("PanelAll", "Pet05"), "click 1.ibtn_RightSell");
		Dump("sellpopup");
		Do("click ibtn_SellPopup_OK");
		Run(1);
		Dump("sold");
		Do("click ibtn_ButtonCenter", "click " + Slot("PanelAll", "Pet04"), "click 2.ibtn_RightMix");
		Dump("mix");
		Do("click " + Slot("PanelAll", "Pet01"), "click " + Slot("PanelAll", "Pet02", "Lv1/10"), "click " + Slot("PanelAll", "Pet02", "Lv1/20"));
		Dump("mix2");
		Do("click ibtn_BulkSell");
		Run(1);
		Dump("bulk");
	}

	[Fact]
	public void J29_SkillTreeLearnLevelEquipAndReset()
	{
		Owning("Sage", a => { a.Characters[0].Level = 10; a.Characters[0].SkillPoint = 10; });
		Do("click ibtn_MainButton_SkillTree");
		See("_txt_SkillPoint \"10\"");
		Dump("tree");
		Do("click SkillTreeSlot_1");
		Dump("popup");
		Do("click ibtn_ButtonOk");
		Run(1);
		Dump("learned");
		Do("click SkillTreeSlot_1");
		Do("click ibtn_ButtonOk");
		Run(1);
		Do("click SkillTreeSlot_1");
		Dump("lv2");
		Do("click ibtn_ButtonCancel");
		Run(1);
		Dump("equipped");
		foreach (string slot in new[] { "SkillTreeSlot_2", "SkillTreeSlot_2" })
		{
			Do("click " + slot, "click ibtn_ButtonOk");
			Run(1);
		}
		Do("click SkillTreeSlot_2", "click ibtn_ButtonCancel");
		Run(1);
		Do("click ckb_Second");
		Dump("second");
		Do("click SkillTreeSlot_7", "click ibtn_ButtonOk");
		Run(1);
		Do("click SkillTreeSlot_7", "click ibtn_ButtonCancel");
		Run(1);
		Dump("three");
		Do("click ibtn_SkillReset");
		Dump("reset");
		Do("click Button_BuyOK_1");
		Run(1);
		Dump("cleared");
	}

	[Fact]
	public void J30_CollectionBookByElementWithACardsInfo()
	{
		Owning("Collector", a => { a.Add(1, 11002, 1, 2, 0); a.Add(3, 8005, 1, 2, 0); });
		Do("click ibtn_MainButton_Record");
		Run(3);
		Dump("book");
		Do("click CheckBox_Fire");
		Dump("fire");
	}
}
