/*
 * Builds the skill tree screen for the current avatar from the skill tree table and the avatar's
 * skill inventory, and keeps the slot widgets in step as skills are learned, levelled, cleared or
 * equipped. DefaultState does a full rebuild in a fixed order. It writes the job, level and point
 * labels, then fills SkillTreeSlotList with one SkillTreeSlotData per table row of the avatar's
 * job. After that it refreshes level labels, equip copies, check effects and disable icons.
 * SkillTreeSlotList is the state that every later query and update reads, so FindSlotDataByID,
 * IsEnableSlot and the update methods only find slots after SetSlotData has run. Button presses
 * are forwarded to the manager given through SetManager.
 */
using UnityEngine;

using System.Collections.Generic;

public class GuiSkillTree : MonoBehaviour
{
    /// <summary>
    /// Tree page (matching the table's treeType, 1 to 3) that isPassiveSkill filters on; Awake
    /// starts it at 1.
    /// </summary>
    public int curSelectTreeType { get; set; }
    
    /// <summary>
    /// Labels are looked up by name through the UICollection on the same object; it is fetched in
    /// Awake, so Awake must run before any label setter.
    /// </summary>
    private UICollection SkillTreeUI;
	
    /// <summary>
    /// Set from outside through SetManager; PushedButton does nothing while it is null.
    /// </summary>
    private GuiSkillTreeManager manager;

    /// <summary>
    /// One entry per skill tree table row for the avatar's job, holding the slot GameObject, the
    /// table indexes, the learned skill ID (0 when not learned) and the level; rebuilt by
    /// DefaultState.
    /// </summary>
    private List<SkillTreeSlotData> SkillTreeSlotList = new List<SkillTreeSlotData>();

    void Awake()
    {
        SkillTreeUI = GetComponent<UICollection>();

        curSelectTreeType = 1;
    }

    /// <summary>
    /// Builds the tree once the object starts, after Awake has cached the UICollection this needs.
    /// </summary>
    void Start()
    {
        DefaultState();
    }

    public void SetManager(GuiSkillTreeManager manager)
    {
        this.manager = manager;
    }
    
    /// <summary>
    /// With no avatar data this returns at once and leaves the previous list and widgets untouched.
    /// The list is cleared before SetSlotData because that method only appends; without the clear,
    /// a second call would hold each slot twice and lookups would hit the stale entries first.
    /// </summary>
    public void DefaultState()
    {
        AvatarData avatarData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData;
        
        if (avatarData == null)
        {
            return;
        }
        
        SetCharJob(avatarData.Job);
        SetCharLevel(avatarData.Spec.level);
        
        SetSkillPoint(avatarData.skillPoint);
        
        SkillTreeSlotList.Clear();
        
        SetSlotData ((int)avatarData.Job);
        
        // Every step from here on walks SkillTreeSlotList, so all of them must follow SetSlotData.
        UpdateSkillTreeSlotLevel();
        
        SetEquipSkillSlot();
        
        // Runs after SetEquipSkillSlot. It resets the check effect on all tree slots and reapplies
        // it from the avatar's equipped slots.
        CheckSlotEffect();
        
        // Disable icons come last, because IsEnableSlot reads the levels of prerequisite slots
        // from the finished list.
        CheckEnableSlot();        
    }
    
    /// <summary>
    /// Any job outside the three listed leaves the label text empty.
    /// </summary>
    private void SetCharJob(AvatarData.JobType CharJobType)
    {
        string jobString = string.Empty;
        
        switch(CharJobType)
        {
            case AvatarData.JobType.Knight : jobString = "Knight"; break;
           
            case AvatarData.JobType.Assassin : jobString = "Assassin"; break;
            
            case AvatarData.JobType.Wizard : jobString = "Wizard"; break;
        }

        SkillTreeUI.GetLabel("_txt_Job").text = jobString;
    }
    
    public void SetCharLevel(int Level)
    {
        string levelString = "Lv " + Level.ToString();
           
        SkillTreeUI.GetLabel("_txt_CharacterLevel").text = levelString;
    }
    
    public void SetSkillPoint(int Point)
    {
        SkillTreeUI.GetLabel("_txt_SkillPoint").text = Point.ToString();
    }
    
    /// <summary>
    /// Scans every skill tree table row and keeps those whose charClassType equals the job value.
    /// For each kept row it locates the slot object under the matching tree panel, appends a
    /// SkillTreeSlotData, and sets up the slot's active/passive frame and icon. Rows whose tree
    /// panel is not found are skipped.
    /// </summary>
    private void SetSlotData(int JobType)
    {
        int iCount = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_SKILLTREE_INFO>();

        for (int i = 0; i < iCount; ++i)
        {
            BS_SKILLTREE_INFO SkillTreeInfoTable = MonoSingleton<Document>.Instant.Table.GetData<BS_SKILLTREE_INFO>(i);
            
            if (SkillTreeInfoTable == null)
            {
                continue;
            }

            if (SkillTreeInfoTable.charClassType != JobType)
            {
                continue;
            }

            string skillTreeTypeName = string.Empty;
            
            // treeType picks the panel: 1 common, 2 first, 3 second.
            if(SkillTreeInfoTable.treeType == 1)
            {
                skillTreeTypeName = "CommonSkillTreePanel";
            }
            else if(SkillTreeInfoTable.treeType == 2)
            {
                skillTreeTypeName = "FirstSkillTreePanel";
            }
            else if(SkillTreeInfoTable.treeType == 3)
            {
                skillTreeTypeName = "SecondSkillTreePanel";
            }

            GameObject SkillTreeObj = AssetObject.FindGameObject(skillTreeTypeName);

            if (SkillTreeObj == null)
            {
                continue;
            }

            GameObject DragTargetObj = SkillTreeObj.transform.FindChild("DragPanel").gameObject;

            if (DragTargetObj)
            {
                int positionType = 0;
            
                // Slots are grouped three per row object by integer division. For example,
                // position 7 gives 7/3 = 2, so the slot is found at
                // SkillTreeSlot2/SkillTreeSlot_7; position 0 or below stays in group 0.
                if(SkillTreeInfoTable.position > 0)
                {
                    positionType = SkillTreeInfoTable.position/3;
                }
            
                DragTargetObj = DragTargetObj.transform.FindChild("SkillTreeSlot"+positionType.ToString()).gameObject;

                DragTargetObj = DragTargetObj.transform.FindChild("SkillTreeSlot_"+SkillTreeInfoTable.position.ToString()).gameObject;
                
                // The ID stays 0 when the avatar has not learned this row's skill; GetSkillLevel
                // then finds the level by scanning the inventory for that ID.
                int skillID = GetSkillID(SkillTreeInfoTable.index);
                
                int skillLevel = GetSkillLevel(skillID);

                // The entry keeps the slot GameObject, so later updates reach its label and frames
                // without searching the panel again.
                SkillTreeSlotData skillTreeSlot = new SkillTreeSlotData(SkillTreeInfoTable.skillIndex, SkillTreeInfoTable.index, skillID, SkillTreeInfoTable.skillType, skillLevel, SkillTreeInfoTable.treeType, DragTargetObj);
                
                SkillTreeSlotList.Add(skillTreeSlot);
                
                SetSkillType(SkillTreeInfoTable.skillType, DragTargetObj);
                
                SetSkillTexture(SkillTreeInfoTable.skillType, SkillTreeInfoTable.skillIndex, DragTargetObj);
            }
        }
    }

    /// <summary>
    /// Activates the slot and shows only the frame for its kind: 1 active, 2 passive. Any other
    /// value leaves both frames as they were.
    /// </summary>
    private void SetSkillType(int skillType, GameObject slotObj)
    {
        slotObj.SetActive(true);
        
        GameObject ActiveSkillSlot = slotObj.transform.FindChild("ActiveSkillSlot").gameObject;
        
        GameObject PassiveSkillSlot = slotObj.transform.FindChild("PassiveSkillSlot").gameObject;
        
        if(skillType == 1) //active
        {
            ActiveSkillSlot.SetActive(true);
            
            PassiveSkillSlot.SetActive(false);
        }
        else if(skillType == 2) //passive
        {
            ActiveSkillSlot.SetActive(false);
            
            PassiveSkillSlot.SetActive(true);
        }
    }
    
    /// <summary>
    /// Loads the icon from the active or passive skill table row named by skillIndex, depending on
    /// skillType. The current icon is kept when the row is missing or the asset does not load as a
    /// Texture2D.
    /// </summary>
    private void SetSkillTexture(int skillType, int skillIndex, GameObject slotObj)
    {  
        UITexture Icon = slotObj.transform.FindChild("Icon").FindChild("Icon ( Texture )").GetComponent<UITexture>();
        
        if(skillType == 1) //active
        {
            BS_SKILL_ACTIVE ActiveSkillTable = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_ACTIVE>(skillIndex);
            
            if (ActiveSkillTable == null )
            {
                return;
            }
            
            Texture2D texture = null;

            texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(ActiveSkillTable.CombinePath(ActiveSkillTable.iconPath, ActiveSkillTable.iconFile, BS_DATA.FileTypes.Image)) as Texture2D;
            
            if (texture != null)
            {
                Icon.mainTexture = texture;
            }
        }
        else if(skillType == 2) //passive
        {
            BS_SKILL_PASSIVE PassiveSkillTable = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILL_PASSIVE>(skillIndex);
            
            if (PassiveSkillTable == null )
            {
                return;
            }
            
            Texture2D texture = null;
            
            texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(PassiveSkillTable.CombinePath(PassiveSkillTable.iconPath, PassiveSkillTable.iconFile, BS_DATA.FileTypes.Image)) as Texture2D;

            if (texture != null)
            {
                Icon.mainTexture = texture;
            }
        }
    }
    
    /// <summary>
    /// Rewrites each slot's level label as level/3, reading the level from the inventory rather
    /// than from the cached skillLevel. For example, a learned skill at level 2 shows 2/3.
    /// </summary>
    public void UpdateSkillTreeSlotLevel()
    {
        if(SkillTreeSlotList.Count <= 0)
        {
            return;
        }
        
        foreach(SkillTreeSlotData skillTreeSlotData in SkillTreeSlotList)
        {
            UILabel SkillLevelLabel = skillTreeSlotData.linkSlot.transform.FindChild("txt_SkillLevel").GetComponent<UILabel>();
            
            int SkillLevel = 0;
            
            // Unlearned slots (ID 0) skip the lookup and show 0/3. The lookup result is used
            // without a null check, so any nonzero skillID must still exist in the inventory when
            // this runs.
            if(skillTreeSlotData.skillID != 0)
            {
                SkillData skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.FindDataByID(skillTreeSlotData.skillID);
                
                SkillLevel = skillData.Level;
            }
            
            SkillLevelLabel.text = SkillLevel.ToString() + "/3";
        }
    }
    
    /// <summary>
    /// True only for a passive slot (skillType 2) with this object name on the tree page in
    /// curSelectTreeType. Slot objects are named by position, so the same name can occur on more
    /// than one tree panel; the tree type tells them apart.
    /// </summary>
    public bool isPassiveSkill(string slotName)
    {
        foreach(SkillTreeSlotData skillTreeSlotData in SkillTreeSlotList)
        {
            if(skillTreeSlotData.linkSlot.name == slotName && skillTreeSlotData.skillType == 2 && curSelectTreeType == skillTreeSlotData.treeType)
            {
                return true;
            }
        }

        return false;
    }
    
    /// <summary>
    /// Looks up the entry by object name and tree type. When nothing matches it returns a fresh
    /// default SkillTreeSlotData rather than null, unlike FindSlotDataByID.
    /// </summary>
    public SkillTreeSlotData GetSkillTreeSkillData(string slotName, int treeType)
    {
        SkillTreeSlotData skillTreeSlotData = new SkillTreeSlotData();
        
        foreach(SkillTreeSlotData checkSlotData in SkillTreeSlotList)
        {
            if(checkSlotData.linkSlot.name == slotName && checkSlotData.treeType == treeType)
            {
                return checkSlotData;
            }
        }
        
        return skillTreeSlotData;        
    }
    
    /// <summary>
    /// Maps a skill tree table index to the inventory ID of the learned skill. It returns 0 when
    /// the skill is not found; the rest of this class treats 0 as "not learned".
    /// </summary>
    private int GetSkillID(int tableIndex)
    {
        SkillData skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.FindDataByTableIndex(tableIndex);
        
        if (skillData != null && skillData.TableIndex == tableIndex)
        {
            return skillData.ID;            
        }
        
        return 0;
    }
    
    /// <summary>
    /// Linear scan of the skill inventory by ID, skipping null entries; returns 0 when no entry
    /// matches.
    /// </summary>
    private int GetSkillLevel(int skillID)
    {
        for(int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.DataCount; ++i)
        {
            SkillData skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.GetData(i);

            if (skillData == null)
            {
                continue;
            }
            
            if(skillData.ID == skillID)
            {
                return skillData.Level;
            }
        }
        
        return 0;
    }
    
    /// <summary>
    /// Records a newly learned skill on the first slot matching both tree index and tree type. Only
    /// the cached data changes; the level label is not rewritten here.
    /// </summary>
    public void CreateSkill(int treeIndex, int treeType, int skillID, int level)
    {
        for(int i = 0; i < SkillTreeSlotList.Count; i++)
        {
            if (SkillTreeSlotList[i].skillTreeIndex == treeIndex && SkillTreeSlotList[i].treeType == treeType)
            {
                SkillTreeSlotList[i].skillID = skillID;
                SkillTreeSlotList[i].skillLevel = level; 
                
                break;
            }  
        }
    }
    
    /// <summary>
    /// Sets the level on the first slot holding skillID and rewrites its label, so level 3 shows
    /// 3/3. Nothing changes when no slot holds the ID.
    /// </summary>
    public void UpdateSkillTreeList(int skillID, int level)
    {
        for(int i = 0; i < SkillTreeSlotList.Count; i++)
        {
            if (SkillTreeSlotList[i].skillID  == skillID)
            {
                SkillTreeSlotList[i].skillLevel = level;
                
                UILabel SkillLevelLabel = SkillTreeSlotList[i].linkSlot.transform.FindChild("txt_SkillLevel").GetComponent<UILabel>();
            
                SkillLevelLabel.text = SkillTreeSlotList[i].skillLevel.ToString() + "/3";  
                
                break;
            } 
        }
    }
     
    /// <summary>
    /// Returns the first slot whose skillID matches, or null. Called with 0 it would return the
    /// first unlearned slot; IsEnableSlot returns early before reaching that case.
    /// </summary>
    public SkillTreeSlotData FindSlotDataByID(int skillID)
    {
        SkillTreeSlotData skillTreeSlotData = new SkillTreeSlotData();
        
        for(int i = 0; i < SkillTreeSlotList.Count; i++)
        {
            if (SkillTreeSlotList[i].skillID  == skillID)
            {
                skillTreeSlotData = SkillTreeSlotList[i];

                return skillTreeSlotData;
            }
        }
        
        return null;
    }

    /// <summary>
    /// Resets every slot to unlearned (ID 0, level 0) and shows 0/3. The slot objects and table
    /// indexes stay, so CreateSkill can fill the slots again.
    /// </summary>
    public void ClearSkillTreeData()
    {
        for(int i = 0; i < SkillTreeSlotList.Count; i++)
        {
            SkillTreeSlotList[i].skillID = 0;
            
            SkillTreeSlotList[i].skillLevel = 0;
            
            UILabel SkillLevelLabel = SkillTreeSlotList[i].linkSlot.transform.FindChild("txt_SkillLevel").GetComponent<UILabel>();
            
            SkillLevelLabel.text = SkillTreeSlotList[i].skillLevel.ToString() + "/3";
        }
    }

    /// <summary>
    /// Handles each of the avatar's equip slots that holds an active skill. It lights the check
    /// effect on the matching tree slot and places a copy of that slot's widget over the equip slot
    /// object named Slot1 to Slot3. Old copies are destroyed first by ClearSkillTreeSlot.
    /// </summary>
    public void SetEquipSkillSlot()
    {
        ClearSkillTreeSlot();
        
        // Avatar skill slots 1 to 3 are read; empty slots and non-active skills are skipped.
        for(int i = 1; i <= 3; i++)
        {
            SkillData skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData((AvatarData.SkillSlot)i);
            
            if (skillData == null)
            {
                continue;
            }
            
            if (skillData.SkillType != SkillData.SkillTypes.Active)
            {
                continue;
            }
            
			// The entry is looked up on the GuiSkillTree attached to the object named SkillTreeUI,
			// which need not be this instance.
			GuiSkillTree skillTreeObj = AssetObject.FindGameObject("SkillTreeUI").GetComponent<GuiSkillTree>();
			
			SkillTreeSlotData skillTreeSlotData = skillTreeObj.FindSlotDataByID(skillData.ID);
			            
            if (skillTreeSlotData == null)
            {
                continue;
            }
            
            GameObject checkFxObj = skillTreeSlotData.linkSlot;

            checkFxObj = checkFxObj.transform.FindChild("ActiveSkillSlot").FindChild("CheckFx ( Object )").gameObject;

            checkFxObj.SetActive(true);
			
			SkillTreeDragDropItem itemInfoSkillTree = skillTreeSlotData.linkSlot.GetComponent<SkillTreeDragDropItem>();
			   
			if (itemInfoSkillTree != null)
			{
                GameObject ActiveSkillSlot = AssetObject.FindGameObject("Slot" + i.ToString());
                
				if(ActiveSkillSlot.name.StartsWith("Slot") && itemInfoSkillTree.target != null)
				{
                    // The name Slot1 has no underscore, so LastIndexOf gives -1 and the removal
                    // count is 0. The name stays Slot1, and the copy is called SkillSlot_Slot1,
                    // the same name ClearSkillTreeSlot builds.
                    string skillSlotNumber = ActiveSkillSlot.name.Remove(0, ActiveSkillSlot.name.LastIndexOf('_') + 1);
					                    
                    string copySlotName = "SkillSlot_" + skillSlotNumber;
					
                    GameObject copySlot = AssetObject.FindGameObject(copySlotName);

                    if(copySlot)
                    {
                        // Unity's Destroy is deferred to the end of the frame, so the old copy
                        // still exists while the new one is made.
                        GameObject.Destroy(copySlot);
                    }
                    
                    // Copies the parent of the drag item's target into the equip slot's parent,
                    // then moves the copy to the equip slot's local position at unit scale.
                    GameObject copyObj = NGUITools.AddChild(ActiveSkillSlot.transform.parent.gameObject, itemInfoSkillTree.target.transform.parent.gameObject);
					copyObj.name = copySlotName;
					
					copyObj.transform.localPosition = ActiveSkillSlot.transform.localPosition;

					copyObj.transform.localScale = Vector3.one;

                    // The copy's disable icon and check effect are hidden, so the equipped icon
                    // shows plainly.
                    if(skillData.SkillType == SkillData.SkillTypes.Active)
                    {
                        GameObject disableIcon = copyObj.transform.FindChild("ActiveSkillSlot").FindChild("DisableIcon( Sprite )").gameObject;

                        disableIcon.SetActive(false);
                        
                        disableIcon = copyObj.transform.FindChild("ActiveSkillSlot").FindChild("CheckFx ( Object )").gameObject;

                        disableIcon.SetActive(false);
                    }

                    // The drag component is removed at once so the copy no longer passes drags to
                    // a scrolling panel; the copy then gets its own depth-sorted UIPanel.
                    NGUITools.DestroyImmediate(copyObj.GetComponent<UIDragPanelContents>());

                    copyObj.AddComponent<UIPanel>().sortByDepth = true;
				}
			}
        }
    }
    
    /// <summary>
    /// Destroys the equip copies SkillSlot_Slot1 to SkillSlot_Slot3 where present.
    /// </summary>
    public void ClearSkillTreeSlot()
    {
        for(int i = 1; i <= 3; i++)
        {
            string copySlotName = "SkillSlot_" + "Slot" + i.ToString();
					
            GameObject copySlot = AssetObject.FindGameObject(copySlotName);
                    
            if(copySlot != null)
            {
                GameObject.Destroy(copySlot);
            }
        }    
    }
    
    /// <summary>
    /// Shows a slot's disable icon when IsEnableSlot is false and hides it otherwise. The icon is
    /// taken from the active or passive frame by skillType; for any other type the slot object
    /// itself is toggled.
    /// </summary>
    public void CheckEnableSlot()
    {
        for(int i = 0; i < SkillTreeSlotList.Count; i++)
        {
            GameObject disableIconObj = SkillTreeSlotList[i].linkSlot;

            if (SkillTreeSlotList[i].skillType == 1) //active
            {
                disableIconObj = disableIconObj.transform.FindChild("ActiveSkillSlot").FindChild("DisableIcon( Sprite )").gameObject;
            }
            else if (SkillTreeSlotList[i].skillType == 2) //passive
            {
                disableIconObj = disableIconObj.transform.FindChild("PassiveSkillSlot").FindChild("DisableIcon( Sprite )").gameObject;
            }
            
            if(IsEnableSlot(SkillTreeSlotList[i]) == false)
            {
                disableIconObj.SetActive(true);
            }
            else
            {
                disableIconObj.SetActive(false);
            }
        }
    }
    
    /// <summary>
    /// A slot is usable when its table row exists, the avatar's level reaches reqCharLv, and each
    /// prerequisite row of reqSkillInfo is met. Each prerequisite row holds a table index in column
    /// 0 and a minimum level in column 1; a row whose level is 0 or below is ignored.
    /// </summary>
    public bool IsEnableSlot(SkillTreeSlotData slotData)
    {
        BS_SKILLTREE_INFO pSkillTreeInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(slotData.skillTreeIndex);
                
        if(pSkillTreeInfo == null)
        {
            return false;
        }

        if(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.level < pSkillTreeInfo.reqCharLv)
        {
            return false;
        }
        
        // Example: reqSkillInfo[0,0] = 12 and [0,1] = 2 require the skill for table row 12 to be
        // learned and its slot's cached level to be 2 or more. An unlearned or level 1
        // prerequisite makes this slot unusable.
        if(pSkillTreeInfo.reqSkillInfo[0,1] > 0)
        {
            BS_SKILLTREE_INFO requireSkillInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(pSkillTreeInfo.reqSkillInfo[0,0]);

            if(requireSkillInfo == null)
            {
                return false;
            }

            int requireSkillID = GetSkillID(requireSkillInfo.index);
            
            if(requireSkillID == 0)
            {
                return false;
            }
            
            SkillTreeSlotData requireSalotData = this.FindSlotDataByID(requireSkillID);
            
            if(requireSalotData == null)
            {
                return false;
            }
            
            if(requireSalotData.skillLevel < pSkillTreeInfo.reqSkillInfo[0,1])
            {
                return false;
            }
        }
        
        // The second and third prerequisite rows repeat the same checks.
        if(pSkillTreeInfo.reqSkillInfo[1,1] > 0)
        {
            BS_SKILLTREE_INFO requireSkillInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(pSkillTreeInfo.reqSkillInfo[1,0]);

            if(requireSkillInfo == null)
            {
                return false;
            }
            
            int requireSkillID = GetSkillID(requireSkillInfo.index);
            
            if(requireSkillID == 0)
            {
                return false;
            }
            
            SkillTreeSlotData requireSalotData = this.FindSlotDataByID(requireSkillID);
            
            if(requireSalotData == null)
            {
                return false;
            }
            
            if(requireSalotData.skillLevel < pSkillTreeInfo.reqSkillInfo[1,1])
            {
                return false;
            }
        }
        
        if(pSkillTreeInfo.reqSkillInfo[2,1] > 0)
        {
            BS_SKILLTREE_INFO requireSkillInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_SKILLTREE_INFO>(pSkillTreeInfo.reqSkillInfo[2,0]);

            if(requireSkillInfo == null)
            {
                return false;
            }
            
            int requireSkillID = GetSkillID(requireSkillInfo.index);
            
            if(requireSkillID == 0)
            {
                return false;
            }
            
            SkillTreeSlotData requireSalotData = this.FindSlotDataByID(requireSkillID);
            
            if(requireSalotData == null)
            {
                return false;
            }
            
            if(requireSalotData.skillLevel < pSkillTreeInfo.reqSkillInfo[2,1])
            {
                return false;
            }
        }
        
        return true;
    }
    
    /// <summary>
    /// Clears the check effect on every active slot, then lights it again for each skill in the
    /// avatar's three equip slots that has a tree slot, so only equipped skills stay marked.
    /// </summary>
    public void CheckSlotEffect()
    {
        for(int i = 0; i < SkillTreeSlotList.Count; i++)
        {
            if(SkillTreeSlotList[i].skillType != 1)//active
            {
                continue;
            }
            
            GameObject checkFxObj = SkillTreeSlotList[i].linkSlot;
            
            checkFxObj = checkFxObj.transform.FindChild("ActiveSkillSlot").FindChild("CheckFx ( Object )").gameObject;

            checkFxObj.SetActive(false);
        }
        
        for(int i = 1; i <= 3; i++)
        {
            SkillData skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.GetSkillData((AvatarData.SkillSlot)i);
            
            if (skillData != null)
            {
                SkillTreeSlotData skillTreeSlotData = this.FindSlotDataByID(skillData.ID);
                
                if (skillTreeSlotData == null)
                {
                    continue;
                }
                
                GameObject checkFxObj = skillTreeSlotData.linkSlot;

                checkFxObj = checkFxObj.transform.FindChild("ActiveSkillSlot").FindChild("CheckFx ( Object )").gameObject;

                checkFxObj.SetActive(true);
            }
        }    
    }
    
    /// <summary>
    /// Forwards the touched object to the manager when one has been set.
    /// </summary>
    public void PushedButton(GameObject touchObject)
    {
        if (manager != null)
        {
            manager.PushedButton(touchObject);
        }
    }
}
