/*
 * Shows one cloned chat message at a time inside a scene-gated mini chat box, then removes it
 * after a delay. ShowChattingMessage clones the given object under the box's offset node, sizes
 * the box from the message width and starts ShowChattingMessageEx, which destroys the clone and
 * restores the layout captured in Start. Start places the offset node by screen ratio and records
 * that baseline. Update polls until SceneCheck accepts the current scene, then shows the box and
 * disables itself. Show toggles visibility, and button presses go to the manager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using static BattleSword;
public sealed class GuiChattingMini : MonoBehaviour{
    /// <summary>
    /// Baseline sprite scale captured in Start and restored whenever a message expires.
    /// </summary>
    private Vector3 scale;
    
    /// <summary>
    /// Baseline offset position set in Start from the screen ratio and restored together with the
    /// scale.
    /// </summary>
    private Vector3 position;

    /// <summary>
    /// Clone currently displayed; it is replaced and destroyed when a newer message arrives, and
    /// Show uses it to decide whether to restart the timer.
    /// </summary>
    private GameObject chattingCloneObject;

    private GameObject chattingLabelObject;

    /// <summary>
    /// Marks the newest message handed to ShowChattingMessageEx; an older coroutine that finds a
    /// different object here does nothing when its wait ends.
    /// </summary>
    private GameObject chattingMessageObject;

    private GameObject chattingOffsetObject;

    private UISprite chattingMessageSprite;

    /// <summary>
    /// Duration of the last message, reused in full when Show restarts the timer.
    /// </summary>
    private float messageTime;
    /// <summary>
    /// 메니져.
    /// </summary>
    private GuiChattingMiniManager manager;

    /// <summary>
    /// 보이기.
    /// </summary>
    /// <param name='show'>
    /// 보이는지.
    /// </param>
    public void Show(bool show){
        if(show){
            // The object must be active before StartCoroutine below, because Unity cannot start a
            // coroutine on an inactive object.
            this.gameObject.SetActive(show);
            chattingOffsetObject.SetActive(show);
            // Showing turns Update polling off, since the offset node is activated directly here.
            this.enabled = !show;
            // Hiding stopped the shown message's timer, so it starts again.
            if(chattingCloneObject != null){
                StartCoroutine(ShowChattingMessageEx(chattingCloneObject, messageTime));
            }
        }else{
            // Hiding turns off the offset node first and the object last, which also stops any
            // running removal coroutine.
            chattingOffsetObject.SetActive(show);
            this.enabled = !show;
            this.gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// Sets the manager.
    /// </summary>
    /// <param name='manager'>
    /// Manager.
    /// </param>
    public void SetManager(GuiChattingMiniManager manager){
        this.manager = manager;
    }

    /// <summary>
    /// Chattings the message.
    /// </summary>
    /// <param name='chattingObject'>
    /// Chatting object.
    /// </param>
    /// <param name='width'>
    /// Width.
    /// </param>
    /// <param name='time'>
    /// Time.
    /// </param>
    public void ShowChattingMessage(GameObject chattingObject, float width, float time){ 
        // Messages are ignored outside the scenes SceneCheck accepts and while the box is hidden.
        if(SceneCheck () && this.gameObject.activeSelf){
            GameObject messageObject = AssetObject.CreateGameObject(chattingObject);

            if(messageObject != null && chattingOffsetObject != null && chattingOffsetObject.activeSelf){
                // Every box collider on the clone is disabled so the copied message takes no
                // input.
                List<BoxCollider> boxList = AssetObject.FindComponentsAll<BoxCollider>(messageObject);

                foreach(BoxCollider boxItem in boxList){
                    boxItem.enabled = false;
                }

                // Example: width 200 gives a clone at x = -130 (200 × 0.65) and a sprite width of
                // 180 (130 + 50).
                float plusWidth = 50f;
                float changeValue = 0.65f;

                // Destroying the previous clone keeps one message on screen; its pending coroutine
                // then sees a newer object in chattingMessageObject and skips cleanup.
                if(chattingCloneObject != null){
                    Object.Destroy(chattingCloneObject);
                    chattingCloneObject = null;
                }

                chattingCloneObject = messageObject;

                messageObject.transform.parent = chattingOffsetObject.transform;
                messageObject.transform.localScale = new Vector3(changeValue, changeValue, changeValue);
                messageObject.transform.localPosition = new Vector3(-(width * changeValue), -2f, 0f);

                if(chattingMessageSprite != null){
                    float spriteWidth = ((width * changeValue) + plusWidth);
                    chattingMessageSprite.transform.localScale = chattingMessageSprite.transform.localScale.X(spriteWidth);
                }

                // The placeholder label is hidden while a message shows and reappears when it
                // expires.
                if(chattingLabelObject != null){
                    chattingLabelObject.SetActive(false);
                }

                GameObject linkObject = AssetObject.FindGameObject(messageObject, "sprite_Link");

                if(linkObject != null){
                    linkObject.SetActive(false);
                }

                // Each widget found is drawn 100 depth units lower than in the source message.
                UIWidget[] widgetArray = AssetObject.FindComponents<UIWidget>(messageObject);

                for(int i = 0; (i < widgetArray.Length); ++i){
                    widgetArray[i].depth -= 100;
                }

                // Stored so Show can restart the timer for this clone after a hide.
                messageTime = time;
                StartCoroutine(ShowChattingMessageEx(messageObject, time));
            }
        }
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start () {
        // The box sprite, offset node and label are all found by child name; the offset node and
        // label are looked up only when the sprite exists.
        chattingMessageSprite = AssetObject.FindComponent<UISprite> (this.gameObject, "MessageBox( Sprite )");

        if(chattingMessageSprite != null){
            chattingOffsetObject = AssetObject.FindGameObject(this.gameObject, "offset_MessageBox");
            
            if(chattingOffsetObject != null){
                // 3:2, 4:3 and unlisted ratios use 205; 16:9 and 16:10 use 228.
                float aspectY = 0;
                switch(ScreenDevice.RatioType) {
                case ScreenDevice.RatioTypes.r3x2:
                    aspectY = 205;
                    break;
                case ScreenDevice.RatioTypes.r4x3:
                    aspectY = 205;
                    break;
                case ScreenDevice.RatioTypes.r16x9:
                    aspectY = 228;
                    break;
                case ScreenDevice.RatioTypes.r16x10:
                    aspectY = 228;
                    break;
                default:
                    aspectY = 205;
                    break;
                }

                chattingOffsetObject.transform.localPosition = chattingOffsetObject.transform.localPosition.Y(aspectY);

                // Recorded after the ratio adjustment so each expiring message restores this
                // layout.
                position = chattingOffsetObject.transform.localPosition;
                scale = chattingMessageSprite.transform.localScale;
            }

            chattingLabelObject = AssetObject.FindGameObject(this.gameObject, "txt_Label");
        }
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    private void Update () {
        // Runs while the component is enabled; once a listed scene is current it activates the
        // offset node and turns itself off, so the check repeats only until it first succeeds.
        if(SceneCheck () ){
            chattingOffsetObject.SetActive (true);
            this.enabled = false;
        }
    }

    /// <summary>
    /// Shows the chatting message ex.
    /// </summary>
    /// <returns>
    /// The chatting message ex.
    /// </returns>
    /// <param name='chattingObject'>
    /// Chatting object.
    /// </param>
    /// <param name='delay'>
    /// Delay.
    /// </param>
    private IEnumerator ShowChattingMessageEx(GameObject chattingObject, float delay){
        // Written before the wait so a later call can overwrite it, letting this coroutine tell
        // whether its message is still the newest.
        chattingMessageObject = chattingObject;

        yield return new WaitForSeconds(delay);

        // False when a newer message replaced this one during the wait, and the newer coroutine
        // handles cleanup. After destruction, Unity's null comparison treats chattingCloneObject
        // as null, so Show no longer restarts a timer for it.
        if(chattingMessageObject == chattingObject){
            if(chattingLabelObject != null){
                chattingLabelObject.SetActive(true);
            }

            Object.Destroy(chattingObject);
            chattingOffsetObject.transform.localPosition = position;
            chattingMessageSprite.transform.localScale = scale;
        }
    }
    
    /// <summary>
    /// Scenes the check.
    /// </summary>
    /// <returns>
    /// The check.
    /// </returns>
    private bool SceneCheck(){
        // Returns true for the fifteen scenes in this chain and false for any other; each test
        // queries the scene guide singleton again.
        if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.MainLobbyScene)) {

            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.WorldMapScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.ArenaSelectScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.BattleBossScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.BattleTowerScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.BattleMissionScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.BattleHuntingScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.BattleRankingScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.BattleRevengeScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.NewShopScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.SkillTreeScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.SoulCardScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.ItemInventoryScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.IllustratedCardBookScene)) {
            
            return true;
        } else if (ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(Scene.SpatiotemporalTowerScene)) {
            
            return true;
        } 
        
        return false;
    }

    /// <summary>
    /// Pushed the chatting mini button.
    /// </summary>
    private void PushedChattingMiniButton(){
        // Forwards the press only after SetManager has supplied a manager; otherwise it is
        // ignored.
        if(manager != null){
            manager.PushedChattingMiniButton();
        }
    }
}
