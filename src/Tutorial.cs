/*
 * Runs a scripted first-play tutorial and also plays the server's part while it runs. Tutorial
 * data and their steps come from tables, and dataIndex and stepIndex mark the current one. Each
 * step shows a message on the board, points the arrow at an object, or hands an action to the
 * attached TutorialManager. The board, the screen, the manager and the question dialog report back
 * through the interface methods, and those calls move the two indices forward. The On_rq_* methods
 * change the local account directly and then raise the matching rs_* event as a reply would;
 * ApplyCurrentStep replays them so the account matches the saved dataIndex. The expected order is
 * Initialize, then LoadTable, then LoadResource, and only then can steps play.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Implements the three callback interfaces so that the question dialog, the board and the screen
/// can call back into this object; CreateResource passes this to the board and the screen through
/// SetManager, and the dialog methods pass this to ShowGuiDialogBoxQuestion.
/// </summary>
public class Tutorial : MonoSingleton<Tutorial>, GuiDialogBoxQuestionManager, TutorialBoardManager, TutorialScreenManager
{
    /// <summary>
    /// One TutorialItem for each readable BS_TUTORIAL_ITEM row; DropItem picks the entry at
    /// battleIndex, so the order of this list is the order of battle rewards.
    /// </summary>
    private List<TutorialItem> dropList = new List<TutorialItem>();
    /// <summary>
    /// One TutorialData for each readable BS_TUTORIAL_DATA row. dataIndex indexes this list, and
    /// the list is filled only once by ReadTable.
    /// </summary>
    private List<TutorialData> dataList = new List<TutorialData>();
    /// <summary>
    /// Position in dataList, saved as "Tutorial_DataIndex". It equals dataList.Count once the last
    /// entry is done, and at that point GetCurrentData returns null. ApplyCurrentStep compares it
    /// against fixed thresholds to decide how much progress to replay.
    /// </summary>
    private int dataIndex;
    /// <summary>
    /// Position inside the current data's steps. It goes back to 0 whenever dataIndex moves on, and
    /// it is never written to settings, so a resumed tutorial starts at step 0 of the saved data.
    /// </summary>
    private int stepIndex;
    /// <summary>
    /// Counts fake battles: each monster kill and each PVP result adds one. It selects the dropList
    /// entry in DropItem, and at value 3 it triggers the fixed clear rewards in On_rq_monster_kill.
    /// </summary>
    private int battleIndex;
    /// <summary>
    /// Set when a WaitAction message has already called NextStep before its action finished.
    /// ManagerActionFinish then plays the step that is now current instead of moving forward a
    /// second time.
    /// </summary>
    private bool isAlreadtNextStep;
    /// <summary>
    /// These three UI objects are created by CreateResource and released and set to null by
    /// ClearResource, so they are null before loading finishes and again after completion.
    /// </summary>
    private TutorialArrow arrow;
    private TutorialBoard board;
    private TutorialScreen screen;
    /// <summary>
    /// Set from outside through SetManager. The touch and action paths check it for null and skip
    /// the manager call when it is missing.
    /// </summary>
    private TutorialManager manager;

    /// <summary>
    /// Static, so the account rebuild in ApplyCurrentStep runs at most once while the program runs,
    /// even if this singleton object is created again.
    /// </summary>
    static private bool once = true;

    /// <summary>
    /// Table index created ten times in simulation by ApplyCurrentStep, and consumed once by
    /// BattleClearPVE(0) through On_rq_item_use.
    /// </summary>
    private int positionIndex = 80004;
    /// <summary>
    /// Seed for fake item IDs. GetTutorialItemID pre-increments it, so the first ID handed out is
    /// 100001, then 100002, and so on. It resets on every new instance.
    /// </summary>
    private int tutorialItemIndex = 100000;

    private int comboCount;
    private LogicCharacter character;

    /// <summary>
    /// Reads the "FirstTutorial" flag, which defaults to false when nothing is stored. It is
    /// separate from the "Tutorial_Playing" flag used by ReadData and WriteData.
    /// </summary>
    public bool CheckTutorial()
    {
        return ScriptSingleton<PlayerSetting>.Instant.GetBool("FirstTutorial", false);
    }

    public void EnableTutorial(bool enable)
    {
        ScriptSingleton<PlayerSetting>.Instant.SetBool("FirstTutorial", enable);
    }

    /// <summary>
    /// False from Awake until ReadData loads it; a player with no stored value is treated as
    /// playing. NextStep clears it after the last data entry, and CompleteData sets it to the
    /// opposite of its argument.
    /// </summary>
    public bool IsPlaying
    {
        get; private set;
    }
    /// <summary>
    /// True only while the first data entry is current, whatever stepIndex is.
    /// </summary>
    public bool IsFirst()
    {
        return dataIndex == 0;
    }

    /// <summary>
    /// Loads the saved playing flag and dataIndex, then reports whether the tutorial should still
    /// run.
    /// </summary>
    public bool Initialize()
    {
        ReadData();
        return IsPlaying;
    }

    public void LoadTable()
    {
        ReadTable();
    }

    /// <summary>
    /// Loading is asynchronous, so arrow, board and screen stay null until the coroutine gets past
    /// the loader. Step playback and the Enable* calls need them to exist first.
    /// </summary>
    public void LoadResource()
    {
        StartCoroutine(CreateResource());
    }

    /// <summary>
    /// Saves only the playing flag and dataIndex; stepIndex is not saved.
    /// </summary>
    public void WritePoint()
    {
        WriteData();
    }

    /// <summary>
    /// Either way the UI objects are released, so Complete(false) marks the tutorial as playing
    /// again but leaves it without arrow, board or screen until LoadResource runs again.
    /// </summary>
    public void Complete(bool complete)
    {
        CompleteData(complete);
    }

    public void SetPlaying(bool playing)
    {
        IsPlaying = playing;
    }

    public void SetManager(TutorialManager manager)
    {
        this.manager = manager;
    }

    /// <summary>
    /// These three forward to screen, which must already have been created by LoadResource.
    /// </summary>
    public void EnableAll(bool enable)
    {
        screen.EnableAll(enable);
    }

    public void EnablePVE(bool enable)
    {
        screen.EnablePVE(enable);
    }

    public void EnablePVP(bool enable)
    {
        screen.EnablePVP(enable);
    }

    /// <summary>
    /// Counts data entries, not the steps inside them.
    /// </summary>
    public int GetCurrentDataCount()
    {
        return dataList.Count;
    }

    public TutorialData GetCurrentData()
    {
        if (dataIndex < dataList.Count)
            return dataList[dataIndex];
        return null;
    }

    public TutorialStep GetCurrentStep()
    {
        TutorialData data = GetCurrentData();
        if (data != null)
            return data.GetStep(stepIndex);
        return null;
    }

    /// <summary>
    /// Starts the current step and returns true when something is now shown or waiting for input.
    /// False means nothing was started, and ManagerActionFinish and TutorialBoardTouch then call
    /// TutorialStepFinish. A Message with empty text does not wait: it goes straight through
    /// TutorialBoardTouch into PlayStepResult, which can call NextStep and PlayCurrentStep again,
    /// so a run of empty ImmediatelyAction messages advances several steps in one call.
    /// </summary>
    public bool PlayCurrentStep()
    {
        TutorialStep currentStep = GetCurrentStep();
        if (currentStep != null)
        {
            if (currentStep.StepType == TutorialStep.StepTypes.Message)
            {
                string message = currentStep.GetMessage();
                // No text means there is nothing to read, so the step is handled as if the board
                // had been touched.
                if (string.IsNullOrEmpty(message))
                {
                    TutorialBoardTouch();
                }
                else
                {
                    MonoSingleton<GuiDialogBox>.Instant.ClearDialog();
                    board.Show(currentStep.GetMessage());
                }
                // Message steps report true even on the empty-text path, where the chain may
                // already have moved past this step.
                return true;
            }
            else if (currentStep.StepType == TutorialStep.StepTypes.TouchAction)
            {
                // TouchAction succeeds only when a manager exists and TutorialActionStart reports
                // the action as started; a dynamic target that cannot be found gives false.
                board.Hide();
                if (manager != null && TutorialActionStart(currentStep))
                {
                    return true;
                }
            }
            else if (currentStep.StepType == TutorialStep.StepTypes.DialogBox)
            {
                // A DialogBox step shows nothing here. It reports true so the caller waits, and
                // the answer comes back through PushedDialogBoxQuestion.
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called by the manager when an action ends, and chooses between three cases. At step 0 it
    /// only clears the flag and does not move on. For example, if a WaitAction message was the last
    /// step of its data, NextStep has already moved to the next data at step 0, so nothing plays
    /// until something else starts it.
    /// </summary>
    public void ManagerActionFinish()
    {
        if (stepIndex == 0)
        {
            isAlreadtNextStep = false;
        }
        else if (isAlreadtNextStep)
        {
            isAlreadtNextStep = false;
            if (!PlayCurrentStep())
                TutorialStepFinish();
        }
        else
        {
            // Otherwise the finished action belonged to the current step itself, so its result is
            // handled here; for a TouchAction that hides the arrow and advances.
            if (!PlayStepResult())
                TutorialStepFinish();
        }
    }

    /// <summary>
    /// Hides the UI and drops any pending advance without changing dataIndex or stepIndex.
    /// </summary>
    public void ManagerActionClear()
    {
        arrow.Hide();
        board.Hide();
        isAlreadtNextStep = false;
    }

    /// <summary>
    /// Called by the board when it is touched, and by PlayCurrentStep for an empty message.
    /// </summary>
    public void TutorialBoardTouch()
    {
        if (!PlayStepResult())
            TutorialStepFinish();
    }

    /// <summary>
    /// The screen reports which named action was touched. The name goes to the manager with no
    /// target; without a manager the step is finished directly.
    /// </summary>
    public void TutorialScreenTouch(string actionName)
    {
        if (manager != null)
            manager.TutorialActionStart(actionName, null);
        else
        {
            TutorialStepFinish();
        }
    }

    void Awake()
    {
        IsPlaying = false;
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// The defaults decide first-run behaviour: the tutorial is playing and starts at data 0.
    /// </summary>
    void ReadData()
    {
        IsPlaying = ScriptSingleton<PlayerSetting>.Instant.GetBool("Tutorial_Playing", true);
        dataIndex = ScriptSingleton<PlayerSetting>.Instant.GetInt("Tutorial_DataIndex", 0);
    }

    void WriteData()
    {
        ScriptSingleton<PlayerSetting>.Instant.SetBool("Tutorial_Playing", IsPlaying);
        ScriptSingleton<PlayerSetting>.Instant.SetInt("Tutorial_DataIndex", dataIndex);
    }

    /// <summary>
    /// Only the playing flag is saved here. dataIndex keeps whatever WriteData last stored.
    /// </summary>
    void CompleteData(bool complete)
    {
        IsPlaying = !complete;
        ScriptSingleton<PlayerSetting>.Instant.SetBool("Tutorial_Playing", IsPlaying);
        ClearResource();
    }

    /// <summary>
    /// Each object is released through GuiFrame and its field is set to null, so a second call
    /// skips objects that are already gone.
    /// </summary>
    void ClearResource()
    {
        if (arrow != null)
        {
            MonoSingleton<GuiFrame>.Instant.ReleaseGameObject(arrow.gameObject);
            arrow = null;
        }

        if (board != null)
        {
            MonoSingleton<GuiFrame>.Instant.ReleaseGameObject(board.gameObject);
            board = null;
        }

        if (screen != null)
        {
            MonoSingleton<GuiFrame>.Instant.ReleaseGameObject(screen.gameObject);
            screen = null;
        }
    }

    /// <summary>
    /// Queues the three prefabs on the AssetLoader and checks once per frame until loading ends. It
    /// then creates each component on the Fixed layer through GuiFrame. When IsReady is already
    /// true, the loading is skipped but Ready is still called.
    /// </summary>
    IEnumerator CreateResource()
    {
        if (IsReady == false)
        {
            string arrowPath = "GUI/Tutorial/TutorialArrow.prefab";
            string boardPath = "GUI/Tutorial/TutorialBoard.prefab";
            string screenPath = "GUI/Tutorial/TutorialScreen.prefab";

            MonoSingleton<AssetLoader>.Instant.AddLoadList(arrowPath);
            MonoSingleton<AssetLoader>.Instant.AddLoadList(boardPath);
            MonoSingleton<AssetLoader>.Instant.AddLoadList(screenPath);
            MonoSingleton<AssetLoader>.Instant.StartLoading();

            // Yielding null waits one frame between checks, so loading does not block the main
            // thread.
            while (MonoSingleton<AssetLoader>.Instant.IsLoading())
                yield return null;

            arrow = MonoSingleton<GuiFrame>.Instant.LoadComponent<TutorialArrow>(GuiFrame.Types.Fixed, arrowPath, false);
            // The arrow stays hidden until TutorialActionStart shows it on a found target.
            if (arrow != null)
                arrow.gameObject.SetActive(false);

            board = MonoSingleton<GuiFrame>.Instant.LoadComponent<TutorialBoard>(GuiFrame.Types.Fixed, boardPath, false);
            if (board != null)
            {
                // Moves the board to local z -20 and calls AdjustDepth(50) on an added
                // UIAccumulatedDepth, then hides it until a Message step shows it and links it
                // back to this object for touch callbacks.
                board.gameObject.transform.localPosition = new Vector3(0, 0, -20);
                board.gameObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(50);
                board.gameObject.SetActive(false);
                board.SetManager(this);
            }

            screen = MonoSingleton<GuiFrame>.Instant.LoadComponent<TutorialScreen>(GuiFrame.Types.Fixed, screenPath, false);
            if (screen != null)
            {
                // The screen keeps the active state it was loaded with; only the callback link is
                // set.
                screen.SetManager(this);
            }
        }

        Ready();

        yield break;
    }

    /// <summary>
    /// Each list is filled only while it is empty, so repeated calls add no duplicates. Rows that
    /// come back null are skipped, so a list position can differ from the table row number after a
    /// missing row.
    /// </summary>
    void ReadTable()
    {
        if (dataList.Count == 0)
        {
            int count = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_TUTORIAL_DATA>();
            for (int i = 0; i < count; i++)
            {
                BS_TUTORIAL_DATA table = MonoSingleton<Document>.Instant.Table.GetData<BS_TUTORIAL_DATA>(i);
                if (table != null)
                {
                    dataList.Add(new TutorialData(table));
                }
            }
        }

        if (dropList.Count == 0)
        {
            int index = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_TUTORIAL_ITEM>();
            for (int i = 0; i < index; i++)
            {
                BS_TUTORIAL_ITEM table = MonoSingleton<Document>.Instant.Table.GetData<BS_TUTORIAL_ITEM>(i);
                if (table != null)
                {
                    dropList.Add(new TutorialItem(table));
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when it moved to another step of the same data. At the last step it moves
    /// dataIndex forward, resets stepIndex to 0 and returns false, so callers stop chaining at a
    /// data boundary. For example, with 3 steps and stepIndex 2, dataIndex rises by one and
    /// stepIndex becomes 0.
    /// </summary>
    bool NextStep()
    {
        if (dataIndex < dataList.Count)
        {
            if (stepIndex + 1 < dataList[dataIndex].GetStepCount())
            {
                stepIndex++;
                return true;
            }
            else
            {
                dataIndex++;
                // After the last entry the tutorial stops playing. dataIndex stays equal to
                // dataList.Count, so GetCurrentData returns null from then on.
                if (dataIndex >= dataList.Count)
                {
                    IsPlaying = false;
                }
                else
                {
                    // Reports the new data number counted from one, so dataIndex 4 sends 5. It is
                    // sent only when a session exists and the game is not in simulation.
                    if (MonoSingleton<NetworkSession>.Verify() && !BattleSword.IsSimulation)
                        MonoSingleton<NetworkSession>.Instant.SendTutorialStep(dataIndex + 1);
                }
                stepIndex = 0;
            }
        }
        return false;
    }

    /// <summary>
    /// Handles what follows the current step's trigger and returns true when a new step or wait has
    /// started. Callers treat false as "step finished".
    /// </summary>
    bool PlayStepResult()
    {
        TutorialStep currentStep = GetCurrentStep();
        if (currentStep != null)
        {
            if (currentStep.StepType == TutorialStep.StepTypes.Message)
            {
                // ImmediatelyAction plays the next step at once. Crossing into the next data
                // returns false here, so the chain stops.
                if (currentStep.ActionType == TutorialStep.ActionTypes.ImmediatelyAction)
                {
                    if (NextStep())
                    {
                        if (PlayCurrentStep())
                            return true;
                    }
                }
                else if (currentStep.ActionType == TutorialStep.ActionTypes.WaitAction)
                {
                    // WaitAction hides the board, starts the wait, sets the flag and advances
                    // before the wait ends, so ManagerActionFinish later plays the step that is
                    // then current. NextStep's result is ignored; if it crossed into the next
                    // data, stepIndex is 0 and ManagerActionFinish takes its first branch.
                    board.Hide();

                    if (currentStep.IsScreenTarget())
                    {
                        isAlreadtNextStep = true;
                        // The screen waits for a touch on the named action and reports it through
                        // TutorialScreenTouch.
                        screen.WaitingTouch(currentStep.ActionName);
                        NextStep();
                    }
                    else
                    {
                        isAlreadtNextStep = true;
                        // Whether the action really started is not checked; this path returns true
                        // either way.
                        TutorialActionStart(currentStep);
                        NextStep();
                    }
                    return true;
                }
            }
            else if (currentStep.StepType == TutorialStep.StepTypes.TouchAction)
            {
                // A TouchAction result removes the arrow before moving on.
                arrow.Hide();
                if (NextStep())
                {
                    if (PlayCurrentStep())
                        return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Starts the step's action through the manager in one of three ways. With no target, only the
    /// action name is sent. With a Static location, the action name and target name are sent, but
    /// the method then falls through to return false. Otherwise the target object is looked up; if
    /// found, the arrow is shown on it and only the target name is sent. If it is not found,
    /// nothing starts.
    /// </summary>
    bool TutorialActionStart(TutorialStep currentStep)
    {

        if (manager != null)
        {
            if (currentStep.IsEmptyTarget())
            {
                manager.TutorialActionStart(currentStep.ActionName, null);
                return true;
            }
            else
            {
                if (currentStep.GetLocationType() == TutorialStep.LocationType.Static)
                {
                    manager.TutorialActionStart(currentStep.ActionName, currentStep.TargetName);
                }
                else
                {
                    GameObject go = manager.TutorialFindGameObject(currentStep.TargetName);
                    if (go != null)
                    {
                        arrow.Show(go, currentStep.GetLocationType());
                        manager.TutorialActionStart(null, currentStep.TargetName);
                        return true;
                    }
                }
            }
        }

        return false;
    }

    void TutorialStepFinish()
    {
    }

    /// <summary>
    /// Both combo dialogs wait 0.5 seconds in a coroutine before asking; the answer comes back
    /// through PushedDialogBoxQuestion.
    /// </summary>
    public void ShowComboDialogBoxPVE()
    {
        StartCoroutine(ShowComboDialogBoxPVEex());
    }

    public void ShowComboDialogBoxPVP()
    {
        StartCoroutine(ShowComboDialogBoxPVPex());
    }

    IEnumerator ShowComboDialogBoxPVEex()
    {
        yield return new WaitForSeconds(0.5f);

        // The texts come from Localization keys. The two dialogs share the ok and cancel texts and
        // differ only in title and message.
        var title = Localization.instance.Get("802210");
        var message = Localization.instance.Get("802207");
        var ok = Localization.instance.Get("802509");
        var cancel = Localization.instance.Get("802508");
        MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(
            this,
            title, message, ok, cancel
            );

    }

    IEnumerator ShowComboDialogBoxPVPex()
    {
        yield return new WaitForSeconds(0.5f);

        var title = Localization.instance.Get("802510");
        var message = Localization.instance.Get("802505");
        var ok = Localization.instance.Get("802509");
        var cancel = Localization.instance.Get("802508");
        MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(
            this,
            title, message, ok, cancel
            );
    }

    /// <summary>
    /// Forwards the answer to the manager as the "ReplyCombo" action with target "yes" or "no".
    /// With no manager, the answer is dropped.
    /// </summary>
    public void PushedDialogBoxQuestion(bool ok)
    {
        if (this.manager != null)
        {
            this.manager.TutorialActionStart("ReplyCombo", ok ? "yes" : "no");
        }
    }

    /// <summary>
    /// A cancel leaves the tutorial state unchanged.
    /// </summary>
    public void PushedDialogBoxQuestionCancel()
    {
    }

    /// <summary>
    /// Character and combo count are only stored here for other code to read back; nothing in this
    /// class reads them.
    /// </summary>
    public LogicCharacter GetCharacter()
    {
        return character;
    }

    public void SetCharacter(LogicCharacter character)
    {
        this.character = character;
    }

    public int GetComboCount()
    {
        return comboCount;
    }

    public void SetComboCount(int comboCount)
    {
        this.comboCount = comboCount;
    }

    /// <summary>
    /// Rebuilds the local account to match progress at the saved dataIndex, at most once per run.
    /// It strips unequipped equipment, empties monster slots, removes pet cards with a nonzero
    /// EquipSlot, grants the job's first skill entry and sets diamonds. It then replays fake
    /// battles and grants for every threshold dataIndex has passed. For example, dataIndex 8
    /// replays spots 0 and 5, creates the soul cards, helper, items and growth stone, grants the
    /// second skill, equips the cards and swaps and upgrades the right-hand item.
    /// </summary>
    public void ApplyCurrentStep()
    {
        if (once)
        {
            once = false;
            if (BattleSword.IsSimulation)
            {
                // In simulation, ten item creations at positionIndex happen first. Later calls
                // find the first entry by table index and reuse its ID, so they change that
                // entry's amount instead of adding new ones.
                for (int i = 0; i < 10; i++)
                {
                    On_rq_item_create(1, positionIndex, 0);
                }
            }
            //
            // 인벤의 장착중이지 않은 장비 아이템 모두 제거
            //
            List<int> list = new List<int>();
            
            // IDs are collected first and removed afterwards, so the scan does not walk an
            // inventory whose indices shift under it.
            int count = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.DataCount;
            for (int i = 0; i < count; i++)
            {
                ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData(i);
                if (itemData != null && itemData.ItemType == ItemData.ItemTypes.Equipment)
                {
                    ItemEquipmentData equipItemData = itemData as ItemEquipmentData;
                    if (equipItemData != null)
                    {
                        if (equipItemData.IsEquip == false)
                        {
                            list.Add(equipItemData.ID);
                        }
                    }
                }
            }

            foreach (int id in list)
            {
                MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.RemoveDataByID(id);
            }
            //
            // 캐릭터 장착 펫 정보 제거
            //
            AvatarData.MonsterSlot[] slotTypes = (AvatarData.MonsterSlot[])System.Enum.GetValues(typeof(AvatarData.MonsterSlot));
            // Every MonsterSlot enum value is emptied, whatever the number of slots.
            foreach (AvatarData.MonsterSlot slotType in slotTypes)
            {
                MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SetSoulCardData(slotType, null);
            }
            //
            // 인벤의 펫 제거
            //
            list.Clear();
            // Only cards with a nonzero EquipSlot are removed; cards with EquipSlot 0 stay in the
            // inventory.
            count = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.DataCount;
            for (int i = 0; i < count; i++)
            {
                SoulCardData petCard = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.GetData(i);
                if (petCard != null && petCard.EquipSlot != 0)
                {
                    list.Add(petCard.ID);
                }
            }
            foreach (int id in list)
            {
                MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.RemoveDataByID(id);
            }

            //
            // 캐릭터 기본 무기 생성 후 장착
            //
            int weaponId = 0;

            // The job selects the table index. View 2 routes through the skill branch of
            // On_rq_item_create, and the returned ID is then placed into skill slot 1.
            if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Knight)
            {
                weaponId = MonoSingleton<Tutorial>.Instant.On_rq_item_create(2, 801, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
            }
            else if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Assassin)
            {
                weaponId = MonoSingleton<Tutorial>.Instant.On_rq_item_create(2, 901, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
            }
            else if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Wizard)
            {
                weaponId = MonoSingleton<Tutorial>.Instant.On_rq_item_create(2, 0, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
            }

            MonoSingleton<Tutorial>.Instant.On_rq_equip_update(2, weaponId, 1, 0);
            //
            // 튜토리얼 기본 다이아 생성
            //
            MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond = 15;
            //
            // 전투 준비 : 튜토리얼 스팟 몹 루틴
            //
            //
            // 전투 준비 : PVP 몹 루틴
            //
            if (dataIndex > 0)
            {
                BattleClearPVE(0);
                MonoSingleton<NetworkSession>.Instant.Data.BattleData.Clear();
            }
            if (dataIndex > 5)
            {
                BattleClearPVE(5);
                MonoSingleton<NetworkSession>.Instant.Data.BattleData.Clear();
            }
            if (dataIndex > 10)
            {
                BattleClearPVE(10);
            }
            if (dataIndex > 11)
            {
                BattleClearPVP();
                MonoSingleton<NetworkSession>.Instant.Data.BattleData.Clear();
            }

            //
            // 전투 시작 루틴
            //

            bool equipSoulCard = true;

            // The threshold blocks add up: a larger dataIndex also runs every block with a lower
            // threshold.
            if (dataIndex > 1)
            {
                CreateForceSoulCard();
                On_rq_helper_list();
            }
            if (dataIndex > 2)
            {
                CreateForceItem();
                CreateForceGrowthStone();
            }

            // A second job-specific entry is created through view 2 and placed into skill slot 2.
            if (dataIndex > 2)
            {
                int bequipItem = 0;

                if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Knight)
                {
                    bequipItem = MonoSingleton<Tutorial>.Instant.On_rq_item_create(2, 802, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
                }
                else if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Assassin)
                {
                    bequipItem = MonoSingleton<Tutorial>.Instant.On_rq_item_create(2, 902, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
                }
                else if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Wizard)
                {
                    bequipItem = MonoSingleton<Tutorial>.Instant.On_rq_item_create(2, 0, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
                }

                MonoSingleton<Tutorial>.Instant.On_rq_equip_update(2, bequipItem, 2, 0);
            }
            // equipSoulCard is true, so this block runs for every dataIndex. Each card in the
            // monster inventory goes into slots 1, 2, 3 and so on in inventory order.
            if (dataIndex > 4 || equipSoulCard)
            {
                int slotNumber = 1;
                count = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.DataCount;
                for (int i = 0; i < count; i++)
                {
                    SoulCardData soulCard = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.GetData(i);
                    if (soulCard != null)
                    {
                        On_rq_equip_update(3, soulCard.ID, slotNumber++, 0);
                    }
                }
            }
            // The swap runs first, and the upgrade lookups run after it, so they see the equip
            // state the swap left. The equipped right-hand item is upgraded, and an unequipped one
            // is used as the material.
            if (dataIndex > 7)
            {
                //
                // 장비 장착/해제 요청
                //
                ItemData itemData = FindRightHandItem(false);
                ItemData equipedItemData = FindRightHandItem(true);

                if (itemData != null && equipedItemData != null)
                {
                    On_rq_equip_update(1, itemData.ID, 1, equipedItemData.ID);
                }
                //
                // 장비 강화 요청
                //
                ItemData upgradeItemData = FindRightHandItem(true);
                ItemData materailItemData = FindRightHandItem(false);

                if (upgradeItemData != null && materailItemData != null)
                {
                    On_rq_item_upgrade(1, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID, upgradeItemData.ID, 1, materailItemData.ID, 1);
                }
            }
            if (dataIndex > 9)
            {
                On_rq_helper_list();
            }

            // Gives the same result as a fake purchase: one fixed soul card through
            // On_rq_purchase_item.
            if (dataIndex > 13)
            {
                On_rq_purchase_item(1, 1, 1101);
            }
        }
    }

    /// <summary>
    /// Replays a cleared spot for the data entry at index. It does nothing when the index is
    /// outside dataList, when the entry has no spot, or when the spot row is missing. It kills the
    /// first normal group monster battleCount[0] - 1 times, then the clear monster once. For
    /// example, battleCount[0] = 4 gives j = 3, 2, 1, so three normal kills and one clear kill,
    /// which is four kills and adds 4 to battleIndex.
    /// </summary>
    void BattleClearPVE(int index)
    {
        if (index < dataList.Count && dataList[index].SpotIndex != 0)
        {
            BS_SPOT_INFO spotData = MonoSingleton<Document>.Instant.Table.FindData<BS_SPOT_INFO>(dataList[index].SpotIndex);
            if (spotData != null)
            {
                for (int j = spotData.battleCount[0] - 1; j > 0; j--)
                {
                    // The same batch row is looked up on every pass, and only its first group
                    // entry is killed.
                    BS_BATCH_MOB tableBatchMob = MonoSingleton<Document>.Instant.Table.FindData<BS_BATCH_MOB>(spotData.batchNormalMobGroup);
                    if (tableBatchMob != null)
                    {
                        On_rq_monster_kill(tableBatchMob.batchMobGroup[0], spotData.batchMobLevel[0]);
                    }
                }

                On_rq_monster_kill(spotData.batchClearMob, spotData.batchMobLevel[0]);

                // Only the first spot also uses one item at positionIndex, if one is in the
                // inventory.
                if (index == 0)
                {
                    ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByTableIndex(positionIndex);
                    if (itemData != null)
                    {
                        On_rq_item_use(1, itemData.ID);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Counts as a battle for battleIndex; the reply is an empty combine-piece event.
    /// </summary>
    void BattleClearPVP()
    {
        On_rq_pvp_result(1, 0);
    }

    /// <summary>
    /// Returns the first right-hand equipment, in inventory order, whose equipped state matches
    /// equip, or null if there is none.
    /// </summary>
    ItemData FindRightHandItem(bool equip)
    {
        int count = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.DataCount;
        for (int i = 0; i < count; i++)
        {
            ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetData(i);
            if (itemData != null && itemData.ItemType == ItemData.ItemTypes.Equipment)
            {
                ItemEquipmentData equipItemData = itemData as ItemEquipmentData;
                if (equipItemData != null)
                {
                    if (equipItemData.PartsType == ItemEquipmentData.PartsTypes.RightHand && equipItemData.IsEquip == equip)
                    {
                        return itemData;
                    }
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Pre-increment, so each call returns a value one higher than the last, starting at 100001.
    /// </summary>
    int GetTutorialItemID()
    {
        return tutorialItemIndex += 1;
    }

    /// <summary>
    /// Creates a view 3 card for each of the three fixed table indices that exists in BS_PET_CARD,
    /// with 1 passed as the element argument.
    /// </summary>
    public void CreateForceSoulCard()
    {
        BS_PET_CARD data = null;

        int[] soulcardList = new int[3] { 1104, 1105, 1106 };

        foreach (int id in soulcardList)
        {
            data = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(id);
            if (data != null)
            {
                On_rq_item_create(3, id, 1);
            }
        }
    }

    /// <summary>
    /// The same slot filling as the soul card block in ApplyCurrentStep, for callers outside the
    /// rebuild.
    /// </summary>
    public void EquipForceSoulCard()
    {
        int slotNumber = 1;
        int count = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.DataCount;
        for (int i = 0; i < count; i++)
        {
            SoulCardData soulCard = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.GetData(i);
            if (soulCard != null)
            {
                On_rq_equip_update(3, soulCard.ID, slotNumber++, 0);
            }
        }
    }

    /// <summary>
    /// Knight gets one fixed index and every other job gets the other. The item is created with
    /// element argument 2, and only when the item table has that row.
    /// </summary>
    public void CreateForceItem()
    {
        int itemIndex = 21007;
        if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Knight)
        {
            itemIndex = 11007;
        }
        BS_ITEM_INFO data = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(itemIndex);

        if (data != null)
            On_rq_item_create(1, itemIndex, 2);
    }

    public void ApplyForceDiamond()
    {
        MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond = 15;
    }

    public void CreateForceGrowthStone()
    {
        int itemIndex = 71011;

        BS_ITEM_INFO data = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(itemIndex);

        if (data != null)
            On_rq_item_create(1, itemIndex, 2);
    }

    /// <summary>
    /// Creates a fixed view 3 card and wraps its ID in a one-entry purchase reply that echoes
    /// ShopIndex, reports amount 1 and auto-sell gold 0. The reply is then raised as if it came
    /// from the shop.
    /// </summary>
    public void On_rq_purchase_item(int ShopIndex, int PaymentType, int ChoiceGachaIndex)
    {
        rs_purchase_item rs = new rs_purchase_item();
        int itemIndex = 8026;

        int itemId = On_rq_item_create(3, itemIndex, 1);

        rs.purchaseItemView = new List<int>();
        rs.purchaseItemID = new List<int>();
        rs.purchaseItemIndex = new List<int>();
        rs.purchaseItemAmount = new List<int>();
        rs.autoSellGold = new List<long>();

        rs.shopIndex = ShopIndex;
        rs.purchaseItemView.Add(3);
        rs.purchaseItemID.Add(itemId);
        rs.purchaseItemIndex.Add(itemIndex);
        rs.purchaseItemAmount.Add(1);
        rs.autoSellGold.Add(0);

        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_purchase_item(rs);
    }

    /// <summary>
    /// Same reply layout as On_rq_purchase_item, but the created entry is a view 1 item with a
    /// fixed growth stone index.
    /// </summary>
    public void On_rq_purchase_item_GrowthStone(int ShopIndex, int PaymentType, int ChoiceGachaIndex)
    {
        rs_purchase_item rs = new rs_purchase_item();
        int itemIndex = 71041;

        int itemId = On_rq_item_create(1, itemIndex, 1);

        rs.purchaseItemView = new List<int>();
        rs.purchaseItemID = new List<int>();
        rs.purchaseItemIndex = new List<int>();
        rs.purchaseItemAmount = new List<int>();
        rs.autoSellGold = new List<long>();

        rs.shopIndex = ShopIndex;
        rs.purchaseItemView.Add(3);
        rs.purchaseItemID.Add(itemId);
        rs.purchaseItemIndex.Add(itemIndex);
        rs.purchaseItemAmount.Add(1);
        rs.autoSellGold.Add(0);

        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_purchase_item(rs);
    }

    /// <summary>
    /// Fakes using one of an item. The remaining amount is Count - 1, so Count 3 leaves 2 and Count
    /// 1 leaves 0, which removes the entry for view 1. If the item is missing, the index and amount
    /// are 0. Currencies and energy are read into the reply and written back unchanged before the
    /// event is raised.
    /// </summary>
    public void On_rq_item_use(int view, int itemID)
    {
        rs_item_use rs = new rs_item_use();

        rs.charID = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID;
        rs.view = view;
        rs.itemID = itemID;

        ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(itemID);
        if (itemData != null)
        {
            rs.itemIndex = itemData.TableIndex;
            // A Count of 0 leaves itemAmount at its default 0, which the view 1 branch below
            // treats as used up.
            if (itemData.Count > 0)
                rs.itemAmount = itemData.Count - 1;
        }
        else
        {
            rs.itemIndex = 0;
            rs.itemAmount = 0;
        }

        rs.dia = MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond;
        rs.gold = MonoSingleton<NetworkSession>.Instant.Data.Account.Gold;
        rs.ruby = MonoSingleton<NetworkSession>.Instant.Data.Account.Ruby;
        rs.energy = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Energy;
        rs.friendPoint = MonoSingleton<NetworkSession>.Instant.Data.Account.Friendship;
        if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID == rs.charID)
        {
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Energy = rs.energy;
        }

        if (rs.view == 1)
        {
            ItemData item = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(rs.itemID);
            if (item != null)
            {
                if (rs.itemAmount == 0)
                {
                    MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.RemoveData(item);
                }
                else
                {
                    item.Count = rs.itemAmount;
                }
            }
        }
        else if (rs.view == 3)
        {
            SoulCardData cardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(rs.itemID);

            // For view 3 the amount comes from the item inventory lookup above, so a card ID that
            // is not in the item inventory gives 0 and the card is removed.
            if (rs.itemAmount == 0)
            {
                MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.RemoveData(cardData);
            }
        }

        MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond = rs.dia;
        MonoSingleton<NetworkSession>.Instant.Data.Account.Ruby = rs.ruby;
        MonoSingleton<NetworkSession>.Instant.Data.Account.Gold = rs.gold;
        MonoSingleton<NetworkSession>.Instant.Data.Account.Friendship = rs.friendPoint;

        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_item_use(rs);
    }

    /// <summary>
    /// Fakes an upgrade with fixed results: view 1 goes to level 2 and view 3 goes to level 4 with
    /// 60 exp. Both use up the material. Any other EquipView leaves the reply at its defaults, so
    /// none of the apply branches below run and only the event is raised.
    /// </summary>
    public void On_rq_item_upgrade(int EquipView, int charId, int upgradeItemID, int MaterialView, int materialItemID, int materialItemCount)
    {
        rs_item_upgrade rs = new rs_item_upgrade();

        if (EquipView == 1)
        {
            rs.upgradeItemView = EquipView;
            rs.upgradeItemID = upgradeItemID;
            rs.upgradeItemLevel = 2;
            rs.upgradeItemExp = 0;
            rs.materialItemView = EquipView;
            rs.materialItemID = materialItemID;
            rs.materialItemCount = 0;
        }
        else if (EquipView == 3)
        {
            rs.upgradeItemView = EquipView;
            rs.upgradeItemID = upgradeItemID;
            rs.upgradeItemLevel = 4;
            rs.upgradeItemExp = 60;
            rs.materialItemView = EquipView;
            rs.materialItemID = materialItemID;
            rs.materialItemCount = 0;
        }
        
        // For equipment, the four values in row 0 of itemMaxupAddStats become the avatar's attack,
        // defence, health and mana enchant bonuses, and then abilities are recalculated.
        if (EquipView == 1)
        {
            rs_update_extra_stat updateExtraRs = new rs_update_extra_stat();
            updateExtraRs.charID = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID;
            updateExtraRs.extraStat = new List<int>();

            ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(rs.upgradeItemID);
            if (itemData != null)
            {
                BS_ITEM_INFO table = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(itemData.TableIndex);
                if (table != null)
                {
                    updateExtraRs.extraStat.Add(table.itemMaxupAddStats[0, 0]);
                    updateExtraRs.extraStat.Add(table.itemMaxupAddStats[0, 1]);
                    updateExtraRs.extraStat.Add(table.itemMaxupAddStats[0, 2]);
                    updateExtraRs.extraStat.Add(table.itemMaxupAddStats[0, 3]);
                }
            }

            AvatarData avatarData = MonoSingleton<NetworkSession>.Instant.Data.Account.FindAvatarDataByID(updateExtraRs.charID);
            if (avatarData != null)
            {
                // Each bonus is set only when its value exists, so a missing item or table row
                // leaves all four bonuses as they were while the stat event is still raised.
                if (updateExtraRs.extraStat.Count > 0)
                {
                    avatarData.BonusAbility.attackByEnchant = updateExtraRs.extraStat[0];
                }
                if (updateExtraRs.extraStat.Count > 1)
                {
                    avatarData.BonusAbility.defenceByEnchant = updateExtraRs.extraStat[1];
                }
                if (updateExtraRs.extraStat.Count > 2)
                {
                    avatarData.BonusAbility.healthByEnchant = updateExtraRs.extraStat[2];
                }
                if (updateExtraRs.extraStat.Count > 3)
                {
                    avatarData.BonusAbility.manaByEnchant = updateExtraRs.extraStat[3];
                }
                avatarData.UpdateAbility();
            }

            MonoSingleton<NetworkSession>.Instant.Event.Call_rs_update_extra_stat(updateExtraRs);
        }

        // 업그레이드 실행

        if (rs.upgradeItemView == 1)
        {
            // The material count in the reply is 0, so the material is removed. Its
            // enchantExpValue replaces the 0 exp before the upgraded item is updated.
            ItemData materialData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(rs.materialItemID);
            if (materialData.ItemType == ItemData.ItemTypes.Equipment)
            {
                ItemEquipmentData materialEquipData = (ItemEquipmentData)materialData;
                if (rs.materialItemCount != 0)
                {
                    materialEquipData.Count = rs.materialItemCount;
                }
                else
                {
                    MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.RemoveData(materialData);
                }

                rs.upgradeItemExp = materialEquipData.Spec.enchantExpValue;
            }

            ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(rs.upgradeItemID);
            if (itemData.ItemType == ItemData.ItemTypes.Equipment)
            {
                ItemEquipmentData equipData = (ItemEquipmentData)itemData;
                equipData.Upgrade(rs.upgradeItemLevel, rs.upgradeItemExp);
            }
        }
        else if (rs.upgradeItemView == 2)
        {
            SkillData skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.FindDataByID(rs.upgradeItemID);
            skillData.ChangeLevel(rs.upgradeItemLevel);
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.UpdateData(skillData);
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.UpdateAbility();
        }
        else if (rs.upgradeItemView == 3)
        {
            // The soul card gets the fixed level and exp, and a growth stone material is then
            // removed, because its count in the reply is 0.
            SoulCardData soulCardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(rs.upgradeItemID);
            if (soulCardData != null)
            {
                MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.UpdateSoulCardData(soulCardData.ID, soulCardData.TableIndex, rs.upgradeItemLevel, rs.upgradeItemExp);
            }

            ItemData materialData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(rs.materialItemID);
            if (materialData.ItemType == ItemData.ItemTypes.GrowthStone)
            {
                ItemGrowthStoneData materialGrowthStoneData = (ItemGrowthStoneData)materialData;
                if (rs.materialItemCount != 0)
                {
                    materialGrowthStoneData.Count = rs.materialItemCount;
                }
                else
                {
                    MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.RemoveData(materialData);
                }
            }
        }

        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_item_upgrade(rs);
    }

    /// <summary>
    /// Fakes item creation and returns the ID used. An existing entry with the same table index is
    /// reused when it matches: equipment and growth stones must also match the element from
    /// ElementData.GetElementType(charId). Equipment keeps its Count, growth stones and other items
    /// get Count + 1, skills get Level + 1, cards keep their level, and soul pieces get Amount + 1.
    /// With no match, a new ID is made with amount 1 and level 1. charId is stored as the element
    /// type.
    /// </summary>
    public int On_rq_item_create(int view, int itemIndex, int charId)
    {
        rs_item_create rs = new rs_item_create();

        if (view == 1)
        {
            ItemData localItemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByTableIndex(itemIndex);

            if (localItemData != null)
            {
                if (localItemData.ItemType == ItemData.ItemTypes.Equipment)
                {
                    ItemEquipmentData localEquipmentData = localItemData as ItemEquipmentData;
                    if (localEquipmentData != null)
                    {
                        // An equipment entry of another element does not count as a match, so the
                        // same table index with a different element becomes a separate new entry.
                        if (localEquipmentData.ElementType == ElementData.GetElementType(charId))
                        {
                            rs.itemID = localItemData.ID;
                            rs.itemIndex = localItemData.TableIndex;
                            rs.itemLevel = localEquipmentData.Spec.level;
                            rs.itemAmount = localEquipmentData.Count;
                            rs.itemElementType = charId;
                            rs.isNew = 0;
                        }
                    }
                }
                else if (localItemData.ItemType == ItemData.ItemTypes.GrowthStone)
                {
                    ItemGrowthStoneData localGrowthStoneData = localItemData as ItemGrowthStoneData;
                    if (localGrowthStoneData != null)
                    {
                        if (localGrowthStoneData.ElementType == ElementData.GetElementType(charId))
                        {
                            rs.itemID = localItemData.ID;
                            rs.itemIndex = localItemData.TableIndex;
                            rs.itemLevel = 0;
                            rs.itemAmount = localItemData.Count + 1;
                            rs.itemElementType = charId;
                            rs.isNew = 0;
                        }
                    }
                }
                else
                {
                    rs.itemID = localItemData.ID;
                    rs.itemIndex = localItemData.TableIndex;
                    rs.itemLevel = 0;
                    rs.itemAmount = localItemData.Count + 1;
                    rs.itemElementType = charId;
                    rs.isNew = 0;
                }
            }
        }
        else if (view == 2)
        {
            SkillData localSkillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.FindDataByTableIndex(itemIndex);
            if (localSkillData != null)
            {
                rs.itemID = localSkillData.ID;
                rs.itemIndex = localSkillData.TableIndex;
                rs.itemAmount = 1;
                rs.itemLevel = localSkillData.Level + 1;
                rs.itemElementType = charId;
                rs.isNew = 0;
            }
        }
        else if (view == 3)
        {
            SoulCardData soulCardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByTableIndex(itemIndex);
            if (soulCardData != null)
            {
                rs.itemID = soulCardData.ID;
                rs.itemIndex = soulCardData.TableIndex;
                rs.itemAmount = 1;
                rs.itemLevel = soulCardData.Data.Spec.level;
                rs.itemElementType = charId;
                rs.isNew = 0;
            }
        }
        else if (view == 4)
        {
            SoulPieceData localData = MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.FindDataByTableIndex(itemIndex);
            if (localData != null)
            {
                rs.itemID = localData.ID;
                rs.itemIndex = localData.TableIndex;
                rs.itemAmount = localData.Amount + 1;
                rs.itemLevel = 1;
                rs.itemElementType = charId;
                rs.isNew = 0;
            }
        }

        // An amount of 0 means no match was found. An equipment match with Count 0 also ends up
        // here and gets a new ID.
        if (rs.itemAmount == 0)
        {
            rs.itemID = GetTutorialItemID();
            rs.itemIndex = itemIndex;
            rs.itemAmount = 1;
            rs.itemLevel = 1;
            rs.itemElementType = charId;
            rs.isNew = 1;
        }

        rs.view = view;
        rs.itemExp = 0;
        rs.itemElementType = charId;
        rs.itemCreateTime = 0;

        if (rs.view == 1)
        {
            // For a reused entry the existing ID is passed with the new amount; for a new one, the
            // fresh ID and isNew 1.
            MonoSingleton<NetworkSession>.Instant.ItemInventoryInsert(rs.itemID, rs.itemIndex, rs.itemAmount, rs.itemElementType, rs.itemLevel, rs.itemExp, rs.itemCreateTime, 0, rs.isNew);
        }
        else if (rs.view == 2)
        {
            // Skill entries are built from a factor for the index and level; if either creation
            // returns null, nothing is inserted.
            SkillFactor factor = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.CraeteSkillFactor(rs.itemIndex, rs.itemLevel);
            if (factor != null)
            {
                SkillData skillData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.CreateSkillData(rs.itemID, rs.itemIndex, factor);
                if (skillData != null)
                {
                    MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.InsertData(skillData);
                }
            }
        }
        else if (rs.view == 3)
        {
            // When a card with this ID exists, its old level, exp and capacity are pushed to
            // BattleData as an upgrade record before ChangeLevel is called with the reply level
            // and exp 0. Only a card that did not exist is created, inserted and, when new,
            // reported through SetNewMonsterCard.
            SoulCardData preSoulCardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(rs.itemID);
            if (preSoulCardData != null)
            {
                if (rs.itemAmount == 0)
                {
                    MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.RemoveData(preSoulCardData);
                }
                else
                {
                    MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushMonsterCardUpgrade(new MonsterCardUpgrade(rs.itemID, rs.itemIndex, preSoulCardData.Data.Spec.level, preSoulCardData.Spec.expPoint, preSoulCardData.Spec.expCapacity));
                    preSoulCardData.ChangeLevel(rs.itemLevel, rs.itemExp);
                }
            }
            else
            {
                SoulCardData soulCardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.CreateSoulCardData(rs.itemID, rs.itemIndex, rs.itemElementType, rs.itemCreateTime, rs.itemLevel, rs.itemExp, 0, rs.isNew == 1 ? true : false);
                if (soulCardData != null)
                {
                    MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.InsertData(soulCardData);

                    if (rs.isNew == 1)
                        MonoSingleton<NetworkSession>.Instant.Data.BattleData.SetNewMonsterCard(soulCardData);
                }
            }
        }
        else if (rs.view == 4)
        {
            MonoSingleton<NetworkSession>.Instant.SoulPieceInventoryInsert(rs.itemID, rs.itemIndex, rs.itemAmount, rs.itemElementType, rs.itemLevel, rs.itemExp, rs.itemCreateTime, 0);
        }

        // The event is raised for every view, including numbers outside 1 to 4, which get only a
        // new ID.
        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_item_create(rs);

        return rs.itemID;
    }

    /// <summary>
    /// Fakes an equip change and always reports result 1. View 1 removes the closeItemID part when
    /// the slot is 0, otherwise it changes parts to EquipItemID. View 2 puts the skill into the
    /// slot numbered EquipSlot, or clears the slot of the closed skill's table index. View 3 puts a
    /// soul card into the monster slot, or empties that slot when only the closed card exists.
    /// </summary>
    public void On_rq_equip_update(int view, int EquipItemID, int EquipSlot, int closeItemID)
    {
        rs_equip_update rs = new rs_equip_update();

        rs.result = 1;
        rs.view = view;
        rs.equipItemID = EquipItemID;
        rs.equipSlot = EquipSlot;
        rs.closeItemID = closeItemID;

        if (rs.view == 1)
        {
            if (rs.equipSlot == 0)
            {
                ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(rs.closeItemID);
                MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem.RemoveParts((ItemEquipmentData)itemData);
            }
            else
            {
                ItemData itemData = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(rs.equipItemID);
                MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.EquipmentSystem.ChangeParts((ItemEquipmentData)itemData);
            }
        }
        else if (rs.view == 2)
        {
            if (rs.equipItemID != 0)
            {
                SkillData skillData2 = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.FindDataByID(rs.equipItemID);
                AvatarData.SkillSlot targetSlot = AvatarData.GetSkillSlot(rs.equipSlot);
                MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SetSkillData(targetSlot, skillData2);
            }
            else
            {
                if (rs.closeItemID != 0)
                {
                    SkillData skillData2 = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.FindDataByID(rs.closeItemID);
                    MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ClearSkillSlot(skillData2.TableIndex);
                }
            }
        }
        else if (rs.view == 3)
        {
            SoulCardData soulCardData = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(rs.equipItemID);
            if (soulCardData != null)
            {
                AvatarData.MonsterSlot monsterSlot = AvatarData.GetMonsterSlot(rs.equipSlot);
                MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SetSoulCardData(monsterSlot, soulCardData);
            }
            else
            {
                SoulCardData craseSoulCard = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(rs.closeItemID);
                if (craseSoulCard != null)
                {
                    AvatarData.MonsterSlot monsterSlot = AvatarData.GetMonsterSlot(rs.equipSlot);
                    MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SetSoulCardData(monsterSlot, null);
                }
            }
        }
        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_equip_update(rs);
    }

    /// <summary>
    /// Fakes a monster kill. It rewards gold and exp, levels up at most once per call, takes drops
    /// from dropList[battleIndex], adds fixed clear rewards when battleIndex is 3, and then
    /// advances battleIndex.
    /// </summary>
    public void On_rq_monster_kill(int monsterIndex, int monsterLevel)
    {
        BS_MOB_INFO monsterInfo = MonoSingleton<Document>.Instant.Table.FindData<BS_MOB_INFO>(monsterIndex);

        // expValue and dropGoldValue hold "//"-separated fields. Only the first is used, read as a
        // double and cut to an int, so "12.7//..." gives 12.
        string[] splited = monsterInfo.expValue.Split(new string[] { "//" }, System.StringSplitOptions.None);
        int rewardExp = (int)System.Convert.ToDouble(splited[0]);

        string[] split = monsterInfo.dropGoldValue.Split(new string[] { "//" }, System.StringSplitOptions.None);
        int rewardGold = (int)System.Convert.ToDouble(split[0]);

        rs_user_update userUpdate = new rs_user_update();

        userUpdate.dia = MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond;
        userUpdate.gold = MonoSingleton<NetworkSession>.Instant.Data.Account.Gold + rewardGold;
        userUpdate.ruby = MonoSingleton<NetworkSession>.Instant.Data.Account.Ruby;
        userUpdate.friendPoint = MonoSingleton<NetworkSession>.Instant.Data.Account.Friendship;
        // In simulation both inventory sizes are set to 50; otherwise the current slot counts are
        // written back unchanged.
        if (BattleSword.IsSimulation)
        {
            userUpdate.maxInvenItemCount = 50;
            userUpdate.maxPetCardCount = 50;
        }
        else
        {
            userUpdate.maxInvenItemCount = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.SlotCount;
            userUpdate.maxPetCardCount = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.SlotCount;
        }
        MonoSingleton<NetworkSession>.Instant.Data.Account.Diamond = userUpdate.dia;
        MonoSingleton<NetworkSession>.Instant.Data.Account.Gold = userUpdate.gold;
        MonoSingleton<NetworkSession>.Instant.Data.Account.Ruby = userUpdate.ruby;
        MonoSingleton<NetworkSession>.Instant.Data.Account.Friendship = userUpdate.friendPoint;
        MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.SlotCount = userUpdate.maxInvenItemCount;
        MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.SlotCount = userUpdate.maxPetCardCount;
        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_user_update(userUpdate);

        int level = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.level;
        long exp = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.experiencePoint + rewardExp;
        int sp = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.skillPoint;
        int energy = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Energy;

        // Only one level is gained even if the reward covers several capacities. For example, exp
        // 90, reward 30 and capacity 100 give 120, which leaves exp 20 at the next level. Skill
        // points and energy are then taken from the tables for the new level instead of the
        // current values.
        if (exp >= MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.experienceCapacity)
        {
            exp -= MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Spec.experienceCapacity;
            level += 1;
            rs_char_level_up charLevelup = new rs_char_level_up();
            charLevelup.level = level;
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SetLevel(charLevelup.level);
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.UpdateAbility();
            MonoSingleton<NetworkSession>.Instant.Event.Call_rs_char_level_up(charLevelup);
            sp = MonoSingleton<Document>.Instant.Table.GetCharacterSkillPoint(level);
            energy = MonoSingleton<Document>.Instant.Table.GetCharacterLevelEnergy(level);
        }

        rs_char_update charUpdate = new rs_char_update();
        charUpdate.level = level;
        charUpdate.skillPoint = sp;
        charUpdate.exp = exp;
        charUpdate.energy = energy;
        MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SetLevel(charUpdate.level);
        MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.skillPoint = charUpdate.skillPoint;
        MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.experiencePoint = charUpdate.exp;
        MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Energy = charUpdate.energy;
        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_char_update(charUpdate);

        rs_monster_kill rs = new rs_monster_kill();
        rs.charID = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID;
        rs.rewardExp = rewardExp;
        rs.rewardGold = rewardGold;

        rs.rewardItemID = new List<int>();
        rs.rewardPetID = new List<int>();
        rs.rewardPieceID = new List<int>();

        // Drops are looked up with the battleIndex value before this kill is counted.
        DropItem(ref rs.rewardItemID, ref rs.rewardPetID);

        for (int i = 0; i < rs.rewardItemID.Count; i++)
        {
            ItemData item = MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByID(rs.rewardItemID[i]);
            if (item != null)
                MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushItemData(item);
        }

        for (int i = 0; i < rs.rewardPetID.Count; i++)
        {
            SoulCardData pet = MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.FindDataByID(rs.rewardPetID[i]);
            if (pet != null)
                MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushMonsterCard(pet);
        }

        for (int i = 0; i < rs.rewardPieceID.Count; i++)
        {
            SoulPieceData piece = MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.FindDataByID(rs.rewardPieceID[i]);
            if (piece != null)
                MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushMonsterPiece(piece);
        }

        // The fourth counted battle also gets five fixed local reward cards; two of them are
        // marked as selected.
        if (battleIndex == 3)
        {
            int weaponIndex = 0;
            if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Knight)
            {
                weaponIndex = 19011;
            }
            else if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Assassin)
            {
                weaponIndex = 29011;
            }
            else if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job == AvatarData.JobType.Wizard)
            {
                weaponIndex = 29011;
            }

            ItemData itemGold = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalItem(1, 40);
            ItemData itemFire = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalItem(71021, ElementTypes.Fire, 1);
            ItemData itemWeapon = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalItem(weaponIndex, 1);
            ItemData itemWater = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalItem(71011, ElementTypes.Water, 1);
            ItemData itemRock = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalItem(1, 87);

            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushClearItemCardData(itemGold);
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushClearItemCardData(itemFire);
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushClearItemCardData(itemWeapon);
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushClearItemCardData(itemWater);
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushClearItemCardData(itemRock);

            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushSelectItemCardData(itemGold);
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushSelectItemCardData(itemWater);
            // Only the selected water stone is really created in the inventory. The local item
            // then takes the inventory ID, so the BattleData entries refer to the real item.
            int itemId = On_rq_item_create(1, itemWater.TableIndex, ElementData.GetElementIndex(ElementTypes.Water));
            itemWater.ChangeID(itemId);
            MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushGold(itemGold.Count);
        }
        MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushExp(rs.rewardExp);
        MonoSingleton<NetworkSession>.Instant.Data.BattleData.PushGold(rs.rewardGold);
        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_monster_kill(rs);

        // Incremented last, so this kill used the old value both for drops and for the check
        // above.
        battleIndex++;
    }

    /// <summary>
    /// Treated as a finished PVP battle: an empty combine-piece reply is raised and battleIndex
    /// moves on, so the next kill's drops come from the following dropList entry.
    /// </summary>
    public void On_rq_pvp_result(int Result, int BattleID)
    {
        rs_combine_piece combinePiece = new rs_combine_piece();
        combinePiece.getPieceItemID = 0;
        combinePiece.combinePetItemID = 0;
        combinePiece.usePieceItemID = new List<int>();
        combinePiece.usePieceItemAmount = new List<int>();
        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_combine_piece(combinePiece);
        battleIndex++;
    }

    /// <summary>
    /// Replaces the friend list with one fixed helper whose ID is -777 and makes it the latest
    /// friend serial. Because the list is cleared first, calling this twice still leaves one
    /// helper.
    /// </summary>
    public void On_rq_helper_list()
    {
        const int helper = -777;
        rs_helper_list_end end = new rs_helper_list_end();
        MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.Clear();
        FriendData friendData = new FriendData(helper, Localization.instance.Get("801001"), 0, 1201, 3, 1, 0, 0, string.Empty, string.Empty, string.Empty, false);
        MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.Add(friendData);
        MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.friendSerial = helper;
        MonoSingleton<NetworkSession>.Instant.Event.Call_rs_helper_list_end(end);
    }

    /// <summary>
    /// For the current battleIndex, takes the job's entry list from dropList. Each entry becomes an
    /// item if BS_ITEM_INFO has its table index, otherwise a soul card if BS_PET_CARD has it, and
    /// is skipped if neither does. The created IDs are added to the lists the caller passes in. A
    /// battleIndex past the end of dropList gives no drops.
    /// </summary>
    void DropItem(ref List<int> itemList, ref List<int> petList)
    {
        if (battleIndex < dropList.Count)
        {
            List<TutorialItemData> item = dropList[battleIndex].GetItemDataList(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Job);
            if (item != null)
            {
                foreach (TutorialItemData data in item)
                {
                    BS_ITEM_INFO itemData = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(data.tableIndex);
                    if (itemData != null)
                    {
                        int itemId = On_rq_item_create(1, data.tableIndex, data.element);
                        itemList.Add(itemId);
                    }
                    else
                    {
                        BS_PET_CARD soulCardData = MonoSingleton<Document>.Instant.Table.FindData<BS_PET_CARD>(data.tableIndex);
                        if (soulCardData != null)
                        {
                            int itemId = On_rq_item_create(3, data.tableIndex, data.element);
                            petList.Add(itemId);
                        }
                    }
                }
            }
        }
    }
}
