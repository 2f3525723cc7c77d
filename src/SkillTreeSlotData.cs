/*
 * Plain holder for one skill tree slot: its skill indexes, id, type, level, tree type and a linked
 * scene object. The enable flag starts false in both constructors and changes only through
 * SetEnableSlot.
 */
using UnityEngine;

public class SkillTreeSlotData
{
    public int     skillIndex        = 0;
    public int     skillTreeIndex    = 0;
    /// <summary>
    /// The setter is private, so SetEnableSlot is the only way to change the flag.
    /// </summary>
    public bool    enable { get; private set; }
    public int     skillID           = 0;
    public int     skillType         = 0;
    public int     skillLevel        = 0;
    public int     treeType          = 0;
    public GameObject linkSlot       = null;

    public SkillTreeSlotData()
    {
        skillIndex = 0;
        skillTreeIndex = 0;
        skillID = 0;
        skillLevel = 0;
        skillType = 0;
        treeType = 0;
        enable = false;
    }

    /// <summary>
    /// Stores every value as given, including a null linkSlot, and starts the slot disabled.
    /// </summary>
    public SkillTreeSlotData(int skillIndex, int skillTreeIndex, int skillID, int skillType, int skillLevel, int treeType, GameObject linkSlot )
    {
        this.skillIndex         = skillIndex;
        this.skillTreeIndex     = skillTreeIndex;
        this.skillID            = skillID;
        this.skillLevel         = skillLevel;
        this.skillType          = skillType;
        this.treeType           = treeType;
        this.linkSlot           = linkSlot;
        enable = false;
    }

    public void SetEnableSlot( bool On )
    {
        enable = On;
    }
}
