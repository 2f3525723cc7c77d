/*
 * Builds a character from sibling components on one game object and gives subclasses one surface
 * over them. Create adds the model, motion, shader, state and effect components in that order; if
 * any step fails, it removes what it added and returns false. Most members then forward to one of
 * those components. The transform, effect and render wrappers usually null-check first, while the
 * motion and state wrappers do not. Movement and rotation pick between the root object and the
 * model object, depending on whether the model sits at local zero. Animation callbacks come in
 * through the motion-manager interface and are normalised before reaching the abstract handlers
 * that subclasses implement.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// 캐릭터 모션 관리자
public interface CharacterMotionManager
{
    /// <summary>
    /// BaseCharacter implements this by lowercasing the string and splitting it at its last '#'
    /// before handing the pieces to ReceiveAnimationEvent.
    /// </summary>
    void ReceiveMotionEvent(string message);
    void ReceiveMotionEnd(CharacterAnimationClip clip);
};

/// <summary>
/// Subclasses supply the animation event, animation end, destruction and passive ability handlers;
/// this class owns the component wiring that Create sets up.
/// </summary>
public abstract class BaseCharacter : MonoBehaviour, CharacterMotionManager
{
    private bool direction;

    /// <summary>
    /// All five component references stay null until Create succeeds, and Create sets the ones it
    /// added back to null when a later step fails.
    /// </summary>
    private ElementShader elementShader;
    private CharacterModel characterModel;
    private CharacterState characterState;
    private CharacterEffect characterEffect;
    private CharacterMotion characterMotion;    // 캐릭터 모션

    /// <summary>
    /// Subclasses reach the motion component through this read-only property; it is null before
    /// Create.
    /// </summary>
    protected CharacterMotion Motion { get { return characterMotion; } }

    private void OnEnable()
    {
        // Restarts the motion component each time the object is re-enabled; on the first enable,
        // before Create, the field is still null and the reset is skipped.
        if (characterMotion != null) {
            characterMotion.Reset();
        }
    }

    protected void ReadMemory(string key)
    {
        // Passes the effect's select point along with the key, so this needs both the state and
        // effect components, that is, a successful Create.
        characterState.ReadMemory(key, characterEffect.GetSelectPoint());
    }

    protected void WriteMemory(string key)
    {
        characterState.WriteMemory(key);
    }

    /// <summary>
    /// Runs only while characterModel is null. After a success, a repeat call returns false and
    /// changes nothing; after a failure the field is null again, so Create can be retried.
    /// </summary>
    public bool Create(string prefabPath)
    {
        if (characterModel == null) {
            characterModel = AssetObject.InsertComponent<CharacterModel>(gameObject);
            if (characterModel != null) {
                // Each step nests inside the previous one's success. When one fails, control falls
                // out to the clean-up lines below it, which remove earlier components and null
                // their fields before returning false.
                if (characterModel.Create(gameObject, prefabPath)) {
                    characterMotion = AssetObject.InsertComponent<CharacterMotion>(gameObject);
                    if (characterMotion != null) {
                        if (characterMotion.Create(this)) {
                            elementShader = AssetObject.InsertComponent<ElementShader>(gameObject);
                            if (elementShader != null) {
                                characterState = AssetObject.InsertComponent<CharacterState>(gameObject);
                                if (characterState != null) {
                                    characterEffect = AssetObject.InsertComponent<CharacterEffect>(gameObject);
                                    if (characterEffect != null) {
                                        // The effect component looks up its anchor children on the
                                        // model here, so the model must already be created at this
                                        // point.
                                        characterEffect.SetCharacterModel(characterModel);
                                        return true;
                                    }
                                    AssetObject.RemoveComponent<CharacterState>(gameObject);
                                    characterState = null;
                                }
                                AssetObject.RemoveComponent<ElementShader>(gameObject);
                                elementShader = null;
                            }
                        }
                        AssetObject.RemoveComponent<CharacterAnimation>(gameObject);
                        characterMotion = null;
                    }
                }
                AssetObject.RemoveComponent<CharacterModel>(gameObject);
                characterModel = null;
            }
        }
        return false;
    }

    /// <summary>이벤트 모션 재생</summary>
    public bool PlayMotion(CharacterAnimationClip animationClip)
    {
        // Like StopMotion, IsMotion and GetAnimations, this uses the motion component without a
        // null check and throws a null-reference exception before Create.
        return Motion.PlayAnimation(animationClip);
    }

    /// <summary>모션 정지</summary>
    public bool StopMotion()
    {
        return characterMotion.StopAnimation();
    }

    // 캐릭터가 애니매이션을 재생중인지 검사한다
    public bool IsMotion(CharacterAnimationClip animationClip)
    {
        return Motion.IsCurrentAnimation(animationClip);
    }

    // 캐릭터가 이펙트를 재생중인지 검사한다
    public bool IsReady()
    {
        // With no effect component, as before Create, the character counts as ready; otherwise it
        // is ready only while no effect coroutine has cleared the flag.
        if (characterEffect != null) {
            return characterEffect.IsReady();
        }
        return true;
    }

    // 캐릭터 모델의 위치를 설정하다
    public void SetLocalPosition(Vector3 position)
    {
        if (characterModel != null) {
            characterModel.ModelObject.transform.localPosition = position;
        }
    }

    // 캐릭터 모델의 회전값을을 설정하다
    public void SetLocalRotation(Vector3 eulerAngles)
    {
        if (characterModel != null) {
            // Writes the model object's world-space eulerAngles, whereas the position and scale
            // setters write local values.
            characterModel.ModelObject.transform.eulerAngles = eulerAngles;
        }
    }

    // 캐릭터 모델의 크기를 설정하다
    public void SetLocalScale(Vector3 scale)
    {
        if (characterModel != null) {
            characterModel.ModelObject.transform.localScale = scale;
        }
    }

    // 캐릭터 모델의 회전값을 초기하한다
    public void ZeroRotateHorizontal()
    {
        if (characterModel != null) {
            // When the model sits at its parent's origin the whole character root is turned;
            // otherwise only the offset model object is, so the root keeps its orientation.
            if (characterModel.IsLocalPositionZero()) {
                gameObject.transform.localRotation = Quaternion.identity;
            } else {
                characterModel.ModelObject.transform.localRotation = Quaternion.identity;
            }
        }
    }

    // 캐릭터 모델을 회전하다
    public void RotateHorizontal(float angle)
    {
        if (characterModel != null) {
            if (characterModel.IsLocalPositionZero()) {
                // Transform.Rotate with an axis and no space argument turns about the object's own
                // up axis by angle degrees, so 90 followed by -90 returns to the start.
                gameObject.transform.Rotate(Vector3.up, angle);
            } else {
                characterModel.ModelObject.transform.Rotate(Vector3.up, angle);
            }
        }
    }

    // 캐릭터 모델의 회전값을을 설정하다
    public void RotateLookAt(Vector3 target)
    {
        if (characterModel != null) {
            if (characterModel.IsLocalPositionZero()) {
                // Points the chosen object's forward axis at the world-space target with world up
                // as the up hint, so a target above or below also pitches it.
                gameObject.transform.LookAt(target, Vector3.up);
            } else {
                characterModel.ModelObject.transform.LookAt(target, Vector3.up);
            }
        }
    }

    // 캐릭터 모델 트랜스폼 적용
    public void SetTransform(Transform transform)
    {
        if (characterModel != null) {
            if (characterModel.IsLocalPositionZero()) {
                // The root case copies world position and Euler angles. The offset case feeds the
                // source's world position in as the model's local position and its rotation
                // through SetLocalRotation.
                gameObject.transform.position = transform.position;
                gameObject.transform.eulerAngles = transform.eulerAngles;
            } else {
                SetLocalPosition(transform.position);
                SetLocalRotation(transform.rotation.eulerAngles);
            }
        }
    }

    /// <summary>캐릭터 이동</summary>
    public void MoveTo(Vector3 target, float time)
    {
        // Builds an absolute, linear move in world space (isamount and islocal both false) lasting
        // time seconds.
        Hashtable arguments = iTween.Hash(
          "position", target, "isamount", false, "islocal", false,
          "time", time, "easetype", iTween.EaseType.linear);
        if (arguments != null) {
            // characterModel is not null-checked here, so MoveTo requires a created model; the
            // moved object follows the same zero-offset rule as the rotation methods.
            if (characterModel.IsLocalPositionZero()) {
                iTween.MoveTo(gameObject, arguments);
            } else {
                iTween.MoveTo(characterModel.ModelObject, arguments);
            }
        }
    }

    // 캐릭터 크기를 모델 크기로 표시한다
    public void ShowScale(bool show)
    {
        characterModel.ShowScale(show);
    }

    // 캐릭터를 화면에 표시한다
    public void Show(bool show)
    {
        characterModel.Show(show);
    }

    /// <summary>깜빡거림 효과</summary>
    public void Flash()
    {
        if (elementShader != null) {
            elementShader.Flash();
        }
    }

    // 방향을 설정한다
    public void SetDirection(bool direction)
    {
        this.direction = direction;
    }

    // 캐릭터 공격 위치를 반환한다
    public Vector3 GetSelectPosition()
    {
        if (characterEffect != null) {
            // Returns the world position of the effect's damage-point child, which callers cannot
            // tell apart from a real point at the world origin when it falls back to Vector3.zero.
            GameObject damagePoint = characterEffect.GetDamagePoint();
            if (damagePoint != null) {
                return damagePoint.transform.position;
            }
        }
        return Vector3.zero;
    }

    // 캐릭터 모델의 쉐이더를 변경한다
    public void UpdateShader()
    {
        if (elementShader != null) {
            elementShader.UpdateMaterial();
        }
    }

    // 캐릭터 모델의 쉐이더를 변경한다.
    public void UpdateShader(Color maskColor)
    {
        if (elementShader != null) {
            // Materials are refreshed first, then every renderer under the model, including
            // inactive ones, gets the mask colour; with no shader component neither step happens.
            elementShader.UpdateMaterial();
            if (characterModel != null) {
                Renderer[] renderers = characterModel.gameObject.GetComponentsInChildren<Renderer>(true);
                foreach(Renderer renderer in renderers) {
                    ChangeMaterialMaskColor(renderer, maskColor);
                }
            }
        }
    }

    protected bool RayCastHit()
    {
        if (Camera.main != null) {
            // Casts from the main camera through the current mouse position against only the first
            // BoxCollider found under this object, up to 1000 units; other colliders on the
            // character are ignored.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit = new RaycastHit();
            Collider collider = gameObject.GetComponentInChildren<BoxCollider>();
            if ((collider != null) && collider.Raycast(ray, out hit, 1000.0f)) {
                return true;
            }
        }
        return false;
    }

    // 트랜스폼을 검색한다
    protected Transform FindTransform(string name)
    {
        if (characterModel != null) {
            return characterModel.FindTransform(name);
        }
        return null;
    }

    // 캐릭터 모델에서 메시 렌더 이름을 반환환다
    public string[] FindAllTransformName()
    {
        if (characterModel != null) {
            // Sorts the list returned by the model in place before copying it out; callers get
            // null rather than an empty array when no model exists.
            List<string> meshList = characterModel.FindAllTransformName();
            meshList.Sort();
            return meshList.ToArray();
        }
        return null;
    }

    // 캐릭터 모델 메시 렌더링 설정한다
    protected bool ShowMeshRenderer(string meshName, bool show)
    {
        if (characterModel != null) {
            return characterModel.ShowMeshRenderer(meshName, show);
        }
        return false;
    }

    // 캐릭터 모델 스킨 메시 랜더러 설정
    protected bool ShowSkinnedMeshRenderer(string meshName, bool show)
    {
        if (characterModel != null) {
            return characterModel.ShowSkinnedMeshRenderer(meshName, show);
        }

        return false;
    }

    // 캐릭터 모델 메시 렌더가 존재하는지 확인한다
    protected bool FindMeshRenderer(string meshName)
    {
        if (characterModel != null) {
            return characterModel.FindMeshRenderer(meshName);
        }
        return false;
    }

    // 캐릭터 모델 스킨 메시 렌더링이 존재하는지 확인한다
    protected bool FindSkinnedMeshRenderer(string meshName)
    {
        if (characterModel != null) {
            return characterModel.FindSkinnedMeshRenderer(meshName);
        }
        return false;
    }

    // 캐니터 모델에서 메시 렌더링을 삭제한다.
    protected bool RemoveMeshRenderer(string path, string meshName)
    {
        if (characterModel != null) {
            return characterModel.RemoveMeshRenderer(path, meshName);
        }
        return false;
    }

    // 캐릭터 모델 스킨 메시 렌더링을 삭제한다
    protected bool RemoveSkinnedMeshRenderer(string path, string meshName)
    {
        if (characterModel != null) {
            return characterModel.RemoveSkinnedMeshRenderer(path, meshName);
        }

        return false;
    }

    // 캐릭터 모델에서 메시 렌더링을 삽입한다.
    protected bool InsertMeshRenderer(string path, string meshName, Color maskColor, string boneName, Quaternion quaternion)
    {
        if (characterModel != null) {
            // A null renderer from the model, like a missing model, yields false; only a
            // successfully inserted renderer gets the mask colour.
            Renderer renderer = characterModel.InsertMeshRenderer(path, meshName, boneName, quaternion);
            if (renderer != null) {
                ChangeMaterialMaskColor(renderer, maskColor);
                return true;
            }
        }
        return false;
    }

    // 캐릭터 모델 스킨 메시 렌더링을 추가한다
    protected bool InsertSkinnedMeshRenderer(string path, string meshName, Color maskColor)
    {
        if (characterModel != null) {
            Renderer renderer = characterModel.InsertSkinnedMeshRenderer(path, meshName);
            if (renderer != null) {
                ChangeMaterialMaskColor(renderer, maskColor);
                return true;
            }
        }
        return false;
    }

    // 스킬 효과를 실행시킨다
    public void ShowSkillEffect(SkillTarget.Types targetType, SkillActiveData activeSkill, string message)
    {
        if (characterEffect != null) {
            // The coroutine belongs to CharacterEffect but runs on this behaviour, so it stops if
            // this object is deactivated or destroyed; activeSkill must be non-null.
            StartCoroutine(characterEffect.ShowSkillEffect(targetType, activeSkill.SkillResource, message));
        }
    }

    // 방향 이펙트를 보여준다
    public void ShowDirectionEffect(string effPath, string attachName, float fLifeTime)
    {
        if (characterEffect != null) {
            StartCoroutine(characterEffect.PlayDirectionEffect(effPath, attachName, fLifeTime));
        }
    }

    // 그림지를 보여준다
    public void ShowShadow(bool show)
    {
        if (characterEffect != null) {
            characterEffect.ShowShadow(show);
        }
    }

    /// <summary>화살표 출력 사용여부 설정</summary>
    public void EnableArrow(bool enable) {
        if (characterEffect != null) {
            characterEffect.EnableArrow(enable);
        }
    }

    // 화살표를 보여준다
    public void ShowArrow(bool show)
    {
        if (characterEffect != null) {
            characterEffect.ShowArrow(show);
        }
    }

    public Vector3 GetPosition()
    {
        // Mixes spaces: the root's world position when the model is at zero, otherwise the model's
        // position relative to its parent; characterModel is not null-checked.
        if (characterModel.IsLocalPositionZero()) {
            return gameObject.transform.position;
        }
        return characterModel.ModelObject.transform.localPosition;
    }

    // 워프 효과를 실행시킨다
    public void ShowWarpEffect()
    {
        if (characterEffect != null) {
            StartCoroutine(characterEffect.ShowWarpEffect());
        }
    }

    public void ShowSmokeEffect()
    {
        if (characterEffect != null) {
            // The smoke coroutine skips a frame, waits 0.2 s, then destroys this object, while
            // ShowSmokeEffectEx waits 0.2 s from now and notifies the subclass, so the notice
            // arrives around the time of destruction.
            StartCoroutine(characterEffect.ShowSmokeEffect());
            StartCoroutine(ShowSmokeEffectEx());
        }
    }

    IEnumerator ShowSmokeEffectEx()
    {
        yield return new WaitForSeconds(0.2f);
        ReceiveCharacterDestroyed();
    }

    // 레벨업 효과를 실행시킨다
    public void ShowLevelUpEffect()
    {
        if (characterEffect != null) {
            StartCoroutine(characterEffect.ShowLevelUpEffect());
        }
    }

    // 체력 회복 효과를 실행시킨다
    public void ShowPotionEffect(bool health)
    {
        if (characterEffect != null) {
            StartCoroutine(characterEffect.ShowPotionEffect(health));
        }
    }

    // 부활 효과를 실행시킨다
    public void PlayRebirthEffect()
    {
        if (characterEffect != null) {
            // A shadow is spawned before the rebirth effect starts, so each rebirth adds one.
            characterEffect.ShowShadow(true);
            StartCoroutine(characterEffect.PlayRebirthEffect());
        }
    }

    // 준비 스킬 효과를 실행시킨다
    public void PlayReadyEffect()
    {
        if (characterEffect != null) {
            StartCoroutine(characterEffect.PlayReadyEffect());
        }
    }

    // 게임 캐릭터가 삭제되었다
    protected void ReceiveGameCharacterRemoved(LogicCharacter character)
    {
        // This and the state wrappers below reach characterState without a null check, so they
        // throw a null-reference exception unless Create has succeeded.
        characterState.Remove(character, SkillStatusData.StateTypes.Provocation);
    }

    // 상태 종류의 개수를 반환한다
    protected int GetStateTypeCount(SkillStatusData.StateTypes stateType)
    {
        return characterState.GetStateTypeCount(stateType);
    }

    // 상태 종류의 개수를 반환한다
    protected int GetStatusTypeCount(SkillStatusData.StatusTypes statusType)
    {
        return characterState.GetStatusTypeCount(statusType);
    }

    // 캐릭터를 공격한 공격자캐릭터를 반환한다
    protected LogicCharacter GetDobalAttacker()
    {
        return characterState.GetDobalAttacker();
    }

    // 캐릭터가 기절 상태인가를 반환한다
    protected bool IsStun()
    {
        if (characterState.CheckStateType(SkillStatusData.StateTypes.Fainting) || 
            characterState.CheckStateType(SkillStatusData.StateTypes.Sleeping) ) {
            return true;
        }

        // 50%의 확률로 기절
        if (characterState.CheckStateType(SkillStatusData.StateTypes.Horrorstruck)) {
            // Integer Random.Range excludes its upper bound, so this returns 0 or 1 with equal
            // odds, and each call re-rolls; two checks in the same turn can disagree.
            return Random.Range(0, 2) == 0;
        }

        return false;
    }

    // 상태를 지운다.
    protected bool RemoveStatus(int tableIndex)
    {
        return characterState.RemoveStatus(tableIndex);
    }

    // 상태를 확인한다.
    protected bool CheckStatus(int tableIndex)
    {
        return characterState.CheckStatus(tableIndex);
    }

    // 현재 상태중에서 현재 체력 회복 포인트의 퍼센트를 반환한다.
    protected int GetStatusHealPoint()
    {
        return characterState.GetStatusHealPoint();
    }

    // 현재 상태중에서 현재 체력 감소 포인트의 퍼센트를 반환한다.
    protected int GetStatusDamagePoint()
    {
        return characterState.GetStatusDamagePoint();
    }

    // 체력 지속 데미지 분열 데미지 계산
    protected int GetStatusBleedDamagePoint()
    {
        return characterState.GetBleedDamageValue();
    }

    // 현재 상태중에서 현재 공격력 감소 포인트의 퍼센트를 반환한다.
    protected int GetStatusAttackPoint(int attack)
    {
        return characterState.GetStatusAttackPoint(attack);
    }

    // 현재 상태중에서 현재 경직력 감소 포인트의 퍼센트를 반환한다.
    protected int GetStatusDefencePoint(int defence)
    {
        return characterState.GetStatusDefencePoint(defence);
    }

    // 현재 상태중에서 현재 명중율 포인트의 퍼센트를 반환한다.
    protected int GetStatusHitPoint()
    {
        return characterState.GetStatusHitPoint();
    }

    // 현재 상태중에서 현재 회피율 포인트의 퍼센트를 반환한다.
    protected int GetStatusAvoidPoint()
    {
        return characterState.GetStatusAvoidPoint();
    }

    // 캐릭터 상태 효과를 플레이한다
    protected SkillAnimation PlayStatusEffect()
    {
        return characterState.PlayStatusEffect();
    }

    // 캐릭터 상태를 갱신시킨다.
    protected void UpdateStatus1()
    {
        characterState.UpdateStatus1();
    }

    // 캐릭터 상태를 갱신시킨다.
    protected void UpdateStatus2()
    {
        characterState.UpdateStatus2();
    }

    // 디버프 상태를 검사합니다.
    protected bool IsDebuff()
    {
        return characterState.IsDebuff();
    }

    // 반사 상태를 검사합니다.
    protected bool IsReflection()
    {
        return characterState.IsReflection();
    }

    // 데이지 감소 상태를 검사합니다.
    protected bool IsDamageReduce()
    {
        return characterState.IsDamageReduce();
    }

    // 감소된 데미지를 반환합니다.
    protected int GetReduceDamage(int damage)
    {
        return characterState.GetReduceDamage(damage);
    }

    // 반사 데미지를 반환합니다.
    protected int GetReflectionDamage(int damage)
    {
        return characterState.GetReflectionDamage(damage);
    }

    // 반사 타입을 반환한다.
    protected SkillStatusData.ReflectionTypes GetReflectionType()
    {
        return characterState.GetReflectionType();
    }

    // 상태 정보 보너스 효과를 감소시킨다
    protected void DecreaseStateType(SkillStatusData.StateTypes stateType)
    {
        characterState.Decrease(stateType);
    }

    // 캐릭터 상태 정보에 상태를 추가한다.
    protected void AttachSkillStatus(LogicCharacter attacker, SkillActiveData activeSkill, SkillStatusData statusData, int overlapCount, bool self)
    {
        // attacker is dereferenced below, so it must be non-null whenever statusData is.
        if (statusData != null) {
            // 스킬 성공 확률을 계산한다.
            int proportion = statusData.Spec.successProportion + attacker.GetPassiveAbilityExEx().successProportion;
            if (BattleCalculator.IsSuccess(proportion)){
                bool castStatus = true;
                // Provocation skips the Immunity check and caps any non-zero overlapCount at 1,
                // including negative values.
                if (statusData.StateType == SkillStatusData.StateTypes.Provocation) {
                    if (overlapCount != 0) {
                        overlapCount = 1;
                    }
                } else {
                    // Debuffs are blocked entirely while the target has Immunity; other status
                    // types still apply.
                    if ((statusData.StatusType == SkillStatusData.StatusTypes.DeBuff) && 
                        characterState.CheckStateType(SkillStatusData.StateTypes.Immunity)) {
                        castStatus = false;
                    }
                }

                if (castStatus) {
                    // 도발 상태는 제거시켜준다.
                    if (statusData.StateType == SkillStatusData.StateTypes.Provocation) {
                        characterState.Remove(null, SkillStatusData.StateTypes.Provocation);
                    }

                    // 스킬 적용 횟수만큼 추가시킨다.
                    int count = (overlapCount < 0 ? 1 : overlapCount);
                    for(int i=0; i<count; ++i) {
                        // The select point is fetched inside the loop, so characterEffect must
                        // exist as well as characterState.
                        GameObject point = characterEffect.GetSelectPoint();
                        characterState.Insert(attacker, activeSkill, statusData, point, self);
                    }
                }
            }
        }
    }

    // 스킬 공격에 의한 상태 효과를 제거한다.
    protected int ClearStatusEffect(SkillActiveData activeSkill)
    {
        return characterState.ClearStatusEffect(activeSkill);
    }

    // 침묵 상태를 확인한다.
    protected bool IsSilence()
    {
        return characterState.CheckStateType(SkillStatusData.StateTypes.Silence);
    }

    // 치명타 상태를 확인한다.
    protected bool IsDeathblow()
    {
        return characterState.CheckStateType(SkillStatusData.StateTypes.Deathblow);
    }

    // 공포 상태를 확인한다.
    protected bool IsHorrorstruck()
    {
        return characterState.CheckStateType(SkillStatusData.StateTypes.Horrorstruck);
    }

    // 무적 상태를 확인한다.
    protected bool IsInvincibility()
    {
        return characterState.CheckStateType(SkillStatusData.StateTypes.Invincibility);
    }

    // 캐릭터 패시브 능력을 반환한다.
    protected PassiveAbility GetPassiveAbility()
    {
        return characterState.GetPassiveAbility();
    }

    // 현재 하이퍼 게이지의 퍼센티지 증가값을 반환한다.
    protected float GetHyperGaugePropration()
    {
        return characterState.GetHyperGaugePropration();
    }

    // 현재 하이퍼 게이지의 증가값을 반환한다.
    protected int GetHyperGaugeValue()
    {
        return characterState.GetHyperGaugeValue();
    }

    // 현재 하이퍼 데미지 퍼센티지 증가값을 반환한다.
    protected float GetHyperDamagePropration()
    {
        return characterState.GetHyperDamagePropration();
    }

    // 현재 하이퍼 데미지의 증가값을 반환한다.
    protected int GetHyperDamageValue()
    {
        return characterState.GetHyperDamageValue();
    }

    /// <summary>캐릭터의 모든 애니메이션 이름을 반환한다.</summary>
    public string[] GetAnimations()
    {
        return Motion.GetAnimations();
    }

    // 이펙트의 마스크 색상을 변경한다
    private void ChangeMaterialMaskColor(Renderer renderer, Color color)
    {
        // Reading renderer.materials gives this renderer its own material instances, so the colour
        // change does not alter shared materials used by other renderers.
        foreach(Material material in renderer.materials) {
            if(material != null) {
                material.SetColor("_MaskColor", color);
            }
        }
    }

    // 캐릭터는 이벤트 메시지를 전달받는다
    public void ReceiveMotionEvent(string message)
    {
        // Lowercases, then splits only at the last '#'. For example, "Hit#Shake#End" becomes
        // "hit#shake" and "end", delivered in that order, so a '#' can remain in the first piece.
        message = message.ToLower();
        if (message.Contains("#")) {
            int prefixEnd = message.LastIndexOf("#");
            string param1 = message.Remove(prefixEnd);
            string param2 = message.Substring(prefixEnd+1);
            ReceiveAnimationEvent(param1);
            ReceiveAnimationEvent(param2);
        } else {
            ReceiveAnimationEvent(message);
        }
    }

    // 캐릭터는 모션이 종료되었음을 전달받는다
    public void ReceiveMotionEnd(CharacterAnimationClip clip)
    {
        ReceiveAnimationEnd(clip);
    }

    /// <summary>
    /// Invoked from ShowSmokeEffectEx 0.2 s after ShowSmokeEffect starts.
    /// </summary>
    protected abstract void ReceiveCharacterDestroyed();

    /// <summary>
    /// Receives lowercased text, called once per piece when the event string contains '#'.
    /// </summary>
    protected abstract void ReceiveAnimationEvent(string message);

    protected abstract void ReceiveAnimationEnd(CharacterAnimationClip motion);

    #region Directin interface

    public void OnDirectionSceneEnter()
    {
        // Needs the motion component, so this throws before Create.
        characterMotion.StopAnimation();
    }
    #endregion

    protected abstract PassiveAbility GetPassiveAbilityEx();
}
