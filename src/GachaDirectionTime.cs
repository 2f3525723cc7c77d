/*
 * Runs the whole gacha card direction and tracks its progress in a state value. Awake finds the
 * intro, class mark and open-card children, subscribes to the class mark and cut-scene events,
 * hides all three children and enters DS_ACTIVE. Start plays the time clip and shows the intro, or
 * only the child named by playSceneName when totalScenePlay is false. Event keys then move the
 * scene clips forward, while direction_finish and destroy_finish change the state and lock or
 * unlock the GUI frame. CmdDiectionDestroy starts the fade-out between those two steps.
 */
using UnityEngine;


public class GachaDirectionTime : MonoBehaviour
{
	public enum DirectionState
	{
		DS_NONE,
		DS_ACTIVE,
		DS_ACTIVE_FINISH,
		DS_DESTROY_FINISH
	}


	private Animation aniCard;
	private GameObject objCutScene;
	private GameObject objIntro;
	private GameObject objClassMark;
	private GameObject objOpenCard;
	private GachaItemCardOpen classCardOpen;
	private GachaDirectionTime.DirectionState currDS;
	/// <summary>
	/// When false, only the child named by playSceneName is shown, and the class mark is not shown.
	/// </summary>
	public bool totalScenePlay = true;
	public string playSceneName = "ItemCardIntro";


	public GachaDirectionTime ()
	{
	}


	private void Awake ()
	{
		this.aniCard = base.GetComponent<Animation> ();
		this.objCutScene = base.transform.FindChild ("CutSceneControl").gameObject;
		if (this.objCutScene != null) {
			this.objIntro = this.objCutScene.transform.FindChild ("ItemCardIntro").gameObject;
			this.objClassMark = this.objCutScene.transform.FindChild ("ItemCardClassMark").gameObject;
			this.objOpenCard = this.objCutScene.transform.FindChild ("ItemCardOpen").gameObject;
			this.classCardOpen = this.objOpenCard.GetComponent<GachaItemCardOpen> ();
		}
		GachaDirectionTimeClassMark classMark = this.objClassMark.GetComponent<GachaDirectionTimeClassMark> ();
		// The class mark also feeds GachaCutSceneControl; this handler reacts to the scene-end
		// keys, while that one reacts to the star and level end keys.
		classMark.eventFinish += this.OnDelegateActionFinished;
		GachaCutSceneControl cutSceneControl = this.objCutScene.GetComponent<GachaCutSceneControl> ();
		cutSceneControl.eventFinish += this.OnDelegateActionFinished;
		this.objIntro.SetActive (false);
		this.objClassMark.SetActive (false);
		this.objOpenCard.SetActive (false);
		this.currDS = GachaDirectionTime.DirectionState.DS_ACTIVE;
	}


	private void Start ()
	{
		this.aniCard.Play ("GachaCardScene_Time");
		if (this.totalScenePlay) {
			this.objIntro.SetActive (true);
		} else {
            GameObject cutSceneObject = base.transform.FindChild("CutSceneControl").gameObject;
			if (cutSceneObject != null) {
				cutSceneObject.transform.FindChild (this.playSceneName).gameObject.SetActive (true);
			}
		}
		MonoSingleton<JukeBox>.Instant.Play ("GA_CARDINTRO", false);
	}


	private void Update ()
	{
	}


	private void OnEventClassMark ()
	{
		if (this.totalScenePlay && this.objIntro != null) {
			GachaItemCardIntro intro = this.objIntro.GetComponent<GachaItemCardIntro> ();
			if (null != intro) {
				intro.SeceneExit ();
			}
		}
		if (this.totalScenePlay) {
			this.objClassMark.SetActive (true);
		}
	}


	public void OnDelegateActionFinished (GameObject sender, string actKey)
	{
		// Any other key is ignored and leaves the state unchanged.
		if (actKey == "star_scene_end" || actKey == "level_scene_end") {
			Animation sceneAnimation = this.objCutScene.GetComponent<Animation> ();
			if (sceneAnimation != null) {
				sceneAnimation.Play ("GachaCardScene_SceneControl02");
				MonoSingleton<JukeBox>.Instant.Play ("GA_CARDFLIP", false);
			}
		} else if (actKey == "direction_finish") {
			if (MonoSingleton<GuiFrame>.Verify () == true) {
				MonoSingleton<GuiFrame>.Instant.Lock ();
			}
			this.currDS = GachaDirectionTime.DirectionState.DS_ACTIVE_FINISH;
		} else if (actKey == "destroy_finish") {
			if (MonoSingleton<GuiFrame>.Verify () == true) {
				MonoSingleton<GuiFrame>.Instant.Unlock ();
			}
			this.currDS = GachaDirectionTime.DirectionState.DS_DESTROY_FINISH;
		}
	}


	public void CmdDiectionDestroy ()
	{
		Animation sceneAnimation = this.objCutScene.GetComponent<Animation> ();
		if (sceneAnimation != null) {
			sceneAnimation.Play ("GachaCardScene_SceneControl03");
			MonoSingleton<JukeBox>.Instant.Play ("GA_CARDFADEOUT", false);
		}
		// The open-card child is notified along with the fade-out, whether or not the cut-scene
		// Animation exists.
		this.classCardOpen.NotifyActiveFinish ();
	}


	public bool IsActiveFinish ()
	{
		// True only in DS_ACTIVE_FINISH, so it turns false again once the destroy finishes.
		return this.currDS == GachaDirectionTime.DirectionState.DS_ACTIVE_FINISH;
	}


	public bool IsDestroyFinish ()
	{
		return this.currDS == GachaDirectionTime.DirectionState.DS_DESTROY_FINISH;
	}
}
