/*
 * Holds the client's per-session game state, with the own and opposing accounts, map, battle,
 * arena and other data objects created empty by both constructors, plus helpers around it. Local
 * items and soul cards take serials from one shared counter that counts down. Login ID and
 * password arrive as signed bytes, are XTEA-decrypted block by block with keyArray and stored as
 * numbered integers in PlayerSetting under a server-prefixed name; GetID and GetPW read them back
 * and re-encrypt them. The key words set by SetKey are used in both directions.
 */
using System;
using System.Collections.Generic;

public sealed class NetworkData
{
	/// <summary>
	/// Four-word XTEA key; CreateBackKey fills it at construction and SetKey overwrites only the
	/// first two words.
	/// </summary>
	private uint[] keyArray;

	public Account Account
	{
		get;
		private set;
	}
	public Account EnermyAccount
	{
		get;
		private set;
	}
	public WorldMapData WorldMapData
	{
		get;
		private set;
	}
	public BattleData BattleData
	{
		get;
		private set;
	}
	public LatestPoint LatestPoint
	{
		get;
		private set;
	}

	public CinemaData CinemaData
	{
		get;
		private set;
	}

	public ArenaData ArenaData
	{
		get;
		private set;
	}

	public ComboData ComboData
	{
		get;
		private set;
	}

	public LoginBonusData LoginBonusData
	{
		get;
		private set;
	}

	public FriendPointInfoData FriendPointInfoData
	{
		get;
		private set;
	}

	public RankBattleData RankBattleData
	{
		get;
		private set;
	}

	public int OpenNextSpotIndex
	{
		get;
		set;
	}

	public long GMPlayerSerial
	{
		get;
		set;
	}

	public int EventExpBooster
	{
		get;
		set;
	}

	public int EventGoldBooster
	{
		get;
		set;
	}

	/// <summary>
	/// Stored in PlayerSetting rather than in this object, so the value outlives this instance;
	/// reads give false and writes are dropped when PlayerSetting is unavailable.
	/// </summary>
	public bool AmorbreakerServerControl
	{
		get
		{
			bool value = false;

			if(ScriptSingleton<PlayerSetting>.Verify())
			{
				value = ScriptSingleton<PlayerSetting>.Instant.GetBool("AmorbreakerServerControl", false );
			}

			return value;
		}
		set
		{
			if(ScriptSingleton<PlayerSetting>.Verify())
			{
				ScriptSingleton<PlayerSetting>.Instant.SetBool( "AmorbreakerServerControl" , value );
			}
		}
	}

	/// <summary>
	/// Each CreateLocal call pre-decrements this, so the first local object gets -1, the next -2,
	/// and so on across items and soul cards.
	/// </summary>
	private int localIndex = 0;

	public NetworkData()
	{
		this.Account = new Account();
		this.EnermyAccount = new Account();

		this.WorldMapData = new WorldMapData();
		this.BattleData = new BattleData();
		this.LatestPoint = new LatestPoint(0, 0, 0, 0);

		this.CinemaData = new CinemaData();
		
		this.ArenaData = new ArenaData();
		this.ComboData = new ComboData();

		this.LoginBonusData = new LoginBonusData();
		this.FriendPointInfoData = new FriendPointInfoData();

		this.RankBattleData = new RankBattleData();

		this.OpenNextSpotIndex = 0;

		this.EventExpBooster = 0;
		this.EventGoldBooster = 0;

		this.CreateBackKey();
	}

	/// <summary>
	/// The same Account object serves as both own and enemy account, so changes made through one
	/// are seen through the other.
	/// </summary>
	public NetworkData(Account account)
	{
		this.Account = account;
		this.EnermyAccount = account;

		this.WorldMapData = new WorldMapData();
		this.BattleData = new BattleData();
		this.LatestPoint = new LatestPoint(0, 0, 0, 0);
		
		this.CinemaData = new CinemaData();
		
		this.ArenaData = new ArenaData();
		this.ComboData = new ComboData();

		this.LoginBonusData = new LoginBonusData();
		this.FriendPointInfoData = new FriendPointInfoData();

		this.RankBattleData = new RankBattleData();

		this.OpenNextSpotIndex = 0;

		this.EventExpBooster = 0;
		this.EventGoldBooster = 0;

		this.CreateBackKey();
	}

	public ItemData CreateLocalItem(int tableIndex, ElementTypes elementType, int count)
	{
		var element = ElementData.GetElementIndex(elementType);
		// Compared with the level/exp overload below, this passes the given count with level 1 and
		// exp 0.
		var factor = this.Account.ItemInventory.CreateItemFactor(tableIndex, 0, count, element, 1, 0, 0, false);

		return this.Account.ItemInventory.CreateItemData(--this.localIndex, tableIndex, factor);
	}

	public ItemData CreateLocalItem( int tableIndex , int count )
	{
		var factor = this.Account.ItemInventory.CreateItemFactor(tableIndex, 0, count, ElementData.GetElementIndex(ElementTypes.None), 1, 0, 0, false);

		return this.Account.ItemInventory.CreateItemData(--this.localIndex, tableIndex, factor);
	}

	public ItemData CreateLocalItem(int tableIndex, int elementIndex, int level, long exp)
	{
		var factor = this.Account.ItemInventory.CreateItemFactor(tableIndex, 0, 1, elementIndex, level, exp, 0, false);

		return this.Account.ItemInventory.CreateItemData(--this.localIndex, tableIndex, factor);
	}

	public SoulCardData CreateLocalSoulCard(int tableIndex)
	{
		// Returns null when no BS_PET_CARD row exists for tableIndex, and in that case localIndex
		// is not consumed.
		var soulCardTable = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(tableIndex);
		if ( null != soulCardTable )
		{
            SoulCardData data = new SoulCardData(--this.localIndex, tableIndex, ElementData.GetElementIndex(ElementTypes.None), 0, 1, 0, 0, false);
			return data;
		}

		return null;
	}

	public SoulCardData CreateLocalSoulCard(int tableIndex, int elementIndex, int level, int slot)
	{
		var soulCardTable = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(tableIndex);
		if (null != soulCardTable)
		{
            SoulCardData data = new SoulCardData(--this.localIndex, tableIndex, elementIndex, 0, level, 0, slot, false);
			return data;
		}

		return null;
	}

	public bool IsGoldItem(int tableIndex)
	{
		var table = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
		if (table != null)
		{
			return table.CheckAttribute(BS_ITEM_INFO.AttributeValues.GoldItem);
		}

		return false;
	}

	public bool IsPotionItem(int tableIndex)
	{
		var table = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(tableIndex);
		if (table != null)
		{
			return table.CheckAttribute(BS_ITEM_INFO.AttributeValues.PotionItem);
		}

		return false;
	}

	public void SetKey(List<UInt16> key)
	{
		// Lists with fewer than two entries leave the key unchanged; entries after the second are
		// ignored.
		if(key.Count > 1)
		{
			this.keyArray[0] = key[0];
			this.keyArray[1] = key[1];
		}
	}

	public void SetID(List<SByte> factor)
	{
		var data = factor.ToArray();
		// Integer division drops trailing bytes: 35 bytes give 8 words and the last 3 bytes are
		// lost. Fewer than 32 bytes (8 words) means nothing is stored.
		var key = new uint[data.Length / sizeof(uint)];
		if (key.Length < 8)
			return;
		Buffer.BlockCopy(data, 0, key, 0, key.Length * sizeof(uint));

		// Only the first 8 words (four 64-bit XTEA blocks) are decrypted; any later words are
		// stored as received.
		for (int index = 0; index < 8; index += 2)
			XTEA.Decryption(ref key[index], ref key[index + 1], this.keyArray);

		// Each word is saved as an int under the prefixed name plus "(index)", and the count is
		// written last under the bare name, which GetID reads to know how many entries to load.
		for(int index = 0; index < key.Length; index++)
			ScriptSingleton<PlayerSetting>.Instant.SetInt(string.Format(this.GetTextID() + "({0})", index), (int)key[index]);

		ScriptSingleton<PlayerSetting>.Instant.SetInt(this.GetTextID(), key.Length);
	}

	/// <summary>
	/// Same layout as SetID, under the Account_PW name.
	/// </summary>
	public void SetPW(List<SByte> factor)
	{
		var data = factor.ToArray();
		var key = new uint[data.Length / sizeof(uint)];
		if (key.Length < 8)
			return;
		Buffer.BlockCopy(data, 0, key, 0, key.Length * sizeof(uint));

		for (int index = 0; index < 8; index += 2)
			XTEA.Decryption(ref key[index], ref key[index + 1], this.keyArray);

		for (int index = 0; index < key.Length; index++)
			ScriptSingleton<PlayerSetting>.Instant.SetInt(string.Format(this.GetTextPW() + "({0})", index), (int)key[index]);

		ScriptSingleton<PlayerSetting>.Instant.SetInt(this.GetTextPW(), key.Length);
	}

	public List<SByte> GetID()
	{
		// A missing count reads as 0, which makes this return null.
		var length = ScriptSingleton<PlayerSetting>.Instant.GetInt(this.GetTextID(), 0);

		if (length > 0)
		{
			var key = new uint[length];
			for(int index = 0; index < key.Length; index++)
			{
				var value = (uint)ScriptSingleton<PlayerSetting>.Instant.GetInt( string.Format(this.GetTextID() + "({0})", index), 0 );
				key[index] = value;
			}

			// Re-encrypts the first 8 words, reversing SetID while keyArray is unchanged, so the
			// bytes returned match what SetID received, rounded down to whole words.
			for(int index = 0; index < 8; index += 2)
				XTEA.Encryption(ref key[index], ref key[index + 1], this.keyArray);

			var data = new SByte[key.Length * sizeof(uint)];
			Buffer.BlockCopy(key, 0, data, 0, data.Length);
			return new List<SByte>(data);
		}

		return null;
	}

	/// <summary>
	/// Mirror of GetID for the password entries.
	/// </summary>
	public List<SByte> GetPW()
	{
		var length = ScriptSingleton<PlayerSetting>.Instant.GetInt(this.GetTextPW(), 0);

		if(length > 0)
		{
			var key = new uint[length];

			for (int index = 0; index < key.Length; index++)
			{
				var value = (uint)ScriptSingleton<PlayerSetting>.Instant.GetInt( string.Format(this.GetTextPW() + "({0})", index), 0 );
				key[index] = value;
			}

			for (int index = 0; index < 8; index += 2)
				XTEA.Encryption( ref key[ index ] , ref key[ index + 1 ] , this.keyArray );

			var data = new SByte[key.Length * sizeof(uint)];
			Buffer.BlockCopy(key, 0, data, 0, data.Length);
			return new List<SByte>(data);
		}

		return null;
	}

	public string GetStringID()
	{
		var length = ScriptSingleton<PlayerSetting>.Instant.GetInt(this.GetTextID(), 0);

		if (length > 0)
		{
			// Reads the stored decrypted words without re-encrypting and turns each byte into one
			// char, so 8 stored words give a 32-character string.
			var rawStrArray = new uint[length];

			for (int index = 0; index < rawStrArray.Length; index++)
			{
				var value = (uint)ScriptSingleton<PlayerSetting>.Instant.GetInt(string.Format(this.GetTextID() + "({0})", index), 0);
				rawStrArray[index] = value;
			}

			string strName = null;
			var rawCharArray = new SByte[rawStrArray.Length * sizeof(uint)];
			Buffer.BlockCopy(rawStrArray, 0, rawCharArray, 0, rawCharArray.Length);

			foreach(var raw in rawCharArray)
			{
				strName += (char)raw;
			}

			return strName;
		}

		return null;
	}

	public bool IsEmptyAccount()
	{
		// True when either stored count is missing or zero.
		return this.GetID() == null || this.GetPW() == null;
	}

	public string GetNetworkParameter()
	{
		var szID = this.GetStringID();
		var szEmail = ScriptSingleton<PlayerSetting>.Instant.GetMailAddress();
		var szAccountName = (this.Account != null ? this.Account.Nickname : "null");
		var szCountryCode = ScriptSingleton<PlayerSetting>.Instant.GetLanguageCodeShort();
		var szDeviceModel = ScriptSingleton<PlayerSetting>.Instant.GetDeviceModel();

		// Builds a query string starting with '?'; when no ID is stored GetStringID returns null,
		// and string.Format then inserts an empty value for it.
		var szUrl = string.Format("?user_app_id={0}&user_mail={1}&device_info={2}&nick_name={3}&countryCode={4}", szID, szEmail, szDeviceModel, szAccountName, szCountryCode);

		return szUrl;
	}

	private void CreateBackKey()
	{
		this.keyArray = new uint[] { 0, 0, 0x00000000, 0x00000000 };
	}

	private string GetTextID()
	{
		// The server prefix keeps credentials for different servers in separate PlayerSetting
		// entries.
		return ScriptSingleton<PlayerSetting>.Instant.GetServerPrefix() + "Account_ID";
	}

	private string GetTextPW()
	{
		return ScriptSingleton<PlayerSetting>.Instant.GetServerPrefix() + "Account_PW";
	}
}
