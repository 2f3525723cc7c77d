/*
 * Turns a search reply packet into parallel lists, where index i across CharID, CharName,
 * CharClass, CharLevel and LeaderPet describes one player, and lets one instance take over
 * another's lists.
 */
using System.Collections.Generic;

/// <summary>
/// Players found holding the soul card piece the player hunts (rs_piece_have_char_search), one
/// entry per position of the lists.
/// </summary>
public sealed class ArenaHuntingCharListData
{
	public List<int> CharID { get; private set; }
	public List<string> CharName { get; private set; }
	public List<int> CharClass { get; private set; }
	public List<int> CharLevel { get; private set; }
	public List<SoulCardData> LeaderPet { get; private set; }

	public ArenaHuntingCharListData()
	{
		CharID = new List<int>();
		CharName = new List<string>();
		CharClass = new List<int>();
		CharLevel = new List<int>();
		LeaderPet = new List<SoulCardData>();
	}

	public ArenaHuntingCharListData(rs_piece_have_char_search packet) : this()
	{
		// The count comes from charID alone, so every other packet list must hold at least as many
		// entries.
		for (int i = 0; i < packet.charID.Count; i++)
		{
			CharID.Add(packet.charID[i]);
			CharName.Add(packet.charName[i]);
			CharClass.Add(packet.charClass[i]);
			CharLevel.Add(packet.charLevel[i]);
			LeaderPet.Add(MonoSingleton<NetworkSession>.Instant.Data.CreateLocalSoulCard(packet.petIndex[i], packet.petElementType[i], packet.petLevel[i], 0));
		}
	}

	public int DataCount { get { return CharID.Count; } }

	public void Assign(ArenaHuntingCharListData rhs)
	{
		// The lists are shared, not copied: after Assign both objects point to the same lists.
		CharID = rhs.CharID;
		CharName = rhs.CharName;
		CharClass = rhs.CharClass;
		CharLevel = rhs.CharLevel;
		LeaderPet = rhs.LeaderPet;
	}
}
