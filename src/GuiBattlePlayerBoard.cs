/*
 * Drives the player's battle HUD: three skill buttons, health and mana sliders with their potion
 * buttons, the combo gauge, and the experience, level, currency and auto-play or speed toggle
 * displays. Awake binds the child components once, and SetPlayer must run next, because skill
 * touches and mana checks read the stored player. Touches arrive through CheckButtons, which tries
 * skill buttons before the named potion and combo buttons. Pressing any of them calls
 * EnableAllButtons first, so an earlier pending choice is cleared. Cooldowns live both in each
 * skill's skillMemory and in its button overlay: UseSkill starts them, UpdateCoolTime steps them,
 * and EndCoolTime re-tests overlays against mana.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// It is given to the combo gauge as its manager in Awake, and to a button's cooldown overlay in
/// UseSkill.
/// </summary>
public sealed class GuiBattlePlayerBoard : MonoBehaviour, GuiCoolTimeManager, GuiHUDBottomGageManager
{
    private GuiBattlePlayerBoardManager manager;

    private List<GameObject> offsetObjectList = new List<GameObject>();
    private GuiHUDBottomGage hudGauge;
    private GuiHUDBottom hudBottom;
    private GuiHUDMain hudMain;
    private GuiExpBar expBar;
    private UILabel levelLabel;

    private PlayerCharacter player;
    /// <summary>
    /// One entry per skill button whose object name is mapped in Awake. The SkillUnit keeps that
    /// button's slot, the active skill bound to it and whether it is the selected skill.
    /// </summary>
    private Dictionary<GuiSkillPlayer, SkillUnit> skillButtons = new Dictionary<GuiSkillPlayer, SkillUnit>();

    /// <summary>
    /// Set by InitComboGauge and reused by every later gauge call, so InitComboGauge has to come
    /// before ResetComboGauge, AddComboGauge or the combo button being re-enabled.
    /// </summary>
    private GuiHUDBottomGage.Types gaugeType;

    /// <summary>
    /// True while the matching button has been pressed and its action is pending. EnableButton
    /// reads these flags to re-enable the buttons that were disabled on press.
    /// </summary>
    private bool isPushedComboButton;
    private bool isPushedManaButton;
    private bool isPushedHealthButton;

    private int healthPotionCount;
    private int manaPotionCount;

    /// <summary>
    /// Cleared by DisablePotion and never set back in this class. While it is false, EnableButton
    /// leaves the potion and combo buttons as they are.
    /// </summary>
    private bool updatePotion = true;

    private void Awake()
    {
        // Only children named by these three keys become skill buttons. Any other GuiSkillPlayer
        // child is ignored, and a slot has no button if its name is absent.
        Dictionary<string, AvatarData.SkillSlot> slotHashTable = new Dictionary<string, AvatarData.SkillSlot>();
        slotHashTable.Add("PlayerSkillButton1", AvatarData.SkillSlot.First);
        slotHashTable.Add("PlayerSkillButton2", AvatarData.SkillSlot.Second);
        slotHashTable.Add("PlayerSkillButton3", AvatarData.SkillSlot.Third);

        GuiSkillPlayer[] components = gameObject.GetComponentsInChildren<GuiSkillPlayer>(true);
        foreach (GuiSkillPlayer component in components)
        {
            if (slotHashTable.ContainsKey(component.gameObject.name))
            {
                // The skill starts as null and is filled in by SetSkillData when SetPlayer runs.
                skillButtons.Add(component, new SkillUnit(slotHashTable[component.gameObject.name], null));

                GameObject offsetUnit = AssetObject.FindGameObject(component.gameObject, "offset_SkillUI");
                if (offsetUnit != null)
                {
                    offsetObjectList.Add(offsetUnit);
                }
            }
        }

        hudBottom = gameObject.GetComponentInChildren<GuiHUDBottom>();

        hudGauge = gameObject.GetComponentInChildren<GuiHUDBottomGage>();
        if (hudGauge != null)
        {
            hudGauge.SetManager(this);
        }

        hudMain = gameObject.GetComponentInChildren<GuiHUDMain>();

        expBar = gameObject.GetComponentInChildren<GuiExpBar>();

        // hudBottom is dereferenced here, so the prefab must contain a GuiHUDBottom child. The
        // level label itself is optional, and SetLevel skips it when it is not found.
        levelLabel = AssetObject.FindComponent<UILabel>(hudBottom.gameObject, "txt_CharactorLevel");
    }

    public void Show(bool show)
    {
        // The shift is relative: Show(false) adds 1000 to x and Show(true) subtracts it, so a
        // panel at x 20 goes to 1020 and back to 20. Calls must alternate, or the panels move a
        // further 1000 each time.
        foreach (GameObject obj in offsetObjectList)
        {
            if (show)
            {
                obj.transform.localPosition = Vector.X(obj.transform.localPosition, obj.transform.localPosition.x - 1000.0f);
            }
            else
            {
                obj.transform.localPosition = Vector.X(obj.transform.localPosition, obj.transform.localPosition.x + 1000.0f);
            }
        }

        hudGauge.Show(show);
        hudBottom.Show(show);
        hudMain.Show(show);
        expBar.Show(show);
    }

    public void ReadMemory()
    {
        foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
        {
            // The button's own cooldown state is restored under its slot name, and its overlay is
            // made visible again if a countdown was still running.
            if (kvp.Key != null && kvp.Value != null)
            {
                kvp.Key.ReadMemory(kvp.Value.slot.ToString());
                if (kvp.Key.CoolTime.IsPlaying())
                {
                    kvp.Key.CoolTime.Show(true);
                }
            }

            // Skill cooldown memory is keyed by the skill's table index, separately from the
            // button state keyed by slot.
            if (kvp.Value != null && kvp.Value.activeSkill != null && kvp.Value.activeSkill.skillMemory != null)
            {
                kvp.Value.activeSkill.skillMemory.ReadMemory(kvp.Value.activeSkill.TableIndex.ToString());
            }
        }
        hudGauge.ReadMemory();
    }

    public void WriteMemory()
    {
        // Mirrors ReadMemory with the same slot-name and table-index keys, so a later ReadMemory
        // finds what this writes.
        foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
        {
            if (kvp.Key != null && kvp.Value != null)
            {
                kvp.Key.WriteMemory(kvp.Value.slot.ToString());
            }

            if (kvp.Value != null && kvp.Value.activeSkill != null && kvp.Value.activeSkill.skillMemory != null)
            {
                kvp.Value.activeSkill.skillMemory.WriteMemory(kvp.Value.activeSkill.TableIndex.ToString());
            }
        }
        hudGauge.WriteMemory();
    }

    public void SetManager(GuiBattlePlayerBoardManager manager)
    {
        this.manager = manager;
    }

    public bool IsAutomaticPlayButton()
    {
        return hudMain.IsActiveAutoPlayButton();
    }

    public void SetAutomaticPlayButton(bool enable)
    {
        hudMain.SetActiveAutoPlayButton(enable);
    }

    public bool IsAutomaticSkillButton()
    {
        return hudMain.IsActiveAutoSkillButton();
    }

    public void SetAutomaticSkillButton(bool enable)
    {
        hudMain.SetActiveAutoSkillButton(enable);
    }

    public bool IsSpeedUpButton()
    {
        return hudMain.IsActiveSpeedButton();
    }

    public void SetSpeedUpButton(bool enable)
    {
        hudMain.SetActiveSpeedButton(enable);
    }

    public void ShowComboGauge(bool show)
    {
        hudBottom.ShowLamp(show);
    }

    public void EnableItemButtons()
    {
        EnableButton();
    }

    public void EnableAllButtons()
    {
        EnableAllButtons(true);
    }

    /// <summary>
    /// With isManager true and a manager set, the friend button is re-enabled as well. Then pending
    /// potion or combo presses are undone and every skill selection is cleared, which is how
    /// pressing a new button cancels an earlier one.
    /// </summary>
    public void EnableAllButtons(bool isManager)
    {
        if (isManager && manager != null)
        {
            manager.EnableFriendButton();
        }
        EnableButton();
        EnableAllSkillButtons();
    }

    public void UpdateCoolTime()
    {
        UpdateSkillCoolTime();
    }

    /// <summary>
    /// Skill buttons are tried first. CheckButton returns true only for the two center-button
    /// names, so potion touches are acted on but still report false to the caller.
    /// </summary>
    public bool CheckButtons(GameObject touchObject)
    {
        if (CheckSkillData(touchObject))
        {
            return true;
        }

        if (CheckButton(touchObject))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Clears cooldown memory and focus for every button holding an active skill, drops the
    /// player's selected skill, and refills mana and health to the avatar's base ability values.
    /// ResetSkill does the same without the refill.
    /// </summary>
    public void Reset()
    {
        if (player != null)
        {
            foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
            {
                if (kvp.Value.activeSkill != null)
                {
                    kvp.Value.activeSkill.skillMemory.Clear();
                    kvp.Key.ShowFocus(false);
                    kvp.Key.ShowDescription(false);
                    kvp.Key.CoolTime.Reset(0);
                }
            }
            player.SelectSkill(null);

            SetMana(player.AvatarData.Ability.mana, player.AvatarData.Ability.mana);
            SetHealth(player.AvatarData.Ability.health, player.AvatarData.Ability.health);
        }
    }

    public void ResetSkill()
    {
        if (player != null)
        {
            foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
            {
                if (kvp.Value.activeSkill != null)
                {
                    kvp.Value.activeSkill.skillMemory.Clear();
                    kvp.Key.ShowFocus(false);
                    kvp.Key.ShowDescription(false);
                    kvp.Key.CoolTime.Reset(0);
                }
            }
            player.SelectSkill(null);
        }
    }

    public void SetPlayer(PlayerCharacter player)
    {
        // Walks every SkillSlot value. A slot with no mapped button makes SetSkillData return
        // false and is passed over, and a slot whose data is not SkillActiveData hides its button.
        foreach (AvatarData.SkillSlot slot in Enum.GetValues(typeof(AvatarData.SkillSlot)))
        {
            SkillData skillData = player.AvatarData.GetSkillData(slot);
            SetSkillData(slot, skillData);
        }

        SetLevel(player.Level);
        SetMana(player.CurrentMana, player.DefaultMana);
        SetHealth(player.CurrentHealth, player.DefaultHealth);
        SetExperience(player.AvatarData.experiencePoint, player.AvatarSpec.experienceCapacity);

        // SetPlayer must run before any path that reads player, such as skill touches, UseSkill,
        // EndCoolTime and EnableAllButtons.
        this.player = player;
    }

    public void ChangeHealthMana(PlayerCharacter player)
    {
        SetMana(player.CurrentMana, player.DefaultMana);
        SetHealth(player.CurrentHealth, player.DefaultHealth);
    }

    public void SetActiveHPWarning(bool sw)
    {
        hudMain.SetActiveHPWarning(sw);
    }

    public void SetLevel(int level)
    {
        if (levelLabel != null)
        {
            // Level 12 shows as LV12.
            levelLabel.text = "LV" + level;
        }
    }

    public void SetRuby(long ruby)
    {
    }

    public void SetGold(long gold)
    {
        hudMain.SetText(GuiHUDMain.LabelType.Gold, gold.ToString());
    }

    public void SetDiamond(int diamond)
    {
        hudMain.SetText(GuiHUDMain.LabelType.Dia, diamond.ToString());
    }

    public void SetExperience(long exp, long max)
    {
        expBar.SetSlider(exp, max);
    }

    public void AddExperience(long exp)
    {
        // exp is taken as the new total: the slider is changed by the gap from its current value,
        // so a current value of 40 and exp of 70 pass 30.
        expBar.ChangeSlider(exp - expBar.GetSliderCurrentValue());
    }

    public void AddGold(long gold)
    {
        hudMain.SetText(GuiHUDMain.LabelType.Gold, gold.ToString());
    }

    public void AddPlusGold(long gold)
    {
        hudMain.PlayGoldPlus(gold);
    }

    public void SetHealth(int value, int capacity)
    {
        hudBottom.SetSlider(GuiHUDBottom.Type.Health, value, capacity);
    }

    public void AddHealth(int value)
    {
        hudBottom.ChangeSlider(GuiHUDBottom.Type.Health, value);
    }

    public void SetMana(int value, int capacity)
    {
        hudBottom.SetSlider(GuiHUDBottom.Type.Mana, value, capacity);
    }

    public void AddMana(int value)
    {
        hudBottom.ChangeSlider(GuiHUDBottom.Type.Mana, value);
    }

    public void UpdateButtonAutoPlayText()
    {
        hudMain.UpdateButtonAutoPlayText();
    }

    public void UpdateButtonAutoSkillText()
    {
        hudMain.UpdateButtonAutoSkillText();
    }

    public void UpdateButtonSpeedText()
    {
        hudMain.UpdateButtonSpeedText();
    }

    /// <summary>
    /// Turns potion restoring off for good and disables both potion buttons, also dropping any
    /// pending health or mana press.
    /// </summary>
    public void DisablePotion()
    {
        updatePotion = false;

        isPushedHealthButton = false;
        isPushedManaButton = false;
        hudBottom.SetEnableHPPotion(false);
        hudBottom.SetEnableMPPotion(false);
    }

    public int GetHealthPotion()
    {
        return healthPotionCount;
    }

    public void SetHealthPotion(int count)
    {
        healthPotionCount = count;
        hudBottom.SetPotionText(GuiHUDBottom.Type.Health, healthPotionCount);
    }

    public void AddHealthPotion(int count)
    {
        // The count is added as given with no bound, so 3 and -1 give 2, and the label is
        // refreshed with the new total.
        healthPotionCount += count;
        hudBottom.SetPotionText(GuiHUDBottom.Type.Health, healthPotionCount);
    }

    public int GetManaPotion()
    {
        return manaPotionCount;
    }

    public void SetManaPotion(int count)
    {
        manaPotionCount = count;
        hudBottom.SetPotionText(GuiHUDBottom.Type.Mana, manaPotionCount);
    }

    public void AddManaPotion(int count)
    {
        manaPotionCount += count;
        hudBottom.SetPotionText(GuiHUDBottom.Type.Mana, manaPotionCount);
    }

    /// <summary>
    /// Stores the gauge type for later gauge calls, resets the gauge to current out of max, and
    /// clears any pending combo press.
    /// </summary>
    public void InitComboGauge(GuiHUDBottomGage.Types type, int current, int max)
    {
        gaugeType = type;
        hudGauge.Reset(gaugeType, current, max);
        isPushedComboButton = false;
    }

    public void ResetComboGauge()
    {
        isPushedComboButton = false;
        hudGauge.Clear(gaugeType);
        hudBottom.LampOff();
    }

    public int GetComboGauge()
    {
        return hudGauge.GetCount();
    }

    public bool IsFullComboGauge()
    {
        return hudGauge.IsFull();
    }

    public void AddComboGauge(float point)
    {
        hudGauge.ChangeSlider(gaugeType, point);
    }

    public bool IsPushedComboButton()
    {
        return isPushedComboButton;
    }

    public bool IsPushedManaButton()
    {
        return isPushedManaButton;
    }

    public bool IsPushedHealthButton()
    {
        return isPushedHealthButton;
    }

    public bool UseSkill(SkillData skillData)
    {
        // For the entry whose skill matches skillData, the cooldown starts in both skillMemory and
        // the overlay from Spec.coolTime. The entry's selection and focus are also cleared, and
        // this board is registered with the overlay.
        foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
        {
            if (kvp.Value.activeSkill != null && skillData != null)
            {
                if (kvp.Value.activeSkill.Compare(skillData))
                {
                    SkillActiveData skillActive = skillData as SkillActiveData;
                    if (skillActive != null)
                    {
                        kvp.Value.activeSkill.skillMemory.Reset(skillActive.Spec.coolTime);
                        kvp.Value.skillSelected = false;

                        kvp.Key.ShowFocus(false);
                        kvp.Key.CoolTime.Show(true);
                        kvp.Key.CoolTime.Reset(skillActive.Spec.coolTime);
                        kvp.Key.CoolTime.SetMangaer(this);
                        kvp.Key.ShowDescription(false);
                    }
                }
                else if (kvp.Value.activeSkill.skillMemory.coolTime == 0 && kvp.Value.activeSkill != null)
                {
                    if (kvp.Value.activeSkill.Mana <= player.CurrentMana)
                    {
                        kvp.Key.CoolTime.Show(false);
                    }
                    else
                    {
                        kvp.Key.CoolTime.Show(true);
                    }
                }
            }
        }
        return false;
    }

    public void EndCoolTime()
    {
        // Uses the same mana test as UseSkill: a ready skill whose cost exceeds current mana keeps
        // its overlay shown.
        foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
        {
            if (kvp.Value.activeSkill != null && kvp.Value.activeSkill.skillMemory.coolTime == 0)
            {
                if (kvp.Value.activeSkill.Mana <= player.CurrentMana)
                {
                    kvp.Key.CoolTime.Show(false);
                }
                else
                {
                    kvp.Key.CoolTime.Show(true);
                }
            }
        }
    }

    /// <summary>
    /// Called back by the gauge, which was given this board as manager in Awake. The count is
    /// passed straight to the bottom HUD's lamps.
    /// </summary>
    public void GaugeChanged(int count)
    {
        hudBottom.LampOn(count);
    }

    public void SetActiveTouchMe(bool enable)
    {
        hudMain.SetActiveTouchMe(enable);
    }

    /// <summary>
    /// Re-enables only the buttons whose pushed flag is set and clears those flags, and the combo
    /// button also gets its emphasis back. Does nothing after DisablePotion.
    /// </summary>
    private void EnableButton()
    {
        if (updatePotion)
        {
            if (isPushedHealthButton)
            {
                isPushedHealthButton = false;
                hudBottom.SetEnableHPPotion(true);
            }

            if (isPushedManaButton)
            {
                isPushedManaButton = false;
                hudBottom.SetEnableMPPotion(true);
            }

            if (isPushedComboButton)
            {
                isPushedComboButton = false;
                hudGauge.EnableButton(true);
                hudGauge.ShowEmphasis(gaugeType, true, true);
            }
        }
    }

    private bool CheckButton(GameObject touchObject)
    {
        // Pressing a potion button with stock left and a non-full slider first cancels any other
        // pending choice through EnableAllButtons, then disables itself and marks itself pushed.
        // With no stock or a full slider, an error dialog is shown instead.
        if (touchObject.name.Equals("ibtn_CharacterHP"))
        {
            if (healthPotionCount > 0)
            {
                if (hudBottom.IsFull(GuiHUDBottom.Type.Health))
                {
                    MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(-3);
                }
                else
                {
                    EnableAllButtons();
                    hudBottom.SetEnableHPPotion(false);
                    isPushedHealthButton = true;
                }
            }
            else
            {
                MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(-6);
            }
        }
        else if (touchObject.name.Equals("ibtn_CharacterHP2"))
        {
            // The second health button cancels a pending health press, returning the potion button
            // to its enabled state.
            if (healthPotionCount > 0)
            {
                if (isPushedHealthButton)
                {
                    EnableAllButtons();
                    hudBottom.SetEnableHPPotion(true);
                    isPushedHealthButton = false;
                }
            }
            else
            {
                MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(-6);
            }
        }
        else if (touchObject.name.Equals("ibtn_CharacterMP"))
        {
            if (manaPotionCount > 0)
            {
                if (hudBottom.IsFull(GuiHUDBottom.Type.Mana))
                {
                    MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(-2);
                }
                else
                {
                    EnableAllButtons();
                    hudBottom.SetEnableMPPotion(false);
                    isPushedManaButton = true;
                }
            }
            else
            {
                MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(-7);
            }
        }
        else if (touchObject.name.Equals("ibtn_CharacterMP2"))
        {
            if (manaPotionCount > 0)
            {
                if (isPushedManaButton)
                {
                    EnableAllButtons();
                    hudBottom.SetEnableMPPotion(true);
                    isPushedManaButton = false;
                }
            }
            else
            {
                MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(-7);
            }
        }
        else if (touchObject.name.Equals("ibtn_CenterButton"))
        {
            // Pressing the center button clears other pending choices, disables the gauge button
            // and marks the combo as pending, and the touch counts as handled.
            EnableAllButtons();
            hudGauge.EnableButton(false);
            isPushedComboButton = true;
            return true;
        }
        else if (touchObject.name.Equals("ibtn_CenterButton2"))
        {
            // The second center button only undoes a pending combo press, but reports the touch as
            // handled either way.
            if (isPushedComboButton)
            {
                EnableAllButtons();
                hudGauge.EnableButton(true);
                isPushedComboButton = false;
            }
            return true;
        }
        return false;
    }

    /// <summary>
    /// For every button holding a skill, a ready skill's overlay follows the mana test, and focus,
    /// description and selection are cleared. The player's selected skill is then set to null.
    /// </summary>
    private void EnableAllSkillButtons()
    {
        foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
        {
            if (kvp.Value.activeSkill != null)
            {
                if (kvp.Value.activeSkill.skillMemory.coolTime == 0)
                {
                    if (kvp.Value.activeSkill.Mana <= player.CurrentMana)
                    {
                        kvp.Key.CoolTime.Show(false);
                    }
                    else
                    {
                        kvp.Key.CoolTime.Show(true);
                    }
                }
                kvp.Key.ShowFocus(false);
                kvp.Key.ShowDescription(false);
                kvp.Value.skillSelected = false;
            }
        }
        player.SelectSkill(null);
    }

    private void UpdateSkillCoolTime()
    {
        foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
        {
            if (kvp.Value.activeSkill != null)
            {
                // While coolTime is above zero, the memory is stepped, and the overlay follows
                // only when Decrease returns true. A ready skill's memory is cleared unless it is
                // the selected one, which keeps its memory.
                if (kvp.Value.activeSkill.skillMemory.coolTime > 0)
                {
                    if (kvp.Value.activeSkill.skillMemory.Decrease())
                    {
                        kvp.Key.CoolTime.Decrease();
                    }
                }
                else
                {
                    if (kvp.Value.skillSelected)
                    {
                        continue;
                    }
                    kvp.Value.activeSkill.skillMemory.Clear();
                }
            }
        }
    }

    private bool SetSkillData(AvatarData.SkillSlot slot, SkillData skillData)
    {
        foreach (KeyValuePair<GuiSkillPlayer, SkillUnit> kvp in skillButtons)
        {
            if (kvp.Value.slot == slot)
            {
                SkillActiveData skillActive = skillData as SkillActiveData;
                if (skillActive == null)
                {
                    kvp.Key.ShowButton(false);
                    // SkillUnit is a class, so setting its field through the indexer changes the
                    // entry without modifying the dictionary, and the foreach stays valid.
                    skillButtons[kvp.Key].activeSkill = null;
                }
                else
                {
                    kvp.Key.SetSkillData(skillData);
                    skillButtons[kvp.Key].activeSkill = skillActive;
                }
                // Returns after the first entry with this slot, so one button per slot is filled.
                return true;
            }
        }
        return false;
    }

    private bool CheckSkillData(GameObject touchObject)
    {
        GuiSkillPlayer guiSkillPlayer = NGUITools.FindInParents<GuiSkillPlayer>(touchObject);
        // Touches on a button whose overlay is still counting down, or on a GuiSkillPlayer not in
        // skillButtons, fall through and return false.
        if (guiSkillPlayer != null && !guiSkillPlayer.CoolTime.IsPlaying() && skillButtons.ContainsKey(guiSkillPlayer))
        {
            SkillData skillData = skillButtons[guiSkillPlayer].activeSkill;
            if (skillData != null)
            {
                SkillActiveData skillActive = skillData as SkillActiveData;
                if (skillActive != null)
                {
                    if (skillActive.Mana <= player.CurrentMana)
                    {
                        // The selected flag is read before EnableAllButtons clears every
                        // selection. Tapping an unselected skill selects it, while tapping the
                        // selected one leaves all skills unselected, so a second tap toggles it
                        // off.
                        bool selected = skillButtons[guiSkillPlayer].skillSelected;
                        EnableAllButtons();
                        if (!selected)
                        {
                            skillButtons[guiSkillPlayer].skillSelected = true;
                            guiSkillPlayer.ShowFocus(true);
                            guiSkillPlayer.ShowDescription(true);
                            player.SelectSkill(skillData);
                        }
                        return true;
                    }
                    else
                    {
                        // With too little mana, an error dialog is shown and the touch is not
                        // reported as handled.
                        MonoSingleton<MessageDlg>.Instant.SetErrorMessageDlg(-1);
                    }
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Per-button state, where skillSelected marks the skill chosen by a tap and waiting to be
    /// used.
    /// </summary>
    private class SkillUnit
    {
        public bool skillSelected;
        public AvatarData.SkillSlot slot;
        public SkillActiveData activeSkill;

        public SkillUnit(AvatarData.SkillSlot slot, SkillActiveData activeSkill)
        {
            this.skillSelected = false;
            this.slot = slot;
            this.activeSkill = activeSkill;
        }
    }
}
