/*
 * Plays the upgrade presentation for one card by turning an item's or soul card's previous and
 * current spec into a queue of per-level gauge steps plus one level-up record, then animating
 * them. The caller first passes data to SetItemCardData or SetSoulCardData, then calls
 * PlayCardUpgraeDirection or PlayGachaCardUpgraeDirection. DelayUpgradeGauge pops the first step
 * and subscribes OnSliderFinishedEvent, which pops each following step whenever the gauge slider
 * finishes. When the step queue runs dry, the level-up record is shown and the stat labels count
 * up frame by frame in Update. A soul card that was already at max level and has a sell reward
 * skips the gauge and plays the sell reward instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiCardDirection : MonoBehaviour {
    
    /// <summary>
    /// Divisor that splits each stat increase into per-step amounts, so a stat counts up in about
    /// this many steps; for example, +300 attack moves 20 per step.
    /// </summary>
    private const int iIncAbilityTick = 15;
	
    [HideInInspector]
    public float cardOpenTime = 0.02f;

    /// <summary>
    /// The Animation on this object plays the open, upgrade, level-up and sell-reward clips; the
    /// three child objects below stay null if Awake can't find them.
    /// </summary>
    Animation aniUpgrade;
    GameObject objFront;
    GameObject objAux;
    GameObject objPieceBlind;

    GuiCardControl compCardControl;
    GuiCardControlAux compCardAux;
    UICollection itemCardUI;

    /// <summary>
    /// Holds one step per level, from the previous level to the new one inclusive, and is consumed
    /// front first by PopCardUpgradeData.
    /// </summary>
    Queue<SCardUpgradeData> queueCardUpgrade = new Queue<SCardUpgradeData>();
    /// <summary>
    /// Holds at most one record per Set call, added only when the level rose, and is consumed after
    /// the step queue is empty.
    /// </summary>
    Queue<SCardLevelUpData> queueCardLevelUp = new Queue<SCardLevelUpData>();

    /// <summary>
    /// The step currently on screen. UpdateAbilityIncrement moves its Inc values into its Curr
    /// values in place.
    /// </summary>
    SCardUpgradeData  sUpgradeData;

    ItemEquipmentData itemCardData;
    SoulCardData      soulCardData;

    /// <summary>
    /// Set when the new level reaches the cap. It switches PopCardLevelUp to its max branch and is
    /// reported by IsMaxCard.
    /// </summary>
    bool bCardMaxLevel;
    int  iCardMaxLevel;

    bool bAutoCardSell;
    /// <summary>
    /// Replaced by autoSellRewardGold whenever SetSoulCardData turns on bAutoCardSell.
    /// </summary>
    int  iCardSellRewardValue = 2000;

    /// <summary>
    /// bIncAbility gates the count-up in Update, fIncDeltaTime accumulates time between count-up
    /// steps, and the four amounts are per-step increments set by DealyAbilityIncrement.
    /// </summary>
    bool bIncAbility;
    float fIncDeltaTime;
    int iAmountAtk;
    int iAmountDef;
    int iAmountHP;
    int iAmountMP;
    GameObject objMaxLevel;
    string stringMaxLevelPrefab = "GUI/CardMaxLevelDTUI.prefab";

    void Awake()
    {
        // Caches sibling components and named children. A missing child leaves its field null,
        // which PlayCardUpgraeDirection checks before zeroing its scale.
        itemCardUI = GetComponent<UICollection>();

        compCardControl = GetComponent<GuiCardControl>();
        compCardAux = GetComponent<GuiCardControlAux>();

        aniUpgrade = GetComponent<Animation>();

        Transform objTrans = transform.FindChild("ItemFront");

        Transform objAuxTrans = transform.FindChild("ItemAuxObject");

        Transform objTransPbTrans = transform.FindChild("PieceBlind");

        if (objTrans != null) {
            objFront = objTrans.gameObject;
        }

        if (objAuxTrans != null) {
            objAux = objAuxTrans.gameObject;
        }

        if (objTransPbTrans != null) {
            objPieceBlind = objTransPbTrans.gameObject;
        }
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The count-up runs only after DealyAbilityIncrement sets the flag, and it ends once every
        // pending increase reaches zero.
        if (bIncAbility) {
            UpdateAbilityIncrement();
        }
    }

    void OnDestory()
    {
        if (objMaxLevel != null) {
            Destroy(objMaxLevel);
        }

        queueCardUpgrade.Clear();
        queueCardLevelUp.Clear();
    }

    void OnDisable()
    {
        if (objMaxLevel != null) {
            Destroy(objMaxLevel);
        }
    }

    /// <summary>
    /// Runs each time the gauge slider finishes one step. It writes that step's level, then pops
    /// the next step, which moves the slider again. When nothing is left, it unsubscribes so later
    /// slider finishes don't re-enter, shows the level-up record, and starts the count-up using the
    /// last step, which stays in sUpgradeData.
    /// </summary>
    void OnSliderFinishedEvent(UITweener tween)
    {
        if (sUpgradeData.eCardType == CardUpgradeType.CU_MONSTER) {
            compCardControl.SetLabelPetLevel(sUpgradeData.iCurrLevel, sUpgradeData.iMaxLevel);
        } else {
            // Items show their reinforce number as level minus one, so level 4 reads 3; this
            // matches SetItemCardData's use of PrevSpec.level - 1.
            compCardControl.SetReinforceNum(sUpgradeData.iCurrLevel - 1);
        }

        if (!PopCardUpgradeData()) {
            SliderControlSingle slider = itemCardUI.GetSliderSingle("Front_Object_Gauge");
            slider.eventOnFinished -= new SliderControlSingle.OnFinished(OnSliderFinishedEvent);
            //queueCardUpgrade의 모든 SCardUpgradeData를 소진 후 UpgradeFinish가 진행되게 함.
            if (PopCardLevelUp())//UpgradeFinish
            {
                    // With no level change there is no record, and the single step's increases are
                    // all zero, so nothing would count up anyway.
                    ProcAbilityIncrement();
            }
        }
    }

    /// <summary>
    /// At most once per frame, and only after 0.05 s have built up, moves each stat's per-step
    /// amount from its pending increase into its current value. For example, attack +31 with a step
    /// of 2 takes 15 steps of 2 and then one step of 1.
    /// </summary>
    private void UpdateAbilityIncrement()
    {
        fIncDeltaTime += Time.deltaTime;
        // The timer resets to zero only after a step runs, so any time beyond the threshold is
        // dropped rather than carried over.
        if (fIncDeltaTime < 0.05f) return;

        int iAmount = 1;
        iAmount = iAmountAtk;
        // Clamping keeps the last step from overshooting. A negative increase is always smaller
        // than the positive step, so it is applied whole in one step and leaves zero pending.
        if (sUpgradeData.iIncAtk < iAmountAtk) iAmount = sUpgradeData.iIncAtk;
        sUpgradeData.iCurrAtk += iAmount;
        sUpgradeData.iIncAtk -= iAmount;
        
        iAmount = iAmountDef;
        if (sUpgradeData.iIncDef < iAmountDef) iAmount = sUpgradeData.iIncDef;
        sUpgradeData.iCurrDef += iAmount;
        sUpgradeData.iIncDef -= iAmount;

        iAmount = iAmountHP;
        if (sUpgradeData.iIncHP < iAmountHP) iAmount = sUpgradeData.iIncHP;
        sUpgradeData.iCurrHP += iAmount;
        sUpgradeData.iIncHP -= iAmount;

        iAmount = iAmountMP;
        if (sUpgradeData.iIncMP < iAmountMP) iAmount = sUpgradeData.iIncMP;
        sUpgradeData.iCurrMP += iAmount;
        sUpgradeData.iIncMP -= iAmount;

        SetLabelSpecAtk(sUpgradeData.iCurrAtk, sUpgradeData.iIncAtk);
        SetLabelSpecDef(sUpgradeData.iCurrDef, sUpgradeData.iIncDef);
        SetLabelSpecHp(sUpgradeData.iCurrHP, sUpgradeData.iIncHP);
        // Soul cards build their steps with zero current MP, so their MP label is left untouched.
        if(sUpgradeData.iCurrMP > 0) SetLabelSpecMp(sUpgradeData.iCurrMP, sUpgradeData.iIncMP);

        fIncDeltaTime = 0;

        // Clearing the flag stops Update from calling here once all four pending increases are
        // zero.
        if (IsFinishAbilityIncrement()) {
            bIncAbility = false;
        }
    }

    private string GetLabelAbilityIncValue(int iIncValue)
    {
        // Appends the increase wrapped in colour-tag markup; for example, 25 gives "
        // [5aff00](+25)[-]".
        string str = " [5aff00](+" + iIncValue.ToString() + ")[-]";
        return str;
    }

    /// <summary>
    /// Rebuilds the label as ":" plus the current value formatted by GlobalUtility.Add2Comma, and
    /// adds the increase suffix only while some increase is still pending.
    /// </summary>
    private void SetLabelSpec(string key, int iCurrValue, int iIncValue)
    {
        itemCardUI.GetLabel(key).text = ":";
        if (iIncValue == 0) {
            itemCardUI.GetLabel(key).text += GlobalUtility.Add2Comma(iCurrValue);
        }
        else {
            itemCardUI.GetLabel(key).text += GlobalUtility.Add2Comma(iCurrValue) + GetLabelAbilityIncValue(iIncValue);
        }
    }
    private void SetLabelSpecAtk(int iCurrValue, int iIncValue)
    {
        SetLabelSpec("Front_Label_Atk", iCurrValue, iIncValue);
    }
    private void SetLabelSpecDef(int iCurrValue, int iIncValue)
    {
        SetLabelSpec("Front_Label_Def", iCurrValue, iIncValue);
    }
    private void SetLabelSpecHp(int iCurrValue, int iIncValue)
    {
        SetLabelSpec("Front_Label_Hp", iCurrValue, iIncValue);
    }
    private void SetLabelSpecMp(int iCurrValue, int iIncValue)
    {
        SetLabelSpec("Front_Label_Mp", iCurrValue, iIncValue);
    }
    private bool IsFinishAbilityIncrement()
    {
        // Returns true only when all four pending increases are zero.
        if (sUpgradeData.iIncAtk == 0 &&
            sUpgradeData.iIncDef == 0 &&
            sUpgradeData.iIncHP == 0 &&
            sUpgradeData.iIncMP == 0) {
            return true;
        }

        return false;
    }
    private void ProcAbilityIncrement()
    {
        // The count-up is skipped entirely when nothing is pending; otherwise it starts after a
        // 0.2 s wait.
        if (IsFinishAbilityIncrement()) return;

        StartCoroutine(DealyAbilityIncrement(0.2f));
    }

    IEnumerator DealyAbilityIncrement(float time)
    {
        // After the wait, divides each pending increase by iIncAbilityTick with integer division
        // and floors the result at 1 so small increases still progress. For example, HP +100 gives
        // 6 per step, which finishes in 17 steps (16 × 6, then 4).
        yield return new WaitForSeconds(time);

        iAmountAtk = sUpgradeData.iIncAtk / iIncAbilityTick;
        if (iAmountAtk <= 0) iAmountAtk = 1;
        iAmountDef = sUpgradeData.iIncDef / iIncAbilityTick;
        if (iAmountDef <= 0) iAmountDef = 1;
        iAmountHP = sUpgradeData.iIncHP / iIncAbilityTick;
        if (iAmountHP <= 0) iAmountHP = 1;
        iAmountMP = sUpgradeData.iIncMP / iIncAbilityTick;
        if (iAmountMP <= 0) iAmountMP = 1;

        // Setting this flag is what lets Update start driving UpdateAbilityIncrement.
        bIncAbility = true;
    }

    IEnumerator DealyCardOpen(float time)
    {
        yield return new WaitForSeconds(time);

        aniUpgrade.Play("BattleCardOpen_Main");
    }

    /// <summary>
    /// When steps are queued, it hooks the slider handler, pops the first step (which starts the
    /// slider), and shows ItemDirection, adding the double-exp text for items when requested. When
    /// nothing is queued but auto-sell is set, it waits another 0.2 s and plays the sell reward.
    /// With neither, it does nothing.
    /// </summary>
    IEnumerator DelayUpgradeGauge(float time, bool isExpDouble)
    {
        yield return new WaitForSeconds(time);

        if (queueCardUpgrade.Count > 0) {
            SliderControlSingle slider = itemCardUI.GetSliderSingle("Front_Object_Gauge");
            // The handler chains the rest of the steps and removes itself once the queue is empty.
            slider.eventOnFinished += new SliderControlSingle.OnFinished(OnSliderFinishedEvent);

            PopCardUpgradeData();

            GameObject objItemDirection = transform.FindChild("ItemDirection").gameObject;
            objItemDirection.SetActive(true);
            if (sUpgradeData.eCardType == CardUpgradeType.CU_ITEM && isExpDouble) {
                GameObject objExp2X = objItemDirection.transform.FindChild("0.txt_Exp").gameObject;
                objExp2X.SetActive(true);
            }
        }
        else if (bAutoCardSell) {
            yield return new WaitForSeconds(0.2f);

            GameObject objItemDirection = transform.FindChild("ItemDirection").gameObject;
            objItemDirection.SetActive(true);
            GameObject objRewardLabel = objItemDirection.transform.FindChild("0.txt_Reward").gameObject;
            UILabel compReward = objRewardLabel.GetComponent<UILabel>();
            compReward.text = "+" + iCardSellRewardValue.ToString();

            aniUpgrade.Play("BattleCardSell_Reward");

            // Puts the three card parts back at z 0 with no rotation and unit scale, undoing the
            // zero scale set in PlayCardUpgraeDirection.
            objFront.transform.localPosition = new Vector3(objFront.transform.localPosition.x, objFront.transform.localPosition.y, 0);
            objFront.transform.localRotation = Quaternion.identity;
            objFront.transform.localScale = new Vector3(1, 1, 1);

            objAux.transform.localPosition = new Vector3(objAux.transform.localPosition.x, objAux.transform.localPosition.y, 0);
            objAux.transform.localRotation = Quaternion.identity;
            objAux.transform.localScale = new Vector3(1, 1, 1);

            objPieceBlind.transform.localPosition = new Vector3(objPieceBlind.transform.localPosition.x, objPieceBlind.transform.localPosition.y, 0);
            objPieceBlind.transform.localRotation = Quaternion.identity;
            objPieceBlind.transform.localScale = new Vector3(1, 1, 1);

            MonoSingleton<JukeBox>.Instant.Play("UI_18", false);
        }
    }

    /// <summary>
    /// Dequeues the next step, sets the slider to its current exp over its max exp, moves the
    /// slider toward the target, and refreshes the stat labels. On an empty queue it returns false
    /// and leaves sUpgradeData unchanged.
    /// </summary>
    bool PopCardUpgradeData()
    {
        if (queueCardUpgrade.Count > 0) {
            sUpgradeData = queueCardUpgrade.Dequeue();
            compCardControl.SetSlider(sUpgradeData.lCurrExp, sUpgradeData.lMaxExp);
            // The slider moves by the difference; for example, a step from 300 to a target of 1000
            // moves it by 700.
            compCardControl.ChangeSlider(sUpgradeData.lTargetExp - sUpgradeData.lCurrExp);

            SetLabelSpecAtk(sUpgradeData.iCurrAtk, sUpgradeData.iIncAtk);
            SetLabelSpecDef(sUpgradeData.iCurrDef, sUpgradeData.iIncDef);
            SetLabelSpecHp(sUpgradeData.iCurrHP, sUpgradeData.iIncHP);
            if(sUpgradeData.iCurrMP > 0)
                SetLabelSpecMp(sUpgradeData.iCurrMP, sUpgradeData.iIncMP);

            return true;
        }

        return false;
    }

    /// <summary>
    /// Dequeues the level-up record and fills ItemDirection's level-up text. At max level it fills
    /// the slider, writes the cap and spawns the max-level prefab. Below max, items show "+n UP"
    /// with the levels gained. Items then show the accumulated add-stat gain, and either the item
    /// clip or the generic clip plays. Returns false when no record is queued.
    /// </summary>
    bool PopCardLevelUp()
    {
        if (queueCardLevelUp.Count > 0) {
            SCardLevelUpData levelUpTem = queueCardLevelUp.Dequeue();

            GameObject objItemDirection = transform.FindChild("ItemDirection").gameObject;
            GameObject objLevelUp = objItemDirection.transform.FindChild("1.txt_LevelUp").gameObject;
            UILabel compLevelUp = objLevelUp.GetComponent<UILabel>();
            if (bCardMaxLevel) {

                if (levelUpTem.eCardType == CardUpgradeType.CU_ITEM) {
                    compCardControl.ChangeSliderMax();
                    compCardControl.SetReinforceNum(iCardMaxLevel);
                    compLevelUp.text = "+" + iCardMaxLevel.ToString() + " MAX";
                }
                else {
                    compCardControl.SetLabelPetLevel(iCardMaxLevel, iCardMaxLevel);
                    compCardControl.ChangeSliderMax();
                    compLevelUp.text = "MAX LEVEL";
                }

                objMaxLevel = AssetObject.CreateGameObject(stringMaxLevelPrefab, null, true, Vector3.one);
                if (objMaxLevel != null) {
                    // Despite its name, this holds the card's local position; the max-level marker
                    // goes at 70% of its x and 50 above its y.
                    Vector3 scale = base.gameObject.transform.localPosition;
                    GameObject objMaxLevelRoot = objMaxLevel.transform.FindChild("MaxLevelRoot").gameObject;
                    if (objMaxLevelRoot != null) {
                        GameObject objActive = objMaxLevelRoot.transform.FindChild("MaxLevel").gameObject;
                        objActive.transform.localPosition = new Vector3(scale.x * 0.7f, scale.y + 50, 0);
                        MonoSingleton<JukeBox>.Instant.Play("SOULCARD_COMPOSE_FINISH", false);
                    }
                }
            }
            else {
                if (levelUpTem.eCardType == CardUpgradeType.CU_ITEM) {
                    compLevelUp.text = "+" + levelUpTem.iUpLevel.ToString() + " UP";
                }
                else {
                    compLevelUp.text = "LEVEL UP";
                }
                
                MonoSingleton<JukeBox>.Instant.Play("INVEN_SUCCESS_01", false);
            }

            if (aniUpgrade != null) {
                if (levelUpTem.eCardType == CardUpgradeType.CU_ITEM) {

                    // The previous level is rebuilt from the recorded gain because SetItemCardData
                    // has already synced the spec. For example, accumulated stats of [10,0,5,0]
                    // before and [30,0,5,0] now give [20,0,0,0]; the aux labels update only when
                    // some entry is nonzero.
                    List<int> prevs = itemCardData.GetAddStatAcc(itemCardData.Spec.level - levelUpTem.iUpLevel);
                    List<int> currs = itemCardData.GetAddStatAcc(itemCardData.Spec.level);
                    currs[0] = currs[0] - prevs[0];
                    currs[1] = currs[1] - prevs[1];
                    currs[2] = currs[2] - prevs[2];
                    currs[3] = currs[3] - prevs[3];

                    if (currs[0] != 0 || currs[1] != 0 || currs[2] != 0 || currs[3] != 0) {
                        compCardAux.SetLabelAuxStatEx(currs[0], currs[1], currs[2], currs[3]);
                    }

                    aniUpgrade.Play("BattleCardUpgrade_ItemLevelUp");
                }
                else {
                    aniUpgrade.Play("BattleCardUpgrade_LevelUp");
                }
            }

            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns at once if the previous spec is already synced. If the card was capped before the
    /// upgrade, it only fills the gauge. Otherwise it queues one step per level and a level-up
    /// record when the level rose. Finally it syncs the spec, so a repeated call does nothing, and
    /// keeps the item for PopCardLevelUp.
    /// </summary>
    public void SetItemCardData(ItemEquipmentData EquipItem)
    {
        if (EquipItem.isSyncPrevSpec) return;

        // Items compare level minus one, the reinforce number, against levelMaxValue; with
        // levelMaxValue 10, level 11 counts as max.
        if (EquipItem.PrevSpec.level - 1 >= EquipItem.Spec.levelMaxValue) {
            compCardControl.ChangeSliderMax();
            compCardControl.SetReinforceNum(EquipItem.Spec.level - 1);
        }
        else {
            compCardControl.SetReinforceNum(EquipItem.PrevSpec.level - 1);
            compCardControl.SetSlider(EquipItem.PrevSpec.expPoint, EquipItem.PrevSpec.expCapacity);

            int iDiffLevel = EquipItem.Spec.level - EquipItem.PrevSpec.level;

            int iCurrLevel = 0;
            int iMaxLevel = EquipItem.Spec.levelMaxValue;
            long lCurrExp = 0;
            long lTargetExp = 0;
            long lCurrMaxExp = EquipItem.Spec.expCapacity;
            int iCurrAtk = EquipItem.PrevSpec.attackPoint;
            int iCurrDef = EquipItem.PrevSpec.defencePoint;
            int iCurrHP = EquipItem.PrevSpec.healthPoint;
            int iCurrMP = EquipItem.PrevSpec.manaPoint;
            int iIncAtk = 0;
            int iIncDef = 0;
            int iIncHP = 0;
            int iIncMP = 0;

            // Trace: level 3 at 400/1000 exp rising to level 5 at 200 exp, with attack going from
            // 100 to 160, gives three steps. Level 3 runs 400→1000 with +0; level 4 runs
            // 0→Spec.expCapacity with +30 (1×60/2); level 5 runs 0→200 with +60. The current
            // values stay at PrevSpec throughout, so each step shows the total gain so far as
            // pending.
            for (int i = 0; i <= iDiffLevel; ++i) {
                if (i == 0) {
                    iCurrLevel = EquipItem.PrevSpec.level;
                    lCurrExp = EquipItem.PrevSpec.expPoint;
                    lTargetExp = EquipItem.Spec.expPoint;
                    // Without a level change, the single step runs straight to the new exp.
                    if (iDiffLevel > 0) {
                        lTargetExp = EquipItem.PrevSpec.expCapacity;
                    }
                    lCurrMaxExp = EquipItem.PrevSpec.expCapacity;
                }
                else if (i < iDiffLevel) {
                    iCurrLevel = EquipItem.PrevSpec.level + i;
                    lCurrExp = 0;
                    lTargetExp = EquipItem.Spec.expCapacity;
                    lCurrMaxExp = EquipItem.Spec.expCapacity;
                    // Integer division truncates, so 1×61/2 gives 30.
                    iIncAtk = i * (EquipItem.Spec.attackPoint - EquipItem.PrevSpec.attackPoint) / iDiffLevel;
                    iIncDef = i * (EquipItem.Spec.defencePoint - EquipItem.PrevSpec.defencePoint) / iDiffLevel;
                    iIncHP = i * (EquipItem.Spec.healthPoint - EquipItem.PrevSpec.healthPoint) / iDiffLevel;
                    iIncMP = i * (EquipItem.Spec.manaPoint - EquipItem.PrevSpec.manaPoint) / iDiffLevel;
                }
                else {
                    iCurrLevel = EquipItem.Spec.level;
                    lCurrExp = 0;
                    lTargetExp = EquipItem.Spec.expPoint;
                    lCurrMaxExp = EquipItem.Spec.expCapacity;
                    iIncAtk = (EquipItem.Spec.attackPoint - EquipItem.PrevSpec.attackPoint);
                    iIncDef = (EquipItem.Spec.defencePoint - EquipItem.PrevSpec.defencePoint);
                    iIncHP = (EquipItem.Spec.healthPoint - EquipItem.PrevSpec.healthPoint);
                    iIncMP = (EquipItem.Spec.manaPoint - EquipItem.PrevSpec.manaPoint);
                }

                SCardUpgradeData sCardUpgradeTemp = new SCardUpgradeData(CardUpgradeType.CU_ITEM,
                                                            iCurrLevel,
                                                            iMaxLevel,
                                                            lCurrExp,
                                                            lTargetExp,
                                                            lCurrMaxExp,
                                                            iCurrAtk, iIncAtk, iCurrDef, iIncDef, iCurrHP, iIncHP, iCurrMP, iIncMP);
                queueCardUpgrade.Enqueue(sCardUpgradeTemp);
            }

            // The record carries the total number of levels gained, and PopCardLevelUp uses it for
            // the "+n UP" text and the stat difference.
            if (iDiffLevel > 0) {
                SCardLevelUpData levelUpTemp = new SCardLevelUpData(CardUpgradeType.CU_ITEM, iDiffLevel);
                queueCardLevelUp.Enqueue(levelUpTemp);
            }

            if (EquipItem.Spec.level - 1 >= EquipItem.Spec.levelMaxValue) {
                iCardMaxLevel = EquipItem.Spec.levelMaxValue;
                bCardMaxLevel = true;
            }
        }

        // Marks the spec as synced so a later call returns at the top.
        EquipItem.SyncPrevSpec();
        itemCardData = EquipItem;
    }

    /// <summary>
    /// Works like SetItemCardData, but compares the raw level against maxLevel and has no MP. If
    /// the card was already at max, it shows the max level, fills the gauge and enables auto-sell
    /// when the reward is positive. Level and ability come from monsterData.Data, while exp comes
    /// from monsterData's own PrevSpec and Spec.
    /// </summary>
    public void SetSoulCardData(SoulCardData monsterData)
    {
        if (monsterData.Data.isSyncPrevSpec) return;

        if (monsterData.Data.PrevSpec.level >= monsterData.Spec.maxLevel) {
            compCardControl.SetLabelPetLevel(monsterData.Data.Spec.level, monsterData.Spec.maxLevel);
            compCardControl.ChangeSliderMax();
            if (monsterData.autoSellRewardGold > 0) {
                bAutoCardSell = true;
                iCardSellRewardValue = monsterData.autoSellRewardGold;
            }
        }
        else {
            compCardControl.SetLabelPetLevel(monsterData.Data.PrevSpec.level, monsterData.Spec.maxLevel);
            compCardControl.SetSlider(monsterData.PrevSpec.expPoint, monsterData.PrevSpec.expCapacity);

            int iDiffLevel = monsterData.Data.Spec.level - monsterData.Data.PrevSpec.level;

            int iCurrLevel = 0;
            int iMaxLevel = monsterData.Spec.maxLevel;
            long lCurrExp = 0;
            long lTargetExp = 0;
            long lCurrMaxExp = monsterData.Spec.expCapacity;
            int iCurrAtk = monsterData.Data.PrevSpec.ability.attack;
            int iCurrDef = monsterData.Data.PrevSpec.ability.defence;
            int iCurrHP = monsterData.Data.PrevSpec.ability.health;
            int iIncAtk = 0;
            int iIncDef = 0;
            int iIncHP = 0;
            int iMaxMode = 0;

            for (int i = 0; i <= iDiffLevel; ++i) {
                if (i == 0) {
                    iCurrLevel = monsterData.Data.PrevSpec.level;
                    lCurrExp = monsterData.PrevSpec.expPoint;
                    lTargetExp = monsterData.Spec.expPoint;
                    if (iDiffLevel > 0) {
                        lTargetExp = monsterData.PrevSpec.expCapacity;
                    }
                    lCurrMaxExp = monsterData.PrevSpec.expCapacity;
                }
                else if (i < iDiffLevel) {
                    iCurrLevel = monsterData.Data.PrevSpec.level + i;
                    lCurrExp = 0;
                    lTargetExp = monsterData.Spec.expCapacity;
                    lCurrMaxExp = monsterData.Spec.expCapacity;
                    iIncAtk = i * (monsterData.Data.Spec.ability.attack - monsterData.Data.PrevSpec.ability.attack) / iDiffLevel;
                    iIncDef = i * (monsterData.Data.Spec.ability.defence - monsterData.Data.PrevSpec.ability.defence) / iDiffLevel;
                    iIncHP = i * (monsterData.Data.Spec.ability.health - monsterData.Data.PrevSpec.ability.health) / iDiffLevel;
                }
                else {
                    iCurrLevel = monsterData.Data.Spec.level;
                    lCurrExp = 0;
                    lTargetExp = monsterData.Spec.expPoint;
                    lCurrMaxExp = monsterData.Spec.expCapacity;
                    iIncAtk = (monsterData.Data.Spec.ability.attack - monsterData.Data.PrevSpec.ability.attack);
                    iIncDef = (monsterData.Data.Spec.ability.defence - monsterData.Data.PrevSpec.ability.defence);
                    iIncHP = (monsterData.Data.Spec.ability.health - monsterData.Data.PrevSpec.ability.health);
                }

                // Passes 0 for current MP, which keeps the MP label untouched, and passes
                // iMaxMode, which is always 0, where items pass the MP increase.
                SCardUpgradeData sCardUpgradeTemp = new SCardUpgradeData(CardUpgradeType.CU_MONSTER,
                                                                    iCurrLevel,
                                                                    iMaxLevel,
                                                                    lCurrExp,
                                                                    lTargetExp,
                                                                    lCurrMaxExp,
                                                                    iCurrAtk, iIncAtk, iCurrDef, iIncDef, iCurrHP, iIncHP, 0, iMaxMode);
                queueCardUpgrade.Enqueue(sCardUpgradeTemp);
            }

            if (iDiffLevel > 0) {
                SCardLevelUpData levelUpTemp = new SCardLevelUpData(CardUpgradeType.CU_MONSTER, iDiffLevel);
                queueCardLevelUp.Enqueue(levelUpTemp);
            }

            // Reaching maxLevel marks the card as capped, which drives the max branch in
            // PopCardLevelUp.
            if (monsterData.Data.Spec.level >= monsterData.Spec.maxLevel) {
                iCardMaxLevel = monsterData.Spec.maxLevel;
                bCardMaxLevel = true;
            }
        }

        monsterData.SyncPrevSpec();
        soulCardData = monsterData;
    }

    /// <summary>
    /// Shared by all instances. Each PlayCardUpgraeDirection call uses the current value and then
    /// increments it, wrapping to 0 after the call that used 6, so delays cycle through seven
    /// slots: 0.05 s up to 0.17 s at cardOpenTime 0.02.
    /// </summary>
    public static int visualSequence = 0;

    public static void PlayStart()
    {
        visualSequence = 0;
    }

    public void PlayCardUpgraeDirection()
    {
        PlayCardUpgraeDirection(true);
    }

    /// <summary>
    /// Hides the three card parts with zero scale, plays the open clip after the staggered delay,
    /// and starts the gauge 0.4 s after that.
    /// </summary>
    public void PlayCardUpgraeDirection(bool isExpDouble)
    {
        if (objAux != null) {
            objAux.transform.localScale = new Vector3(0, 0, 0);
        }
        if (objFront != null) {
            objFront.transform.localScale = new Vector3(0, 0, 0);
        }
        if (objPieceBlind != null) {
            objPieceBlind.transform.localScale = new Vector3(0, 0, 0);
        }

        float fDelayTime = 0.05f + visualSequence * cardOpenTime;

        StartCoroutine(DealyCardOpen(fDelayTime));
        StartCoroutine(DelayUpgradeGauge(0.4f + fDelayTime, isExpDouble));

        if (visualSequence++ >= 6)
            visualSequence = 0;
    }

    public void PlayGachaCardUpgraeDirection()
    {
        // Starts the gauge right away, with no hiding, open clip or stagger.
        StartCoroutine(DelayUpgradeGauge(0.0f, true));
    }

    public bool IsDirection()
    {
        // Only reports whether a clip is playing; queued steps and the count-up are not
        // considered.
        if (aniUpgrade != null) {
            return aniUpgrade.isPlaying;
        }

        return false;
    }

    public bool IsDirectionEnd()
    {
        // Ends only when both queues are empty and no clip is playing; a running slider or
        // count-up is not checked.
        if (queueCardUpgrade.Count > 0) return false;
        if (queueCardLevelUp.Count > 0) return false;

        if (aniUpgrade != null && aniUpgrade.isPlaying) return false;

        return true;
    }

    public bool IsMaxCard()
    {
        return bCardMaxLevel;
    }

    public void ForceDirectionEnd()
    {
        // Emptying both queues means OnSliderFinishedEvent finds nothing more to pop. A count-up
        // that is already running is not stopped here.
        queueCardUpgrade.Clear();
        queueCardLevelUp.Clear();

        aniUpgrade.Stop();
    }
}
