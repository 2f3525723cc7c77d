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
	/// <summary>A hero who owns these items (index, amount) besides the starter gear, back in the lobby after a new start.</summary>
	private void Owning(string name, params int[] items)
	{
		string device = ToLobby(name);
		GameServer.Account account = world.FindByName(name);
		for (int i = 0; i < items.Length; i += 2)
			account.Add(Rules.View(items[i]), items[i], items[i + 1], 1, 0);
		Boot(device, true);
		See("\"Touch to start\"");
		Do("click");
		See("EventPage");
		Do("back");
		See("ibtn_EnterGame*");
		Do("click ibtn_EnterGame");
		See("Label_Character \"Knight " + name + "\"");
	}

	private static void Dump(string tag) { Console.Error.WriteLine("=== " + tag + "\n" + Screen()); }

	[Fact]
	public void J22_EquipReplaceAutoEquipSortAndLiftACostume()
	{
		Owning("Gearhand", 13001, 1, 11002, 1, 15002, 1, 41001, 1);
		Run(3);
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
		Run(3);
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
		Run(3);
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
}
