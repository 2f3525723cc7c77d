/*
 * Drives one pet's battle button. SetSoulCardData starts a coroutine that loads the pet's icon and
 * skill icon, fills in the skill text, and switches on the marks, background, element, frame and
 * role sprites that match the card. Health lives in a slider with a text label. ReadMemory and
 * WriteMemory save that health and the cooldown to BattleMemory, keyed by the slot's name. While
 * focused, the component stays enabled so Update can pulse the focus box, move the four focus
 * lights and refresh the cooldown count; the rest of the time it is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class GuiSkillPet : MonoBehaviour
{
    static readonly float AlphaTime = 0.3f;

    static readonly float TurnTime = 0.2f;

    static readonly float Width = 67f;

    static readonly float Height = 52f;

    /// <summary>
    /// Used as the BattleMemory key through its ToString name, so ReadMemory and WriteMemory only
    /// meet when the slot is the same.
    /// </summary>
    AvatarData.MonsterSlot slot;

    SimpleTimer turnTimer = new SimpleTimer();

    SimpleTimer alphaTimer = new SimpleTimer();

    /// <summary>
    /// Set by the load coroutine and left null if the skill icon fails to load; ShowSkill does
    /// nothing while it is null.
    /// </summary>
    Texture2D skillTexture;

    SliderControlSingle healthSlider;

    GuiCoolTime coolTime;

    UIImageButton button;

    UITexture iconMain;

    UITexture iconMini;

    UILabel description;

    UILabel healthLabel;

    UISprite focusBox;

    UISprite arrow;

    UILabel turnLabel;

    UILabel skillTurnLabel;

    UISprite focusLight1;

    UISprite focusLight2;

    UISprite focusLight3;

    UISprite focusLight4;

    /// <summary>
    /// Local positions captured in Awake that the lights are offset from each frame, so the slide
    /// never drifts from the layout position.
    /// </summary>
    Vector3 focusPosition1;

    Vector3 focusPosition2;

    Vector3 focusPosition3;

    Vector3 focusPosition4;

    /// <summary>
    /// True while lights 1 and 3 slide horizontally, false while lights 2 and 4 slide vertically;
    /// flips every TurnTime.
    /// </summary>
    bool turnSign = true;

    bool alphaSign = true;

    public void ReadMemory()
    {
        var key = slot.ToString();

        // 現在あるマナ値
        var mana = MonoSingleton<BattleMemory>.Instant.ReadMana(key);

        var health = MonoSingleton<BattleMemory>.Instant.ReadHealth(key);

        ResetHealth(health, mana);

        coolTime.ReadMemory(key);
    }

    public void WriteMemory()
    {
        var key = slot.ToString();

        MonoSingleton<BattleMemory>.Instant.WriteMana(key, (int)healthSlider.Max);

        MonoSingleton<BattleMemory>.Instant.WriteHealth(key, (int)healthSlider.Current);

        coolTime.WriteMemory(key);
    }

    public GuiCoolTime CoolTime
    {
        get { return coolTime; }
    }

    /// <summary>
    /// A null card is ignored and leaves the slot unchanged. The visuals appear later, once the
    /// coroutine's asset loading finishes.
    /// </summary>
    public void SetSoulCardData(AvatarData.MonsterSlot slot, SoulCardData monsterCardData)
    {
        if (monsterCardData != null)
        {
            this.slot = slot;
            StartCoroutine(ChangeSoulCardData(slot, monsterCardData));
        }
    }

    public void ResetHealth(float current, float max)
    {
        healthSlider.InitSlider(current, max);
        healthLabel.text = current.ToString();
    }

    public void AddHealth(float value)
    {
        healthSlider.ChangeSlider(value);
        healthLabel.text = healthSlider.Current.ToString();
    }

    public float GetHealth()
    {
        return healthSlider.Current;
    }

    /// <summary>
    /// Showing swaps the main icon to the skill texture and reveals the mini icon. Hiding copies
    /// the mini icon's texture (the pet icon set by the load coroutine) back to the main icon.
    /// Without a mini icon, hiding changes nothing.
    /// </summary>
    public void ShowSkill(bool show)
    {
        if (skillTexture != null && iconMain != null)
        {
            if (show)
            {
                iconMain.mainTexture = skillTexture;
                if (iconMini != null)
                {
                    iconMini.gameObject.SetActive(true);
                }
            }
            else
            {
                if (iconMini != null)
                {
                    iconMain.mainTexture = iconMini.mainTexture;
                    iconMini.gameObject.SetActive(false);
                }
            }
        }
    }

    public void EnableButton(bool enable)
    {
        button.isEnabled = enable;
    }

    public void ShowButton(AvatarData.MonsterSlot slot, bool show)
    {
        this.slot = slot;
        this.gameObject.SetActive(show);
    }

    public void ShowFocus(bool show)
    {
        // Without a focus box nothing changes, not even the enabled state, so Update never runs
        // for a button that lacks one.
        if (focusBox != null)
        {
            if (show)
            {
                // Restarting both timers and signs makes each focus start fading from full alpha
                // with lights 1 and 3 moving. All four lights stay visible until the first
                // TurnTime passes.
                turnSign = true;
                alphaSign = true;
                alphaTimer.Start();
                turnTimer.Start();
            }

            // Enabling the component is what starts Update, so hiding the focus also stops the
            // cooldown count from refreshing each frame.
            this.enabled = show;
            focusBox.gameObject.SetActive(show);
            focusLight1.gameObject.SetActive(show);
            focusLight2.gameObject.SetActive(show);
            focusLight3.gameObject.SetActive(show);
            focusLight4.gameObject.SetActive(show);
        }
    }

    public void ShowArrow(bool show)
    {
        if (arrow != null)
        {
            arrow.gameObject.SetActive(show);
        }
    }

    public void ShowDescription(bool show)
    {
        description.gameObject.SetActive(show);
    }

    public void ShowTurnCount(int count)
    {
        // Zero or negative counts hide the label instead of showing 0.
        if (count <= 0)
        {
            turnLabel.gameObject.SetActive(false);
        }
        else
        {
            turnLabel.gameObject.SetActive(true);
            turnLabel.text = count.ToString();
        }
    }

    public void ShowSkillCoolCount(int count)
    {
        if (count <= 0)
        {
            skillTurnLabel.gameObject.SetActive(false);
        }
        else
        {
            skillTurnLabel.gameObject.SetActive(true);
            skillTurnLabel.text = count.ToString();
        }
    }

    void OnDestroy()
    {

    }

    void Awake()
    {
        coolTime = AssetObject.FindComponent<GuiCoolTime>(gameObject);
        iconMain = AssetObject.FindComponent<UITexture>(gameObject, "2.Pet_Icon ( Texture )");
        iconMini = AssetObject.FindComponent<UITexture>(gameObject, "8.Pet_IconMini ( Texture )");
        description = AssetObject.FindComponent<UILabel>(gameObject, "txt_SkillInfo");
        focusBox = AssetObject.FindComponent<UISprite>(gameObject, "PetSkillFocus");
        arrow = AssetObject.FindComponent<UISprite>(gameObject, "5.PetSummonArrow");
        healthLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_TotalHP");
        healthSlider = AssetObject.FindComponent<SliderControlSingle>(gameObject, "7.pgsb_PetHp");
        button = AssetObject.FindComponent<UIImageButton>(gameObject, "ibtn_PetSummons");
        turnLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_TurnCount");
        skillTurnLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_SkillCoolCount");
        focusLight1 = AssetObject.FindComponent<UISprite>(gameObject, "PetSkillFocusLight1-1");
        focusLight2 = AssetObject.FindComponent<UISprite>(gameObject, "PetSkillFocusLight2-1");
        focusLight3 = AssetObject.FindComponent<UISprite>(gameObject, "PetSkillFocusLight3-1");
        focusLight4 = AssetObject.FindComponent<UISprite>(gameObject, "PetSkillFocusLight4-1");
        // Must follow the lookups above. The stored positions serve as the animation anchors in
        // Update.
        focusPosition1 = focusLight1.transform.localPosition;
        focusPosition2 = focusLight2.transform.localPosition;
        focusPosition3 = focusLight3.transform.localPosition;
        focusPosition4 = focusLight4.transform.localPosition;
        // Starts disabled so no animation or count refresh runs before ShowFocus(true).
        enabled = false;
        ShowSkillCoolCount(0);
    }

    void Update()
    {
        if (alphaTimer.IsExpired(AlphaTime))
        {
            alphaSign = !alphaSign;
            alphaTimer.Start();
        }

        // Reaches 0.2 as the timer reaches AlphaTime. For example, at 0.15 the value is 0.1, so
        // alpha is 0.9 while fading out (sign true) or 0.9 while fading back in, swinging between
        // 0.8 and 1.
        var alpha = alphaTimer.GetTime() / AlphaTime * 0.2f;
        focusBox.alpha = alphaSign ? 1f - alpha : 0.8f + alpha;

        // Each TurnTime the visible pair swaps. With turnSign true, lights 1 and 3 turn off and 2
        // and 4 turn on before the flag flips, so only the pair that moves next is visible.
        if (turnTimer.IsExpired(TurnTime))
        {
            focusLight1.gameObject.SetActive(!turnSign);
            focusLight2.gameObject.SetActive(turnSign);
            focusLight3.gameObject.SetActive(!turnSign);
            focusLight4.gameObject.SetActive(turnSign);
            turnSign = !turnSign;
            turnTimer.Start();
        }

        if (turnSign)
        {
            // Light 1 slides right and light 3 slides left by up to Width. Halfway through
            // TurnTime that is 33.5 units from the anchor.
            focusLight1.transform.localPosition = Vector.X(focusPosition1, focusPosition1.x + turnTimer.GetTime() / TurnTime * Width);
            focusLight3.transform.localPosition = Vector.X(focusPosition3, focusPosition3.x - turnTimer.GetTime() / TurnTime * Width);
        }
        else
        {
            // Lights 2 and 4 slide vertically in opposite directions by up to Height, 26 units
            // halfway through TurnTime.
            focusLight2.transform.localPosition = Vector.Y(focusPosition2, focusPosition1.y - turnTimer.GetTime() / TurnTime * Height);
            focusLight4.transform.localPosition = Vector.Y(focusPosition4, focusPosition3.y + turnTimer.GetTime() / TurnTime * Height);
        }
        UpdateSkillCoolCount();
    }

    IEnumerator ChangeSoulCardData(AvatarData.MonsterSlot slot, SoulCardData monsterCardData)
    {
        // When the card has no special skill, the coroutine does nothing at all: no icons, no
        // description, and no marks or frame sprites.
        var skillData = monsterCardData.Data.GetSpecialSkill();

        if (skillData != null)
        {
            if (description != null)
            {
                var activeSkill = skillData as SkillActiveData;
                if (activeSkill != null)
                {
                    description.text = SkillData.GetSkillExplainPet(activeSkill);
                }
            }

            // Icons load only when both icon objects exist. The loader is queued with both paths,
            // then polled each frame until it finishes, and only after that are the assets
            // fetched.
            if (iconMain != null && iconMini != null)
            {
                if (skillData != null)
                {
                    MonoSingleton<AssetLoader>.Instant.AddLoadList(skillData.IconPath);
                }
                MonoSingleton<AssetLoader>.Instant.AddLoadList(monsterCardData.Resource.normalIconPath);
                MonoSingleton<AssetLoader>.Instant.StartLoading();
                while (MonoSingleton<AssetLoader>.Instant.IsLoading())
                {
                    yield return null;
                }

                if (skillData != null)
                {
                    skillTexture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(skillData.IconPath) as Texture2D;
                }
                var texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(monsterCardData.Resource.normalIconPath) as Texture2D;
                // A failed pet icon load leaves both icons as they were. The skill texture is
                // still kept for ShowSkill.
                if (texture != null)
                {
                    iconMain.mainTexture = texture;
                    iconMini.mainTexture = texture;
                }
            }

            if (slot == AvatarData.MonsterSlot.Friend)
            {
                EnableSprite("FriendMark(sprite)");
            }

            if (slot == AvatarData.MonsterSlot.Leader)
            {
                EnableSprite("LeaderMark(sprite)");
            }

            // Sprites are only ever switched on here. Element and role values with no matching
            // name yield null, which EnableSprite skips.
            EnableSprite(GetBackgroundName(slot));
            EnableSprite(GetElementName(monsterCardData.Data.ElementType));
            EnableSprite(GetFrameName(monsterCardData.Spec.frame));
            EnableSprite(GetRoleName(monsterCardData.Spec.petClass));
        }
    }

    /// <summary>
    /// Null or empty names and names with no matching child are silently skipped.
    /// </summary>
    void EnableSprite(string objectName)
    {
        if (!(string.IsNullOrEmpty(objectName)))
        {
            var sprite = AssetObject.FindComponent<UISprite>(gameObject, objectName);
            if (sprite != null)
            {
                sprite.gameObject.SetActive(true);
            }
        }
    }

    string GetBackgroundName(AvatarData.MonsterSlot slot)
    {
        if (slot == AvatarData.MonsterSlot.Friend)
        {
            return "1.PetSummonHelperBg";
        }
        else
        {
            return "0.PetSummonBg";
        }
    }

    /// <summary>
    /// 2, 3 and 4 pick Elite, Boss and Premium. Every other value, including 0 and negatives, falls
    /// back to Normal.
    /// </summary>
    string GetFrameName(int frame)
    {
        if (frame == 2)
        {
            return "6.PetFrame (Elite)";
        }
        else if (frame == 3)
        {
            return "6.PetFrame (Boss)";
        }
        else if (frame == 4)
        {
            return "6.PetFrame (Premium)";
        }
        else
        {
            return "6.PetFrame (Normal)";
        }
    }

    string GetElementName(ElementTypes elementType)
    {
        if (elementType == ElementTypes.Earth)
        {
            return "Arrtrbute_Icon ( Sprite )Earth";
        }
        else if (elementType == ElementTypes.Fire)
        {
            return "Arrtrbute_Icon ( Sprite )Fire";
        }
        else if (elementType == ElementTypes.Water)
        {
            return "Arrtrbute_Icon ( Sprite )Water";
        }
        else if (elementType == ElementTypes.Wind)
        {
            return "Arrtrbute_Icon ( Sprite )Wind";
        }
        return null;
    }

    /// <summary>
    /// Only roles 1 to 4 map to a sprite. Any other value returns null, so no role sprite is shown.
    /// </summary>
    string GetRoleName(int role)
    {
        if (role == 1)
        {
            return "Pet_Role ( Sprite )Defender";
        }
        else if (role == 2)
        {
            return "Pet_Role ( Sprite )Attacker";
        }
        else if (role == 3)
        {
            return "Pet_Role ( Sprite )Supporter";
        }
        else if (role == 4)
        {
            return "Pet_Role ( Sprite )Healer";
        }
        return null;
    }

    /// <summary>
    /// A pet at zero health or below hides its cooldown count whatever turns remain, because 0
    /// hides the label.
    /// </summary>
    public void UpdateSkillCoolCount()
    {
        if (GetHealth() <= 0)
        {
            ShowSkillCoolCount(0);
        }
        else
        {
            ShowSkillCoolCount(CoolTime.GetTurnCount());
        }
    }
}
