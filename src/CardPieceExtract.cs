/*
 * Hosts the card-piece cut scene as a popup over a battle. Awake hides the GUI frame camera, hooks
 * the front camera's screen touch and finds the cut-scene controller. PlayCardPiece then passes it
 * the card data, fills up to six piece icons, clears the battle's main camera tag and opens the
 * popup. After the controller reports that its direction finished, the first touch or cancel plays
 * the destroy clip and tells the manager. Update then waits for the destroy to finish, destroys
 * this object and restores the GUI camera and the battle camera tag.
 */
using System;
using UnityEngine;


public class CardPieceExtract : GuiPopupBehaviour
{
	/// <summary>
	/// True from PlayCardPiece until the first cancel that is acted on, so cancel is ignored before
	/// the scene has been played.
	/// </summary>
	private bool isPlaying;
	public GameObject[] objPiece;
	public GameObject objCurSceneControl;
	private GameObject objRoot;
	private GameObject objCutScene;
	private CardPieceCutSceneControl compScene;
	private BattleScene battleScene;
	private CardPieceExtractManager manager;
	/// <summary>
	/// Stops repeated touches after the finish from replaying the fade-out or notifying the manager
	/// a second time.
	/// </summary>
	private bool isDestroyRequested;


	public CardPieceExtract ()
	{
	}


	public void SetManager (CardPieceExtractManager manager)
	{
		this.manager = manager;
	}


	private void Awake ()
	{
		if (MonoSingleton<GuiFrame>.Verify () == true) {
			Camera guiCamera = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<Camera> ();
			NsRenderManager guiRenderManager = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<NsRenderManager> ();
			// Turned off here and turned back on in Update once the destroy finishes, so the GUI
			// frame camera stays off for the popup's whole life.
			guiCamera.enabled = false;
			guiRenderManager.enabled = false;
		}
		GameObject frontObject = base.transform.FindChild ("ComposeCameraFront").gameObject;
		GameObject backObject = base.transform.FindChild ("ComposeCameraBack").gameObject;
		UICamera touchCamera = frontObject.GetComponent<UICamera> ();
		if (null != touchCamera) {
			touchCamera.eventScreenTouch += this.OnDelegateScreenTouch;
		}
		this.objRoot = base.transform.FindChild ("CardPieceRoot").gameObject;
		this.objCutScene = this.objRoot.transform.FindChild ("CurSceneControl").gameObject;
		this.compScene = this.objCutScene.GetComponent<CardPieceCutSceneControl> ();
		Camera frontCamera = frontObject.GetComponent<Camera> ();
		// Front and back cameras are both adjusted to 4:3.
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
			// Destroy takes effect at the end of the frame, so the rest of this block still runs
			// and restores the cameras.
			UnityEngine.Object.Destroy (base.gameObject);
			if (MonoSingleton<GuiFrame>.Verify () == true) {
				Camera guiCamera = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<Camera> ();
				NsRenderManager guiRenderManager = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<NsRenderManager> ();
				guiCamera.enabled = true;
				guiRenderManager.enabled = true;
			}
			if (null != this.battleScene) {
				this.battleScene.ActiveMainCameraTag (true);
			}
		}
	}


	protected override bool GuiPopupCancel ()
	{
		if (this.isPlaying) {
			// Cancel closes the popup first, then uses the touch path to play the destroy clip
			// once and notify the manager; it returns true whether or not anything happened.
			if (null != this.compScene && this.compScene.IsActiveFinish ()) {
				this.isPlaying = false;
				base.GuiPopupClose ();
				this.OnDelegateScreenTouch ();
			}
		}
		return true;
	}


	public void OnDelegateScreenTouch ()
	{
		// Only the first touch after finishing plays the destroy clip and calls the manager.
		if (!this.isDestroyRequested && null != this.compScene && this.compScene.IsActiveFinish ()) {
			this.isDestroyRequested = true;
			this.compScene.CmdDiectionDestroy ();
			if (null != this.manager) {
				this.manager.CardPieceExtractComplete ();
			}
		}
	}


	private void SetPieceIcon (int piece_index, string IconPath)
	{
		Texture2D texture2D = null;
		texture2D = (ScriptSingleton<AssetFiles>.Instant.LoadAsset (IconPath) as Texture2D);
		// A failed load, or an asset that is not a Texture2D, gives null through the as-cast, so a
		// fixed fallback icon is used instead.
		if (texture2D == null) {
			texture2D = (ScriptSingleton<AssetFiles>.Instant.LoadAsset ("ICON/CARDPIECE/CARDPIECE_WRBOSS_01_1.png") as Texture2D);
		}
		// piece_index must be inside objPiece; PlayCardPiece passes 0 to 5.
		this.objPiece [piece_index].GetComponent<UITexture> ().mainTexture = texture2D;
	}


	public void PlayCardPiece (BattleScene battleScene, SoulPieceGroup pieceGroup, SoulCardData soulCardData, bool upgrade, bool autosell)
	{
		// Card data goes to the component on objCurSceneControl, set from outside, while the
		// finish and destroy checks use the compScene found in Awake.
		if (this.objCurSceneControl) {
			CardPieceCutSceneControl cutSceneControl = this.objCurSceneControl.GetComponent<CardPieceCutSceneControl> ();
			if (null != cutSceneControl) {
				cutSceneControl.AssignSoulCard (soulCardData, upgrade, autosell);
			}
		}
		if (null != battleScene) {
			battleScene.ActiveMainCameraTag (false);
		}
		// Piece numbers start at 1 and slots at 0, so piece 1 goes to objPiece[0] and piece 6 to
		// objPiece[5]; a missing piece leaves its slot's texture unchanged.
		for (int i = 0; i < 6; i++) {
			int i2 = i + 1;
			SoulPieceData soulPieceData = pieceGroup.FindPieceData (i2);
			if (soulPieceData != null) {
				this.SetPieceIcon (i, soulPieceData.Resource.iconPath);
			}
		}
		// Stored so Update can turn the main camera tag back on after the destroy.
		this.battleScene = battleScene;
		base.GuiPopupOpen ();
		this.isPlaying = true;
	}
}
