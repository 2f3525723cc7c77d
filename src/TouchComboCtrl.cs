/*
 * Runs the touch-combo minigame and the gauge formulas used alongside it.
 * TouchComboCtrl.Initialize must run first, since it creates the ring and touch-point lists and a
 * TouchComboRingUI that spawns ring effects under a shared "Group(Combo)" object. StartCombo loads
 * 81 hidden touch-point anchors for the combo type and spawns one ring per pattern entry.
 * ScreenRayComboCheck raycasts the pointer against live rings and grades each hit by the swipe
 * ring's current scale, while a ring whose scale tween finishes times out through the manager's
 * callback into TimeOutDeleteRing. Every hit, miss or timeout counts as one touch, and when
 * touches reach the pattern length TouchEnd reports the success count and striking ratio to the
 * manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TouchComboRingUI
{
    public GameObject comboGroup { get; private set; }

    public TouchComboRingUI()
    {
        // Reuses an existing combo group so several controllers or repeated Initialize calls share
        // one parent object.
        comboGroup = AssetObject.FindGameObject("Group(Combo)");
        if (comboGroup == null)
        {
            comboGroup = AssetObject.NewGameObject("Group(Combo)");
        }
    }

    public Collider CreateComboRing(bool isTower, LogicCharacter character, GameObject axisObject, GameObject callReturnObject, float delTime)
    {
        Vector3 position = axisObject.transform.position;
        var ballPath = "Effect/Combo/fx_touch_combo_ring.prefab";
        var go = AssetObject.CreateGameObject(ballPath);
        // localScale is set to 1 while the ring sits under the axis object's parent; since
        // assigning transform.parent keeps world transforms, that parent's world scale carries
        // over into comboGroup.
        go.transform.parent = axisObject.transform.parent;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        go.transform.parent = comboGroup.transform;
        // World position is assigned after reparenting so the ring lands exactly on the anchor
        // whatever comboGroup's own transform is.
        go.transform.position = position;

        if (isTower == true)
        {
            // Characters that are not a BaseCharacter give null here and skip the lane offset.
            var ch = (object)character as BaseCharacter;
            if (ch != null)
            {
                float towelWidth = 2.25f;  //文字列からレーン位置を探せない時に
                float moveY = 1f;
                // A parent name containing "1" shifts the ring 2.25 left, else one containing "2"
                // shifts it 2.25 right, else x stays; "1" wins when both appear. Tower rings
                // always drop by 1 in y.
                if (ch.transform.parent.transform.gameObject.name.Contains("1"))      //レーン１の時
                {
                    go.transform.localPosition = go.transform.localPosition.X(go.transform.localPosition.x - towelWidth);
                }
                else if (ch.transform.parent.transform.gameObject.name.Contains("2")) //レーン２の時
                {
                    go.transform.localPosition = go.transform.localPosition.X(go.transform.localPosition.x + towelWidth);
                }
                go.transform.localPosition = go.transform.localPosition.Y(go.transform.localPosition.y - moveY);
            }
        }

        var jukeBox = MonoSingleton<JukeBox>.Instant;
        jukeBox.Play("SND_HEAL", false);

        // When the swipe ring's scale tween ends, ReceiveTouchTimeOut is sent to callReturnObject,
        // which starts the timeout path.
        var videoScaleCtrl = go.transform.FindChild("touch_ring_swip").GetComponentInChildren<TweenScale>();
        videoScaleCtrl.eventReceiver = callReturnObject;
        videoScaleCtrl.callWhenFinished = "ReceiveTouchTimeOut";

        var ringTarget = go.transform.FindChild("touch_ring_target").GetComponent<Collider>();

        // A negative delTime keeps the ring until a touch or timeout removes it; StartCombo passes
        // -1.
        if (delTime >= 0f)
        {
            Object.Destroy(go, delTime);
        }
        return ringTarget;
    }
}

/// <summary>
/// TouchComboCtrl
/// </summary>
public sealed class TouchComboCtrl : MonoBehaviour
{
    public enum ComboTypes
    {
        Mission,
        Boss,
        Hunting,
    }

    private ComboTypes comboType;
    /// <summary>
    /// Prefix for success effect prefabs; ShowComboMessage appends the success count or 7.
    /// </summary>
    private string comboName = "fx_touch_combo0";

    private TouchComboManager manager;
    /// <summary>
    /// Holds each live ring's target collider; TouchCheck and TimeOutDeleteRing remove entries, so
    /// indexes shift after every removal.
    /// </summary>
    private BetterList<Collider> ringList = null;
    /// <summary>
    /// Hidden anchors, index 0 to 80, that ring positions are taken from.
    /// </summary>
    private BetterList<GameObject> touchPoint = null;

    //コンボ回数
    private int fullComboLimit = 0;
    //タッチ回数
    private int touchCount = 0;
    //成功回数
    private int SucessCount = 0;

    //コンボアニメ再生中か
    private bool isPlaying = false;


    public TouchComboRingUI ringUI { get; private set; }

    /// <summary>
    /// Must precede StartCombo and the touch methods, which use the lists and ringUI created here.
    /// </summary>
    public void Initialize(TouchComboManager manager, ComboTypes comboType)
    {
        this.manager = manager;
        this.comboType = comboType;

        touchCount = 0;
        SucessCount = 0;

        fullComboLimit = 0;

        ringList = new BetterList<Collider>();
        touchPoint = new BetterList<GameObject>();

        ringUI = new TouchComboRingUI();

    }

    /// <summary>
    /// 起動時1
    /// </summary>
    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    // タッチターゲットのロード
    private void LoadTouchPoint(bool isTower, LogicCharacter character)
    {
        // Anchors load once per Initialize; later combos reuse them whatever the combo type.
        if (touchPoint.size > 0) return;
        GameObject touchPointObject = null;

        if (comboType == ComboTypes.Boss)
        {
            string path = "Effect/Combo/fx_TouchPoint.prefab";
            touchPointObject = AssetObject.CreateGameObject(path);
        }
        else if (comboType == ComboTypes.Hunting)
        {
            string path = "Effect/Combo/fx_TouchPoint_pvp.prefab";
            touchPointObject = AssetObject.CreateGameObject(path);
        }
        else if (comboType == ComboTypes.Mission)
        {
            string path = "Effect/Combo/fx_TouchPoint_pve.prefab";
            touchPointObject = AssetObject.CreateGameObject(path);
        }

        touchPointObject.name = "TouchComboPoint";

        // 非表示にする
        foreach (var meshRenderer in touchPointObject.GetComponentsInChildren<MeshRenderer>())
        {
            meshRenderer.enabled = false;
        }

        // タッチターゲットは81個
        for (int i = 0; i < 81; i++)
        {
            // Child touch_ring_target_1 lands at index 0, so pattern values run from 1 to 81.
            touchPoint.Add(touchPointObject.transform.FindChild("touch_ring_target_" + (i + 1)).gameObject);
        }
    }

    // 成功率
    private float GetStrikingRatio()
    {
        float StrikingRatio = 0f;
        // All touches succeeding gives 1.09 to the combo length: 5 of 5 gives about 1.539.
        // Otherwise 3 of 5 gives 3 × 0.24 + 1.1 = 1.82.
        if (this.SucessCount == fullComboLimit)
        {
            StrikingRatio = Mathf.Pow(1.09f, fullComboLimit);
        }
        else
        {
            StrikingRatio = SucessCount * 0.24f + 1.1f;
        }
        return StrikingRatio;
    }

    /// <summary>
    /// Same formula with both counts supplied; equal counts of 0 take the full-combo branch and
    /// give 1.
    /// </summary>
    public float GetStrikingRatio(int successCount, int comboCount)
    {
        float StrikingRatio = 0f;
        if (successCount == comboCount)
        {
            StrikingRatio = Mathf.Pow(1.09f, comboCount);
        }
        else
        {
            StrikingRatio = successCount * 0.24f + 1.1f;
        }
        return StrikingRatio;
    }

    //必殺ゲージ_プレイヤー攻撃
    public int GetCriticalPointAttack(int damage, int monsterMaxHP)
    {
        damage = (damage < 0 ? 0 : damage);
        // A zero monsterMaxHP makes the float ratio Infinity, which scores 37, or NaN when damage
        // is also 0, which fails every test and scores 22.
        float ratio = (float)damage / (float)monsterMaxHP;

        int point = 0;
        // Bigger hits score more: 250 damage on 1000 HP is ratio 0.25, giving 32.
        if (ratio >= 0.3)
        {
            point = 37;
        }
        else if (ratio >= 0.2)
        {
            point = 32;
        }
        else if (ratio >= 0.1)
        {
            point = 27;
        }
        else
        {
            point = 22;
        }
        return point;
    }

    //必殺ゲージ_敵攻撃
    public float GetCriticalPointPlayerDamaged(int damage, int playerMaxHP)
    {
        damage = (damage <= 0 ? 0 : damage);
        float ratio = (float)damage / (float)playerMaxHP;
        float point = 0f;
        // Tiers multiply the ratio by 305 from 0.6 up, 280 from 0.2, 265 from 0.1, with a flat 26
        // below 0.1; 300 damage of 1000 HP gives 0.3 × 280 = 84.
        if (ratio >= 0.6f)
        {
            point = ratio * 3.05f * 100f;
        }
        else if (ratio >= 0.6)
        {
            point = ratio * 2.95f * 100f;
        }
        else if (ratio >= 0.2)
        {
            point = ratio * 2.80f * 100f;
        }
        else if (ratio >= 0.1)
        {
            point = ratio * 2.65f * 100f;
        }
        else
        {
            point = 26f;
        }

        return point;
    }

    //Abストック_プレイヤー攻撃
    public int GetABPointAttack(int damage, int monsterMaxHP)
    {
        damage = (damage < 0 ? 0 : damage);
        float ratio = (float)damage / (float)monsterMaxHP;

        int point = 0;
        // Unlike the critical gauge, bigger hits score less: a 0.05 ratio gives 54, a 0.35 ratio
        // gives 42.
        if (ratio >= 0.3)
        {
            point = 42;
        }
        else if (ratio >= 0.2)
        {
            point = 46;
        }
        else if (ratio >= 0.1)
        {
            point = 50;
        }
        else
        {
            point = 54;
        }
        return point;
    }

    //Abストック_敵攻撃
    public float GetABPointPlayerDamaged(int damage, int playerMaxHP)
    {
        damage = (damage <= 0 ? 0 : damage);
        float ratio = (float)damage / (float)playerMaxHP;
        float point = 0f;
        // Multipliers fall from 588 to 444 as the ratio drops, with a flat 22 below 0.1; 320 of
        // 1000 HP is ratio 0.32 in the 0.3 tier, about 176.6.
        if (ratio >= 0.35)
        {
            point = ratio * 5.88f * 100f;
        }
        else if (ratio >= 0.3)
        {
            point = ratio * 5.52f * 100f;
        }
        else if (ratio >= 0.25)
        {
            point = ratio * 5.16f * 100f;
        }
        else if (ratio >= 0.2)
        {
            point = ratio * 4.8f * 100f;
        }
        else if (ratio >= 0.1)
        {
            point = ratio * 4.44f * 100f;
        }
        else
        {
            point = 22f;
        }
        return point;
    }

    /// <summary>
    /// Matches a finished tween to its ring by walking each ring's touch_ring_swip child; returns
    /// -1 when no live ring owns it.
    /// </summary>
    public int GetRingListIndex(UITweener tween)
    {
        var swipTarget = tween;
        for (int i = 0; i < ringList.size; i++)
        {
            var ring_swip = ringList[i].transform.parent.Find("touch_ring_swip").GetComponentInChildren<UITweener>();
            if (ring_swip == swipTarget) return i;
        }
        return -1;
    }

    /// <summary>
    /// コンボ開始
    /// </summary>
    public IEnumerator StartCombo(bool isTower, LogicCharacter target, List<int> patten, float interval)
    {
        LoadTouchPoint(isTower, target);
        // The pattern length is the number of touches TouchEnd waits for before reporting the
        // result.
        fullComboLimit = patten.Count;

        //コンボUI表示

        isPlaying = true;
        for (int i = 0; i < patten.Count; i++)
        {
            // Pattern values are 1-based touch point numbers, hence the minus one.
            Collider ring = ringUI.CreateComboRing(isTower, target, touchPoint[(patten[i] - 1)], manager.GetCallReturnGameObject(), -1f);

            //Updateのみ止める時はこれで OFF
            List<UITweener> uiTweenrList = AssetObject.FindComponentsAll<UITweener>(ring.transform.parent.gameObject);
            foreach (var uiTweener in uiTweenrList)
            {
                // Turning off ignoreTimeScale makes the ring tweens follow Time.timeScale, so
                // slowing or stopping time also slows or stops the timeout.
                uiTweener.ignoreTimeScale = false;
            }

            ringList.Add(ring);

            yield return new WaitForSeconds(interval);
        }

        // The extra 0.5 seconds after the last ring keeps isPlaying true a little past spawning;
        // rings may still be live when it turns false.
        yield return new WaitForSeconds(interval + 0.5f);

        isPlaying = false;

        yield return null;
    }

    public bool IsPlaying()
    {
        return isPlaying;
    }

    /// <summary>
    /// A timeout counts as a touch but never as a success; the ring is destroyed after 0.1 seconds.
    /// </summary>
    public void TimeOutDeleteRing(UITweener tween)
    {
        for (int i = 0; i < ringList.size; i++)
        {
            var ringSwip = ringList[i].transform.parent.Find("touch_ring_swip").GetComponentInChildren<UITweener>();
            if (ringSwip == tween)
            {
                Destroy(ringList[i].transform.parent.gameObject, 0.1f); touchCount++;
                ringList.RemoveAt(i);
                break;
            }
        }

        // Runs even when no ring matched, so touchCount is checked against the pattern length
        // after every timeout callback.
        TouchEnd();
    }

    /// <summary>
    /// Touch情報拾う　危険なUpdateを止めて
    /// </summary>
    public void ScreenRayComboCheck(Camera camera)
    {
        // Input.mousePosition is the screen point, and only colliders within 100 units along the
        // ray count as hits.
        Ray ray = camera.ScreenPointToRay(Input.mousePosition);
        var hit = new RaycastHit();
        for (int i = 0; i < ringList.size; i++)
        {
            if (ringList[i] != null)
            {
                if (ringList[i].Raycast(ray, out hit, 100f))
                {
                    TouchCheck(i);
                }
            }
        }
    }

    private void TouchCheck(int index)
    {
        if (this.ringList.size > index)
        {
            touchCount++;

            Vector3 scale = ringList[index].transform.parent.Find("touch_ring_swip").localScale;
            // A hit succeeds only while the swipe ring's x scale is between 0.12 and 0.25
            // inclusive; 0.2 succeeds, 0.3 misses.
            bool isSucess = (0.12f <= scale.x  && scale.x <= 0.25f);
            if (isSucess)
            {
                this.SucessCount++;
                // The effect must be shown before the ring is removed, because it reads the ring's
                // position through its index.
                ShowComboMessage(index, this.SucessCount);
                string sound = (this.SucessCount == fullComboLimit) ? "snd_combo_last" : "snd_combo_hit";
                if (this.manager != null)
                {
                    this.manager.TouchSound(sound);
                }
            }
            else
            {
                ShowComboMiss(index);
            }

            // DestroyImmediate removes the collider at once so the ring cannot be hit again in the
            // same frame.
            DestroyImmediate(ringList[index].transform.parent.gameObject);
            ringList.RemoveAt(index);

            TouchEnd();
        }
    }

    private void TouchEnd()
    {
        // Counters reset only when a manager is present; the ratio is computed before the reset,
        // so it reflects this combo's successes.
        if (touchCount == fullComboLimit)
        {
            if (this.manager != null)
            {
                // 結果
                this.manager.ComboFinish(SucessCount, GetStrikingRatio());
                touchCount = 0;
                SucessCount = 0;
            }
        }
    }

    private void ShowAppearMessage(GameObject uiParentObject, string spriteName)
    {
        var path = "GUI/TouchComboAppear.prefab";
        var go = AssetObject.CreateGameObject(path);

        go.GetComponentInChildren<UISprite>().spriteName = spriteName;
        go.transform.parent = uiParentObject.transform;
        // The banner starts off screen at x -900, slides to 0 in 0.2 seconds, leaves for x 1000
        // after a 0.7 second delay and is destroyed at 1.2 seconds.
        go.transform.localPosition = new Vector3(-900f, 120f, 0f);
        go.transform.localScale = new Vector3(377f, 45f, 0f);

        iTween.MoveTo(go, iTween.Hash("x", 0.0f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        iTween.MoveTo(go, iTween.Hash("x", 1000.0f, "delay", 0.7f, "time", 0.2f, "easetype", iTween.EaseType.linear));
        Destroy(go, 1.2f);
    }

    public void ShowAppearPVEMessage(GameObject uiParentObject)
    {
        ShowAppearMessage(uiParentObject, "InGame_img_HyperAttackMode");
    }

    public void ShowAppearPVPMessage(GameObject uiParentObject)
    {
        ShowAppearMessage(uiParentObject, "InGame_img_DestructivelMode");
    }


    /// <summary>
    /// コンボ表示
    /// </summary>
    public void ShowComboMessage(int ringIndex, int sucessCount)
    {
        if (this.ringList.size > ringIndex)
        {
            string name;
            // The last success of a full combo uses suffix 7; otherwise the count is appended, so
            // the 3rd success of 5 loads fx_touch_combo03.
            if (fullComboLimit == sucessCount)
            {
                name = comboName + "7";
            }
            else
            {
                name = comboName + sucessCount;
            }
            name = "Effect/Combo/" + name + ".prefab";
            var go = AssetObject.CreateGameObject(name);
            go.transform.parent = ringUI.comboGroup.transform;
            // Effect and ring root both sit under comboGroup, so copying the local position places
            // the effect on the ring.
            go.transform.localPosition = ringList[ringIndex].transform.parent.transform.localPosition;
            go.transform.localScale = new Vector3(1f, 1f, 1f);

            Destroy(go, 1.5f);
        }
    }

    public void ShowComboMiss(int ringIndex)
    {
        if (this.ringList.size > ringIndex)
        {
            string name;
            // Placed like the success effect and removed after 1.5 seconds.
            name = "Effect/Combo/fx_touch_combo_miss.prefab";
            var go = AssetObject.CreateGameObject(name);
            go.transform.parent = ringUI.comboGroup.transform;
            go.transform.localPosition = ringList[ringIndex].transform.parent.transform.localPosition;
            go.transform.localScale = new Vector3(1f, 1f, 1f);

            Destroy(go, 1.5f);
        }
    }
}
