// Part of the game server stand-in (see Program.cs): what it keeps in memory for the run (accounts, their items and mail),
// starting with a developer account made from the game's tables.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
	/// <summary>
	/// An owned thing as the client's views list it: view 1 items, 2 skills, 3 soul cards, 4 soul
	/// pieces, 5 cleared spots, 8 cleared tower floors. Skills and spots belong to one character.
	/// </summary>
	public sealed class Item
	{
		public int Id, View, Index, Amount = 1, Slot, Element, Level = 1, CharId;
		public long Exp, Created = World.Now;
	}

	public sealed class Character
	{
		public int Id, Level = 1, SkillPoint, Energy, Slot;
		public sbyte ClassType, Gender;
		public long Exp, EnergyTime;
		public int AddAtk, AddDef, AddHp, AddMp;
	}

	public sealed class Post
	{
		public long Serial, FromSerial, Expire = World.Now + 7 * 86400;
		public string FromName = string.Empty, Message = string.Empty;
		public int Type, ItemType, ItemIndex, Amount, Element, Leader;
	}

	public sealed class Account
	{
		public long Serial;
		public List<sbyte> PublicId, PrivateId;
		public string Login, Password, Nickname = string.Empty, Country = string.Empty, Token;
		/// <summary>LastLogin: when (lists tell the client the seconds since).</summary>
		public long Gold = World.StartGold, LastLogin = World.Now, FacebookId;
		public int Dia = World.StartDia, Ruby = World.StartRuby, FriendPoint, MaxInven = 50, MaxPet = 50, MaxChar = 1;
		public int EventMask, HungryAuth, TutorialStep, Selected;
		public int AttendMonth, AttendCount;
		public DateTime AttendDay;
		public string BackupKey, BackupPassword;
		public long BackupExpire;
		public int RankPlay, RankWin, RankPoint = 1000, RankChallenges = Rules.RankChallenges, RankRound, TowerEnter = Rules.TowerEntries, HelperUses, HuntPiece;
		public long HelperPoints, HuntReady, PvpEnemy;
		public string PushId;
		public readonly List<Character> Characters = new List<Character>();
		public readonly List<Item> Items = new List<Item>();
		public readonly List<Post> Posts = new List<Post>();
		/// <summary>Other accounts by serial: Relations Request (asked to be our friend) or Accept.</summary>
		public readonly Dictionary<long, int> Friends = new Dictionary<long, int>();
		public readonly Dictionary<long, long> PresentTime = new Dictionary<long, long>();
		public readonly Dictionary<long, long> HelperTime = new Dictionary<long, long>();
		public readonly List<int> Battle = new List<int>();
		public readonly List<Buff> Buffs = new List<Buff>();
		public readonly List<long> Revenge = new List<long>();
		/// <summary>Open store transactions: id to shop index.</summary>
		public readonly Dictionary<int, int> Transactions = new Dictionary<int, int>();
		public int Spot, Waves, Tower, PvpBattle, PvpType;
		public long Helper;

		/// <summary>Character and item ids are unique across accounts, as opponents are found by them.</summary>
		public static int NextId;

		public Character Char { get { return Characters.Find(c => c.Id == Selected); } }

		public Item Find(int view, int id) { return Items.Find(i => i.View == view && i.Id == id); }

		/// <summary>Whether the character has cleared the spot (its record of view 5).</summary>
		public bool Cleared(Character ch, int spot) { return Items.Exists(i => i.View == 5 && i.Index == spot && i.CharId == ch.Id); }

		public Item Add(int view, int index, int amount, int element, int charId)
		{
			Item item = Rules.Stacks(view, index) ? Items.Find(i => i.View == view && i.Index == index && i.Element == element) : null;
			if (item != null)
			{
				item.Amount += amount;
				return item;
			}
			item = new Item { Id = ++NextId, View = view, Index = index, Amount = amount, Element = element, CharId = charId };
			Items.Add(item);
			return item;
		}

		/// <summary>Leader soul card (slot 1): index, element, level.</summary>
		public Item Leader { get { return Items.Find(i => i.View == 3 && i.Slot == 1) ?? new Item { Level = 0 }; } }
	}

	/// <summary>
	/// Everything the server was told during the run; sessions lock it around each request.
	/// </summary>
	public sealed class World
	{
		public const long StartGold = 10000;
		public const int StartDia = 100, StartRuby = 10;

		public readonly List<Account> Accounts = new List<Account>();
		public readonly List<Session> Sessions = new List<Session>();
		public readonly Random Random = new Random();
		private long nextSerial = 10000, nextPost = 1, nextInstall;
		private int nextBattle = 1;

		/// <summary>The ranking round: the week of the year.</summary>
		public static int Round { get { return DateTime.Today.DayOfYear / 7 + 1; } }

		/// <summary>Seconds as the client counts them (from 1970-01-01 09:00, local clock).</summary>
		public static long Now { get { return (long)(DateTime.Now - new DateTime(1970, 1, 1, 9, 0, 0)).TotalSeconds; } }

		public Account Create()
		{
			Account account = new Account { Serial = ++nextSerial };
			Accounts.Add(account);
			return account;
		}

		/// <summary>The developer account's ID and password on the game's developer login form (LoginEditorScene).</summary>
		public const string DeveloperId = "developer", DeveloperPassword = "developer";

		/// <summary>
		/// The developer account, made when the server starts from the game's tables: a Knight at the highest level with
		/// his starter gear, the first boss area's spots and the spots they need cleared, rubies and diamonds, growth
		/// stones, his job's costume, two soul cards that synthesize at their highest level, and all pieces but one of the
		/// first piece group.
		/// </summary>
		public Account Developer()
		{
			Account a = Create();
			a.Login = DeveloperId;
			a.Password = DeveloperPassword;
			a.Nickname = "Developer";
			// Event 1: the tutorial is over.
			a.EventMask = 1 << 1;
			a.Ruby = a.Dia = 1000;
			Character ch = new Character { Id = ++Account.NextId, ClassType = (sbyte)AvatarData.JobType.Knight, Gender = (sbyte)AvatarData.SexType.Man, Slot = 1, Level = Rules.MaxCharLevel };
			ch.Energy = Rules.MaxEnergy(ch.Level);
			ch.SkillPoint = Rules.SkillPoint(ch.Level);
			a.Characters.Add(ch);
			a.Selected = ch.Id;
			foreach (Grant g in Rules.Starter(ch.ClassType, ch.Gender))
				a.Add(g.View, g.Index, 1, g.Element, g.View == 1 && g.Slot > 0 ? ch.Id : 0).Slot = g.Slot;
			int element = ElementData.GetElementIndex(ElementTypes.Water);
			// The first boss area's spots and, spot by spot, those that open them.
			BS_AREA_INFO boss = Rules.Rows<BS_AREA_INFO>().Find(r => r.areaType == (int)AreaData.AreaTypes.Boss);
			List<int> cleared = boss == null ? new List<int>() : boss.spotIndex.Split('/').Select(int.Parse).ToList();
			for (int at = 0; at < cleared.Count; at++)
			{
				BS_SPOT_INFO spot = Rules.Table.FindData<BS_SPOT_INFO>(cleared[at]);
				cleared.AddRange(spot == null ? new List<int>() : spot.openSpotIndex.Where(i => i != 0 && !cleared.Contains(i)).ToList());
			}
			foreach (int spot in cleared)
				a.Add(5, spot, 1, 0, ch.Id);
			BS_ITEM_INFO stone = Rules.Rows<BS_ITEM_INFO>().Find(r => r.CheckAttribute(BS_ITEM_INFO.AttributeValues.GrowthStoneItem));
			if (stone != null)
				a.Add(1, stone.index, 10, element, 0);
			BS_ITEM_INFO costume = Rules.Rows<BS_ITEM_INFO>().Find(r => r.charClassType == ch.ClassType && r.equipSlotNumber == (int)ItemEquipmentData.PartsTypes.Costume);
			if (costume != null)
				a.Add(1, costume.index, 1, element, 0);
			// The first two soul cards that synthesize into another at their highest level.
			List<BS_PET_CARD> cards = Rules.Rows<BS_PET_CARD>();
			Item[] pair = cards.SelectMany((x, at) => cards.Skip(at + 1).Select(y => new[] { new Item { Index = x.index, Level = x.petMaxLevel }, new Item { Index = y.index, Level = y.petMaxLevel } }))
				.FirstOrDefault(p => Rules.Combine(p[0], p[1], Random) != 0);
			foreach (Item card in pair ?? new Item[0])
				a.Add(3, card.Index, 1, element, 0).Level = card.Level;
			// One piece short of the first group's card: a hunt that wins it combines them.
			BS_PET_CARD_PIECE piece = Rules.Rows<BS_PET_CARD_PIECE>().FirstOrDefault();
			foreach (BS_PET_CARD_PIECE p in piece == null ? new List<BS_PET_CARD_PIECE>() : Rules.PieceGroup(piece.index).Skip(1))
				a.Add(4, p.index, 1, 0, 0);
			return a;
		}

		public Account Find(long serial) { return Accounts.Find(a => a.Serial == serial); }

		public Account FindByName(string nickname) { return Accounts.Find(a => a.Nickname.Length > 0 && a.Nickname == nickname); }

		public long PostSerial() { return nextPost++; }

		public long Install() { return ++nextInstall; }

		public int BattleId() { return nextBattle++; }

		/// <summary>Random hex digits, as a GUID's text: the client puts an id in web page addresses.</summary>
		public List<sbyte> RandomBytes(int count)
		{
			return Enumerable.Range(0, count).Select(i => (sbyte)"0123456789abcdef"[Random.Next(16)]).ToList();
		}

		public void Leave(Session session) { Sessions.Remove(session); }
	}
}
