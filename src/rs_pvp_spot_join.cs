/*
 * Message with identifier -9212 that starts with a battle ID, a one-byte battle type and a
 * nickname. These are followed by rank, level, class, gender and four add stats. Then come nine
 * int lists of equipment, skill and pet data, and finally a language string.
 */
using System.Collections.Generic;

public class rs_pvp_spot_join : XProtocol
{
  public int battleID;
  /// <summary>
  /// This is synced as a byte, matching the byte battle type sent in the message with identifier
  /// -9213.
  /// </summary>
  public byte battleType;
  public string charNickname;
  public int rank;
  public int charLevel;
  public int charClass;
  public int charGender;
  public int addAtk;
  public int addDef;
  public int addHp;
  public int addMp;
  public List<int> equipIndex;
  public List<int> equipLevel;
  public List<int> equipElementType;
  public List<int> skillIndex;
  public List<int> skillLevel;
  public List<int> skillEquipSlot;
  public List<int> petIndex;
  public List<int> petLevel;
  public List<int> petElementType;
  public string language;

  public rs_pvp_spot_join()
  {
    this.m_Protocol = (short) -9212;
  }

  public override void Sync()
  {
    this.SyncBegin(true);
    this.Sync(ref this.battleID);
    this.Sync(ref this.battleType);
    this.Sync(ref this.charNickname);
    this.Sync(ref this.rank);
    this.Sync(ref this.charLevel);
    this.Sync(ref this.charClass);
    this.Sync(ref this.charGender);
    this.Sync(ref this.addAtk);
    this.Sync(ref this.addDef);
    this.Sync(ref this.addHp);
    this.Sync(ref this.addMp);
    this.Sync(ref this.equipIndex);
    this.Sync(ref this.equipLevel);
    this.Sync(ref this.equipElementType);
    this.Sync(ref this.skillIndex);
    this.Sync(ref this.skillLevel);
    this.Sync(ref this.skillEquipSlot);
    this.Sync(ref this.petIndex);
    this.Sync(ref this.petLevel);
    this.Sync(ref this.petElementType);
    // The language string comes after every list, so it is the last value Sync handles.
    this.Sync(ref this.language);
    this.SyncEnd(true);
  }
}
