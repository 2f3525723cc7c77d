/*
 * Drives the player's skill button. SetSkillData starts a coroutine that loads the skill icon and
 * fills in the mana cost and description through the object's UICollection, and then hides the
 * focus. ShowFocus enables the component, so Update can pulse the focus sprite's alpha and spin
 * the focus light. The cooldown is held by a GuiCoolTime added in Awake and saved or restored
 * under a caller-supplied key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class GuiSkillPlayer : MonoBehaviour
{
    static readonly float AlphaTime = 0.3f;

    /// <summary>
    /// Duration of one full turn of the focus light.
    /// </summary>
    static readonly float TurnTime = 0.8f;

    SimpleTimer turnTimer = new SimpleTimer();

    SimpleTimer alphaTimer = new SimpleTimer();

    UICollection uiCollection;

    GuiCoolTime guiCoolTime;

    /// <summary>
    /// Assigned only when the coroutine finds a description label for an active skill.
    /// ShowDescription depends on that having happened.
    /// </summary>
    GameObject description;

    GameObject focusObject;

    UISprite focusSprite;

    bool alphaSign = true;

    public void ReadMemory(string key)
    {
        guiCoolTime.ReadMemory(key);
    }

    public void WriteMemory(string key)
    {
        guiCoolTime.WriteMemory(key);
    }

    public GuiCoolTime CoolTime
    {
        get { return guiCoolTime; }
    }

    public void SetSkillData(SkillData skillData)
    {
        if (skillData != null)
        {
            StartCoroutine(ChangeSkillData(skillData));
        }
    }

    public void ShowButton(bool show)
    {
        this.gameObject.SetActive(show);
    }

    public void ShowFocus(bool show)
    {
        if (focusObject != null)
        {
            if (show)
            {
                // Restarting the timers begins the pulse at full alpha and the spin at zero
                // degrees.
                alphaSign = true;
                alphaTimer.Start();
                turnTimer.Start();
            }

            this.enabled = show;
            focusObject.SetActive(show);
        }

        if (focusSprite != null)
        {
            focusSprite.enabled = show;
        }
    }

    public void ShowDescription(bool show)
    {
        description.SetActive(show);
    }

    void OnDestroy()
    {

    }

    void Awake()
    {
        uiCollection = GetComponent<UICollection>();
        if (uiCollection != null)
        {
            // The cooldown component is added only when a UICollection is present; otherwise
            // guiCoolTime stays null.
            guiCoolTime = gameObject.AddComponent<GuiCoolTime>();
        }
        focusObject = AssetObject.FindGameObject(gameObject, "4.Skill_FocusLight");
        focusSprite = AssetObject.FindComponent<UISprite>(gameObject, "4.Skill_Focus");
        // Disabled until ShowFocus(true), so the spin and pulse cost nothing while idle.
        enabled = false;
    }

    void Update()
    {
        if (alphaTimer.IsExpired(AlphaTime))
        {
            alphaSign = !alphaSign;
            alphaTimer.Start();
        }

        var alpha = alphaTimer.GetTime() / AlphaTime * 0.2f;
        focusSprite.alpha = alphaSign ? 1f - alpha : 0.8f + alpha;

        // turnTimer is not restarted here, so the angle keeps growing, for example 180 at 0.4 and
        // 450 at 1.0. The transform wraps it. The negative sign makes the light spin clockwise.
        var turn = (turnTimer.GetTime() / TurnTime) * 360f;
        focusObject.transform.eulerAngles = new Vector3(0f, 0f, -turn);
    }

    IEnumerator ChangeSkillData(SkillData skillData)
    {
        if (uiCollection != null)
        {
            var uiTexture = uiCollection.GetUIComponent<UITexture>("Texture_Icon");
            if (uiTexture != null)
            {
                MonoSingleton<AssetLoader>.Instant.AddLoadList(skillData.IconPath);
                MonoSingleton<AssetLoader>.Instant.StartLoading();
                while (MonoSingleton<AssetLoader>.Instant.IsLoading())
                {
                    yield return null;
                }

                var texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(skillData.IconPath) as Texture2D;
                if (texture != null)
                {
                    uiTexture.mainTexture = texture;
                }
            }

            var uiMana = uiCollection.GetLabel("Label_MpConsume");
            if (uiMana != null)
            {
                uiMana.text = skillData.Mana.ToString();
            }

            var uiDescription = uiCollection.GetLabel("Label_Description");
            if (uiDescription != null)
            {
                var activeSkill = skillData as SkillActiveData;
                if (activeSkill != null)
                {
                    uiDescription.text = SkillData.GetSkillExplainPlayer(activeSkill.Level, activeSkill.TableIndex);
                    // The label is remembered and hidden so that later ShowDescription calls can
                    // toggle it.
                    description = uiDescription.gameObject;
                    description.SetActive(false);
                }
            }

            // Runs after loading and labelling, so the button always ends up unfocused with Update
            // disabled.
            ShowFocus(false);
        }
    }
}
