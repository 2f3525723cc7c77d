using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// UI관련 전역 타이머
/// - 에너지
/// - 골드 감소 이벤트 타이머
/// </summary>
public sealed class UIGlobalTimer : MonoSingleton<UIGlobalTimer>
{
    /// <summary>
    /// A countdown in whole seconds: tick is the remaining count and interval both the wall-clock
    /// seconds per step and the amount taken off.
    /// </summary>
    public class TimerStruct
    {
        private int defaultTick;
        public int tick;
        public bool repeat;
        public int interval;

        public GameObject target;
        public string function;

        public bool isPlaying;
        public DateTime endDate;

        public TimerStruct(int defaultTick, bool repeat, int interval)
        {
            this.defaultTick = defaultTick;
            this.tick = defaultTick;
            this.repeat = repeat;
            this.interval = interval;

            this.target = null;
            this.function = string.Empty;

            this.isPlaying = true;
            // Time is measured from construction on wall-clock DateTime.Now, so changing the
            // device clock also moves the countdown.
            this.endDate = DateTime.Now;
        }

        public void Repeat()
        {
            this.tick = defaultTick;
            this.endDate = DateTime.Now;
        }
    }

    private UIGlobalTimerManager manager;

    public readonly string SaleItemPrefix = "Sale_";
    public readonly string BuffItemPrefix = "Buff_";
    public readonly string PeriodItemPrefix = "Period_";

    private List<string> unregisterList = new List<string>();
    private Dictionary<string, TimerStruct> registerTimer = new Dictionary<string, TimerStruct>();

    public void Initialize()
    {
    }

    public void SetManager(UIGlobalTimerManager manager)
    {
        this.manager = manager;
    }

    /// <summary>
    /// 타이머가 필요한데 등록이 안되어 있다면 등록해.
    /// - defaultTick : 기본 초단위.
    /// - repeat : 반복여부
    /// - interval : 단위 ( 초 단위로 감소. )
    /// </summary>
    /// <param name="name">Name.</param>
    /// <param name="tick">Tick.</param>
    public void RegisterTimer(string name, int defaultTick, bool repeat = false, int interval = 1)
    {
        if (registerTimer.ContainsKey(name)) {
            // Registering an existing name replaces it, dropping its target and current tick.
            registerTimer.Remove(name);
            unregisterList.Remove(name);
        }
        registerTimer.Add(name, new TimerStruct(defaultTick, repeat, interval));
    }

    /// <summary>
    /// 언레지스터 타이머.
    /// - 등록 해제.
    /// </summary>
    private void UnRegisterTimer()
    {
        foreach (string name in unregisterList) {
            registerTimer.Remove(name);
        }

        unregisterList.Clear();
    }

    /// <summary>
    /// 특정 키를 선택적으로 등록해제합니다.
    /// </summary>
    /// <param name="key">Key.</param>
    public void UnRegisterTimer(string key)
    {
        // Throws if the key is not registered. Removal is deferred to the end of Update so the
        // dictionary is never changed while it is iterated there.
        registerTimer[key].isPlaying = false;
        if (!unregisterList.Contains(key)) {
            unregisterList.Add(key);
        }
    }

    /// <summary>
    /// 데이터가 등록됐는지 확인
    /// </summary>
    /// <returns><c>true</c>, if register was ised, <c>false</c> otherwise.</returns>
    /// <param name="name">Name.</param>
    public bool IsRegister(string name)
    {
        return registerTimer.ContainsKey(name);
    }

    /// <summary>
    /// 반복여부 컬럼 체크.
    /// </summary>
    /// <returns><c>true</c>, if repeat was ised, <c>false</c> otherwise.</returns>
    /// <param name="name">Name.</param>
    public bool IsRepeat(string name)
    {
        if (registerTimer.ContainsKey(name)) {
            return registerTimer[name].repeat;
        }

        return false;
    }

    /// <summary>
    /// 특정 타이머가 활성화 됐는지 체크
    /// </summary>
    /// <returns><c>true</c>, if playing was ised, <c>false</c> otherwise.</returns>
    /// <param name="name">Name.</param>
    public bool IsPlaying(string name)
    {
        if (registerTimer.ContainsKey(name)) {
            return registerTimer[name].isPlaying;
        }

        return false;
    }

    /// <summary>
    /// 타이머에 특정게임 오브젝트와 함수를 등록해서 시간이 도달하면 해당 오브젝트의 함수를 호출함.
    /// </summary>
    /// <returns><c>true</c>, if object was added, <c>false</c> otherwise.</returns>
    /// <param name="timerName">Timer name.</param>
    /// <param name="target">Target.</param>
    /// <param name="function">Function.</param>
    public bool AddObject(string timerName, GameObject target, string function)
    {
        if (registerTimer.ContainsKey(timerName)) {
            TimerStruct timer = registerTimer[timerName];
            timer.isPlaying = false;
            timer.target = target;
            timer.function = function;
            timer.isPlaying = true;
            return true;
        }

        return false;
    }

    /// <summary>
    /// 글로벌 타이머 조정.
    /// </summary>
    /// <param name="timerName">Timer name.</param>
    /// <param name="tick">Tick.</param>
    public void AdjustTimer(string timerName, int tick)
    {
        if (registerTimer.ContainsKey(timerName)) {
            TimerStruct timer = registerTimer[timerName];
            timer.isPlaying = false;
            timer.tick = tick;
            timer.isPlaying = true;
        }
    }

    /// <summary>
    /// 타이머를 끈다.
    /// </summary>
    /// <returns><c>true</c>, if object was disabled, <c>false</c> otherwise.</returns>
    /// <param name="timerName">Timer name.</param>
    public bool DisableObject(string timerName)
    {
        if (registerTimer.ContainsKey(timerName)) {
            TimerStruct timer = registerTimer[timerName];
            timer.target = null;
            timer.function = string.Empty;
            return true;
        }

        return false;
    }

    public void DisableTimer(string key)
    {
        if (registerTimer.ContainsKey(key)) {
            registerTimer[key].isPlaying = false;
            registerTimer[key].tick = 0;
        }
    }

    /// <summary>
    /// 타이머 구조체를 가져옵니다.
    /// </summary>
    /// <returns>The timer struct.</returns>
    /// <param name="timerName">Timer name.</param>
    public TimerStruct GetTimerStruct(string timerName)
    {
        if (registerTimer.ContainsKey(timerName)) {
            return registerTimer[timerName];
        }

        return null;
    }

    /// <summary>
    /// 타이머를 얻는다
    /// </summary>
    /// <returns>The current timer.</returns>
    /// <param name="timerName">Timer name.</param>
    public TimeSpan GetCurrentTimer(string timerName)
    {
        if (registerTimer.ContainsKey(timerName)) {
            int returnSec = 0;
            TimerStruct timer = registerTimer[timerName];
            // Once an interval has passed this read returns the next value, leaving tick and
            // endDate for Update to step.
            if ((DateTime.Now - timer.endDate).TotalSeconds >= timer.interval) {
                returnSec = timer.tick - timer.interval;
            }
            else {
                returnSec = timer.tick;
            }

            return new TimeSpan(0, 0, returnSec);
        }

        return new TimeSpan();
    }

    /// <summary>
    /// 특가 & 기간제 할인 Count
    /// </summary>
    /// <returns>The count special sale timer.</returns>
    public int GetCountSpecialSaleTimer()
    {
        int result = 0;
        foreach (KeyValuePair<string, TimerStruct> timer in registerTimer) {
            // Matching is by substring, so the prefix may sit anywhere in the key.
            if (timer.Key.Contains(SaleItemPrefix) || timer.Key.Contains(PeriodItemPrefix)) {
                result++;
            }
        }

        return result;
    }

    public void DisableAllSalePeriodTimer()
    {
        foreach (KeyValuePair<string, TimerStruct> timer in registerTimer) {
            if (timer.Key.Contains(SaleItemPrefix) || timer.Key.Contains(PeriodItemPrefix)) {
                timer.Value.isPlaying = false;
                timer.Value.tick = 0;
            }
        }
    }

    private void Awake()
    {
        HideInHierarchy();
        Ready();
    }

    void OnDestroy()
    {
        Destroy();
    }

    /// <summary>
    /// Raises the application pause event.
    /// </summary>
    /// <param name="pause">If set to <c>true</c> pause.</param>
    void OnApplicationPause(bool pause)
    {
        // Only resume is handled; time spent paused is caught up in one step rather than frame by
        // frame.
        if (!pause) {
            ResumeTimer();
        }
    }

    /// <summary>
    /// 일시정지 동안 지난 시간만큼 타이머 진행.
    /// </summary>
    private void ResumeTimer()
    {
        foreach (KeyValuePair<string, TimerStruct> timer in registerTimer) {

            // 활성 상태의 타이머
            if (timer.Value.isPlaying) {
                TimeSpan elapsed = DateTime.Now - timer.Value.endDate;
                if (elapsed.TotalSeconds >= timer.Value.interval) {
                    // Paused time is counted in whole intervals, e.g. 25 s at interval 10
                    // counts 2; tick is lowered by count times interval.
                    int passCount = Mathf.FloorToInt((float)(elapsed.TotalSeconds / timer.Value.interval));
                    timer.Value.tick -= passCount * timer.Value.interval;
                    // The end time moves on by the intervals counted, so the part of an interval
                    // left over still counts towards the next step.
                    timer.Value.endDate = timer.Value.endDate.AddSeconds(passCount * timer.Value.interval);
                    if (timer.Value.target != null) {
                        // Receivers are called by SendMessage with the remaining TimeSpan; a tick
                        // below zero gives a negative span.
                        timer.Value.target.SendMessage(timer.Value.function, new TimeSpan(0, 0, timer.Value.tick), SendMessageOptions.DontRequireReceiver);

                        if (timer.Value.function.Contains("RankBattleEnergy")) {
                            ResumeTimerRankBattleEnergy(timer.Value, passCount);
                        }
                        else if (timer.Value.function.Contains("Energy")) {
                            ResumeTimerEnergy(timer.Value, passCount);
                        }
                    }

                    if (timer.Value.tick <= 0 && timer.Value.repeat) {
                        timer.Value.Repeat();
                    }
                    else if (timer.Value.tick <= 0) {
                        timer.Value.isPlaying = false;
                        if (manager != null) {
                            manager.UIGlobalTimerFinish(timer.Key);
                        }
                    }
                }
            }
        }
    }

    void Update()
    {
        foreach (KeyValuePair<string, TimerStruct> timer in registerTimer) {

            // 활성 상태의 타이머
            if (timer.Value.isPlaying) {
                // 초 단위 타이머
                if ((DateTime.Now - timer.Value.endDate).TotalSeconds >= timer.Value.interval) {
                    // Checked each frame, one step at most per frame; a long gap is still one step
                    // here, the pause path handles catching up.
                    timer.Value.tick -= timer.Value.interval;
                    if (timer.Value.target != null) {
                        timer.Value.target.SendMessage(timer.Value.function, new TimeSpan(0, 0, timer.Value.tick), SendMessageOptions.DontRequireReceiver);
                    }

                    // Repeating timers restart at their default tick; others stop and report once
                    // to the manager, and stay registered until UnRegisterTimer(key).
                    if (timer.Value.tick <= 0 && timer.Value.repeat) {
                        timer.Value.Repeat();
                    }
                    else if (timer.Value.tick <= 0) {
                        timer.Value.isPlaying = false;
                        if (manager != null) {
                            manager.UIGlobalTimerFinish(timer.Key);
                        }
                    }

                    timer.Value.endDate = DateTime.Now;
                }
            }
        }

        // 타이머 해제처리.
        UnRegisterTimer();
    }

    private void ResumeTimerEnergy(TimerStruct str, int value)
    {
    }

    private void ResumeTimerRankBattleEnergy(TimerStruct str, int value)
    {
    }
}
