/*
 * Dispatches the Escape key, which is the Android back button. When the key is released in a
 * back-key scene, with no loading screen playing and no block set, the key is offered to receivers
 * newest first until one returns true to claim it.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class AndroidKey : MonoSingleton<AndroidKey>
{
    // Property.IsChartBoostBackButtonBlock가 true인 동안은 Back버튼 기능을 block함
    public bool IsChartBoostBackButtonBlock { get; set; }

    private List<AndroidKeyReceiver> receiverList = new List<AndroidKeyReceiver>();
    
    private bool isUpdate = true;

    public void Initialize() { }

    public void Register(AndroidKeyReceiver receiver) {
        if (!receiverList.Contains(receiver))
        {
            // Inserting at index 0 makes the most recently registered receiver the first to be
            // asked.
            receiverList.Insert(0, receiver);
        }
    }

    public void Unregister(AndroidKeyReceiver receiver) {
        if (receiverList.Contains(receiver))
        {
            receiverList.Remove(receiver);
        }
    }

    void Update() {
        if ( Input.GetKeyUp(KeyCode.Escape) && ScriptSingleton<SceneGuide>.Verify() && ScriptSingleton<SceneGuide>.Instant.IsAndroidKeyScene() && !IsLoading() && !IsChartBoostBackButtonBlock && this.isUpdate ) {
            // isUpdate is false only while receivers are being called, so a press cannot start a
            // second dispatch during one.
            this.isUpdate = false;

            for ( int i = 0; i < receiverList.Count; ++i ) {
                if ( receiverList[i].PushedAndroidBackButton() ) {
                    break;
                }
            }

            this.isUpdate = true;
        }
    }

    /// <summary>
    /// Reports loading only when GuiFrame exists and has a GuiLoading component that is playing;
    /// otherwise returns false.
    /// </summary>
    private bool IsLoading() {
        if ( MonoSingleton<GuiFrame>.Verify() ) {
            GuiLoading guiLoading = MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>();
            if ( guiLoading != null ) {
                return guiLoading.IsPlaying;
            }
        }

        return false;
    }

    #region Monobehaviour Functions
    void Awake() { }

    void OnDestroy() { }
    #endregion
}
