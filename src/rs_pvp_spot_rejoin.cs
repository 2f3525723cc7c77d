/*
 * Sets m_Protocol to RS_PVP_SPOT_REJOIN and syncs an int result, a long myCharSerial, an int
 * battleID, a string charNickname and seven character ints. Nine int lists follow, in three groups
 * of three for equips, skills and pets.
 */
using System.Collections.Generic;

public class rs_pvp_spot_rejoin : XProtocol
{
    public int result;
    public long myCharSerial;
    public int battleID;
    public string charNickname;
    public int charLevel;
    /// <summary>
    /// charClass and charGender are ints here, unlike the sbyte classType and gender in
    /// rs_char_load, so they use the int Sync overload.
    /// </summary>
    public int charClass;
    public int charGender;
    public int addAtk;
    public int addDef;
    public int addHp;
    public int addMp;
    /// <summary>
    /// Each list starts null, and this class does not keep lengths equal within a group.
    /// </summary>
    public List<int> equipIndex;
    public List<int> equipLevel;
    public List<int> equipElementType;
    public List<int> skillIndex;
    public List<int> skillLevel;
    public List<int> skillEquipSlot;
    public List<int> petIndex;
    public List<int> petLevel;
    public List<int> petElementType;

    public rs_pvp_spot_rejoin() { m_Protocol = (int)EProtocol.RS_PVP_SPOT_REJOIN; }

    public override void Sync()
    {
        SyncBegin(true);
        Sync(ref result);
        Sync(ref myCharSerial);
        Sync(ref battleID);
        Sync(ref charNickname);
        Sync(ref charLevel);
        Sync(ref charClass);
        Sync(ref charGender);
        Sync(ref addAtk);
        Sync(ref addDef);
        Sync(ref addHp);
        Sync(ref addMp);
        Sync(ref equipIndex);
        Sync(ref equipLevel);
        Sync(ref equipElementType);
        Sync(ref skillIndex);
        Sync(ref skillLevel);
        Sync(ref skillEquipSlot);
        Sync(ref petIndex);
        Sync(ref petLevel);
        Sync(ref petElementType);
        SyncEnd(true);
    }
}
