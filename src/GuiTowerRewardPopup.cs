/*
 * Shows the reward popup after a tower result. SetData fills the title, then a text list of
 * rewarded items built from the result's post index and count lists, resolving each post row to
 * its attached item through the data tables. An owner set through SetManager is notified when the
 * popup is cancelled; a dashboard refresh is then requested and the object destroyed. Icon layout
 * and loading resolve items the same way and pick man or woman art from the account's equip sex
 * for the item's job.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiTowerRewardPopup : GuiPopupBehaviour
{
    /// <summary>
    /// Looked up once in Awake. SetData and the icon code write labels and textures through it, so
    /// they must run after Awake.
    /// </summary>
    UICollection    towerRewardUI = null;
    /// <summary>
    /// Stays null until SetManager is called, and OnPopupClose skips the notification in that case.
    /// </summary>
    GuiTowerRewardManager   manager = null;

    //==========================================================================================
    //Awake
    //==========================================================================================
    void Awake()
    {
        towerRewardUI = GetComponent<UICollection>();
    }

    //==========================================================================================
    //OnDestroy
    //==========================================================================================
    void OnDestroy()
    {
        // Plays the sound cue whenever the popup is destroyed, including the Destroy in
        // OnPopupClose.
        MonoSingleton<JukeBox>.Instant.Play("UI_17");
    }

    //==========================================================================================
    //OnEnable
    //==========================================================================================
    void OnEnable()
    {
        // Pairs with OnDisable so the base popup open and close calls follow the object's active
        // state.
        base.GuiPopupOpen();
    }

    //==========================================================================================
    //OnDisable
    //==========================================================================================
    void OnDisable()
    {
        base.GuiPopupClose();
    }

    //==========================================================================================
    //SetManager
    //==========================================================================================
    public void SetManager(GuiTowerRewardManager manager)
    {
        this.manager = manager;
    }

    //==========================================================================================
    //SetData
    //==========================================================================================
    public void SetData(rs_tower_result Protocol, int clearTowerFloor)
    {
        // Placeholder that both branches below overwrite.
        string towerFloor = "{0}";
        // network session이 유효하며 & gold room이 아닌 경우만
        if (MonoSingleton<NetworkSession>.Verify() && 
			!MonoSingleton<NetworkSession>.Instant.Data.BattleData.IsGoldRoom)
        {
			// The shown floor is one less than clearTowerFloor: for example, 5 is formatted into
			// the localized string as 4.
			towerFloor = string.Format(Localization.instance.Get("10433"), (clearTowerFloor - 1));
        }
        else
        {
			// 타워 보상
			towerFloor = Localization.instance.Get("10435");
        }
        towerRewardUI.SetLabel("Label_Title", towerFloor);

        // rewardItemPostIndex and rewardItemCount are read as parallel lists, matched by position.
        SetRewardNameList(Protocol.rewardItemPostIndex, Protocol.rewardItemCount);
    }

    //==========================================================================================
    //SetRewardNameList
    //==========================================================================================
    void SetRewardNameList(List<int> postIndex, List<int> amount)
    {
        string nameList = string.Empty;

        // An entry whose post or item row is missing is skipped without a line. amount is still
        // read at the same index i, so it needs at least as many entries as postIndex.
        for(int i = 0; i < postIndex.Count; i++)
        {
			BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(postIndex[i]);
            if (postInfo == null)
                continue;

			BS_ITEM_INFO data = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(postInfo.attachmentItemIndex);
            if (data == null)
                continue;

			// Each reward becomes one line: the item name, two spaces, x, then the amount passed
			// through Add2Comma and a newline. The last line also ends with a newline.
			string itemName = data.GetName(data.itemNameLoc) + "  x" + GlobalUtility.Add2Comma(amount[i]) + "\n";
            nameList += itemName;
        }

        // An empty postIndex list, or one where every lookup fails, sets the label to an empty
        // string.
        towerRewardUI.SetLabel("Label_RewardItemList", nameList);
    }    

    //==========================================================================================
    //SetRewardIcon
    //==========================================================================================
    void SetRewardIcon(List<int> postIndex)
    {
        // max 3
        int maxCount = postIndex.Count;

        // 보상 갯수에 따라 포지션 설정
        List<float> posX = new List<float>();
        // Icons are spaced 110 units apart and centred. One icon sits at 0, two sit at -55 and 55,
        // and three sit at -110, 0 and 110. Unused positions are filled with 0, and their slots
        // are disabled below.
        switch(postIndex.Count)
        {
            case 1:
                posX.Add(0f);
                posX.Add(0f);
                posX.Add(0f);
                break;
            case 2:
                posX.Add(-55f);
                posX.Add(55f);
                posX.Add(0f);
                break;
            case 3:
                posX.Add(-110f);
                posX.Add(0f);
                posX.Add(110f);
                break;
        }

        // Walks all three slots, Texture_Item1 to Texture_Item3, so that slots past the reward
        // count are hidden.
        for (int i = 0; i < 3; i++ )
        {
            UITexture texture = towerRewardUI.GetUIComponent<UITexture>("Texture_Item" + (i + 1));
            if (texture != null)
            {
                // set texture
                if (i < maxCount)
                {
                    texture.enabled = true;
                    // Every shown icon uses the same y of 35; only x depends on the count.
                    texture.transform.localPosition = new Vector3(posX[i], 35.0f);

                    string path = GetItemIconPath(postIndex[i]);

                    // A failed table lookup yields an empty path, which hides that slot instead of
                    // loading anything.
                    if (string.IsNullOrEmpty(path))
                    {
                        texture.enabled = false;
                    }
                    else
                    {
                        SetTexture(path, texture);
                    }
                }
                else // disable
                {
                    texture.enabled = false;
                }
            }
        }
    }

    //==========================================================================================
    //GetItemIconPath
    //==========================================================================================
    string GetItemIconPath(int postIndex)
    {
        string path = string.Empty;
    
		// Resolves the post row to its attachment item, then the item to its resource row. Any
		// missing row returns an empty path.
		BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(postIndex);
        if (postInfo == null)
        {
            return string.Empty;
        }
        
		BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(postInfo.attachmentItemIndex);
        if(itemInfo == null)
        {
            return string.Empty;
        }

		BS_RES_ITEM iconItem = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_ITEM>(itemInfo.resItemIndex);
        if(iconItem == null)
        {
            return string.Empty;
        }

        
        // Knight, Assassin and Wizard items use the man or woman icon according to the account's
        // equip sex for that job. Any other job type gets the woman icon.
        if (AvatarData.GetJobType(itemInfo.charClassType) == AvatarData.JobType.Knight)
        {
            if (MonoSingleton<NetworkSession>.Instant.Data.Account.KnightEquipSex == AvatarData.SexType.Man)
            {
                path = iconItem.CombinePath(iconItem.iconManPath, iconItem.iconMan, BS_DATA.FileTypes.Image);
            }
            else
            {
                path = iconItem.CombinePath(iconItem.iconWomanPath, iconItem.iconWoman, BS_DATA.FileTypes.Image);
            }
        }
        else if (AvatarData.GetJobType(itemInfo.charClassType) == AvatarData.JobType.Assassin)
        {
            if (MonoSingleton<NetworkSession>.Instant.Data.Account.AssassinEquipSex == AvatarData.SexType.Man)
            {
                path = iconItem.CombinePath(iconItem.iconManPath, iconItem.iconMan, BS_DATA.FileTypes.Image);
            }
            else
            {
                path = iconItem.CombinePath(iconItem.iconWomanPath, iconItem.iconWoman, BS_DATA.FileTypes.Image);
            }
        }
        else if (AvatarData.GetJobType(itemInfo.charClassType) == AvatarData.JobType.Wizard)
        {
            if (MonoSingleton<NetworkSession>.Instant.Data.Account.WizardEquipSex == AvatarData.SexType.Man)
            {
                path = iconItem.CombinePath(iconItem.iconManPath, iconItem.iconMan, BS_DATA.FileTypes.Image);
            }
            else
            {
                path = iconItem.CombinePath(iconItem.iconWomanPath, iconItem.iconWoman, BS_DATA.FileTypes.Image);
            }
        }
        else
        {
            path = iconItem.CombinePath(iconItem.iconWomanPath, iconItem.iconWoman, BS_DATA.FileTypes.Image);
        }
        
        return path;
    }

    //==========================================================================================
    //SetTexture
    //==========================================================================================
    void SetTexture(string path, UITexture texture)
    {
        Texture2D tex = null;

        // The as cast gives null for an asset that is not a Texture2D. In that case the texture
        // keeps its current image.
        tex = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;

        if (tex != null && texture != null)
        {
            texture.mainTexture = tex;
        }
    }




    //==========================================================================================
    //GuiPopupCancel
    //==========================================================================================
    override protected bool GuiPopupCancel()
    {
        // Cancel runs the close path, so cancelling notifies the manager, requests a refresh and
        // destroys the popup.
        OnPopupClose();
        return true;
    }

    //==========================================================================================
    //OnPopupClose
    //==========================================================================================
    void OnPopupClose()
    {
        if(manager != null)
        {
            // The manager is notified before the refresh request and before destruction.
            manager.PushedTowerRewardOK();
        }

        // reload data
		if (MonoSingleton<NetworkSession>.Verify())
        {
            // Skipped when Verify fails, so the popup still closes without a valid session.
            MonoSingleton<NetworkSession>.Instant.On_rq_dashboard_info();
        }

        // Destroying runs OnDisable, which closes the popup in the base class, and then OnDestroy,
        // which plays the sound.
        Destroy(gameObject);
    }
}
