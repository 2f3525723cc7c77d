/*
 * Checks how the models derive values from specs and tables. Ability adds passive proportions and
 * flat bonuses to its own values, and avatars and monsters apply skills to their level spec. Soul
 * cards and items take experience and prices from the level tables, and the shop catalog and
 * motion system look up their entries. Apart from the opening part of the ability fact and the
 * motion fact, every check calls DataTests.LoadTables first, because these models read the
 * Document tables while they are being built.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ItemDataTests
{
	[Fact]
	public void AbilitySumsSpecEquipmentPassivesAndBonus()
	{
		Ability ability = new Ability { attack = 200, defence = 100, health = 1000, mana = 50 };
		ability.AddPassiveAbility(new PassiveAbility { attackProportion = 0.1f, attackValue = 5, maxHealthProportion = 0.05f });
		ability.AddBonusAbility(new BonusAbility { attackByEnchant = 10, manaByEnchant = 3 });
		// Attack is 200 + 10% = 220, then + 5 from the passive and + 10 from enchant = 235. Health
		// is 1000 + 5% = 1050, and mana 50 + 3 = 53. Defence has no modifier and stays 100.
		Assert.Equal(new[] { 235, 100, 1050, 53 }, new[] { ability.attack, ability.defence, ability.health, ability.mana });

		// A level 5 knight: health 60*5+300, defence 4*5+20; the passive adds 5% health and 5 defence.
		DataTests.LoadTables();
		AvatarData avatar = new AvatarData(new Account(), 1, "Tester", 5, 1, 1, 0, 0, 0);
		// Skill 601 is learned at level 1 before UpdateAbility, which recomputes the ability from
		// the level spec, the skills and BonusAbility.
		avatar.SkillInventory.InsertData(avatar.SkillInventory.CreateSkillData(601, avatar.SkillInventory.CraeteSkillFactor(601, 1)));
		avatar.BonusAbility.healthByEnchant = 7;
		avatar.UpdateAbility();
		// Health is 600 + 30 (5%) + 7 from enchant = 637, and defence is 40 + 5 = 45.
		Assert.Equal(600 + 30 + 7, avatar.Ability.health);
		Assert.Equal(40 + 5, avatar.Ability.defence);

		// A monster's passive raises its spec the same way: defence 6*2+12 = 24, +10%.
		MonsterData monster = new MonsterData(1101, 0, 2);
		Assert.Equal(MonsterData.MonsterTypes.Elite, monster.MonsterType);
		Assert.Equal(24, monster.Spec.ability.defence);
		// The spec keeps the plain 24, while Ability carries the passive: 24 raised by 10% is
		// 26.4, which comes out as 26.
		Assert.Equal(26, monster.Ability.defence);
		Assert.Equal(800, monster.Ability.health);
		Assert.Equal(501, monster.GetBasicSkill(false).TableIndex);
		// Monster 1101 has no phase skill at 500, but monster 1201 gets skill 521 there.
		Assert.Null(monster.CreatePhaseSkill(500));
		Assert.Equal(521, new MonsterData(1201, 0, 1).CreatePhaseSkill(500).TableIndex);
	}

	[Fact]
	public void SoulCardLevelExperienceAndSellCostFollowTheLevelTable()
	{
		DataTests.LoadTables();
		MonsterInventory inventory = new MonsterInventory();
		SoulCardData card = inventory.CreateSoulCardData(7, 8001, 1, 0L, 1, 0L, 0);
		Assert.Equal("Aqua Slime", card.Name);
		// At level 1 this card needs 50 experience and sells for 100.
		Assert.Equal(50, card.Spec.expCapacity);
		Assert.Equal(100, card.Spec.price);

		Assert.True(inventory.InsertData(card));
		// The update changes the same object inserted above. Level 3 with 120 experience takes
		// capacity 450 and price 300 from the level table, and health becomes 70 * 3 + 140 = 350.
		Assert.True(inventory.UpdateSoulCardData(7, 8001, 3, 120));
		Assert.Equal(3, card.Data.Spec.level);
		Assert.Equal(new long[] { 120, 450, 300 }, new long[] { card.Spec.expPoint, card.Spec.expCapacity, card.Spec.price });
		Assert.Equal(70 * 3 + 140, card.Data.Spec.ability.health);
		// The previous spec stays for the level-up display until it is synchronized.
		Assert.False(card.isSyncPrevSpec);
		Assert.Equal(1, card.Data.PrevSpec.level);
		card.SyncPrevSpec();
		Assert.Equal(3, card.Data.PrevSpec.level);
		Assert.Equal(120, card.PrevSpec.expPoint);

		// The update is refused when the table index does not match the stored card, here 8002 for
		// card 8001.
		Assert.False(inventory.UpdateSoulCardData(7, 8002, 4, 0));
		// NonUpgrade is true for card 8001 and false for 8005.
		Assert.True(card.NonUpgrade);
		Assert.False(inventory.CreateSoulCardData(8, 8005, 2, 0L, 1, 0L, 0).NonUpgrade);
	}

	[Fact]
	public void InventoriesFindTheirDataAndKnowWhenFull()
	{
		DataTests.LoadTables();
		MonsterInventory cards = new MonsterInventory();
		cards.SlotCount = 1;
		cards.InsertData(cards.CreateSoulCardData(1, 8002, 2, 0L, 1, 0L, 1, true));
		// With one slot, the first card, made with the extra true argument, leaves the inventory
		// not full; the second card fills it.
		Assert.False(cards.IsFull());
		cards.InsertData(cards.CreateSoulCardData(2, 8013, 0, 0L, 1, 0L, 0));
		Assert.True(cards.IsFull());
		Assert.Equal(8013, cards.FindDataByID(2).TableIndex);
		// An unknown table index makes CreateSoulCardData return null.
		Assert.Null(cards.CreateSoulCardData(3, 12345, 0, 0L, 1, 0L, 0));
		Assert.True(cards.HaveNewSoulCard);
		cards.HaveNewSoulCard = false;
		Assert.False(cards.HaveNewSoulCard);

		SoulPieceInventory pieces = new SoulPieceInventory();
		pieces.InsertData(pieces.CreateSoulPieceData(9, 11, 3, 0L, 1));
		// Inserting a single piece yields two piece groups.
		Assert.Equal(2, pieces.GetPieceGroupCount());
		SoulPieceGroup group = pieces.GetPieceGroup(cards.CreateSoulCardData(4, 8004, 0, 0L, 1, 0L, 0));
		Assert.Equal(8004, group.MonsterIndex);
		Assert.Equal(3, group.FindPieceData(1).Amount);
		// A group reports a piece it holds none of with Amount 0 rather than null, and
		// GetPieceGroup(2) finds no group at all.
		Assert.Equal(0, group.FindPieceData(6).Amount);
		Assert.Null(pieces.GetPieceGroup(2));

		ItemInventory items = new ItemInventory();
		// CreateItemData picks the subclass from the table row. 80001 is a health-rate potion with
		// the count of 4 from its factor and an option value of 300, while 70001 is money.
		ItemPotionData potion = (ItemPotionData)items.CreateItemData(5, 80001, items.CreateItemFactor(80001, 0L, 4, 0, 1, 0L, 0, false));
		Assert.Equal(ItemPotionData.PotionTypes.HealthRate, potion.PotionType);
		Assert.Equal(new[] { 4, 300 }, new[] { potion.Count, potion.Spec.optionValues[0] });
		Assert.IsType<ItemMoneyData>(items.CreateItemData(6, 70001, items.CreateItemFactor(70001, 0L, 1, 0, 1, 0L, 0, false)));
		Assert.Equal(50, items.CreateItemData(7, 11001, items.CreateItemFactor(11001, 0L, 1, 0, 1, 0L, 0, false)).SellGoldValue);
	}

	[Fact]
	public void ShopCatalogListsGoodsWithTheirPayments()
	{
		DataTests.LoadTables();
		ShopCatalog catalog = new ShopCatalog();
		// The rebirth entry is a direct buy paid with 5 rubies only, and an unknown index returns
		// null.
		ShopItem revive = catalog.GetShopItemByIndex((int)ShopTableData.ShopIndexes.BUY_BATTLE_REBIRTH);
		Assert.Equal(ShopDirectBuy.Types.BattleRebirth, revive.directBuy.type);
		Assert.Equal("Battle Revive", revive.name);
		Assert.Equal(ShopPayment.Types.Ruby, revive.normalPaymentList.Single().type);
		Assert.Equal(5, revive.normalPaymentList.Single().cost);
		Assert.Null(catalog.GetShopItemByIndex(999));

		// The gacha category lists 101, 102, 1, 2, 4 in that order, so the list is not sorted by
		// index.
		Assert.Equal(new[] { 101, 102, 1, 2, 4 }, catalog.GetShopItem(ShopCategory.Gacha).Select(item => item.index));
		Assert.True(catalog.GetShopItem(ShopCategory.Gacha).All(item => item.isDirectGacha || item.isChoiceGacha));
		Assert.Equal(ShopBuff.Types.GoldUp, catalog.GetShopItemByIndex(106).buffList[0].type);
		Assert.True(catalog.GetShopItemByIndex(401).isInAppGoods);

		// A sale keeps the currency and replaces the price; 80 paid of 100 is 20% off.
		catalog.UpdateEventSalePayment(10004, 80, 8, 0);
		ShopItem expansion = catalog.GetShopItemByIndex(10004);
		Assert.Equal(20, expansion.eventPercentage);
		Assert.Equal(8, expansion.eventPaymentList.Single().cost);
		Assert.Equal(ShopPayment.Types.Diamond, expansion.eventPaymentList.Single().type);

		// A choice gacha is found by job and element. Knight with Fire is entry 2112, priced at 70
		// rubies or 7 diamonds.
		ShopGachaItem gacha = new ShopChoiceGacha().GetGachaItem(new ShopEquipmentGachaOption { jobType = ShopEquipmentGachaOption.JobTypes.Knight, elementType = ElementTypes.Fire });
		Assert.Equal(2112, gacha.index);
		Assert.Equal(new[] { ShopPayment.Types.Ruby, ShopPayment.Types.Diamond }, gacha.paymentList.Select(p => p.type));
		Assert.Equal(new[] { 70, 7 }, gacha.paymentList.Select(p => p.cost));
	}

	[Fact]
	public void MotionsAreFoundByKindOrNameAndMatchTheirClips()
	{
		MotionSystem motions = new MotionSystem();
		// Run exists from the start, but Attack1 must be created first, and a second Create of the
		// same name returns false.
		Assert.Equal("Run", motions.FindData(MotionData.MotionTypes.Run).Label);
		Assert.Null(motions.FindData("Attack1"));
		Assert.True(motions.Create("Attack1"));
		Assert.False(motions.Create("Attack1"));
		Assert.Equal("Attack1", motions.FindData("Attack1").Label);
		// CheckMotion matches the motion type against the clip name of the skill animation.
		Assert.True(motions.CheckMotion(MotionData.MotionTypes.Dead, new SkillAnimation("Dead")));
		Assert.False(motions.CheckMotion(MotionData.MotionTypes.Dead, new SkillAnimation("Run")));
	}
}
