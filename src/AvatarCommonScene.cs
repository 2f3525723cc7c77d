/*
 * Runs a Unity scene that switches between creating a new character and choosing one of the
 * account's characters. Start queues and loads a fixed list of assets and builds the camera,
 * light, world and shared UI. It then loads a lobby model for each account avatar and, in create
 * mode only, the dummy preview models, and only after that subscribes to network responses and
 * screen clicks. Clicks are routed by GameObject name. Mode changes slide three UI panels out and
 * in with iTween, and a shared counter makes the next step wait for all three tween callbacks.
 * Server responses drive the nickname, create, select and view-load chain, which ends in a change
 * to the main lobby or the tutorial scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class AvatarCommonScene : NormalSceneBehaviour, GuiDialogBoxNotifyManager, GuiDialogBoxQuestionManager, GuiEventPageManager
{
	/// <summary>
	/// Decides which half of the shared UI is active and which timer check in Update applies;
	/// ChangeMode sets it before any panel moves.
	/// </summary>
	public enum SceneMode
	{
		CharacterCreate,
		CharacterSelect
	}

	private UICollection rootUI;

	/// <summary>
	/// GetDummyModel reads only slots 0 to 3, using a fixed sex and job layout; DummyModelLoad
	/// writes slots in its loop order and leaves the man slots null.
	/// </summary>
	private PlayerCharacter[] dummyList = new PlayerCharacter[6];

	/// <summary>
	/// Holds the lobby models of the account's avatars in load order; GetPlayerModel and
	/// SetSelectUI treat a list index as the zero-based slot number.
	/// </summary>
	private BetterList<LobbyCharacter> playerList = new BetterList<LobbyCharacter>();

	/// <summary>
	/// Set when the event page opens from StartScene, so closing the page goes straight to the
	/// select UI without an animation.
	/// </summary>
	private bool bannerByStart;

	/// <summary>
	/// Set when the event page opens after leaving create mode, so closing the page slides the
	/// select panels in.
	/// </summary>
	private bool bannerByChange;

	protected AvatarCommonScene.SceneMode Scenemode
	{
		get;
		set;
	}

	protected int playerCount = 1;

	protected int dummyCount = 4;

	protected int allLoadCount = 16;

	/// <summary>
	/// Holds the id from BeginTraceLink while DummyModelLoad runs with asset bundles; it stays -1
	/// when bundles are not used.
	/// </summary>
	private int assetbundleTraceLinkId = -1;

	private GuiCharCreateMain createUICrtl;

	private GuiNickNamePopup nickNamePopupCtrl;

	/// <summary>
	/// Started by ShowDummyModel; Update stops it and clears the blind once the wait for the
	/// current model has passed.
	/// </summary>
	private SimpleTimer createSceneTimer = new SimpleTimer();

	/// <summary>
	/// Counts tween callbacks on the way into create mode (select panels out, then create panels
	/// in); each sequence acts on the third call and resets it to 0.
	/// </summary>
	private int createAniCount;

	private GameObject circleObjectDummy;

	private GuiCharSelectMain selectUICrtl;

	private GuiDeviceChangeDataPopup dcPopupCrtl;

	/// <summary>
	/// Started when Enter Game is clicked; Update clears the blind 2 seconds later in select mode.
	/// </summary>
	private SimpleTimer selectSceneTimer = new SimpleTimer();

	private AvatarData selectAvatarData;

	/// <summary>
	/// Sex and job of the create-mode preview; clicks change them, ChangeMode resets them to Woman
	/// and Assassin, and they choose both the create request and the select sound.
	/// </summary>
	private AvatarData.SexType modelSex = AvatarData.SexType.Woman;

	private AvatarData.JobType modelJob = AvatarData.JobType.Assassin;

	/// <summary>
	/// Zero-based slot that is sent with the select request and passed to SelectAvatarData when the
	/// response arrives.
	/// </summary>
	private int SelectedSlot;

	/// <summary>
	/// Counts tween callbacks on the way into select mode (create panels out, then select panels
	/// in), in the same way as createAniCount.
	/// </summary>
	private int selectAniCount;

	/// <summary>
	/// Parent of the lobby models; rotating it by 0 or 120 degrees decides which model faces the
	/// camera.
	/// </summary>
	private GameObject circleObject;

	/// <summary>
	/// Original parent of a lobby character, stored only when CheckMemory returns true during
	/// PlayerModelLoad.
	/// </summary>
	private Transform parentTransform;

	/// <summary>
	/// Instance of the event page prefab, kept so PushedCloseButton can destroy it.
	/// </summary>
	private GameObject eventObject;

	protected void Awake()
	{
	}

	/// <summary>
	/// While an event page opened by either path is up, the back button acts like its close button
	/// and reports the press as handled; otherwise the base class decides.
	/// </summary>
	public override bool PushedAndroidBackButton()
	{
		if (this.bannerByStart || this.bannerByChange)
		{
			this.PushedCloseButton();
			return true;
		}
		if (MonoSingleton<global::Tutorial>.Instant.IsPlaying)
		{
		}
		return base.PushedAndroidBackButton();
	}

	/// <summary>
	/// Receives the answer to the tutorial question opened by ChangeTutorialScene1. A press that
	/// came from the back button goes to the base class. Yes reports tutorial step 1 to the server,
	/// but only with a verified session outside simulation, sets end event index 1 and continues
	/// through ChangeTutorialScene2. No skips the tutorial.
	/// </summary>
	public override void PushedDialogBoxQuestion(bool ok)
	{
		if (base.IsPushedAndroidBackButton())
		{
			base.PushedDialogBoxQuestion(ok);
			return;
		}
		if (ok)
		{
			if (MonoSingleton<NetworkSession>.Verify() && !global::BattleSword.IsSimulation)
			{
				MonoSingleton<NetworkSession>.Instant.SendTutorialStep(1);
			}
			global::TutorialScene.tutorialEndEventIndex = 1;
			this.ChangeTutorialScene2();
		}
		else
		{
			this.ChangeTutorialSkip();
		}
	}

	private void Update()
	{
		// The blind set by ShowDummyModel is cleared only after the select motion has had time to
		// play. The wait depends on the model shown: 3.5 s for the man Assassin and 2.5 s for
		// every other model.
		if (this.createSceneTimer.isPlaying && this.Scenemode == AvatarCommonScene.SceneMode.CharacterCreate && ((this.modelJob == AvatarData.JobType.Assassin && this.modelSex == AvatarData.SexType.Man && this.createSceneTimer.IsExpired(3.5f)) || (this.modelJob != AvatarData.JobType.Assassin && this.modelSex == AvatarData.SexType.Man && this.createSceneTimer.IsExpired(2.5f)) || (this.modelSex == AvatarData.SexType.Woman && this.createSceneTimer.IsExpired(2.5f))))
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
			this.createSceneTimer.Stop();
		}
		// The select timer does not wait for a server response: after 2 seconds the blind is
		// cleared whether or not the select response has come back.
		if (this.selectSceneTimer.isPlaying && this.Scenemode == AvatarCommonScene.SceneMode.CharacterSelect && this.selectSceneTimer.IsExpired(2f))
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
			this.selectSceneTimer.Stop();
		}
	}

	/// <summary>
	/// Subscribes every network response this scene handles, plus the UI camera's screen click.
	/// Start calls it only after all models and UI exist, because the handlers use them.
	/// DettachEvent must remove exactly the same set.
	/// </summary>
	private void AttachEvent()
	{
		if (MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_error_event += new NetworkEvent.__rs_error(this.On_rs_error_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_create_event += new NetworkEvent.__rs_char_create(this.On_rs_char_create_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_check_nickname_event += new NetworkEvent.__rs_check_nickname(this.On_rs_check_nickname_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_create_nickname_event += new NetworkEvent.__rs_create_nickname(this.On_rs_create_nickname_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_set_user_country_event += new NetworkEvent.__rs_set_user_country(this.On_rs_set_user_contry_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_version_event += new NetworkEvent.__rs_version(this.On_rs_version);
			MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event += new NetworkEvent.__rs_user_update(this.On_rs_user_update_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_select_event += new NetworkEvent.__rs_char_select(this.On_rs_char_select);
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event += new NetworkEvent.__rs_view_load_end(this.On_rs_view_load_end_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_open_char_slot_event += new NetworkEvent.__rs_open_char_slot(this.On_rs_open_char_slot);
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event += new NetworkEvent.__rs_purchase_item(this.On_rs_purchase_item);
			MonoSingleton<NetworkSession>.Instant.Event.rs_move_account_info_event += new NetworkEvent.__rs_move_account_info(this.On_rs_move_account_info);
			MonoSingleton<NetworkSession>.Instant.Event.rs_move_account_event += new NetworkEvent.__rs_move_account(this.On_rs_move_account);
		}
		if (MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick += new UICamera.OnScreenClick(this.OnScreenClickObject);
		}
	}

	/// <summary>
	/// Removal works with new delegate instances because C# delegates compare equal when they share
	/// the same target and method.
	/// </summary>
	private void DettachEvent()
	{
		if (MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_error_event -= new NetworkEvent.__rs_error(this.On_rs_error_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_create_event -= new NetworkEvent.__rs_char_create(this.On_rs_char_create_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_check_nickname_event -= new NetworkEvent.__rs_check_nickname(this.On_rs_check_nickname_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_create_nickname_event -= new NetworkEvent.__rs_create_nickname(this.On_rs_create_nickname_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_set_user_country_event -= new NetworkEvent.__rs_set_user_country(this.On_rs_set_user_contry_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_version_event -= new NetworkEvent.__rs_version(this.On_rs_version);
			MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event -= new NetworkEvent.__rs_user_update(this.On_rs_user_update_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_char_select_event -= new NetworkEvent.__rs_char_select(this.On_rs_char_select);
			MonoSingleton<NetworkSession>.Instant.Event.rs_view_load_end_event -= new NetworkEvent.__rs_view_load_end(this.On_rs_view_load_end_event);
			MonoSingleton<NetworkSession>.Instant.Event.rs_open_char_slot_event -= new NetworkEvent.__rs_open_char_slot(this.On_rs_open_char_slot);
			MonoSingleton<NetworkSession>.Instant.Event.rs_purchase_item_event -= new NetworkEvent.__rs_purchase_item(this.On_rs_purchase_item);
			MonoSingleton<NetworkSession>.Instant.Event.rs_move_account_info_event -= new NetworkEvent.__rs_move_account_info(this.On_rs_move_account_info);
			MonoSingleton<NetworkSession>.Instant.Event.rs_move_account_event -= new NetworkEvent.__rs_move_account(this.On_rs_move_account);
		}
		if (MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Camera.eventScreenClick -= new UICamera.OnScreenClick(this.OnScreenClickObject);
		}
	}

	/// <summary>
	/// Destroys the title page and queues ten assets with AssetLoader. Once loading ends, each one
	/// is loaded again through AssetFiles in list order, and the loading screen is yielded after
	/// each. The paths here must match those used by CreateCommonResource, CreateSceneResource and
	/// SetInitCreateScene.
	/// </summary>
	private IEnumerator Start()
	{
		UnityEngine.Object.Destroy(AssetObject.FindGameObject("TitlePage"));
		List<string> loadListPath = new List<string>();
		loadListPath.Add("Camera/camera_AvatarCreate_Select_Lobby.prefab");
		loadListPath.Add("WORLD/Lobby/LobbyMesh.prefab");
		loadListPath.Add("WORLD/Lobby/LobbyMap.exr");
		loadListPath.Add("WORLD/SKYBOX/intro_sky.prefab");
		loadListPath.Add("GUI/CharCreate_SelectUI.prefab");
		loadListPath.Add("GUI/Popup/NoticeNicknamePopup.prefab");
		loadListPath.Add("Sound/Player/Select_Knight_Male.wav");
		loadListPath.Add("Sound/Player/Select_Knight_Female.wav");
		loadListPath.Add("Sound/Player/Select_Assassin_Man.wav");
		loadListPath.Add("Sound/Player/Select_Assassin_Woman.wav");
		foreach (string path in loadListPath)
		{
			MonoSingleton<AssetLoader>.Instant.AddLoadList(path);
		}
		MonoSingleton<AssetLoader>.Instant.StartLoading();
		while (MonoSingleton<AssetLoader>.Instant.IsLoading())
		{
			yield return null;
		}
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		int i = 0;
		while (i < loadListPath.Count)
		{
			yield return ScriptSingleton<AssetFiles>.Instant.LoadAsset(loadListPath[i]);
			yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
			i++;
		}
		// The order matters: CreateSceneResource sets rootUI and both UI controllers, and
		// PlayerModelLoad fills playerList. StartScene and every later handler depend on them.
		yield return base.StartCoroutine(this.CreateCommonResource());
		yield return base.StartCoroutine(this.CreateSceneResource());
		yield return base.StartCoroutine(this.PlayerModelLoad());
		// Dummy models are loaded only when the scene starts in create mode.
		// OnSelectUIAnimationEnd_Step_Out loads them later if select mode switches to create.
		if (this.Scenemode == AvatarCommonScene.SceneMode.CharacterCreate)
		{
			yield return base.StartCoroutine(this.DummyModelLoad());
		}
		// Events are attached after StartScene, so no response or click can arrive before the
		// chosen UI half is set up.
		this.StartScene(this.Scenemode);
		this.AttachEvent();
		MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Clear();
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
		if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
		{
			this.AddAssetBundleItemIconScheduleLoad();
		}
		yield break;
	}

	/// <summary>
	/// Builds the parts both modes share: a camera with culling mask 1 (layer 0 only), a
	/// directional light at a fixed pose, and the lobby world with its lightmap and skybox. It then
	/// starts the looping BGM. The loading screen is yielded after each step.
	/// </summary>
	private IEnumerator CreateCommonResource()
	{
		CameraWork mainCamera = AssetObject.CreateComponent<CameraWork>("MainCamera");
		mainCamera.Create("Camera/camera_AvatarCreate_Select_Lobby.prefab");
		mainCamera.CullingMask = 1;
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		Light sola = AssetObject.CreateComponent<Light>("Light (3D)");
		sola.transform.localPosition = new Vector3(-2.362787f, -0.8413744f, 1.726229f);
		sola.transform.localEulerAngles = new Vector3(50f, 330f, 0f);
		sola.light.intensity = 1f;
		sola.light.type = LightType.Directional;
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		SingleWorld world = AssetObject.CreateComponent<SingleWorld>("[World] Lobby");
		if (world != null)
		{
			// The world skips its setup when CreateComponent returns null, but the coroutine still
			// goes on to the music.
			world.Create("WORLD/Lobby/LobbyMesh.prefab", "WORLD/Lobby/LobbyMap.exr", "WORLD/SKYBOX/intro_sky.prefab", null);
			world.SettingLightMap();
			world.Show(true);
		}
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_02", true);
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		yield break;
	}

	/// <summary>
	/// Instantiates the UI prefab under the GUI anchor and looks up the select and create halves by
	/// name. Both start hidden, and StartScene or the animation callbacks decide which half is
	/// shown.
	/// </summary>
	private IEnumerator CreateSceneResource()
	{
		GameObject clone = AssetObject.CreateGameObject("GUI/CharCreate_SelectUI.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
		yield return clone;
		this.rootUI = clone.GetComponent<UICollection>();
		this.selectUICrtl = this.rootUI.GetUIComponent<GuiCharSelectMain>("Object_Select");
		this.selectUICrtl.gameObject.SetActive(false);
		this.createUICrtl = this.rootUI.GetUIComponent<GuiCharCreateMain>("Object_Create");
		this.createUICrtl.gameObject.SetActive(false);
		yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
		yield break;
	}

	/// <summary>
	/// Loads a LobbyCharacter for each account avatar under one parent object and places each at
	/// the position for its index. Rotation is 135 + index * -100 degrees, so slot 0 faces 135 and
	/// slot 1 faces 35. The loading screen is yielded once per index, even when no model loaded.
	/// </summary>
	private IEnumerator PlayerModelLoad()
	{
		this.circleObject = AssetObject.NewGameObject("Avartar Circle");
		this.circleObject.transform.localPosition = Vector3.zero;
		List<Vector3> modelTransformList = new List<Vector3>();
		modelTransformList.Add(new Vector3(0.2146896f, 0f, -0.25828f));
		modelTransformList.Add(new Vector3(0.1191282f, 0f, 0.3331489f));
		yield return null;
		// Cleared first so the list holds only the models created by this pass.
		this.playerList.Clear();
		int i = 0;
		while (i < MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount())
		{
			AvatarData avatarData = MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarData(i);
			if (avatarData != null)
			{
				LobbyCharacter character = LobbyCharacter.Load(avatarData);
				if (character != null)
				{
					if (MonoSingleton<ResourceManager>.Instant.CheckMemory())
					{
						this.parentTransform = character.transform.parent;
					}
					// The character is moved under the circle after its old parent has been
					// recorded, so rotating the circle carries the character with it.
					character.transform.parent = this.circleObject.transform;
					character.transform.localPosition = modelTransformList[i];
					character.transform.localScale = Vector3.one;
					character.transform.localEulerAngles = Vector3.zero;
					character.RotateHorizontal(135f + (float)i * -100f);
					character.Show(false);
					this.playerList.Add(character);
				}
			}
			yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
			i++;
		}
		// The whole group is scaled to 0.9 and kept inactive until SetSelectUI turns it on.
		this.circleObject.transform.localScale = Vector3.one * 0.9f;
		this.circleObject.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Builds the create-mode preview models from the dummy account. The nested loops go through
	/// two sexes and two jobs, cast from k + 1 and j + 1. Man combinations store null without
	/// loading anything. Each other combination found on the dummy account gets a PlayerCharacter
	/// with two default idle motions, placed and rotated like the lobby models. When asset bundles
	/// are used, the work sits between BeginTraceLink and EndTraceLink.
	/// </summary>
	private IEnumerator DummyModelLoad()
	{
		if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
		{
			this.assetbundleTraceLinkId = MonoSingleton<AssetBundleManager>.Instant.BeginTraceLink();
		}
		this.circleObjectDummy = AssetObject.NewGameObject("Avartar Circle Dummy");
		this.circleObjectDummy.transform.localPosition = Vector3.zero;
		List<Vector3> modelTransformList = new List<Vector3>();
		modelTransformList.Add(new Vector3(0.2146896f, 0f, -0.25828f));
		modelTransformList.Add(new Vector3(0.1191282f, 0f, 0.3331489f));
		yield return null;
		Account dummyAccount = ScriptSingleton<DummyData>.Instant.GetDummyAccount();
		if (dummyAccount != null)
		{
			int dummyIndex = 0;
			int k = 0;
			while (k < 2)
			{
				int j = 0;
				while (j < 2)
				{
					AvatarData.SexType sex = (AvatarData.SexType)(k + 1);
					AvatarData.JobType job = (AvatarData.JobType)(j + 1);
					if (sex == AvatarData.SexType.Man)
					{
						// These null man slots make ShowDummyModel skip showing and rotating when
						// Man is chosen; only the job info is updated.
						this.dummyList[dummyIndex++] = null;
					}
					else
					{
						AvatarData dummyAvatarData = dummyAccount.FindAvatarDataBySexJob(sex, job);
						if (dummyAvatarData != null)
						{
							this.dummyList[dummyIndex] = AssetObject.CreateComponent<PlayerCharacter>();
							this.dummyList[dummyIndex].name = "DummyPlayer" + (dummyIndex + 1).ToString();
							if (this.dummyList[dummyIndex].CreateCharacter(dummyAvatarData))
							{
								this.dummyList[dummyIndex].transform.parent = this.circleObjectDummy.transform;
								this.dummyList[dummyIndex].SetDefaultAnimation(MotionData.MotionTypes.CreateIdle1);
								this.dummyList[dummyIndex].AddDefaultAnimation(MotionData.MotionTypes.CreateIdle2);
								this.dummyList[dummyIndex].gameObject.name = "DummyModel" + (dummyIndex + 1).ToString();
								this.dummyList[dummyIndex].transform.localPosition = modelTransformList[j];
								this.dummyList[dummyIndex].RotateHorizontal(135f + (float)j * -100f);
								this.dummyList[dummyIndex].Show(false);
							}
							// The index advances only when avatar data was found, so a missing
							// combination shifts the later entries down by one slot.
							dummyIndex++;
							yield return MonoSingleton<GuiFrame>.Instant.Component<GuiLoading>().Next();
						}
					}
					j++;
				}
				yield return null;
				k++;
			}
		}
		// Runs even when the dummy account is null, so circleObjectDummy always exists afterwards,
		// which OnSelectUIAnimationEnd_Step_Out relies on.
		this.circleObjectDummy.transform.localScale = Vector3.one * 0.9f;
		this.circleObjectDummy.SetActive(false);
		if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
		{
			MonoSingleton<AssetBundleManager>.Instant.EndTraceLink();
		}
		yield break;
	}

	/// <summary>
	/// Plays one of four one-shot selection sounds for Knight or Assassin; any other job plays
	/// nothing.
	/// </summary>
	private void PlayDummySound(AvatarData.JobType job, AvatarData.SexType sex)
	{
		if (job == AvatarData.JobType.Knight)
		{
			if (sex == AvatarData.SexType.Man)
			{
				MonoSingleton<JukeBox>.Instant.Play("SELECT_KNIGHT_MALE", false);
			}
			else
			{
				MonoSingleton<JukeBox>.Instant.Play("SELECT_KNIGHT_FEMALE", false);
			}
		}
		else if (job == AvatarData.JobType.Assassin)
		{
			if (sex == AvatarData.SexType.Man)
			{
				MonoSingleton<JukeBox>.Instant.Play("SELECT_ASSASSIN_MAN", false);
			}
			else
			{
				MonoSingleton<JukeBox>.Instant.Play("SELECT_ASSASSIN_WOMAN", false);
			}
		}
	}

	/// <summary>
	/// Besides returning the model, this makes it visible, so SetSelectUI's loop over three slots
	/// shows every loaded lobby model. An index past the end returns null.
	/// </summary>
	private PlayerCharacter GetPlayerModel(int index)
	{
		if (this.playerList != null && index < this.playerList.size)
		{
			this.playerList[index].Show(true);
			return this.playerList[index];
		}
		return null;
	}

	/// <summary>
	/// Fixed layout: Man Knight 0, Man Assassin 1, Woman Knight 2, Woman Assassin 3. Wizard or any
	/// other job returns null.
	/// </summary>
	private PlayerCharacter GetDummyModel(AvatarData.SexType sex, AvatarData.JobType job)
	{
		if (sex == AvatarData.SexType.Man)
		{
			if (job == AvatarData.JobType.Knight)
			{
				return this.dummyList[0];
			}
			if (job == AvatarData.JobType.Assassin)
			{
				return this.dummyList[1];
			}
			return null;
		}
		else
		{
			if (job == AvatarData.JobType.Knight)
			{
				return this.dummyList[2];
			}
			if (job == AvatarData.JobType.Assassin)
			{
				return this.dummyList[3];
			}
			return null;
		}
	}

	/// <summary>
	/// Create mode shows the create half directly. Select mode goes through the event page check,
	/// which may show a banner before the select UI.
	/// </summary>
	private void StartScene(AvatarCommonScene.SceneMode mode)
	{
		if (mode == AvatarCommonScene.SceneMode.CharacterCreate)
		{
			this.createUICrtl.gameObject.SetActive(true);
			this.selectUICrtl.gameObject.SetActive(false);
			this.SetInitCreateScene();
		}
		else
		{
			this.ShowEventPageByStart();
		}
	}

	/// <summary>
	/// Sets the mode first so Update's timer checks follow the new mode. It then clears the blind,
	/// hides both model circles and resets the dummy circle's rotation so the next RotateTo starts
	/// from 0. The callback name passed to UiOutAnimation is looked up by iTween on this
	/// GameObject, so it must match a method name exactly.
	/// </summary>
	private void ChangeMode(AvatarCommonScene.SceneMode mode)
	{
		this.Scenemode = mode;
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
		if (this.circleObject != null)
		{
			this.circleObject.SetActive(false);
		}
		if (this.circleObjectDummy != null)
		{
			this.circleObjectDummy.SetActive(false);
			this.circleObjectDummy.transform.localEulerAngles = Vector3.zero;
		}
		if (mode == AvatarCommonScene.SceneMode.CharacterCreate)
		{
			// Entering create mode stops the select timer and resets the preview to Woman
			// Assassin, matching what SetInitCreateScene shows.
			this.selectSceneTimer.Stop();
			this.modelSex = AvatarData.SexType.Woman;
			this.modelJob = AvatarData.JobType.Assassin;
			this.UiOutAnimation(AvatarCommonScene.SceneMode.CharacterSelect, 1f, new Vector3(-265f, 250f, -40f), "OnSelectUIAnimationEnd_Step_Out");
		}
		else
		{
			this.createSceneTimer.Stop();
			this.UiOutAnimation(AvatarCommonScene.SceneMode.CharacterCreate, 1f, new Vector3(-300f, 310f, 10f), "OnCreateUIAnimationEnd_Step_Out");
		}
	}

	/// <summary>
	/// Moves each panel from the given coordinate back to its current place: left uses moveValue.x,
	/// right uses moveValue.y (both on x) and bottom uses moveValue.z on y. For create, (-300, 310,
	/// 10) starts left at x -300, right at x 310 and bottom at y 10. The callback runs once per
	/// panel with that panel as its parameter, so each transition makes three calls.
	/// </summary>
	private void UiInAnimation(AvatarCommonScene.SceneMode mode, float time, Vector3 moveValue, string callBackName)
	{
		string prefix = (mode == AvatarCommonScene.SceneMode.CharacterCreate) ? "Create_" : "Select_";
		GameObject leftSide = this.rootUI.GetUIGameObject(prefix + "LeftSide");
		GameObject rightSide = this.rootUI.GetUIGameObject(prefix + "RightSide");
		GameObject bottomSide = this.rootUI.GetUIGameObject(prefix + "BottomSide");
		iTween.MoveFrom(leftSide, iTween.Hash(new object[]
		{
			"x",
			moveValue.x,
			"time",
			time,
			"easetype",
			iTween.EaseType.easeInOutBack,
			"oncomplete",
			callBackName,
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			leftSide
		}));
		iTween.MoveFrom(rightSide, iTween.Hash(new object[]
		{
			"x",
			moveValue.y,
			"time",
			time,
			"easetype",
			iTween.EaseType.easeInOutBack,
			"oncomplete",
			callBackName,
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			rightSide
		}));
		iTween.MoveFrom(bottomSide, iTween.Hash(new object[]
		{
			"y",
			moveValue.z,
			"time",
			time,
			"easetype",
			iTween.EaseType.easeInOutBack,
			"oncomplete",
			callBackName,
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			bottomSide
		}));
	}

	/// <summary>
	/// The reverse of UiInAnimation: each panel tweens to the given coordinate. The callbacks reset
	/// each panel's localPosition to zero afterwards, so the hidden half is back in place for its
	/// next slide-in.
	/// </summary>
	private void UiOutAnimation(AvatarCommonScene.SceneMode mode, float time, Vector3 moveValue, string callBackName)
	{
		string prefix = (mode == AvatarCommonScene.SceneMode.CharacterCreate) ? "Create_" : "Select_";
		GameObject leftSide = this.rootUI.GetUIGameObject(prefix + "LeftSide");
		GameObject rightSide = this.rootUI.GetUIGameObject(prefix + "RightSide");
		GameObject bottomSide = this.rootUI.GetUIGameObject(prefix + "BottomSide");
		iTween.MoveTo(leftSide, iTween.Hash(new object[]
		{
			"x",
			moveValue.x,
			"time",
			time,
			"easetype",
			iTween.EaseType.easeInOutBack,
			"oncomplete",
			callBackName,
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			leftSide
		}));
		iTween.MoveTo(rightSide, iTween.Hash(new object[]
		{
			"x",
			moveValue.y,
			"time",
			time,
			"easetype",
			iTween.EaseType.easeInOutBack,
			"oncomplete",
			callBackName,
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			rightSide
		}));
		iTween.MoveTo(bottomSide, iTween.Hash(new object[]
		{
			"y",
			moveValue.z,
			"time",
			time,
			"easetype",
			iTween.EaseType.easeInOutBack,
			"oncomplete",
			callBackName,
			"oncompletetarget",
			base.gameObject,
			"oncompleteparams",
			bottomSide
		}));
	}

	/// <summary>
	/// Routes every screen click by the clicked object's name. The restore backup check stands
	/// alone, so it runs in both modes before the mode branches.
	/// </summary>
	private void OnScreenClickObject(GameObject obj)
	{
		if (obj.name.Contains("ibtn_RestoreBackup"))
		{
			this.OpenMoveAccountPopup();
		}
		if (this.Scenemode == AvatarCommonScene.SceneMode.CharacterCreate)
		{
			// The job and sex checkboxes update the preview field first and then pass both current
			// fields to ShowDummyModel, so the other choice is kept.
			if (obj.name.Equals("ckb_JobThief"))
			{
				this.modelJob = AvatarData.JobType.Assassin;
				this.ShowDummyModel(this.modelSex, this.modelJob);
			}
			else if (obj.name.Equals("ckb_JobWarrior"))
			{
				this.modelJob = AvatarData.JobType.Knight;
				this.ShowDummyModel(this.modelSex, this.modelJob);
			}
			else if (obj.name.Equals("ckb_JobWizard"))
			{
				this.modelJob = AvatarData.JobType.Wizard;
				this.ShowDummyModel(this.modelSex, this.modelJob);
			}
			else if (obj.name.Equals("ckb_Men"))
			{
				this.modelSex = AvatarData.SexType.Man;
				this.ShowDummyModel(this.modelSex, this.modelJob);
			}
			else if (obj.name.Equals("ckb_Women"))
			{
				this.modelSex = AvatarData.SexType.Woman;
				this.ShowDummyModel(this.modelSex, this.modelJob);
			}
			else if (obj.name.Equals("ibtn_CreateOk"))
			{
				// Creation is refused when any existing avatar already has the chosen job. The
				// error label clears itself after 3 seconds.
				int avatarCount = MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount();
				AvatarData data = null;
				for (int i = 0; i < avatarCount; i++)
				{
					data = MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarData(i);
					if (data.Job == this.modelJob)
					{
						this.createUICrtl.SetLabelText("ErrorMessage", Localization.instance.Get("50040"));
						base.StartCoroutine(this.ClearMessage());
						return;
					}
				}
				// The blind stays locked until a create or error response clears it.
				MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
				MonoSingleton<NetworkSession>.Instant.On_rq_char_create((int)this.modelJob, (sbyte)this.modelSex);
			}
			else if (obj.name.Equals("ibtn_Dashboard_Back") || obj.name.Equals("ibtn_Dashboard_Home"))
			{
				this.ChangeMode(AvatarCommonScene.SceneMode.CharacterSelect);
			}
		}
		else if (obj.name.Equals("ibtn_EnterGame"))
		{
			// The timer and lock go together: Update clears the lock after 2 seconds even if the
			// select response is late.
			this.selectSceneTimer.Start();
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
			MonoSingleton<NetworkSession>.Instant.On_rq_char_select(this.SelectedSlot);
		}
		else if (obj.name.Contains("ibtn_JobButton"))
		{
			UISprite uISprite = GlobalUtility.FindTransformByName(obj.transform, "BtnJobFocus ( Sprite )").GetComponent<UISprite>();
			// A focused button is the slot already chosen, so clicking it again does nothing.
			if (uISprite.enabled)
			{
				return;
			}
			// The slot number is the last character of the name, minus one: "ibtn_JobButton2"
			// keeps "2" and gives slot 1. This works only for names ending in a single digit.
			this.SelectedSlot = Convert.ToInt32(obj.name.Remove(0, obj.name.Length - 1)) - 1;
			PlayerCharacter selectPlayer = this.GetPlayerModel(this.SelectedSlot);
			// Looks up the account's avatar data that matches the clicked model, then stores it
			// and refocuses the buttons.
			for (int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount(); i++)
			{
				if (selectPlayer.Verify(MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarData(i)))
				{
					this.selectAvatarData = MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarData(i);
					this.ChangeSelectUI(MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarData(i));
					break;
				}
			}
		}
		else if (obj.name.Contains("ibtn_CharacterCreate"))
		{
			this.ChangeMode(AvatarCommonScene.SceneMode.CharacterCreate);
		}
		else if (obj.name.Equals("CharStatusSlot2"))
		{
			// Slot purchases are blocked while the tutorial plays. Only the second-slot dialog has
			// a callback, OnAutoAddSlot.
			if (MonoSingleton<global::Tutorial>.Instant.IsPlaying)
			{
				return;
			}
			MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(base.gameObject, "OnAutoAddSlot", ShopDirectBuy.Types.CharacterSlot);
		}
		else if (obj.name.Equals("CharStatusSlot3"))
		{
			if (MonoSingleton<global::Tutorial>.Instant.IsPlaying)
			{
				return;
			}
			MonoSingleton<MessageDlg>.Instant.OpenDirectBuyItem(base.gameObject, string.Empty, ShopDirectBuy.Types.CharacterSlotBuyThird);
		}
	}

	/// <summary>
	/// Hides the lobby models. An account without a nickname gets the nickname popup, with the
	/// create UI hidden and the restore-backup anchor shown; On_rs_create_nickname_event reverses
	/// this on success. Otherwise the dummy circle is shown with the default Woman Assassin
	/// preview. This also runs after every create-panel slide-in, so the nickname check is repeated
	/// there.
	/// </summary>
	private void SetInitCreateScene()
	{
		this.circleObject.SetActive(false);
		if (MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname.Length == 0)
		{
			GameObject nickNamePopupObj = AssetObject.CreateGameObject("GUI/Popup/NoticeNicknamePopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
			this.nickNamePopupCtrl = nickNamePopupObj.GetComponent<GuiNickNamePopup>();
			if (this.createUICrtl != null)
			{
				this.createUICrtl.gameObject.SetActive(false);
				this.createUICrtl.transform.parent.FindChild("RestoreBackupAnchor").gameObject.SetActive(true);
			}
		}
		else
		{
			if (this.circleObjectDummy != null)
			{
				this.circleObjectDummy.SetActive(true);
			}
			this.ShowDummyModel(AvatarData.SexType.Woman, AvatarData.JobType.Assassin);
		}
		if (this.createUICrtl != null)
		{
			// The dashboard back button is hidden when the account has no avatars and shown
			// otherwise.
			if (MonoSingleton<NetworkSession>.Instant.Data.Account.GetAvatarDataCount() == 0)
			{
				this.createUICrtl.SetActiveDashboardBack(false);
			}
			else
			{
				this.createUICrtl.SetActiveDashboardBack(true);
			}
		}
	}

	/// <summary>
	/// Fills the create panel for one job: localization keys for name and description, five stat
	/// sprite values and a color tag. The name label is wrapped in that tag and closed with "[-]".
	/// A job outside the three cases leaves the keys empty and the sprites unchanged.
	/// </summary>
	private void SetModelInfo(AvatarData.JobType type)
	{
		string jobName = string.Empty;
		string jobInfo = string.Empty;
		string jobColor = string.Empty;
		switch (type)
		{
		case AvatarData.JobType.Knight:
			jobName = "10009";
			jobInfo = "10019";
			jobColor = "[ff3f42]";
			this.createUICrtl.ChangeSpriteDifficultPoint(2);
			this.createUICrtl.ChangeSpriteAttackPoint(2);
			this.createUICrtl.ChangeSpriteDefencePoint(5);
			this.createUICrtl.ChangeSpriteHPPoint(5);
			this.createUICrtl.ChangeSpriteMPPoint(2);
			break;
		case AvatarData.JobType.Assassin:
			jobName = "10010";
			jobInfo = "10020";
			jobColor = "[feae02]";
			this.createUICrtl.ChangeSpriteDifficultPoint(3);
			this.createUICrtl.ChangeSpriteAttackPoint(3);
			this.createUICrtl.ChangeSpriteDefencePoint(3);
			this.createUICrtl.ChangeSpriteHPPoint(3);
			this.createUICrtl.ChangeSpriteMPPoint(3);
			break;
		case AvatarData.JobType.Wizard:
			jobName = "10011";
			jobInfo = "10021";
			jobColor = "[00b4ff]";
			this.createUICrtl.ChangeSpriteDifficultPoint(4);
			this.createUICrtl.ChangeSpriteAttackPoint(5);
			this.createUICrtl.ChangeSpriteDefencePoint(2);
			this.createUICrtl.ChangeSpriteHPPoint(2);
			this.createUICrtl.ChangeSpriteMPPoint(5);
			break;
		}
		if (Localization.instance != null)
		{
			this.createUICrtl.SetLabelText("Label_JobName", jobColor + Localization.instance.Get(jobName) + "[-]");
			this.createUICrtl.SetLabelText("Label_JobInfo", Localization.instance.Get(jobInfo));
		}
	}

	/// <summary>
	/// Starts the create timer and locks the blind; Update releases it. Both models of the other
	/// sex are hidden. Both models of the chosen sex are made visible, and the rotate control is
	/// bound to the chosen model's first child. The dummy circle turns to 0 degrees for Knight and
	/// 120 otherwise over 0.3 seconds, and OnCircleRotateEnd then plays the select motion. Example:
	/// Woman Knight hides slots 0 and 1 (null, so the hide is skipped), shows slots 2 and 3 and
	/// turns to 0.
	/// </summary>
	private void ShowDummyModel(AvatarData.SexType sex, AvatarData.JobType job)
	{
		this.createSceneTimer.Start();
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		AvatarData.JobType anotherJob = (job == AvatarData.JobType.Assassin) ? AvatarData.JobType.Knight : AvatarData.JobType.Assassin;
		AvatarData.SexType anotherSex = (sex == AvatarData.SexType.Woman) ? AvatarData.SexType.Man : AvatarData.SexType.Woman;
		PlayerCharacter knight = this.GetDummyModel(anotherSex, AvatarData.JobType.Knight);
		PlayerCharacter thief = this.GetDummyModel(anotherSex, AvatarData.JobType.Assassin);
		// Both models must exist to be hidden; with the man slots null this branch is skipped when
		// switching away from Man.
		if (knight != null && thief != null)
		{
			knight.Show(false);
			thief.Show(false);
		}
		PlayerCharacter selectDummy = this.GetDummyModel(sex, job);
		PlayerCharacter hiddenDummy = this.GetDummyModel(sex, anotherJob);
		// For Wizard, GetDummyModel returns null, so no model changes and no rotation or sound
		// runs, but SetModelInfo still updates the panel.
		if (selectDummy != null && hiddenDummy != null)
		{
			this.createUICrtl.SetRotateObject(selectDummy.transform.GetChild(0).gameObject);
			selectDummy.Show(true);
			hiddenDummy.Show(true);
			float rotateValue = (float)((job != AvatarData.JobType.Knight) ? 120 : 0);
			iTween.RotateTo(this.circleObjectDummy, iTween.Hash(new object[]
			{
				"rotation",
				new Vector3(0f, rotateValue, 0f),
				"time",
				0.3f,
				"oncomplete",
				"OnCircleRotateEnd",
				"oncompletetarget",
				base.gameObject,
				"oncompleteparams",
				selectDummy
			}));
		}
		this.SetModelInfo(job);
	}

	/// <summary>
	/// The sound uses the current modelJob and modelSex fields rather than the model passed in, so
	/// a click during the 0.3-second turn changes which sound plays.
	/// </summary>
	private void OnCircleRotateEnd(PlayerCharacter selectDummy)
	{
		selectDummy.PlayMotion(MotionData.MotionTypes.CreateSelect);
		this.PlayDummySound(this.modelJob, this.modelSex);
	}

	/// <summary>
	/// Called once for each of the three select panels leaving. Each panel is reset to zero, and
	/// the third call hides the select UI. If the scene started in select mode, the dummy models
	/// were never loaded: a message without buttons is shown and they are loaded before the create
	/// UI slides in.
	/// </summary>
	private void OnSelectUIAnimationEnd_Step_Out(GameObject target)
	{
		this.createAniCount++;
		target.transform.localPosition = Vector3.zero;
		if (this.createAniCount == 3)
		{
			this.createAniCount = 0;
			this.selectUICrtl.gameObject.SetActive(false);
			if (this.circleObjectDummy == null)
			{
				MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, string.Empty, Localization.instance.Get("50038"), Localization.instance.Get("52012"), MESSAGE_TYPE.TYPE_NO_BUTTON);
				base.StartCoroutine(this.WaitLoadDummy());
			}
			else
			{
				base.StartCoroutine(this.PlayShowCreateUI());
			}
		}
	}

	/// <summary>
	/// Shows the create half and slides it in over 0.6 seconds from the same offsets ChangeMode
	/// used to slide it out.
	/// </summary>
	private IEnumerator PlayShowCreateUI()
	{
		this.createUICrtl.gameObject.SetActive(true);
		this.UiInAnimation(AvatarCommonScene.SceneMode.CharacterCreate, 0.6f, new Vector3(-300f, 310f, 10f), "OnCreateUIAnimationEnd_Step_In");
		yield return null;
	}

	/// <summary>
	/// Waits 0.2 seconds so the message can appear, then loads the dummies fully before sliding in
	/// the create UI.
	/// </summary>
	private IEnumerator WaitLoadDummy()
	{
		yield return new WaitForSeconds(0.2f);
		yield return base.StartCoroutine(this.DummyModelLoad());
		yield return base.StartCoroutine(this.PlayShowCreateUI());
		yield break;
	}

	/// <summary>
	/// The third create panel arriving runs SetInitCreateScene, which sets up either the nickname
	/// popup or the preview.
	/// </summary>
	private void OnCreateUIAnimationEnd_Step_In(GameObject target)
	{
		this.createAniCount++;
		target.transform.localPosition = Vector3.zero;
		if (this.createAniCount == 3)
		{
			this.createAniCount = 0;
			this.SetInitCreateScene();
		}
	}

	/// <summary>
	/// Each failed create click starts its own coroutine, so overlapping clicks clear the label at
	/// separate times.
	/// </summary>
	private IEnumerator ClearMessage()
	{
		yield return new WaitForSeconds(3f);
		this.createUICrtl.SetLabelText("ErrorMessage", string.Empty);
		yield break;
	}

	/// <summary>
	/// Results 2 and 3 only release the blind and show no message. Every other result goes to
	/// ReLoadPlayerModelAndSceneChange.
	/// </summary>
	private void On_rs_char_create_event(rs_char_create Protocol)
	{
		if (Protocol.result == 2)
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
		}
		else if (Protocol.result == 3)
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
		}
		else
		{
			base.StartCoroutine(this.ReLoadPlayerModelAndSceneChange());
		}
	}

	/// <summary>
	/// Maps the nickname check result to a localization key and popup state; only result 1 marks
	/// the name as usable. Unknown codes keep state NotCheck with a general message. The popup test
	/// uses Unity's object truth check, so a destroyed popup is skipped. The blind is cleared in
	/// every case.
	/// </summary>
	private void On_rs_check_nickname_event(rs_check_nickname Protocol)
	{
		string msg = string.Empty;
		bool isOkNick = false;
		GuiNickNamePopup.State state = GuiNickNamePopup.State.NotCheck;
		switch (Protocol.result)
		{
		case 1:
			isOkNick = true;
			msg = "50065";
			state = GuiNickNamePopup.State.NotUse;
			break;
		case 2:
			msg = "50064";
			state = GuiNickNamePopup.State.AlreadyUse;
			break;
		case 3:
			msg = "50113";
			state = GuiNickNamePopup.State.Blocked;
			break;
		case 4:
			msg = string.Format(Localization.instance.Get("50070"), "4");
			state = GuiNickNamePopup.State.NotEnoughLength;
			break;
		case 5:
			msg = "50039";
			state = GuiNickNamePopup.State.InvalidCharacter;
			break;
		case 100000:
			msg = "50114";
			state = GuiNickNamePopup.State.DBError;
			break;
		default:
			msg = "50067";
			break;
		}
		if (this.nickNamePopupCtrl)
		{
			this.nickNamePopupCtrl.NickNameState = state;
			this.nickNamePopupCtrl.IsOkNickName = isOkNick;
			this.nickNamePopupCtrl.SetMessage(Localization.instance.Get(msg));
		}
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
	}

	/// <summary>
	/// On result 1 the popup is destroyed and the create UI returns with the default Woman Assassin
	/// preview, the same state SetInitCreateScene's nickname branch leads to. Failures update the
	/// popup: 2 reports the name as taken, and every other code shows a general message. The blind
	/// is cleared either way.
	/// </summary>
	private void On_rs_create_nickname_event(rs_create_nickname Protocol)
	{
		if (Protocol.result == 1)
		{
			if (this.nickNamePopupCtrl != null)
			{
				UnityEngine.Object.Destroy(this.nickNamePopupCtrl.gameObject);
				this.nickNamePopupCtrl = null;
				if (this.createUICrtl != null)
				{
					this.createUICrtl.gameObject.SetActive(true);
					this.createUICrtl.transform.parent.FindChild("RestoreBackupAnchor").gameObject.SetActive(false);
				}
				this.circleObjectDummy.SetActive(true);
				this.ShowDummyModel(AvatarData.SexType.Woman, AvatarData.JobType.Assassin);
			}
		}
		else
		{
			string msg = string.Empty;
			bool isOkNick = false;
			GuiNickNamePopup.State state = GuiNickNamePopup.State.NotCheck;
			int result = Protocol.result;
			if (result == 2)
			{
				msg = "50064";
				state = GuiNickNamePopup.State.AlreadyUse;
			}
			else
			{
				msg = "50067";
			}
			if (this.nickNamePopupCtrl)
			{
				this.nickNamePopupCtrl.NickNameState = state;
				this.nickNamePopupCtrl.IsOkNickName = isOkNick;
				this.nickNamePopupCtrl.SetMessage(Localization.instance.Get(msg));
			}
		}
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
	}

	/// <summary>
	/// Maps four character error commands to localization keys; any other command builds an
	/// "Unknown error" text with the number. The text is always written to the create panel's error
	/// label, whichever mode is active.
	/// </summary>
	private void On_rs_error_event(rs_error Protocol)
	{
		string msg = string.Empty;
		switch ((ERROR_CMD)Protocol.cmd)
		{
		case ERROR_CMD.ERROR_CHAR_LACK_SLOT:
			msg = "50010";
			break;
		case ERROR_CMD.ERROR_CHAR_CREATE_FAIL:
			msg = "50011";
			break;
		case ERROR_CMD.ERROR_CHAR_NICKNAME_CREATE_FAIL:
			msg = "50041";
			break;
		case ERROR_CMD.ERROR_CHAR_CLASSTYPE_CREATE_FAIL:
			msg = "50040";
			break;
		default:
			msg = "Unknown error : " + Protocol.cmd.ToString();
			break;
		}
		this.createUICrtl.SetLabelText("ErrorMessage", Localization.instance.Get(msg));
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
	}

	/// <summary>
	/// Only result 1 moves the nickname popup on; other results change nothing.
	/// </summary>
	private void On_rs_set_user_contry_event(rs_set_user_country Protocol)
	{
		if (Protocol.result == 1)
		{
			this.nickNamePopupCtrl.OnMoveNextScene();
		}
	}

	private void SetInitSelectScene()
	{
		this.SetSelectUI();
	}

	/// <summary>
	/// Maps each job to a localization code as a number and looks up its text; any other job uses
	/// the default code.
	/// </summary>
	private string GetJobName(AvatarData.JobType Job)
	{
		int mlanCode = 0;
		switch (Job)
		{
		case AvatarData.JobType.Knight:
			mlanCode = 10009;
			break;
		case AvatarData.JobType.Assassin:
			mlanCode = 10010;
			break;
		case AvatarData.JobType.Wizard:
			mlanCode = 100101;
			break;
		default:
			mlanCode = 118000;
			break;
		}
		return Localization.instance.Get(mlanCode.ToString());
	}

	/// <summary>
	/// Shows the lobby models and hides the dummies, then fills the three slot buttons. A slot with
	/// a model gets its icon and a label made of the localized job, the enum name and "Lv n". It is
	/// focused and shown when it matches the account's current avatar, which also sets
	/// SelectedSlot. Empty slots 1 and 2 show an empty button: enabled when the index is below
	/// MaxCharCount, otherwise disabled with label 16. An empty third slot is hidden.
	/// </summary>
	private void SetSelectUI()
	{
		this.circleObject.SetActive(true);
		if (this.circleObjectDummy != null)
		{
			this.circleObjectDummy.SetActive(false);
		}
		this.selectUICrtl.SetActiveButtons(true);
		int slotOpenCount = MonoSingleton<NetworkSession>.Instant.Data.Account.MaxCharCount;
		for (int i = 0; i < 3; i++)
		{
			PlayerCharacter selectPlayer = this.GetPlayerModel(i);
			if (selectPlayer != null)
			{
				this.selectUICrtl.ShowEmptyButton(i + 1, false);
				this.selectUICrtl.SetJobButtonIcon(i + 1, selectPlayer.AvatarData.Job);
				this.selectUICrtl.SetJobButtonLabel(i + 1, this.GetJobName(selectPlayer.AvatarData.Job), selectPlayer.AvatarData.Job.ToString(), "Lv " + selectPlayer.AvatarSpec.level);
				if (selectPlayer.Verify(MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData))
				{
					this.selectAvatarData = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData;
					this.selectUICrtl.SetFocusButton(i + 1, true);
					this.ShowPlayerModel(selectPlayer);
					this.SelectedSlot = i;
				}
				else
				{
					this.selectUICrtl.SetFocusButton(i + 1, false);
				}
			}
			else if (i + 1 != 3)
			{
				this.selectUICrtl.HideEmptyButton(i + 1, true);
				// Example: with MaxCharCount 1 and one avatar, slot index 1 fails 1 < 1 and gets
				// the disabled button with label 16.
				if (i < slotOpenCount)
				{
					this.selectUICrtl.ShowEmptyButton(i + 1, true);
					this.selectUICrtl.SetDisableEmptyButton(i + 1, true);
				}
				else
				{
					this.selectUICrtl.ShowEmptyButton(i + 1, true);
					this.selectUICrtl.SetDisableEmptyButton(i + 1, false);
					this.selectUICrtl.SetEmptyButtonLabel(i + 1, 16);
				}
			}
			else
			{
				this.selectUICrtl.HideEmptyButton(i + 1, false);
			}
		}
	}

	/// <summary>
	/// Refocuses the buttons on the model matching selectData and rotates to it. Unlike
	/// SetSelectUI, it leaves SelectedSlot unchanged.
	/// </summary>
	private void ChangeSelectUI(AvatarData selectData)
	{
		for (int i = 0; i < 3; i++)
		{
			PlayerCharacter selectPlayer = this.GetPlayerModel(i);
			if (selectPlayer != null)
			{
				if (selectPlayer.Verify(selectData))
				{
					this.selectUICrtl.SetFocusButton(i + 1, true);
					this.ShowPlayerModel(selectPlayer);
				}
				else
				{
					this.selectUICrtl.SetFocusButton(i + 1, false);
				}
			}
		}
	}

	/// <summary>
	/// Shows the model's level with the account nickname and binds the rotate control. The circle
	/// turns to 0 degrees when the model's name equals LobbyCharacter.FirstCharacterName and 120
	/// otherwise, over 0.3 seconds.
	/// </summary>
	private void ShowPlayerModel(PlayerCharacter selectPlayer)
	{
		if (selectPlayer != null)
		{
			this.selectUICrtl.SetUserInfoLabel(selectPlayer.AvatarSpec.level, MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname);
			this.selectUICrtl.SetRotateObject(selectPlayer.gameObject);
			string firstCharacterName = LobbyCharacter.FirstCharacterName;
			float rotateValue = (float)((selectPlayer.name.Equals(firstCharacterName) ? 0 : 120));
			iTween.RotateTo(this.circleObject, new Vector3(0f, rotateValue, 0f), 0.3f);
		}
	}

	/// <summary>
	/// Only an OK answer sends the request; On_rs_open_char_slot unlocks the blind.
	/// </summary>
	private void OnAutoAddSlot(DLG_EVENT dlg)
	{
		if (dlg == DLG_EVENT.MESSAGE_OK)
		{
			MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock(0.4f);
			MonoSingleton<NetworkSession>.Instant.On_rq_open_char_slot(2);
		}
	}

	/// <summary>
	/// Serves only as the callback target named by the purchase message.
	/// </summary>
	private void OnMessageBoxClear()
	{
	}

	/// <summary>
	/// Called once per create panel leaving. On the third call the create UI is hidden and the
	/// event page check decides between a banner and the select slide-in.
	/// </summary>
	private void OnCreateUIAnimationEnd_Step_Out(GameObject target)
	{
		this.selectAniCount++;
		target.transform.localPosition = Vector3.zero;
		if (this.selectAniCount == 3)
		{
			this.selectAniCount = 0;
			this.createUICrtl.gameObject.SetActive(false);
			this.ShowEventPageByChange();
		}
	}

	/// <summary>
	/// The third select panel arriving fills the slot buttons and models.
	/// </summary>
	private void OnSelectUIAnimationEnd_Step_In(GameObject target)
	{
		this.selectAniCount++;
		target.transform.localPosition = Vector3.zero;
		if (this.selectAniCount == 3)
		{
			this.selectAniCount = 0;
			this.SetInitSelectScene();
		}
	}

	/// <summary>
	/// Stores the chosen slot as the account's avatar. During the tutorial the question dialog
	/// opens; otherwise skill information is cleared and the view-load chain starts with view 2.
	/// The disconnect button is turned off in both cases.
	/// </summary>
	private void On_rs_char_select(rs_char_select Protocol)
	{
		MonoSingleton<NetworkSession>.Instant.Data.Account.SelectAvatarData(this.SelectedSlot);
		if (MonoSingleton<global::Tutorial>.Instant.IsPlaying)
		{
			this.ChangeTutorialScene1();
		}
		else
		{
			MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ClearSkillInformation();
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(2, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
		}
		DisconnectButton.Active = false;
	}

	/// <summary>
	/// Takes the new slot limit from the response and rebuilds the select UI, so the empty buttons
	/// are enabled or disabled again.
	/// </summary>
	private void On_rs_open_char_slot(rs_open_char_slot Protocol)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		MonoSingleton<NetworkSession>.Instant.Data.Account.MaxCharCount = Protocol.slotIndex;
		this.SetSelectUI();
	}

	/// <summary>
	/// The blind is cleared for every purchase, but the message appears only for these two shop
	/// indexes.
	/// </summary>
	private void On_rs_purchase_item(rs_purchase_item Protocol)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
		if (Protocol.shopIndex == 10000 || Protocol.shopIndex == 10001)
		{
			string msg = Localization.instance.Get("680011") + " " + Localization.instance.Get("50044");
			MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, "OnMessageBoxClear", string.Empty, msg, MESSAGE_TYPE.TYPE_NO_BUTTON);
		}
	}

	/// <summary>
	/// Chains the view loads: 2 leads to 3, 3 to 4, and 4 rebuilds world map data and requests 5
	/// with the avatar ID. 5 asks for the version, and 8 schedules icon loads and leaves the scene.
	/// Other views are ignored.
	/// </summary>
	private void On_rs_view_load_end_event(rs_view_load_end Protocol)
	{
		if (Protocol.view == 2)
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(3);
		}
		else if (Protocol.view == 3)
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(4);
		}
		else if (Protocol.view == 4)
		{
			MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.ReGerneraterWorldData();
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(5, MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.ID);
		}
		else if (Protocol.view == 5)
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_version(ScriptSingleton<PlayerSetting>.Instant.OperatingSystem);
		}
		else if (Protocol.view == 8)
		{
			if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
			{
				this.AddAssetBundleMonsterIconScheduleLoad();
				this.AddAssetBundleSkillIconLoad();
			}
			if (MonoSingleton<global::Tutorial>.Instant.IsPlaying)
			{
				this.ChangeTutorialScene1();
			}
			else
			{
				MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
			}
		}
	}

	/// <summary>
	/// An empty build version list finishes the same way view 8 does; otherwise view 8 is requested
	/// first, so both paths end with the same scene change.
	/// </summary>
	private void On_rs_version(rs_version Protocol)
	{
		if (Protocol.clientBuildVer.Count == 0)
		{
			if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
			{
				this.AddAssetBundleMonsterIconScheduleLoad();
				this.AddAssetBundleSkillIconLoad();
			}
			if (MonoSingleton<global::Tutorial>.Instant.IsPlaying)
			{
				this.ChangeTutorialScene1();
			}
			else
			{
				MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.MainLobbyScene);
			}
		}
		else
		{
			MonoSingleton<NetworkSession>.Instant.On_rq_view_load(8);
		}
	}

	/// <summary>
	/// Calls ApplyForceDiamond only while the tutorial is playing.
	/// </summary>
	private void On_rs_user_update_event(rs_user_update Protocol)
	{
		if (MonoSingleton<global::Tutorial>.Instant.IsPlaying)
		{
			MonoSingleton<global::Tutorial>.Instant.ApplyForceDiamond();
		}
	}

	/// <summary>
	/// Asks whether to start the tutorial, with a different message on the first run. Only the
	/// first-run path calls EnableTutorial. The answer returns through PushedDialogBoxQuestion.
	/// </summary>
	private void ChangeTutorialScene1()
	{
		if (MonoSingleton<global::Tutorial>.Instant.IsFirst())
		{
			string title = Localization.instance.Get("10411");
			string message = Localization.instance.Get("10412");
			string btnOk = Localization.instance.Get("10049");
			string btnCancel = Localization.instance.Get("10413");
			MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(this, title, message, btnOk, btnCancel, MonoSingleton<global::Tutorial>.Instant.IsPlaying);
			MonoSingleton<global::Tutorial>.Instant.EnableTutorial(true);
		}
		else
		{
			string title = Localization.instance.Get("10411");
			string message = Localization.instance.Get("10414");
			string btnOk = Localization.instance.Get("10049");
			string btnCancel = Localization.instance.Get("10413");
			MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxQuestion(this, title, message, btnOk, btnCancel, MonoSingleton<global::Tutorial>.Instant.IsPlaying);
		}
	}

	/// <summary>
	/// If the check message box is not shown, the flow continues at once; otherwise it continues
	/// only through CreatedDialogBoxNotify.
	/// </summary>
	private void ChangeTutorialScene2()
	{
		if (!MonoSingleton<GuiDialogBox>.Instant.ShowGuiDialogBoxArmorBreakCheckMessageBox(this))
		{
			this.ChangeTutorialScene3();
		}
	}

	public void CreatedDialogBoxNotify(GuiDialogBoxNotify dialogBox)
	{
		this.ChangeTutorialScene3();
	}

	/// <summary>
	/// Records end event index 2 and stores Tutorial = 1 in player settings before the same final
	/// step as the accepted path.
	/// </summary>
	private void ChangeTutorialSkip()
	{
		global::TutorialScene.tutorialEndEventIndex = 2;
		ScriptSingleton<PlayerSetting>.Instant.SetInt("Tutorial", 1);
		this.ChangeTutorialScene3();
	}

	/// <summary>
	/// The current tutorial step is applied before the scene changes.
	/// </summary>
	private void ChangeTutorialScene3()
	{
		MonoSingleton<global::Tutorial>.Instant.ApplyCurrentStep();
		MonoSingleton<GuiFrame>.Instant.SceneChange(BattleSword.Scene.TutorialScene);
	}

	/// <summary>
	/// The banner is skipped when it was dismissed for today or the account already has
	/// HideFullBanner. The select UI is then shown directly, without a slide-in.
	/// </summary>
	private void ShowEventPageByStart()
	{
		if (this.IsSkipToDayEvent() || MonoSingleton<NetworkSession>.Instant.Data.Account.HideFullBanner)
		{
			this.createUICrtl.gameObject.SetActive(false);
			this.selectUICrtl.gameObject.SetActive(true);
			this.SetInitSelectScene();
		}
		else
		{
			this.bannerByStart = true;
			this.ShowWebPage();
		}
	}

	/// <summary>
	/// Same check as ShowEventPageByStart, but the skip path slides the select panels in, since the
	/// create panels have just slid out.
	/// </summary>
	private void ShowEventPageByChange()
	{
		if (this.IsSkipToDayEvent() || MonoSingleton<NetworkSession>.Instant.Data.Account.HideFullBanner)
		{
			this.selectUICrtl.gameObject.SetActive(true);
			this.UiInAnimation(AvatarCommonScene.SceneMode.CharacterSelect, 0.6f, new Vector3(-265f, 250f, -40f), "OnSelectUIAnimationEnd_Step_In");
		}
		else
		{
			this.bannerByChange = true;
			this.ShowWebPage();
		}
	}

	/// <summary>
	/// Places the event page in front at z -638 and registers this scene as its manager, so the
	/// close and check buttons call back here. Setting HideFullBanner means later checks skip the
	/// banner.
	/// </summary>
	private void ShowWebPage()
	{
		string resourcePath = "GUI/EventPage.prefab";
		this.eventObject = AssetObject.CreateGameObject(resourcePath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
		if (this.eventObject != null)
		{
			this.eventObject.transform.localPosition = new Vector3(0f, 0f, -638f);
			GuiEventPage guiEventPage = AssetObject.FindComponent<GuiEventPage>(this.eventObject);
			guiEventPage.SetManager(this);
			guiEventPage.Open();
			MonoSingleton<NetworkSession>.Instant.Data.Account.HideFullBanner = true;
		}
	}

	/// <summary>
	/// Destroys the page, then finishes whichever path opened it and clears that flag. With neither
	/// flag set, it only destroys the page.
	/// </summary>
	public void PushedCloseButton()
	{
		if (this.eventObject != null)
		{
			UnityEngine.Object.Destroy(this.eventObject);
		}
		if (this.bannerByStart)
		{
			this.bannerByStart = false;
			this.createUICrtl.gameObject.SetActive(false);
			this.selectUICrtl.gameObject.SetActive(true);
			this.SetInitSelectScene();
		}
		else if (this.bannerByChange)
		{
			this.bannerByChange = false;
			this.selectUICrtl.gameObject.SetActive(true);
			this.UiInAnimation(AvatarCommonScene.SceneMode.CharacterSelect, 0.6f, new Vector3(-265f, 250f, -40f), "OnSelectUIAnimationEnd_Step_In");
		}
	}

	/// <summary>
	/// Stores today's date text with the checkbox state; IsSkipToDayEvent compares both on later
	/// starts.
	/// </summary>
	public void PushedCheckButton(bool check)
	{
		string toDayText = this.GetToDayText();
		ScriptSingleton<PlayerSetting>.Instant.SetString("ToDayText", toDayText);
		ScriptSingleton<PlayerSetting>.Instant.SetBool("ToDayEvent", check);
	}

	/// <summary>
	/// True only when a stored date text exists, equals today's and the stored flag is true.
	/// Example: stored "3/7" with the flag set skips the banner on 7 March.
	/// </summary>
	private bool IsSkipToDayEvent()
	{
		string toDayText = this.GetToDayText();
		string text = ScriptSingleton<PlayerSetting>.Instant.GetString("ToDayText", null);
		return !string.IsNullOrEmpty(text) && toDayText.Equals(text) && ScriptSingleton<PlayerSetting>.Instant.GetBool("ToDayEvent", false);
	}

	/// <summary>
	/// Uses the local date without zero padding, so 7 March gives "3/7".
	/// </summary>
	private string GetToDayText()
	{
		return string.Format("{0}/{1}", DateTime.Today.Month.ToString(), DateTime.Today.Day.ToString());
	}

	/// <summary>
	/// Collects the icon paths of the items the account holds and schedules each for asset bundle
	/// loading.
	/// </summary>
	private void AddAssetBundleItemIconScheduleLoad()
	{
		List<string> haveIconPath = null;
		MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.GetHaveIconPath(MonoSingleton<NetworkSession>.Instant.Data.Account, out haveIconPath);
		foreach (string path in haveIconPath)
		{
			MonoSingleton<AssetBundleManager>.Instant.AddScheduleIcon(path);
		}
	}

	/// <summary>
	/// Schedules the icons of the monsters the account holds, in the same way as item icons.
	/// </summary>
	private void AddAssetBundleMonsterIconScheduleLoad()
	{
		List<string> haveIconPath = null;
		MonoSingleton<NetworkSession>.Instant.Data.Account.MonsterInventory.GetHaveIconPath(out haveIconPath);
		foreach (string path in haveIconPath)
		{
			MonoSingleton<AssetBundleManager>.Instant.AddScheduleIcon(path);
		}
	}

	private void AddAssetBundleSkillIconLoad()
	{
		MonoSingleton<AssetBundleManager>.Instant.AddSkillIcon();
	}

	/// <summary>
	/// The popup is created once and cached. It is parented to the GUI anchor at z -500 with its
	/// depth raised by 500, and each call reopens its data load view.
	/// </summary>
	private void OpenMoveAccountPopup()
	{
		if (this.dcPopupCrtl == null)
		{
			GameObject popup = MonoSingleton<GuiFrame>.Instant.LoadGameObject("GUI/Popup/DataPopup.prefab", true);
			popup.transform.parent = MonoSingleton<GuiFrame>.Instant.Anchor.transform;
			popup.transform.localPosition = new Vector3(0f, 0f, -500f);
			popup.transform.localScale = Vector3.one;
			popup.AddComponent<UIAccumulatedDepth>().AdjustDepth(500);
			this.dcPopupCrtl = popup.GetComponent<GuiDeviceChangeDataPopup>();
		}
		if (this.dcPopupCrtl != null)
		{
			this.dcPopupCrtl.ShowDataLoadPopup();
		}
	}

	/// <summary>
	/// Any nonzero result unlocks the blind and shows a warning inside the popup: results 1 to 4
	/// have their own keys and others share one. Result 0 passes the response to the confirm popup.
	/// </summary>
	private void On_rs_move_account_info(rs_move_account_info Protocol)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		if (Protocol.result != 0)
		{
			string errorText = string.Empty;
			if (Protocol.result == 1)
			{
				errorText = Localization.instance.Get("52055");
			}
			else if (Protocol.result == 2)
			{
				errorText = (errorText = Localization.instance.Get("52056"));
			}
			else if (Protocol.result == 3)
			{
				errorText = (errorText = Localization.instance.Get("52057"));
			}
			else if (Protocol.result == 4)
			{
				errorText = (errorText = Localization.instance.Get("52058"));
			}
			else
			{
				errorText = (errorText = Localization.instance.Get("52059"));
			}
			if (this.dcPopupCrtl != null)
			{
				this.dcPopupCrtl.SetDataLoadWarnning(errorText);
			}
		}
		else if (this.dcPopupCrtl != null)
		{
			this.dcPopupCrtl.ShowConfirmPopup(Protocol);
		}
	}

	/// <summary>
	/// Errors use the same result mapping as the info response but appear in an OK dialog. On
	/// success the login bonus data is cleared, the session disconnected, the stored backup key and
	/// expiry reset, and Google Play logged out when logged in. The OK dialog then restarts the
	/// game through OnMoveAccountOK.
	/// </summary>
	private void On_rs_move_account(rs_move_account Protocol)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Unlock();
		if (Protocol.result != 0)
		{
			string errorText = string.Empty;
			if (Protocol.result == 1)
			{
				errorText = Localization.instance.Get("52055");
			}
			else if (Protocol.result == 2)
			{
				errorText = (errorText = Localization.instance.Get("52056"));
			}
			else if (Protocol.result == 3)
			{
				errorText = (errorText = Localization.instance.Get("52057"));
			}
			else if (Protocol.result == 4)
			{
				errorText = (errorText = Localization.instance.Get("52058"));
			}
			else
			{
				errorText = (errorText = Localization.instance.Get("52059"));
			}
			MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, string.Empty, Localization.instance.Get("50038"), errorText, MESSAGE_TYPE.TYPE_OK);
		}
		else
		{
			MonoSingleton<NetworkSession>.Instant.Data.LoginBonusData.Clear();
			MonoSingleton<NetworkSession>.Instant.Disconnect();
			ScriptSingleton<PlayerSetting>.Instant.SetString("backupkey", string.Empty);
			ScriptSingleton<PlayerSetting>.Instant.SetInt("backupkeyexpiretime", 0);
			if (MonoSingleton<GooglePlay>.Instant.IsLogin)
			{
				MonoSingleton<GooglePlay>.Instant.Logout();
			}
			MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(base.gameObject, "OnMoveAccountOK", Localization.instance.Get("50038"), Localization.instance.Get("52060"), MESSAGE_TYPE.TYPE_OK);
		}
	}

	private void OnMoveAccountOK()
	{
		global::BattleSword.ReStart();
	}
}
