// Part of the game server stand-in (see Program.cs): the game's rules read from its tables, and the records it hands out.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	/// <summary>Something the server hands out: an item of a view, or a post carrying it.</summary>
	public sealed class Grant
	{
		public int View = 1, Index, Amount = 1, Element, Slot, Level = 1, Post;
	}

	/// <summary>
	/// A row of a drop table the game names (Document/MobDropItem: by monster, Document/GachaDrop: by reward
	/// group) but has no record of its own for: a group, an item and its amount.
	/// </summary>
	public sealed class Drop : BS_BASE_DATA
	{
		public int Group, Item, Amount;

		public override bool Read(TextAssetReader reader)
		{
			Load(reader);
			Group = ReadInt(reader);
			Item = ReadInt(reader);
			Amount = ReadInt(reader);
			return true;
		}
	}

	public sealed class Buff
	{
		public long Serial, End;
		public int Index, Rate;
	}

	/// <summary>
	/// The game's rules as its tables give them (the game's own Document, loaded by Program); with
	/// no tables every lookup gives nothing.
	/// </summary>
	public static class Rules
	{
		public const int MaxFriends = 30, PresentPoint = 10, HelperPoint = 10, MaxCharacters = 3, SlotStep = 5, RankChallenges = 5, RankStep = 10, ReviewDia = 10, TowerEntries = 5;
		public const long HelperCoolTime = 3600, HuntCoolTime = 600, EnergyPeriod = 100;

		/// <summary>Set once before serving; sessions only read it (tested by reference: a client world reset in the same process leaves its rows).</summary>
		public static DocumentTable Table;

		private static T Find<T>(int index) where T : BS_BASE_DATA
		{
			return Table is null ? null : Table.FindData<T>(index);
		}

		/// <summary>Every row of a table, in its order.</summary>
		public static List<T> Rows<T>() where T : BS_BASE_DATA
		{
			return Enumerable.Range(0, Table is null ? 0 : Table.GetDataCount<T>()).Select(i => Table.GetData<T>(i)).ToList();
		}

		private static readonly Dictionary<string, List<Drop>> drops = new Dictionary<string, List<Drop>>();

		/// <summary>What a drop table's group hands out, its rows read from the asset files on first use.</summary>
		private static List<Grant> Drops(string file, int group)
		{
			if (Table is null)
				return new List<Grant>();
			if (!drops.TryGetValue(file, out List<Drop> rows))
			{
				drops[file] = rows = new List<Drop>();
				TextAssetReader reader = new TextAssetReader(ScriptSingleton<AssetFiles>.Instant.LoadAsset("Document/" + file + ".bytes") as UnityEngine.TextAsset, 0);
				for (int i = 0, count = reader.IsReadable() ? reader.ReadInt32() : 0; i < count && reader.IsReadable(); i++)
				{
					Drop row = new Drop();
					row.Read(reader);
					rows.Add(row);
				}
			}
			return rows.Where(r => r.Group == group).Select(d => new Grant { View = View(d.Item), Index = d.Item, Amount = d.Amount }).ToList();
		}

		public static int MaxEnergy(int level) { return Table is null ? 0 : Table.GetCharacterLevelEnergy(level); }

		public static int SkillPoint(int level) { return Table is null || level < 1 ? 0 : Table.GetCharacterSkillPoint(level); }

		public static long CharExpCapacity(int level) { return Table is null ? 0 : Table.GetCharacterLevelExperienceCapacity(level); }

		public static int MaxCharLevel { get { return Table is null ? 1 : Math.Max(1, Table.GetDataCount<BS_LEVELUP>()); } }

		/// <summary>Starting equipment (equipped) and soul cards (leader, second, third) of a job and sex.</summary>
		public static List<Grant> Starter(int job, int sex)
		{
			List<Grant> grants = new List<Grant>();
			BS_CHARACTER_CREATE_DATA data = Table is null ? null : Table.FindCharacterCreateData(sex, job);
			if (data == null)
				return grants;
			int element = ElementData.GetElementIndex(ElementTypes.Water);
			for (int i = 0; i < data.itemEquipSlot.Length; i++)
			{
				BS_ITEM_INFO info = Find<BS_ITEM_INFO>(data.itemEquipSlot[i]);
				if (info != null)
					grants.Add(new Grant { View = 1, Index = info.index, Element = element, Slot = info.equipSlotNumber });
			}
			for (int i = 0; i < data.petEquipSlot.Length; i++)
				if (Find<BS_PET_CARD>(data.petEquipSlot[i]) != null)
					grants.Add(new Grant { View = 3, Index = data.petEquipSlot[i], Element = element, Slot = i + 1 });
			return grants;
		}

		public static List<string> Formals()
		{
			List<string> formals = new List<string>();
			for (int i = 0; Table is not null && i < Table.GetDataCount<BS_FORMAL>(); i++)
				formals.Add(Table.GetData<BS_FORMAL>(i).formal);
			return formals;
		}

		public static int SpotEnergy(int spot)
		{
			BS_SPOT_INFO info = Find<BS_SPOT_INFO>(spot);
			return info == null ? 0 : info.useEnegy;
		}

		/// <summary>A spot plays when it is open from the start or a spot that opens it is cleared.</summary>
		public static bool SpotOpen(int spot, Predicate<int> cleared)
		{
			BS_SPOT_INFO info = Find<BS_SPOT_INFO>(spot);
			return info != null && (info.CheckAttribute(BS_SPOT_INFO.AttributeValues.Open) || info.openSpotIndex.Any(i => i != 0 && cleared(i)));
		}

		/// <summary>Waves of a spot, between its table's minimum and maximum; at least one.</summary>
		public static int Waves(int spot, Random random)
		{
			BS_SPOT_INFO info = Find<BS_SPOT_INFO>(spot);
			if (info == null || info.battleCount.Length < 2)
				return 1;
			return Math.Max(1, random.Next(info.battleCount[0], Math.Max(info.battleCount[0], info.battleCount[1]) + 1));
		}

		public static int ClearRewardCount(int spot)
		{
			BS_SPOT_INFO info = Find<BS_SPOT_INFO>(spot);
			return info == null ? 0 : info.clearRewardCount;
		}

		/// <summary>The chests offered after a clear: the GachaDrop group the spot's clearRewardIndex names.</summary>
		public static List<Grant> ClearRewards(int spot)
		{
			BS_SPOT_INFO info = Find<BS_SPOT_INFO>(spot);
			return info == null ? new List<Grant>() : Drops("GachaDrop", info.clearRewardIndex);
		}

		/// <summary>What a monster drops when killed: its MobDropItem rows.</summary>
		public static List<Grant> KillDrops(int monster)
		{
			return Drops("MobDropItem", monster);
		}

		public static long KillExp(int monster) { return FirstNumber(Find<BS_MOB_INFO>(monster) == null ? null : Find<BS_MOB_INFO>(monster).expValue); }

		public static long KillGold(int monster) { return FirstNumber(Find<BS_MOB_INFO>(monster) == null ? null : Find<BS_MOB_INFO>(monster).dropGoldValue); }

		private static long FirstNumber(string text)
		{
			double value;
			string first = (text ?? string.Empty).Split(new[] { "//" }, StringSplitOptions.None)[0];
			return double.TryParse(first, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) ? (long)value : 0;
		}

		public static long SellPrice(Item item)
		{
			if (item.View == 1)
			{
				BS_ITEM_INFO info = Find<BS_ITEM_INFO>(item.Index);
				return info == null ? 0 : info.sellGold;
			}
			BS_PET_CARD pet = item.View == 3 ? Find<BS_PET_CARD>(item.Index) : null;
			return pet == null ? 0 : Table.GetPetLevelSellCost(item.Level, pet.sellCost);
		}

		public static int MaxLevel(Item item)
		{
			if (item.View == 2)
				return BS_DATA.MAX_SKILL_LEVEL;
			BS_ITEM_INFO info = item.View == 1 ? Find<BS_ITEM_INFO>(item.Index) : null;
			BS_PET_CARD pet = item.View == 3 ? Find<BS_PET_CARD>(item.Index) : null;
			return info != null ? info.equipItemLevelupMax : pet != null ? pet.petMaxLevel : item.Level;
		}

		public static long UpgradeGold(Item item)
		{
			BS_ITEM_INFO info = item.View == 1 ? Find<BS_ITEM_INFO>(item.Index) : null;
			if (info != null)
				return Table.GetItemLevelGoldValue(item.Level, info.equipItemLevelupGoldType);
			BS_PET_CARD pet = item.View == 3 ? Find<BS_PET_CARD>(item.Index) : null;
			BS_LEVELUP level = Find<BS_LEVELUP>(item.Level);
			return pet == null || level == null || pet.petLevelupTypeGold < 1 || pet.petLevelupTypeGold > level.petLVupNeedGold.Length ? 0 : level.petLVupNeedGold[pet.petLevelupTypeGold - 1];
		}

		public static long ExpCapacity(Item item)
		{
			BS_ITEM_INFO info = item.View == 1 ? Find<BS_ITEM_INFO>(item.Index) : null;
			if (info != null)
				return Table.GetItemLevelExperienceCapacity(item.Level, info.equipItemLevelupExpType);
			BS_PET_CARD pet = item.View == 3 ? Find<BS_PET_CARD>(item.Index) : null;
			return pet == null ? 0 : Table.GetPetLevelExperienceCapacity(item.Level, pet.petLevelupTypeExp);
		}

		/// <summary>Experience one unit of material gives (equipment or growth stone).</summary>
		public static long MaterialExp(Item material)
		{
			BS_ITEM_INFO info = Find<BS_ITEM_INFO>(material.Index);
			return info == null ? 0 : AbilityCalculator.GetValue(info.equipEnchantExpCalc, info.equipItemEnchantExp, material.Level);
		}

		/// <summary>An energy potion fills the character's energy to its level's maximum.</summary>
		public static void Use(Account account, Character ch, Item item)
		{
			BS_ITEM_INFO info = item.View == 1 ? Find<BS_ITEM_INFO>(item.Index) : null;
			if (info != null && info.CheckAttribute(BS_ITEM_INFO.AttributeValues.PotionItem))
				ch.Energy = Math.Max(ch.Energy, MaxEnergy(ch.Level));
		}

		/// <summary>Two soul cards of one synthesis group give a card of that group one grade higher; 0 when they cannot.</summary>
		public static int Combine(Item first, Item second, Random random)
		{
			BS_PET_CARD a = Find<BS_PET_CARD>(first.Index), b = Find<BS_PET_CARD>(second.Index);
			if (a == null || b == null || a.combineIndex == 0 || a.combineIndex != b.combineIndex || first.Level < a.petMaxLevel || second.Level < b.petMaxLevel)
				return 0;
			List<BS_PET_CARD> next = new List<BS_PET_CARD>();
			for (int i = 0; i < Table.GetDataCount<BS_PET_CARD>(); i++)
			{
				BS_PET_CARD card = Table.GetData<BS_PET_CARD>(i);
				if (card.combineIndex == a.combineIndex && card.petGrade == Math.Max(a.petGrade, b.petGrade) + 1)
					next.Add(card);
			}
			return next.Count == 0 ? 0 : next[random.Next(next.Count)].index;
		}

		public static int TowerSpot(int floor)
		{
			BS_TOWERSET set = Find<BS_TOWERSET>(floor);
			return set == null ? 0 : set.spotIndex;
		}

		/// <summary>The floor's reward posts: the base ones the first time, the loop ones after.</summary>
		public static List<Grant> TowerRewards(int floor, bool again)
		{
			BS_TOWERSET set = Find<BS_TOWERSET>(floor);
			List<Grant> grants = new List<Grant>();
			if (set != null)
				grants.AddRange(Posts(again ? set.loopPostIndex : set.basePostIndex, again ? set.loopPostCount : set.basePostCount));
			return grants;
		}

		/// <summary>The day's reward of the month's attendance table (odd or even month).</summary>
		public static List<Grant> AttendanceReward(int month, int day)
		{
			BS_BASE_DATA row = Table is null ? null : month % 2 == 1 ? (BS_BASE_DATA)Table.GetData<BS_ATTENDANCE_REWARD_ODD>(day - 1) : Table.GetData<BS_ATTENDANCE_REWARD_EVEN>(day - 1);
			BS_ATTENDANCE_REWARD_ODD odd = row as BS_ATTENDANCE_REWARD_ODD;
			BS_ATTENDANCE_REWARD_EVEN even = row as BS_ATTENDANCE_REWARD_EVEN;
			if (row == null)
				return new List<Grant>();
			return Posts(row.GetArrayInt(odd != null ? odd.postIndex : even.postIndex), row.GetArrayInt(odd != null ? odd.itemCount : even.itemCount));
		}

		private static List<Grant> Posts(int[] posts, int[] counts)
		{
			List<Grant> grants = new List<Grant>();
			for (int i = 0; i < posts.Length; i++)
			{
				BS_POST_INFO post = Find<BS_POST_INFO>(posts[i]);
				if (post != null)
					grants.Add(new Grant { Post = post.index, View = View(post.attachmentItemIndex), Index = post.attachmentItemIndex, Amount = i < counts.Length ? counts[i] : 1 });
			}
			return grants;
		}

		/// <summary>
		/// What a shop product delivers: all its items, one of them at random for a gacha, or the
		/// chosen one for a choice gacha.
		/// </summary>
		public static List<Grant> Goods(int shopIndex, int choice, Random random)
		{
			BS_SHOP_ITEM_NEW shop = Find<BS_SHOP_ITEM_NEW>(shopIndex);
			List<Grant> grants = new List<Grant>();
			if (shop == null)
				return grants;
			int[] items = shop.GetArrayInt(shop.buyItemIndex), amounts = shop.GetArrayInt(shop.amountCharge);
			for (int i = 0; i < items.Length; i++)
				if (items[i] != 0)
					grants.Add(new Grant { View = View(items[i]), Index = items[i], Amount = i < amounts.Length && amounts[i] > 0 ? amounts[i] : 1 });
			if (shop.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.ChoiceGacha))
			{
				// One of the chosen case's candidates, of the chosen element.
				BS_CHOICE_GACHA_CASE pick = Find<BS_CHOICE_GACHA_CASE>(choice);
				if (pick == null || pick.candidates.Length == 0)
					return new List<Grant>();
				int index = pick.candidates[random.Next(pick.candidates.Length)];
				return new List<Grant> { new Grant { View = View(index), Index = index, Element = pick.elementIndex } };
			}
			if (grants.Count > 1 && (shop.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.DirectGacha) || shop.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.EquipmentGacha)
				|| shop.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.SoulCardGacha)))
				return new List<Grant> { grants[random.Next(grants.Count)] };
			return grants;
		}

		public static List<Buff> Buffs(int shopIndex)
		{
			BS_SHOP_ITEM_NEW shop = Find<BS_SHOP_ITEM_NEW>(shopIndex);
			List<Buff> buffs = new List<Buff>();
			if (shop == null || !shop.CheckAttribute(BS_SHOP_ITEM_NEW.AttributeValues.BuffItem))
				return buffs;
			int[] types = shop.GetArrayInt(shop.buyBuffType), values = shop.GetArrayInt(shop.buyBuffValue), times = shop.GetArrayInt(shop.buyBuffTime);
			for (int i = 0; i < types.Length; i++)
				buffs.Add(new Buff { Index = types[i], Rate = i < values.Length ? values[i] : 0, End = World.Now + (i < times.Length ? times[i] : 0) });
			return buffs;
		}

		/// <summary>Which wallet an item index pays into, None for a real item.</summary>
		public static ShopPayment.Types Money(int index)
		{
			BS_ITEM_INFO info = Find<BS_ITEM_INFO>(index);
			if (info == null)
				return ShopPayment.Types.None;
			if (info.CheckAttribute(BS_ITEM_INFO.AttributeValues.GoldItem))
				return ShopPayment.Types.Gold;
			if (info.CheckAttribute(BS_ITEM_INFO.AttributeValues.DiamondItem))
				return ShopPayment.Types.Diamond;
			if (info.CheckAttribute(BS_ITEM_INFO.AttributeValues.RubyItem))
				return ShopPayment.Types.Ruby;
			return ShopPayment.Types.None;
		}

		/// <summary>The view an item index belongs to: items, soul cards, soul pieces.</summary>
		public static int View(int index)
		{
			if (Find<BS_ITEM_INFO>(index) != null)
				return 1;
			if (Find<BS_PET_CARD>(index) != null)
				return 3;
			return Find<BS_PET_CARD_PIECE>(index) != null ? 4 : 1;
		}

		/// <summary>
		/// The weekly ranking reward posts: the rank's (by rank, else by rank rate in tenths of a percent) and the battles joined's.
		/// </summary>
		public static List<Grant> RankRewards(int rank, int rankRate, int played)
		{
			List<RankRewadItem> rows = new List<RankRewadItem>();
			for (int i = 0; Table is not null && i < Table.GetDataCount<RankRewadItem>(); i++)
				rows.Add(Table.GetData<RankRewadItem>(i));
			RankRewadItem byRank = rows.Find(r => r.IsInRange(RankRewadItem.RankABS, rank)) ?? rows.Find(r => r.IsInRange(RankRewadItem.RankREL, rankRate));
			RankRewadItem byJoin = rows.Find(r => r.IsInRange(RankRewadItem.Join, played));
			List<Grant> grants = new List<Grant>();
			// A row has no count column: its reward name says the amount ("300 diamonds"), for each of its posts.
			foreach (RankRewadItem r in new[] { byRank, byJoin }.Where(r => r != null))
			{
				int amount;
				int.TryParse(new string(r.rankRewardName.TakeWhile(char.IsDigit).ToArray()), out amount);
				grants.AddRange(Posts(r.postIndex, r.postIndex.Select(p => Math.Max(1, amount)).ToArray()));
			}
			return grants;
		}

		/// <summary>The post a user's message travels in: the PostInfo row that shows the sender's own text (no description).</summary>
		public static Grant MessagePost()
		{
			BS_POST_INFO post = Rows<BS_POST_INFO>().Find(p => p.postDescLoc == 0);
			return post == null ? new Grant { Index = 0, Amount = 0 } : new Grant { Post = post.index, View = View(post.attachmentItemIndex), Index = post.attachmentItemIndex, Amount = 0 };
		}

		/// <summary>The pieces of a piece's group, which together combine into the group's soul card.</summary>
		public static List<BS_PET_CARD_PIECE> PieceGroup(int piece)
		{
			BS_PET_CARD_PIECE info = Find<BS_PET_CARD_PIECE>(piece);
			List<BS_PET_CARD_PIECE> group = new List<BS_PET_CARD_PIECE>();
			for (int i = 0; info != null && i < Table.GetDataCount<BS_PET_CARD_PIECE>(); i++)
				if (Table.GetData<BS_PET_CARD_PIECE>(i).pieceGroupIndex == info.pieceGroupIndex)
					group.Add(Table.GetData<BS_PET_CARD_PIECE>(i));
			return group;
		}

		/// <summary>Items other than equipment pile up in one stack, as do soul pieces.</summary>
		public static bool Stacks(int view, int index)
		{
			BS_ITEM_INFO info = view == 1 ? Find<BS_ITEM_INFO>(index) : null;
			return view == 4 || info != null && !info.CheckAttribute(BS_ITEM_INFO.AttributeValues.EquipmentItem);
		}
	}
}
