/*
 * Hosts the compose cut scene as a popup. ComposeSoulCard stores copies of the two source cards in
 * static fields, and a later AssignSoulCard on an instance passes them with the new card to the
 * cut-scene controller and opens the popup. Awake hides the GUI frame camera and hooks the front
 * camera's touch. Once the controller reports finished, the first touch or cancel plays the
 * destroy clip and closes the popup. When the destroy ends, Update destroys this object and
 * restores the GUI camera.
 */
using System;
using UnityEngine;


public class ComposeExtract : GuiPopupBehaviour
{
	/// <summary>
	/// Static, so the source cards outlive any instance and stay until the next ComposeSoulCard; if
	/// that was never called they are null and no source cards are shown.
	/// </summary>
	private static SoulCardData soulCard2;
	private GameObject objRoot;
	private GameObject objCutScene;
	private ComposeCutSceneControl compScene;
	private bool isDestroyRequested;


	public ComposeExtract ()
	{
	}


	private static SoulCardData soulCard1 = null;


	protected override bool GuiPopupCancel ()
	{
		if (null != this.compScene && this.compScene.IsActiveFinish ()) {
			this.OnDelegateScreenTouch ();
		}
		return true;
	}


	private void Awake ()
	{
		if (MonoSingleton<GuiFrame>.Verify () == true) {
			Camera guiCamera = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<Camera> ();
			NsRenderManager guiRenderManager = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<NsRenderManager> ();
			guiCamera.enabled = false;
			guiRenderManager.enabled = false;
		}
		GameObject frontObject = base.transform.FindChild ("ComposeCameraFront").gameObject;
		GameObject backObject = base.transform.FindChild ("ComposeCameraBack").gameObject;
		UICamera touchCamera = frontObject.GetComponent<UICamera> ();
		if (null != touchCamera) {
			touchCamera.eventScreenTouch += this.OnDelegateScreenTouch;
		}
		this.objRoot = base.transform.FindChild ("ComposeRoot").gameObject;
		this.objCutScene = this.objRoot.transform.FindChild ("CutSceneControl").gameObject;
		this.compScene = this.objCutScene.GetComponent<ComposeCutSceneControl> ();
		Camera frontCamera = frontObject.GetComponent<Camera> ();
		// Each value comes from its own camera object, so both cameras are adjusted.
		Camera backCamera = backObject.GetComponent<Camera> ();
		GlobalUtility.ScreenRateFor4to3 (frontCamera);
		GlobalUtility.ScreenRateFor4to3 (backCamera);
	}


	private void Start ()
	{
	}


	private void Update ()
	{
		if (this.compScene.IsDestroyFinish ()) {
			UnityEngine.Object.Destroy (base.gameObject);
			if (MonoSingleton<GuiFrame>.Verify () == true) {
				Camera guiCamera = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<Camera> ();
				NsRenderManager guiRenderManager = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<NsRenderManager> ();
				guiCamera.enabled = true;
				guiRenderManager.enabled = true;
			}
		}
	}


	public void OnDelegateScreenTouch ()
	{
		// Only the first touch after finishing plays the destroy clip and closes the popup.
		if (!this.isDestroyRequested && null != this.compScene && this.compScene.IsActiveFinish ()) {
			this.isDestroyRequested = true;
			this.compScene.CmdDiectionDestroy ();
			base.GuiPopupClose ();
		}
	}


	public void AssignSoulCard (SoulCardData newCardData)
	{
		// Must follow Awake, which finds compScene; the popup opens right after the data is handed
		// over.
		this.compScene.AssignSoulCard (ComposeExtract.soulCard1, ComposeExtract.soulCard2, newCardData);
		base.GuiPopupOpen ();
	}


	public static void ComposeSoulCard (SoulCardData soulCard1, SoulCardData soulCard2)
	{
		// Builds new SoulCardData objects from the arguments instead of keeping the caller's
		// references.
		ComposeExtract.soulCard1 = new SoulCardData (soulCard1);
		ComposeExtract.soulCard2 = new SoulCardData (soulCard2);
	}
}
