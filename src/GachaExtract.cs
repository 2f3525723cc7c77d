/*
 * Hosts the gacha extract popup. Awake turns off the main GUI camera and its NsRenderManager,
 * hooks the back camera's screen touch, finds the direction timer and cut-scene control under
 * GachaExtractRoot, and fits both gacha cameras with ScreenRateFor4to3. An Assign method passes
 * the card data and a grade count to the cut-scene control, and the overloads that take a callback
 * also subscribe it and open the popup. Once the direction reports active finish, a touch or
 * cancel requests the destroy direction once. Update polls for its end, turns the main camera back
 * on, destroys the popup and raises OnDirectionEndEvent.
 */
using UnityEngine;

public class GachaExtract : GuiPopupBehaviour
{
	public GameObject objItemCard;

	private GameObject objRoot = null;
	private GameObject objCutScene = null;
	private GachaDirectionTime classDirectionTime = null;
	private GachaCutSceneControl compControl = null;
	/// <summary>
	/// Makes only the first qualifying touch or cancel start the destroy direction.
	/// </summary>
	private bool isDestroyRequested = false;
	
	//----------------------------
	// Data.
	//----------------------------
	private SoulCardData soulCardData = null;
	private ItemEquipmentData itemCardData = null;
	private ItemGrowthStoneData stoneData = null;
	
	// CONTROL HANDLING METHOD.
	public delegate void OnDirectionEnd();
	/// <summary>
	/// Raised from Update after the destroy direction finishes.
	/// </summary>
	public event OnDirectionEnd OnDirectionEndEvent;

	void Awake()
	{
		#region Screen Rate Ignore.
		// ------------------------------------------
		// 스크린 비율 조절 방식에 따른
		// 메인 카메라를 잠시 중지시킴.
		// ------------------------------------------
		// 스크린 픽셀을 유지시키는 방식의 경우는 메인 카메라를 잠시 중지시킴.
		if (MonoSingleton<GuiFrame>.Verify() == true)
		{
			Camera mainCamera = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<Camera>();
			if (mainCamera != null)
			{
				// NsRenderManager
				NsRenderManager render = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<NsRenderManager>();
				if (render != null)
					render.enabled = false;

				// Turned back on in Update once the destroy direction has finished.
				mainCamera.enabled = false;
			}
		}

		#endregion /// @end Screen Rate Ignore.

		GameObject objCameraFront = transform.FindChild("GachaCameraFront").gameObject;
		GameObject objCameraBack = transform.FindChild("GachaCameraBack").gameObject;

		UICamera touchControlBack = objCameraBack.GetComponent<UICamera>();
		if (touchControlBack != null)
		{
			// Touches on the back camera reach OnDelegateScreenTouch.
			touchControlBack.eventScreenTouch += OnDelegateScreenTouch;
		}

		objRoot = transform.FindChild("GachaExtractRoot").gameObject;
		objCutScene = objRoot.transform.FindChild("CutSceneControl").gameObject;
		classDirectionTime = objRoot.GetComponent<GachaDirectionTime>();
		compControl = objCutScene.GetComponent<GachaCutSceneControl>();

		#region Scene Rate Set (For 4:3).
		// 스크린 사이즈에 맞춰서 스크린 오브젝트 만큼을 조절해준다.
		// - 촬영 시간을 단축시키기 위해 간이 조치를 함.
		Camera camFront = objCameraFront.GetComponent<Camera>();
		Camera camBack	= objCameraBack.GetComponent<Camera>();
		GlobalUtility.ScreenRateFor4to3(camFront);
		GlobalUtility.ScreenRateFor4to3(camBack);
		#endregion /// @end Scene Rate Set. (For 4:3)
	}

	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
		// Polled every frame. Unity defers Destroy to the end of the frame, so the event below
		// still runs on a live object.
		if (classDirectionTime.IsDestroyFinish() == true)
		{
			if (MonoSingleton<GuiFrame>.Verify() == true)
			{
				Camera mainCamera = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<Camera>();
				if (mainCamera != null)
				{
					// NsRenderManager
					NsRenderManager render = MonoSingleton<GuiFrame>.Instant.Camera.gameObject.GetComponent<NsRenderManager>();
					if (render != null)
						render.enabled = true;

					mainCamera.enabled = true;
				}
			}

			// Destroy.
			Destroy(gameObject);

			if (OnDirectionEndEvent != null)
			{
				OnDirectionEndEvent();
			}
		}
	}

	public void OnDelegateScreenTouch()
	{
		// Only the first touch after finishing plays the destroy clip.
		if (isDestroyRequested == false && classDirectionTime.IsActiveFinish() == true)
		{
			isDestroyRequested = true;
			classDirectionTime.CmdDiectionDestroy();
		}
	}

	/// <summary>
	/// Each call adds the callback again. Data is assigned before GuiPopupOpen.
	/// </summary>
	public void AssignSoulCard(SoulCardData cardData, OnDirectionEnd endEvent)
    {
		OnDirectionEndEvent += endEvent;

		AssignSoulCard( cardData );
		GuiPopupOpen();
	}

	public void AssignSoulCard(SoulCardData cardData)
	{
		// Without the cut-scene control nothing is assigned or stored, but the callback overload
		// still opens the popup.
		if (compControl == null)
			return;

		// Integer division gives the level-mark count. A maxLevel of 30 gives 3, and 25 gives 2.
		// The true flag selects the soul card path.
		int gradeScale = cardData.Spec.maxLevel / 10;
		compControl.AssignAttribute(true, gradeScale);
		compControl.AssignSoulCard(cardData);
		soulCardData = cardData;
	}

	public void AssignItemCard(ItemEquipmentData itemData, OnDirectionEnd endEvent)
	{
		OnDirectionEndEvent += endEvent;

		AssignItemCard( itemData );
		GuiPopupOpen();
	}

	public void AssignItemCard(ItemEquipmentData itemData)
	{
		if (compControl == null)
			return;

		// The item grade is passed unchanged, and false selects the star path.
		int gradeScale = itemData.Spec.grade;
		compControl.AssignAttribute(false, gradeScale);
		compControl.AssignItemCard(itemData);
		itemCardData = itemData;
    }

	public void AssignGrowthStone(ItemGrowthStoneData stoneData, OnDirectionEnd endEvent)
    {
		OnDirectionEndEvent += endEvent;

		AssignGrowthStone(stoneData);
		GuiPopupOpen();
	}

	public void AssignGrowthStone(ItemGrowthStoneData stoneData)
	{
		if (compControl == null)
			return;

		int gradeScale = stoneData.Spec.grade;
		compControl.AssignAttribute(false, gradeScale);
		compControl.AssignGrowthStone(stoneData);
		this.stoneData = stoneData;
    }

	/// <summary>
	/// Before active finish, cancel does nothing but still returns true. After it, cancel goes
	/// through the touch path and closes the popup.
	/// </summary>
	protected override bool GuiPopupCancel() 
	{
		if(classDirectionTime.IsActiveFinish() == true)
		{
			OnDelegateScreenTouch();
			GuiPopupClose();
		}

		return true;
	}
}
