/*
 * Loads an in-game ranking prefab and drives it. BattleRanking's Awake loads the prefab, writes
 * the local account's nickname into its Win and Lose panels, and builds two RankingBoard views,
 * one for the player and one for the enemy. Callers fill each board from an Account with Setting
 * and choose the outcome panel with ShowResult or HideResult. A RankingBoard finds its labels and
 * up to three pet slot widgets by child name once, in its constructor, and later calls only write
 * into them.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankingBoard
{
    private GameObject gameObject;

    private UILabel rankLabel = null;
    private UILabel nickName = null;

    private UILabel attack = null;
    private UILabel defence = null;
    private UILabel health = null;
    private UILabel mana = null;

    /// <summary>
    /// Only slots whose widget was found get an entry, so Setting skips missing widgets instead of
    /// failing on them.
    /// </summary>
    private Dictionary<AvatarData.MonsterSlot, GuiCardDataSet> petSlots = new Dictionary<AvatarData.MonsterSlot, GuiCardDataSet>();

    public RankingBoard(GameObject parent, string path)
    {
        // When the child is found, its UIAnchor is pointed at the GUI frame's camera and the board
        // is switched on.
        gameObject = AssetObject.FindGameObject(parent, path);
        if (gameObject != null)
        {
            UIAnchor anchor = AssetObject.FindComponent<UIAnchor>(gameObject);
            if (anchor != null)
                anchor.uiCamera = MonoSingleton<GuiFrame>.Instant.Camera.camera;

            gameObject.SetActive(true);
        }

        rankLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_Rank");
        nickName = AssetObject.FindComponent<UILabel>(gameObject, "txt_Character");

        attack = AssetObject.FindComponent<UILabel>(gameObject, "txt_Attack");
        defence = AssetObject.FindComponent<UILabel>(gameObject, "txt_Defence");
        health = AssetObject.FindComponent<UILabel>(gameObject, "txt_Hp");
        mana = AssetObject.FindComponent<UILabel>(gameObject, "txt_Mp");

        var leaderSlot = AssetObject.FindComponent<GuiCardDataSet>(gameObject, "ItemSlotUI1");
        if (leaderSlot != null)
            petSlots.Add(AvatarData.MonsterSlot.Leader, leaderSlot);

        var secondSlot = AssetObject.FindComponent<GuiCardDataSet>(gameObject, "ItemSlotUI2");
        if (secondSlot != null)
            petSlots.Add(AvatarData.MonsterSlot.Secondly, secondSlot);

        var thirdSlot = AssetObject.FindComponent<GuiCardDataSet>(gameObject, "ItemSlotUI3");
        if (thirdSlot != null)
            petSlots.Add(AvatarData.MonsterSlot.Thirdly, thirdSlot);
    }

    /// <summary>
    /// Does nothing for a null account. A rank of 0 is shown as "- ", and the rank sits between two
    /// localized strings. Each pet slot whose soul card exists is assigned that card with its equip
    /// comment hidden.
    /// </summary>
    public void Setting(Account account)
    {
        if (account != null)
        {
            string rank = account.Rank == 0 ? "- " : account.Rank.ToString();
            rankLabel.text = string.Format("{0} {1}{2}", Localization.instance.Get("10370"), rank, Localization.instance.Get("10377"));
            nickName.text = string.Format("Lv{0} {1}", account.AvatarData.Spec.level, account.Nickname);

            attack.text = account.AvatarData.Spec.ability.attack.ToString();
            defence.text = account.AvatarData.Spec.ability.defence.ToString();
            health.text = account.AvatarData.Spec.ability.health.ToString();
            mana.text = account.AvatarData.Spec.ability.mana.ToString();

            foreach (KeyValuePair<AvatarData.MonsterSlot, GuiCardDataSet> pair in petSlots)
            {
                SoulCardData data = account.AvatarData.GetSoulCardData(pair.Key);
                if (data != null)
                {
                    GuiItemSlotControl control = pair.Value.AssignMonsterSlot(data);
                    if (control != null)
                        control.SetActiveEquipComment(false);
                }
            }
        }
    }

    public void Show(bool show)
    {
        gameObject.SetActive(show);
    }
}

public sealed class BattleRanking : MonoBehaviour
{
    private GameObject winObject = null;
    private GameObject loseObject = null;

    public RankingBoard PlayerBoard { get; private set; }
    public RankingBoard EnemyBoard { get; private set; }

    public void HideResult()
    {
        winObject.SetActive(false);
        loseObject.SetActive(false);
    }

    /// <summary>
    /// Plays the matching sound and activates one panel, leaving the other panel as it was;
    /// HideResult is what turns both off.
    /// </summary>
    public void ShowResult(bool isWin)
    {
        if(isWin == true)
        {
            MonoSingleton<JukeBox>.Instant.Play("Mission_Success_01", false, 1f);
            winObject.SetActive(true);
        }
        else
        {
            MonoSingleton<JukeBox>.Instant.Play("Mission_Fail_02", false, 1f);
            loseObject.SetActive(true);
        }
    }

    /// <summary>
    /// If the prefab fails to load, both panels and both boards stay null.
    /// </summary>
    void Awake()
    {
        string path = "GUI/Ranking/RankingIngame.prefab";
        GameObject prefab = MonoSingleton<GuiFrame>.Instant.LoadGameObject(path, true);
        if (prefab != null)
        {
            winObject = AssetObject.FindGameObject(prefab, "Win");
            if(winObject != null)
            {
                UILabel name = AssetObject.FindComponent<UILabel>(winObject, "txt_MyName");
                if (name != null)
                    name.text = MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname;
            }
            loseObject = AssetObject.FindGameObject(prefab, "Lose");
            if(loseObject != null)
            {
                UILabel name = AssetObject.FindComponent<UILabel>(loseObject, "txt_MyName");
                if (name != null)
                    name.text = MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname;
            }
            PlayerBoard = new RankingBoard(prefab, "MyInfo_Offset");
            EnemyBoard = new RankingBoard(prefab, "UserInfo_Offset");
        }
    }

    void OnDestroy()
    {
    }
}
