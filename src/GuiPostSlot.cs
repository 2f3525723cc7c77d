/*
 * Draws one mail row. SetPostSlot stores the PostData and fills the icons, sender, message, reward
 * amount and remaining time, in that order. Each setter looks up the post's BS_POST_INFO row by
 * PostTableIndex and returns early when its widget or a table row is missing. Gacha posts take
 * their text and icon from the post table; other posts use the item table row given by ItemIndex.
 * OpenPost requests a read of this post by serial and locks the blind, which GuiPostButton's read
 * handler clears.
 */
using UnityEngine;

public class GuiPostSlot : MonoBehaviour
{
    /// <summary>
    /// Must be set before any setter runs; SetPostSlot assigns it first.
    /// </summary>
    public PostData Post { get; set; }
    private UICollection Collection;
    private UITexture Icon_Monster;
    private UITexture Icon_Item;
    private UILabel Text_Nickname;
    private UILabel Text_Message;
    private UILabel Text_ExpireDate;

    void Awake()
    {
        Collection = GetComponent<UICollection>();
        if (Collection)
        {
            Icon_Monster = Collection.GetUIComponent<UITexture>("Icon_Monster");
            Icon_Item = Collection.GetUIComponent<UITexture>("Icon_Item");
            Text_Nickname = Collection.GetUIComponent<UILabel>("Text_Nickname");
            Text_Message = Collection.GetUIComponent<UILabel>("Text_FriendShipPoint");
            Text_ExpireDate = Collection.GetUIComponent<UILabel>("Text_RemainExpireTime");
        }
    }
    private void OpenPost()
    {
        // The server's read response goes to GuiPostButton.On_rs_read_post_event.
        MonoSingleton<NetworkSession>.Instant.On_rq_read_post(Post.PostSerial);
        MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
    }

    private void SetMessage()
    {
        if (Text_Message == null)
            return;

        BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(Post.PostTableIndex);
        if (postInfo == null)
            return;

        // Builds the table text: a gacha post uses its description as is, and any other post fills
        // it with amount and item name. A missing item row returns early and leaves the label's
        // previous text.
        string message = string.Empty;
        if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.PostGacha))
        {
            message = Localization.instance.Get(postInfo.postDescLoc.ToString());
        }
        else
        {
            BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(Post.ItemIndex);
            if (itemInfo == null)
                return;

            message = string.Format(Localization.instance.Get(postInfo.postDescLoc.ToString()), Post.ItemAmount, itemInfo.GetName(itemInfo.itemNameLoc));
        }

        // User-sent posts always show the table text. Others show the post's own Message when
        // postDescLoc is 0, and the table text otherwise.
        if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.SenderUser))
        {
            Text_Message.text = message;
        }
        else
        {
            if (postInfo.postDescLoc == 0)
                Text_Message.text = Post.Message;
            else
                Text_Message.text = message;
        }
    }
    private void SetNickname()
    {
        if (Text_Nickname == null)
            return;

        BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(Post.PostTableIndex);
        if (postInfo == null)
            return;

        // The player nickname is used for user-sent posts or when the table has no sender text;
        // otherwise the localized sender name is shown.
        if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.SenderUser) || postInfo.postSenderLoc == 0)
            Text_Nickname.text = Post.FromNickname;
        else
            Text_Nickname.text = Localization.instance.Get(postInfo.postSenderLoc.ToString());
    }
    private void SetRemainExpireTime()
    {
        if (Text_ExpireDate == null)
            return;

        BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(Post.PostTableIndex);
        if (postInfo != null)
        {
            // An expireTime of 0 in the table shows a fixed localized text instead of a countdown.
            if (postInfo.expireTime == 0)
                Text_ExpireDate.text = Localization.instance.Get("10295");
            else
            {
                // Remaining time is ExpireDate minus the local now.
                long elapsedTicks = Post.ExpireDate.Ticks - System.DateTime.Now.Ticks;
                System.TimeSpan elapsedSpan = new System.TimeSpan(elapsedTicks);
                string strRemainTime = string.Empty;

                string day = Localization.instance.Get("10155"); // 일
                string hour = Localization.instance.Get("10156"); //시간
                string minute = Localization.instance.Get("10157"); //분
                string limitTimeOver = Localization.instance.Get("51077"); // 기간 만료

                // Example: 1 day 5 h 30 min shows days and hours ("1" day " 5" hour); 2 h 15 min
                // shows "2" hour " 15" minute; 45 min shows minutes only. Under a minute, or
                // already past, gives the expired text, because a negative span has components at
                // or below zero.
                if (elapsedSpan.Days > 0)
                {
                    strRemainTime = elapsedSpan.Days.ToString() + day + " " + elapsedSpan.Hours.ToString() + hour;
                }
                else if (elapsedSpan.Hours > 0)
                {
                    strRemainTime = elapsedSpan.Hours.ToString() + hour + " " + elapsedSpan.Minutes.ToString() + minute;
                }
                else if (elapsedSpan.Minutes > 0)
                {
                    strRemainTime = elapsedSpan.Minutes.ToString() + minute;
                }
                else
                {
                    strRemainTime = limitTimeOver;
                }

                Text_ExpireDate.text = strRemainTime;
            }
        }
    }
    private void SetItemAmount()
    {
        BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(Post.PostTableIndex);
        if (postInfo == null)
            return;

        if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.PostGacha))
        {
            Collection.SetLabel("Text_Amount", Localization.instance.Get(postInfo.memoLoc.ToString()));
        }
        else
        {
            BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(Post.ItemIndex);
            // For items with itemOptionType 103, the first option value is shown with a plus sign,
            // e.g. 5 gives "+5". Otherwise an amount of 3 shows "x3", and 0 or less shows nothing.
            if (itemInfo != null && itemInfo.itemOptionType == 103)
                Collection.SetLabel("Text_Amount", "+" + itemInfo.itemOptionValue[0].ToString());
            else
            {
                string amount = Post.ItemAmount > 0 ? "x" + Post.ItemAmount.ToString() : string.Empty;
                Collection.SetLabel("Text_Amount", amount);
            }
        }
    }
    private void SetMonsterIcon()
    {
        if (Icon_Monster == null)
            return;

        BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(Post.PostTableIndex);
        if (postInfo == null)
            return;

        string path = string.Empty;
        // User-sent posts show the pet card icon through the pet card and resource tables. System,
        // event and GM posts share one logo. Any other sender leaves path empty, and the texture
        // is replaced only when a load succeeds.
        if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.SenderUser))
        {
            BS_PET_CARD petCard = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(Post.MonsterIndex);
            if (petCard == null)
                return;

            BS_RES_PET_CARD resPetCard = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_PET_CARD>(petCard.resPetcard);
            if (resPetCard == null)
                return;

            path = resPetCard.CombinePath(resPetCard.petIconPath, resPetCard.petIconFile1, BS_DATA.FileTypes.Image);
        }
        else if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.SenderSystem))
            path = "ICON/COMMON/AndroLogo.png";
        else if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.SenderEvent))
            path = "ICON/COMMON/AndroLogo.png";
        else if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.SenderGM))
            path = "ICON/COMMON/AndroLogo.png";

        Texture2D texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;
        if (texture)
        {
            Icon_Monster.mainTexture = texture;
        }
    }
    private void SetItemIcon()
    {
        if (Icon_Item == null)
            return;

        BS_POST_INFO postInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_POST_INFO>(Post.PostTableIndex);
        if (postInfo == null)
            return;

        string path = string.Empty;
        if (postInfo.CheckAttribute(BS_POST_INFO.AttributeValues.PostGacha))
        {
            path = postInfo.CombinePath(postInfo.gachaIconPath, postInfo.gachaIconName, BS_DATA.FileTypes.Image);
        }
        else
        {
            BS_ITEM_INFO itemInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(Post.ItemIndex);
            if (itemInfo == null)
                return;

            BS_RES_ITEM resItem = MonoSingleton<Document>.Instant.Table.FindData<BS_RES_ITEM>(itemInfo.resItemIndex);
            if (resItem == null)
                return;

            // Item icons follow the item's class job and the account's equip sex for that job.
            // Classes outside the three jobs use the woman icon.
            if (AvatarData.GetJobType(itemInfo.charClassType) == AvatarData.JobType.Knight)
            {
                if (MonoSingleton<NetworkSession>.Instant.Data.Account.KnightEquipSex == AvatarData.SexType.Man)
                    path = resItem.CombinePath(resItem.iconManPath, resItem.iconMan, BS_DATA.FileTypes.Image);
                else
                    path = resItem.CombinePath(resItem.iconWomanPath, resItem.iconWoman, BS_DATA.FileTypes.Image);
            }
            else if (AvatarData.GetJobType(itemInfo.charClassType) == AvatarData.JobType.Assassin)
            {
                if (MonoSingleton<NetworkSession>.Instant.Data.Account.AssassinEquipSex == AvatarData.SexType.Man)
                    path = resItem.CombinePath(resItem.iconManPath, resItem.iconMan, BS_DATA.FileTypes.Image);
                else
                    path = resItem.CombinePath(resItem.iconWomanPath, resItem.iconWoman, BS_DATA.FileTypes.Image);
            }
            else if (AvatarData.GetJobType(itemInfo.charClassType) == AvatarData.JobType.Wizard)
            {
                if (MonoSingleton<NetworkSession>.Instant.Data.Account.WizardEquipSex == AvatarData.SexType.Man)
                    path = resItem.CombinePath(resItem.iconManPath, resItem.iconMan, BS_DATA.FileTypes.Image);
                else
                    path = resItem.CombinePath(resItem.iconWomanPath, resItem.iconWoman, BS_DATA.FileTypes.Image);
            }
            else
                path = resItem.CombinePath(resItem.iconWomanPath, resItem.iconWoman, BS_DATA.FileTypes.Image);
        }

        Texture2D texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;
        // Falls back to the common logo when the chosen icon fails to load.
        if (texture == null)
            texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset("ICON/COMMON/AndroLogo.png") as Texture2D;

        Icon_Item.mainTexture = texture;
    }
    public void SetPostSlot(PostData Post)
    {
        this.Post = Post;

        // Each setter reads this.Post, so the assignment above must come first.
        this.SetMonsterIcon();
        this.SetItemIcon();
        this.SetNickname();
        this.SetMessage();
        this.SetItemAmount();
        this.SetRemainExpireTime();
    }
}
