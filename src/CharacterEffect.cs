/*
 * Spawns and times the visual effects and sounds around one character model, and tracks whether a
 * blocking effect is still running. SetCharacterModel must be called first: it marks the component
 * ready and finds the damage and select anchor children that other members use. Most effect
 * methods are coroutines handed back for another behaviour to start; the warp, smoke, rebirth and
 * ready effects clear isReady while they run. Each spawned prefab is destroyed after a fixed or
 * given wait. Effects placed on the character use the root's world position when the model sits at
 * local zero, else the model's local position.
 */
using UnityEngine;
using System.Collections;

public sealed class CharacterEffect : MonoBehaviour
{
    /// <summary>
    /// False until SetCharacterModel runs, and cleared by the warp, smoke, rebirth and ready
    /// effects for their duration; smoke never sets it back because it destroys the object.
    /// </summary>
    private bool isReady;

    private GameObject damagePoint;
    private GameObject selectPoint;
    private GameObject selectArrow;

    private CharacterModel characterModel;

    /// <summary>
    /// Gates ShowArrow only; turning it off later neither hides nor removes an arrow already shown.
    /// </summary>
    private bool enableArrow = true;

    // 준비 완료 상태를 검사한다.
    public bool IsReady()
    {
        return isReady;
    }

    public GameObject GetSelectPoint()
    {
        return selectPoint;
    }

    public GameObject GetDamagePoint()
    {
        return damagePoint;
    }

    public void SetCharacterModel(CharacterModel characterModel)
    {
        isReady = true;
        this.characterModel = characterModel;
        // Callers guard these lookups with null checks; ShowArrow, for example, creates no arrow
        // when the select point was not found.
        damagePoint = GlobalUtility.FindObjectByName(characterModel.gameObject, "fx_damage_point");
        selectPoint = GlobalUtility.FindObjectByName(characterModel.gameObject, "fx_select_point");
    }

    // 캐릭터 사용 스킬 효과를 실행시킨다/
    public IEnumerator ShowSkillEffect(SkillTarget.Types targetType, SkillResource skillResource, string message)
    {
        // Matching is a case-sensitive substring test against the uppercased message, so table
        // event names must be uppercase: "hit_fire" becomes "HIT_FIRE" and matches an eventName of
        // "FIRE".
        string eventName = message.ToUpper();

        // 스킬 메쉬 효과를 실행한다.
        int meshCount = skillResource.GetMeshEffectCount();
        for (int i = 0; i < meshCount; ++i) {
            SkillMeshEffect meshEffect = skillResource.GetMeshEffect(i);
            if (meshEffect.eventTargetType == targetType &&
                (string.IsNullOrEmpty(meshEffect.eventName) == false) &&
                eventName.Contains(meshEffect.eventName)) {
                // Each matching mesh effect runs in its own coroutine, and the loop waits a frame
                // after starting it, so several matches start on consecutive frames; all mesh
                // effects start before any sound.
                StartCoroutine(PlayMeshEffect(meshEffect));
                yield return null;
            }
        }

        // 스킬 사운드를 실행한다.
        int soundCount = skillResource.GetSoundEffectCount();
        for (int i = 0; i < soundCount; ++i) {
            SkillSoundEffect soundEffect = skillResource.GetSoundEffect(i);
            if (soundEffect.targetType == targetType &&
                (soundEffect.eventName != null && soundEffect.eventName.Length > 0) &&
                eventName.Contains(soundEffect.eventName)) {
                MonoSingleton<JukeBox>.Instant.Play(soundEffect.soundID);
                yield return null;
            }
        }
    }

    // 캐릭터의 스킬 메쉬 효과를 실행한다
    public IEnumerator PlayMeshEffect(SkillMeshEffect meshEffect)
    {
        // Looks up the anchor by name under the whole character; a missing anchor or a failed load
        // skips the effect with no error.
        Transform point = GlobalUtility.FindTransformByName(gameObject.transform, meshEffect.pointName);
        if (point != null) {
            GameObject effect = AssetObject.CreateGameObject(meshEffect.meshPath, point);
            if (effect != null) {
                effect.transform.position = point.position;
                // Copies the model's world rotation so the effect faces the same way as the model,
                // then keeps it for 5 s regardless of the prefab's own length.
                effect.transform.eulerAngles = characterModel.ModelObject.transform.eulerAngles;

                yield return new WaitForSeconds(5.0f);
                GameObject.Destroy(effect);
            }
        }
    }

    // 캐릭터의 방향 이펙트를 실행시킨다.
    public IEnumerator PlayDirectionEffect(string effPath, string attachName, float fLifeTime)
    {
        Transform point = GlobalUtility.FindTransformByName(gameObject.transform, attachName);
        if (point != null) {
            // Backslashes in the path are turned into forward slashes before loading.
            string convertEffPath = effPath.Replace("\\", "/");
            GameObject effect = AssetObject.CreateGameObject(convertEffPath, point);
            if (effect != null) {
                effect.transform.position = point.position;

                yield return new WaitForSeconds(fLifeTime);
                GameObject.Destroy(effect);
            }
        }
    }

    // 캐릭터 그림자 뿌림 효과
    public void ShowShadow(bool show)
    {
        const string SHADOW_NAME = "RoundShadow";

        if (show) {
            string shadowPath = "Model/Shadow/Shadow.prefab";

            GameObject shadow = AssetObject.CreateGameObject(shadowPath, gameObject.transform.GetChild(0));
            if (shadow != null) {
                // Created under the first child, then reparented to the model object and lifted
                // 0.01 units above the model's position.
                shadow.transform.parent = characterModel.ModelObject.transform;
                shadow.transform.position = characterModel.ModelObject.transform.position + new Vector3(0.0f, 0.01f, 0.0f);
                // The fixed name is what the hide branch searches for; every show call creates
                // another shadow, and each hide looks up one by this name.
                shadow.name = SHADOW_NAME;
            }
        } else {
            GameObject shadow = GlobalUtility.FindObjectByName(gameObject, SHADOW_NAME);
            if (shadow != null) {
                StartCoroutine(DestroyShadow(shadow));
            }
        }
    }

    // 캐릭터 그림자를 제거한다.
    private IEnumerator DestroyShadow(GameObject target)
    {
        // Shrinks the shadow from full size to zero over 1 s, waits the same second, then destroys
        // it.
        TweenScale ts = target.AddComponent<TweenScale>();
        ts.delay = 0.0f;			
        ts.duration = 1.0f;
        ts.from = new Vector3(1.0f, 1.0f, 1.0f);
        ts.to = new Vector3(0.0f, 0.0f, 0.0f);
        ts.enabled = true;
        yield return new WaitForSeconds(1.0f);

        GameObject.Destroy(target);
    }

    /// <summary>화살표 출력 사용여부 설정</summary>
    public void EnableArrow(bool enable) {
        enableArrow = enable;
    }

    // 캐릭터 선택 화살표를 보여준다
    public void ShowArrow(bool show)
    {
        // The first show creates the arrow at the select point; after that, calls only toggle its
        // active state, and a hide before creation does nothing.
        if (enableArrow) {
            if (selectArrow == null) {
                if (show) {
                    string arrowPath = "FX/PLAYER/COMMON/FX_ALL_TARGETING.prefab";
                    if (selectPoint != null) {
                        selectArrow = AssetObject.CreateGameObject(arrowPath, selectPoint.transform, true);
                        selectArrow.transform.position = selectPoint.transform.position;
                    }
                }
            } else {
                selectArrow.SetActive(show);
            }
        }
    }

    // 캐릭터 현재 위치를 반환한다.
    public Vector3 GetPosition()
    {
        if (characterModel.IsLocalPositionZero()) {
            return gameObject.transform.position;
        }
        return characterModel.ModelObject.transform.localPosition;
    }

    // 캐릭터 워프 효과를 설정한다.
    public IEnumerator ShowWarpEffect()
    {
        // Blocks readiness for the whole sequence: one frame, 1 s until the model is shown, then 1
        // s more before the effect is removed.
        isReady = false;
        yield return null;
        {
            string path = "FX/PLAYER/COMMON/FX_ALL_DOWN.prefab";
            GameObject effect = AssetObject.CreateGameObject(path);
            if (characterModel.IsLocalPositionZero()) {
                effect.transform.position = gameObject.transform.position;
            } else {
                // The effect has no parent, so in the offset case the model's local position plus
                // 0.15 units up is used directly as a world position.
                effect.transform.position = characterModel.ModelObject.transform.localPosition + new Vector3(0.0f, 0.15f, 0.0f);
            }
            MonoSingleton<JukeBox>.Instant.Play("SND_SUMMON");
            yield return new WaitForSeconds(1.0f);
            characterModel.Show(true);
            yield return new WaitForSeconds(1.0f);
            GameObject.Destroy(effect);
        }
        isReady = true;
    }

    public IEnumerator ShowSmokeEffect()
    {
        isReady = false;
        yield return null;
        {
            string path = "FX/PLAYER/COMMON/FX_ALL_OFF.prefab";
            GameObject EffectObject = AssetObject.NewGameObject();
            // The holder is a sibling of the character with a copied transform, so destroying the
            // character below leaves the smoke in place.
            EffectObject.transform.parent = gameObject.transform.parent;
            EffectObject.transform.localPosition = gameObject.transform.localPosition;
            EffectObject.transform.position = gameObject.transform.position;
            EffectObject.transform.localRotation = gameObject.transform.localRotation;
            EffectObject.transform.localScale = gameObject.transform.localScale;
            GameObject effect = AssetObject.CreateGameObject(path, EffectObject.transform);
            if (characterModel.IsLocalPositionZero()) {
                effect.transform.position = EffectObject.transform.position;
            } else {
                effect.transform.position = characterModel.ModelObject.transform.localPosition;
            }
            MonoSingleton<JukeBox>.Instant.Play("SND_PET_OUT");
            // The model is hidden at once, and after 0.2 s the whole character object is
            // destroyed; the holder and its smoke go 1.2 s after that call.
            characterModel.Show(false);
            yield return new WaitForSeconds(0.2f);
            GameObject.Destroy(gameObject);
            GameObject.Destroy(EffectObject, 1.2f);
        }
    }

    // 레벨업 효과를 실행시킨다
    public IEnumerator ShowLevelUpEffect()
    {
        yield return null;
        {
            string path = "FX/PLAYER/COMMON/FX_ALL_LEVELUP.prefab";
            GameObject effect = AssetObject.CreateGameObject(path, gameObject.transform);
            if (characterModel.IsLocalPositionZero()) {
                effect.transform.position = gameObject.transform.position;
            } else {
                effect.transform.position = characterModel.ModelObject.transform.localPosition;
            }
            yield return new WaitForSeconds(5.0f);
            GameObject.Destroy(effect);
        }
    }

    // 포션 사용 효과를 실행시킨다.
    public IEnumerator ShowPotionEffect(bool health)
    {
        yield return null;
        {
            // health picks the healing or the mana prefab; either one is parented to the character
            // and kept for 5 s.
            string path = health ? "FX/PLAYER/COMMON/FX_ALL_HEALING.prefab" : "FX/PLAYER/COMMON/FX_ALL_MANA.prefab";
            GameObject effect = AssetObject.CreateGameObject(path, gameObject.transform);
            if (characterModel.IsLocalPositionZero()) {
                effect.transform.position = gameObject.transform.position;
            } else {
                effect.transform.position = characterModel.ModelObject.transform.localPosition;
            }
            if (health) {
                MonoSingleton<JukeBox>.Instant.Play("USE_POTION");
            } else {
                MonoSingleton<JukeBox>.Instant.Play("USE_POTION");
            }
            yield return new WaitForSeconds(5.0f);
            GameObject.Destroy(effect);
        }
    }

    // 캐릭터 부활 효과
    public IEnumerator PlayRebirthEffect()
    {
        isReady = false;
        yield return null;
        {
            // Reuses the level-up prefab without a parent for one second; isReady returns to true
            // after it is removed.
            string path = "FX/PLAYER/COMMON/FX_ALL_LEVELUP.prefab";
            GameObject effect = AssetObject.CreateGameObject(path);
            if (characterModel.IsLocalPositionZero()) {
                effect.transform.position = gameObject.transform.position;
            } else {
                effect.transform.position = characterModel.ModelObject.transform.localPosition;
            }
            MonoSingleton<JukeBox>.Instant.Play("SND_SUMMON");
            yield return new WaitForSeconds(1.0f);
            GameObject.Destroy(effect);
        }
        isReady = true;
    }

    // 캐릭터 준비 스킬 효과를 실행한다
    public IEnumerator PlayReadyEffect()
    {
        isReady = false;
        yield return null;

        // If the damage point or the prefab is missing, control skips straight to the end, so
        // isReady is still restored.
        Transform point = GlobalUtility.FindTransformByName(gameObject.transform, "fx_damage_point");
        if (point != null) {
            string path = "FX/PLAYER/COMMON/FX_ALL_SKILLREADY.prefab";
            GameObject effect = AssetObject.CreateGameObject(path, point, true);
            if (effect != null) {
                effect.transform.position = point.position;
                MonoSingleton<JukeBox>.Instant.Play("cast_skill");
                yield return new WaitForSeconds(5.0f);
                GameObject.Destroy(effect);
            }
        }
        isReady = true;
    }
}
