/*
 * Runs a loading screen made of background art, a random tooltip and a progress bar. Awake caches
 * the widgets and the panel's on-screen position. LoadTip fills the tooltip list that Begin draws
 * from. Begin resets the step count and shows the panel, Next and Finish move the slider, and
 * Clear releases the art and parks the panel off screen. ShowLastScreen instead displays a capture
 * of the current screen, which Clear fades out with a TweenAlpha; while that capture is held, Show
 * and Begin do nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class GuiLoading : MonoBehaviour
{
	// 로딩 종류
	public enum Types
	{
		Init,
		Battle,
		WorldMap,
		/// <summary>
		/// UpdateText has no branch for Tutorial, so a tutorial load keeps whatever tip was shown
		/// before.
		/// </summary>
		Tutorial,
	}

	/// <summary>
	/// One tooltip table row, flattened: which loading types may show it, plus its localized text.
	/// </summary>
	private struct ToolTip
	{
		public bool init;
		public bool battle;
		public bool worldMap;
		public bool tutorial;
		public string text;

		public ToolTip(bool init, bool battle, bool worldMap, bool tutorial, string text)
		{
			this.init = init;
			this.battle = battle;
			this.worldMap = worldMap;
			this.tutorial = tutorial;
			this.text = text;
		}
	}

	private int total;
	private int count;
	private UILabel tipLabel;
	private UILabel loadLabel;
	private UILabel stateLabel;
	private UISlider uiSlider;
	private GameObject loadingObject;
	private UITexture artTexture;
	private string artTexturePath;
	private TweenAlpha lastScreenAction;
	private Texture2D lastScreenTexture;
	private GameObject lastScreenObject1;
	private GameObject lastScreenObject2;
	private GameObject progressObject;
	private List<ToolTip> toolTipList = new List<ToolTip>();
	/// <summary>
	/// Art widget position captured in Awake; LoadArt restores it because LoadLastScreen moves the
	/// widget.
	/// </summary>
	private Vector3 artPosition = Vector3.zero;
	/// <summary>
	/// Panel's on-screen position; HideScreen moves the panel to x = 10000, and the show paths move
	/// it back here.
	/// </summary>
	private Vector3 origianlPos = Vector3.zero;
	private GuiLoadingManager manager;

	/// <summary>
	/// Set true by the show paths and false only by Clear.
	/// </summary>
	public bool IsPlaying { get; private set; }

	public void SetManager(GuiLoadingManager manager)
	{
		this.manager = manager;
	}

	public void Clear()
	{
		if (artTexture != null)
		{
			ClearArtTexture();
		}

		if (manager != null)
		{
			manager.CloseLoadingImage();
		}

		IsPlaying = false;
	}

	public void Show()
	{
		LoadArt();

		// Unlike Begin, this hides the progress bar and leaves count, total and the tip unchanged.
		if (lastScreenTexture == null)
		{
			loadingObject.transform.parent.gameObject.SetActive(true);
			loadingObject.transform.localPosition = origianlPos;
			lastScreenObject1.SetActive(true);
			lastScreenObject2.SetActive(true);
			progressObject.SetActive(false);
			IsPlaying = true;
		}
	}

	public void Begin(Types type, int total)
	{
		LoadArt();

		if (lastScreenTexture == null)
		{
			loadingObject.transform.parent.gameObject.SetActive(true);
			loadingObject.transform.localPosition = origianlPos;
			lastScreenObject1.SetActive(true);
			lastScreenObject2.SetActive(true);
			progressObject.SetActive(true);

			count = 0;
			// count starts at 0, so the slider opens empty and fills as Next adds steps toward
			// total.
			this.total = total;
			UpdateText(type);
			UpdateGauge();
			IsPlaying = true;
		}
	}

	public void Begin(Types type, int total, int tutorialIndex)
	{
		// A positive tutorialIndex loads tutorial art; 0 behaves like the overload above.
		LoadArt(tutorialIndex);

		if (lastScreenTexture == null)
		{
			loadingObject.transform.parent.gameObject.SetActive(true);
			loadingObject.transform.localPosition = origianlPos;
			lastScreenObject1.SetActive(true);
			lastScreenObject2.SetActive(true);
			progressObject.SetActive(true);

			count = 0;
			this.total = total;
			UpdateText(type);
			UpdateGauge();
			IsPlaying = true;
		}
	}

	public void ShowLastScreen()
	{
		if (LoadLastScreen())
		{
			loadingObject.transform.parent.gameObject.SetActive(true);
			loadingObject.transform.localPosition = origianlPos;
			// Hides the bottom anchor and top background so only the captured screen shows; the
			// progress object is left as it was.
			lastScreenObject1.SetActive(false);
			lastScreenObject2.SetActive(false);
			IsPlaying = true;
		}
	}

	public object Next()
	{
		Next(1);
		return null;
	}

	public void Next(int count)
	{
		this.count += count;

		// Clamped at total so extra Next calls keep the bar full; there is no lower clamp.
		if (this.count > total)
		{
			this.count = total;
		}

		UpdateGauge();
	}

	public void Finish()
	{
		count = total;
		UpdateGauge();
	}

	public void LoadTip()
	{
		// Appends to toolTipList without clearing it, so a second call adds each tip again and
		// raises its odds in UpdateText.
		LoadToolTips();
	}

	public void SetText(string text)
	{
		stateLabel.text = text;
	}

	private void Awake()
	{
		IsPlaying = false;

		loadingObject = AssetObject.FindGameObject(gameObject, "LoadingPanel");
		origianlPos = new Vector3(loadingObject.transform.localPosition.x, loadingObject.transform.localPosition.y, loadingObject.transform.localPosition.z);

		tipLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_Tip");
		// Blanked so no text is left on the labels before UpdateText or SetText writes them.
		tipLabel.text = null;
		stateLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_State");
		stateLabel.text = null;
		loadLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_LoadingInfo");

		uiSlider = AssetObject.FindComponent<UISlider>(gameObject, "sld_LoadingBar");

		lastScreenObject1 = AssetObject.FindGameObject(gameObject, "BottomAnchor");
		lastScreenObject2 = AssetObject.FindGameObject(gameObject, "1.TopBg");
		progressObject = AssetObject.FindGameObject(gameObject, "Progress");

		artTexture = AssetObject.FindComponent<UITexture>(gameObject, "0.MainBg ( Texture )");
		artPosition = artTexture.transform.localPosition;
	}

	private void UpdateGauge()
	{
		// Example: count 3 with total 12 gives a slider value of 0.25.
		uiSlider.sliderValue = (float)count / (float)total;
	}

	private void UpdateText(Types type)
	{
		List<string> text = new List<string>();

		foreach (var data in toolTipList)
		{
			if (type == Types.Init && data.init)
			{
				text.Add(data.text);
			}
			else if (type == Types.Battle && data.battle)
			{
				text.Add(data.text);
			}
			else if (type == Types.WorldMap && data.worldMap)
			{
				text.Add(data.text);
			}
		}

		if (text.Count > 0)
		{
			// Random.Range with int bounds excludes the upper bound, so every matching tip can be
			// picked.
			tipLabel.text = text[Random.Range(0, text.Count)];
		}
	}

	private void LoadToolTips()
	{
		var total = MonoSingleton<Document>.Instant.Table.GetDataCount<BS_LOADING_TOOLTIP>();

		for (var i = 0; i < total; i++)
		{
			var data = MonoSingleton<Document>.Instant.Table.GetData<BS_LOADING_TOOLTIP>(i);

			if (data != null)
			{
				var init = data.CheckAttribute(BS_LOADING_TOOLTIP.AttributeValues.Init);
				var battle = data.CheckAttribute(BS_LOADING_TOOLTIP.AttributeValues.Battle);
				var worldMap = data.CheckAttribute(BS_LOADING_TOOLTIP.AttributeValues.WorldMap);
				var tutorial = data.CheckAttribute(BS_LOADING_TOOLTIP.AttributeValues.Tutorial);
				var text = Localization.instance.Get(data.loadingTooltipLoc.ToString());
				toolTipList.Add(new ToolTip(init, battle, worldMap, tutorial, text));
			}
		}
	}

	private bool LoadArt()
	{
		return LoadArt(0);
	}

	private bool LoadArt(int tutorialIndex)
	{
		// Returns false without loading while AssetFiles is not ready.
		if (ScriptSingleton<AssetFiles>.Verify())
		{
			// A screenshot still fading is cleared by RemoveTweenAlpha, which lets the next check
			// pass. Art already loaded without a fade stays and is not reloaded.
			if (artTexture.mainTexture != null)
			{
				RemoveTweenAlpha();
			}

			if (artTexture.mainTexture == null)
			{
				var language = ScriptSingleton<PlayerSetting>.Instant.GetSystemLanguage();

				// Any language other than Korean uses the English art.
				if (!language.Equals("Korean"))
				{
					language = "English";
				}

				// Example: tutorialIndex 2 gives "Loading/Tutorial_02"; index 0 in Korean gives
				// one of "Loading/LoadingArt1_Korean" to "LoadingArt3_Korean".
				artTexturePath = tutorialIndex > 0 ? "Loading/Tutorial_0" + tutorialIndex : "Loading/LoadingArt" + Random.Range(1, 4) + "_" + language;
				var texture = (Texture2D)ScriptSingleton<AssetFiles>.Instant.LoadAsset(artTexturePath);

				if (texture != null && artTexture != null)
				{
					artTexture.mainTexture = texture;
					artTexture.MakePixelPerfect();
					artTexture.transform.localPosition = artPosition;
					return true;
				}
			}
		}

		return false;
	}

	private bool LoadLastScreen()
	{
		if (artTexture.mainTexture != null)
		{
			RemoveTweenAlpha();
		}

		if (artTexture.mainTexture == null)
		{
			// The captured texture is held in lastScreenTexture, which blocks Show and Begin until
			// Clear fades it out.
			lastScreenTexture = ScreenDevice.CaptureScreenShot();
			artTexture.mainTexture = lastScreenTexture;
			var size = ScreenDevice.GetScreenSize();
			artTexture.transform.localScale = new Vector3(lastScreenTexture.width, lastScreenTexture.height, 1);
			artTexture.transform.localPosition = new Vector3(lastScreenTexture.width * -0.5f, lastScreenTexture.height * -0.5f, 1);
			return true;
		}

		return false;
	}

	private void ClearArtTexture()
	{
		if (artTexture.mainTexture != null)
		{
			// A screenshot fades over the tween duration and is removed afterwards. Loaded art is
			// unloaded, released, and the panel is hidden at once.
			if (lastScreenTexture != null)
			{
				InsertTweenAlpha();
				lastScreenTexture = null;
			}
			else
			{
				var texture = (Texture2D)artTexture.mainTexture;
				Resources.UnloadAsset(texture);
				ScriptSingleton<AssetFiles>.Instant.ReleaseAsset(artTexturePath, true);
				artTexture.mainTexture = null;
				StartCoroutine(HideScreen(0));
			}
		}
	}

	private void RemoveTweenAlpha()
	{
		// Acts only while a fade exists. It resets alpha and drops the texture so the next LoadArt
		// or LoadLastScreen can assign a new one.
		if (lastScreenAction != null)
		{
			Destroy(lastScreenAction);
			lastScreenAction = null;
			artTexture.alpha = 1f;
			artTexture.mainTexture = null;
		}
	}

	private void InsertTweenAlpha()
	{
		// The guard prevents a second fade and a second hide coroutine from stacking.
		if (lastScreenAction == null)
		{
			lastScreenAction = artTexture.gameObject.AddComponent<TweenAlpha>();
			lastScreenAction.delay = 0;
			lastScreenAction.duration = 0.2f;
			lastScreenAction.from = 1.0f;
			lastScreenAction.to = 0;
			lastScreenAction.enabled = true;
			StartCoroutine(HideScreen(lastScreenAction.duration));
		}
	}

	private IEnumerator HideScreen(float time)
	{
		// With a nonzero time it waits out the fade and then clears it. Both paths move the panel
		// out of view rather than deactivating it.
		if (time != 0)
		{
			yield return new WaitForSeconds(time);
			RemoveTweenAlpha();
		}

		loadingObject.transform.localPosition = new Vector3(10000, 0, 0);
	}
}
