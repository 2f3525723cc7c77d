/*
 * Fills one row of a hunting-target list with a player's name, level and job, and handles that
 * row's hunting button. Awake caches the UICollection that every label and slot lookup goes
 * through. SetCharacterID must be called before the button is clicked, because the click uses the
 * stored charID either to mark the target on the parent GuiCardHunting or to send a join request
 * for it.
 */
using UnityEngine;

public class MonsterHuntingUserInfoItem : MonoBehaviour
{
    private UICollection huntingInfoUI;

    private int charID;

    public GuiCardDataSet monsterSlotUI
    {
        get
        {
            GameObject uIGameObject = huntingInfoUI.GetUIGameObject("Object_ItemSlotUI");
            if (uIGameObject != null)
            {
                return uIGameObject.GetComponent<GuiCardDataSet>();
            }
            return null;
        }
    }

    private void Awake()
    {
        huntingInfoUI = GetComponent<UICollection>();
    }

    private void Start()
    {
    }

    private void OnDestroy()
    {
    }

    /// <summary>
    /// While a timer named "PVP" is running, the click opens the cooldown-reset direct purchase and
    /// records charID on the enclosing GuiCardHunting. Otherwise it sends the join request for
    /// charID right away.
    /// </summary>
    private void OnHuntingButtonClick(GameObject target)
    {
        if (MonoSingleton<UIGlobalTimer>.Instant.IsPlaying("PVP"))
        {
            MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(base.gameObject, string.Empty, ShopDirectBuy.Types.BattleHuntingCoolTimeReset);
            NGUITools.FindInParents<GuiCardHunting>(base.gameObject).SelectTargetCharacter = charID;
        }
        else
        {
            MonoSingleton<NetworkSession>.Instant.On_rq_pvp_spot_join(charID);
        }
    }

    public void SetCharacterID(int charID)
    {
        this.charID = charID;
    }

    public void SetLabelPlayerName(string playerName)
    {
        huntingInfoUI.GetLabel("Label_PlayerName").text = playerName;
    }

    /// <summary>
    /// Wraps the localized job name in an NGUI colour tag that "[-]" closes. Level 12 as Knight
    /// gives "Lv12 [ff3f42]&lt;name&gt;[-]". A job outside the three listed leaves jobText empty,
    /// so the label reads "Lv12 " with a trailing space.
    /// </summary>
    public void SetLabelLevelJob(int level, AvatarData.JobType job)
    {
        string jobText = string.Empty;
        if (job == AvatarData.JobType.Knight)
        {
            jobText = "[ff3f42]" + Localization.instance.Get("10009") + "[-]";
        }
        else if (job == AvatarData.JobType.Assassin)
        {
            jobText = "[feae02]" + Localization.instance.Get("10010") + "[-]";
        }
        else if (job == AvatarData.JobType.Wizard)
        {
            jobText = "[00b4ff]" + Localization.instance.Get("10011") + "[-]";
        }
        huntingInfoUI.GetLabel("Label_LevelJob").text = "Lv" + level + " " + jobText;
    }
}
