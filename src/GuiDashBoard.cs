/*
 * Fills the main dashboard panel from the network session's account and avatar data: it sets
 * labels, sliders and sprites, switches the new-friend and new-mail badges, and shows the energy
 * and ruby countdowns. Network responses arrive through session events. The user-update handler
 * stays hooked from Awake to OnDestroy, while the dashboard-info, set-event and coupon handlers
 * are hooked only between AttachDashboardEvent and DetachDashboardEvent. Helper objects keep the
 * timers for the post and friend buttons, and Update ticks them each frame. Button clicks either
 * go to the owning GuiDashBoardManager or open buy, notice or shop popups.
 */
using System.Collections;
using UnityEngine;

public class GuiDashBoard : NetworkBehaviour , GuiFriendPopupManager, NormalBuyPopupInterface
{
	/// <summary>
	/// Each member name is also the name of a UI element in the collection, because SetSlider,
	/// SetText and the sprite lookups call ToString on the value. Renaming a member breaks its link
	/// to that widget. A slider finds its label by replacing Slider with Label, so Slider_Energy
	/// writes to Label_Energy.
	/// </summary>
	public enum Type
	{
		Slider_Energy = 0,
		Slider_Exp,
		Label_Ruby,
		Label_Dia,
		Label_Gold,
		Label_Energy,
		Label_HP,
		Label_MP,
		Label_Attack,
		Label_Defence,
		Label_Level,
		Label_Exp,
		Label_RubyTimer,
		Label_EnergyTimer,
		Sprite_AttackAttr,
		Sprite_DefenseAttr
	}

	public enum ButtonType
	{
		Button_Friend,
		Button_Mail
	}

	private SimpleTimer simpleTimerFriend = new SimpleTimer();
	private bool registerTimer1			= false;
	private bool registerTimer2			= false;
    private bool reNewTimerFriend       = false;

	private UICollection				dashboardUI;
	private GuiFriendPopup				friendPopup;
	private GuiDashBoardManager			manager;
	/// <summary>
	/// Holds the buy popup that OnEnergyClick opens, so that NormalBuyPopupOK and
	/// NormalBuyPopupClose can destroy it later.
	/// </summary>
	GameObject				normalBuyPopupObject;
	bool isActiveFriendEvent = false;
	GuiPostButton postButton;
    GuiFriendListButton friendListButton;

	public static string GuiPath{
		get{ return "GUI/Dashboard.prefab";}
	}

	public void SetManager(GuiDashBoardManager manager)
	{
		this.manager = manager;
	}

	private void Awake()
	{
		// Every label, slider and sprite update goes through this collection, so it must be set
		// before any Set call.
		dashboardUI = GetComponent<UICollection>();

        UIPanel cPanel = gameObject.GetComponent<UIPanel>();
        // Panel depth sorting starts switched off; Show sets it again each time the panel is
        // displayed.
        if (cPanel != null)
            cPanel.sortByDepth = false;

		if (MonoSingleton<NetworkSession>.Verify())
        {
			// Money labels refresh on user updates for as long as this object exists, whether or
			// not AttachDashboardEvent has been called.
			MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event += On_rs_user_update_event;
        }
        RegisterNetworkEvent();
    }

	private void OnDestroy()
	{
        // Detaching here also covers a dashboard that is destroyed while still attached.
        DetachDashboardEvent();

		if (MonoSingleton<NetworkSession>.Verify())
        {
			MonoSingleton<NetworkSession>.Instant.Event.rs_user_update_event -= On_rs_user_update_event;
        }
        UnregisterNetworkEvent();
	}

	private void OnEnable()
	{
		if (MonoSingleton<GuiFrame>.Verify())
        {
			postButton = MonoSingleton<GuiFrame>.Instant.GetGuiPostButton();
        }

        // A new friend-list helper is built on every enable and destroyed in OnDisable, so its
        // timer runs only while the panel is active.
        friendListButton = new GuiFriendListButton();
        friendListButton.SetParent(this);
	}

    private void OnDisable()
    {
        // The post button comes from GuiFrame, so it is only stopped here and not destroyed.
        if (postButton != null)
            postButton.StopPostTimer();

        if(friendListButton != null)
        {
            friendListButton.Destroy();
            friendListButton = null;
        }
    }

    private void Update()
    {
        if (postButton != null)
            postButton.UpdateTimer();

        if(friendListButton != null)
        {
            friendListButton.UpdateTimer();
        }
    }

	/// <summary>
	/// Pair each call with DetachDashboardEvent. The handlers are added to multicast delegates, so
	/// attaching twice would run each handler twice for one response.
	/// </summary>
	public void AttachDashboardEvent()
    {
		if (MonoSingleton<NetworkSession>.Verify())
        {
			MonoSingleton<NetworkSession>.Instant.Event.rs_dashboard_info_event += On_rs_dashboard_info_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_set_event_event += On_rs_set_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_use_coupon_event += On_rs_use_coupon_event;
        }
        RegisterNetworkEvent();
    }

	public void DetachDashboardEvent()
    {
		if (MonoSingleton<NetworkSession>.Verify())
        {
			MonoSingleton<NetworkSession>.Instant.Event.rs_dashboard_info_event -= On_rs_dashboard_info_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_set_event_event -= On_rs_set_event;
			MonoSingleton<NetworkSession>.Instant.Event.rs_use_coupon_event -= On_rs_use_coupon_event;
        }
        UnregisterNetworkEvent();
    }

	public void SetSlider(Type type, float current, float max)
	{
		// A max of zero or less becomes 1, so the percentage below never divides by zero.
		max = max <= 0f ? 1f : max;

		string sliderName = type.ToString();
		dashboardUI.SetSingleSlider(sliderName, current, max);

		// Experience is shown as a whole percentage: current 45 and max 200 give 22.5, which
		// floors to "Exp 22%". Every other slider shows "current/max", such as "30/50".
		if (type == Type.Slider_Exp)
			dashboardUI.SetLabel(sliderName.Replace("Slider", "Label"), "Exp " + Mathf.FloorToInt((current / max) * 100).ToString() + "%");
		else
			dashboardUI.SetLabel(sliderName.Replace("Slider", "Label"), current.ToString() + "/" + max.ToString());
	}

	public void SetText(Type type, string text)
	{
		dashboardUI.SetLabel(type.ToString(), text);
	}

	public void SetMoneyLabels()
	{
        Account account					= MonoSingleton<NetworkSession>.Instant.Data.Account;

		// Diamond and gold get thousands separators from Add2Comma, and the ruby label is always
		// left blank.
		SetText(Type.Label_Dia,		GlobalUtility.Add2Comma(account.Diamond.ToString()));
		SetText(Type.Label_Gold,	GlobalUtility.Add2Comma(account.Gold.ToString()));
        SetText(Type.Label_Ruby, string.Empty);
	}

	public void SetDefaultInfoLabels()
	{
		// Recomputes the avatar's abilities first, so the HP, MP, attack and defence labels show
		// up-to-date totals.
		MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.UpdateAbility();

        Account account		= MonoSingleton<NetworkSession>.Instant.Data.Account;
        AvatarData avatar	= MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData;

		// The energy maximum comes from the level-up table row for the account's highest character
		// level. If there is no such row, the energy slider is left as it was.
		BS_LEVELUP level1	= MonoSingleton<Document>.Instant.Table.FindData<BS_LEVELUP>(account.HighestCharLevel);
		if (level1!=null)
			SetSlider(Type.Slider_Energy, avatar.Energy, level1.charLVEnegy);

		SetSlider(Type.Slider_Exp,		avatar.experiencePoint,	avatar.Spec.experienceCapacity);
		SetText	(Type.Label_Level,		"LV" + avatar.Spec.level);
		SetText	(Type.Label_HP,			GlobalUtility.Add2Comma(avatar.Ability.health.ToString()));
		SetText	(Type.Label_MP,			GlobalUtility.Add2Comma(avatar.Ability.mana.ToString()));
		SetText	(Type.Label_Attack,		GlobalUtility.Add2Comma(avatar.Ability.attack.ToString()));
		SetText	(Type.Label_Defence,	GlobalUtility.Add2Comma(avatar.Ability.defence.ToString()));

		UISprite sprite	= dashboardUI.GetSprite(Type.Sprite_AttackAttr.ToString());
		if (sprite != null)
			sprite.spriteName = ElementData.GetAttributeIconName(avatar.AttackElementType);

		sprite	= dashboardUI.GetSprite(Type.Sprite_DefenseAttr.ToString());
		if (sprite != null)
		{
			// A defence element of None clears the icon instead of looking one up.
			if (avatar.DefenceElementType == ElementTypes.None)
				sprite.spriteName = string.Empty;
			else
				sprite.spriteName = ElementData.GetAttributeIconName(avatar.DefenceElementType);
		}
	}
	public void SetNewIcon(ButtonType BtnType, int Count)
	{
		// Returns early when the collection is missing or destroyed, since Unity's object truth
		// test is false in both cases.
		if (!dashboardUI) return;
		// Any positive count turns the badge on, and zero or a negative count hides it.
		bool iconOn = (Count > 0)? true: false;
		string name = string.Empty;
		switch(BtnType)
		{
			case ButtonType.Button_Friend:
				name = "icon_New_Friend";
                break;

			case ButtonType.Button_Mail:
				name = "icon_Mail_Count";
				// Mail also shows the count itself in its own label, which is hidden together with
				// the badge.
				UILabel icount = dashboardUI.GetLabel("txt_New_Mail_Count");
				if (icount)
				{
					icount.enabled = iconOn;
					if (iconOn)
						icount.text = Count.ToString();
				}
				break;
		}
		if (!string.IsNullOrEmpty(name))
		{
			GameObject icon = dashboardUI.GetUIGameObject(name);
			if (icon) icon.SetActive(iconOn);
		}
	}
	/// <summary>
	/// The slider component applies the value first, and the label then reads back its Current and
	/// Max in "current/max" form, whatever the slider's type.
	/// </summary>
	public void ChangeSlider(Type type, float value)
	{
		string sliderName				= type.ToString();
		SliderControlSingle sliderComp	= dashboardUI.GetSliderSingle(sliderName);

		sliderComp.ChangeSlider(value);
		dashboardUI.SetLabel(sliderName.Replace("Slider", "Label"), sliderComp.Current.ToString() + "/" + sliderComp.Max.ToString());
	}

	public void PlayShow()
	{
		iTweenTrigger.Play("DashBoard_Show");
	}

	/// <summary>
	/// Takes the remaining time and returns early while the dashboard is inactive or the account's
	/// avatar data isn't loaded.
	/// </summary>
	public void EnergyTimer(System.TimeSpan time)
	{
		if (!this.gameObject.activeSelf)
			return;

        if (!MonoSingleton<NetworkSession>.Verify() ||
            MonoSingleton<NetworkSession>.Instant.Data == null ||
            MonoSingleton<NetworkSession>.Instant.Data.Account == null ||
            MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData == null)
            return;

		// Switches off the collider on the timer label's parent on each tick, so that area takes
		// no clicks.
		BoxCollider box = dashboardUI.GetUIGameObject("Label_EnergyTimer").transform.parent.GetComponent<BoxCollider>();
		if(box != null)
			box.enabled = false;


        // Energy equal to the slider max counts as full: the countdown text is cleared and the
        // global Energy timer is switched off. Otherwise the minutes and seconds part is shown
        // with two digits each, so 3 minutes 7 seconds reads "03:07", and hours are left out.
        if (MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.Energy == dashboardUI.GetSliderSingle("Slider_Energy").Max)
        {
            SetText(Type.Label_EnergyTimer, string.Empty);
            MonoSingleton<UIGlobalTimer>.Instant.DisableTimer("Energy");
        }
        else
        {
            SetText(Type.Label_EnergyTimer, string.Format("{0:D2}:{1:D2}", time.Minutes, time.Seconds));
        }
	}

	public void RubyTimer(System.TimeSpan time)
	{
		if (!this.gameObject.activeSelf)
			return;

		string days		= Localization.instance.Get("10155");
		string hours	= Localization.instance.Get("10156");
		string minutes	= Localization.instance.Get("10157");
		string seconds	= Localization.instance.Get("10158");

		string btnText	= string.Empty;
		// Shows the two largest units: 1 day 5 hours shows days and hours, 2 hours 30 minutes
		// shows hours and minutes, and anything under an hour shows minutes and seconds.
		if (time.Days > 0)
			btnText = time.Days.ToString() + days + " " + time.Hours.ToString() + hours;
		else if (time.Hours > 0)
			btnText = time.Hours.ToString() + hours + " " + time.Minutes.ToString() + minutes;
		else
			btnText = time.Minutes.ToString() + minutes + " " + time.Seconds.ToString() + seconds;

		SetText(Type.Label_RubyTimer, Localization.instance.Get("10256") + " " + btnText);
	}

	/// <summary>
	/// Runs when the buy popup reports a confirmed use through NormalBuyPopupInterface. It destroys
	/// the popup, then asks the server to use one item with table index 80006, if the inventory
	/// still holds one.
	/// </summary>
	public void NormalBuyPopupOK( bool leftClick ){
		GameObject.DestroyObject(normalBuyPopupObject);

		ItemData item	= MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByTableIndex(80006);
		if (item != null)
			MonoSingleton<NetworkSession>.Instant.On_rq_item_use(1, item.ID);
	}

	public void NormalBuyPopupClose(){
		GameObject.DestroyObject(normalBuyPopupObject);
	}

	public IEnumerator ReceiveNoticeMessage( ){
		yield return null;
	}

	/// <summary>
	/// Registers this object with the global timer under the key Energy. The method is named by the
	/// string "EnergyTimer", so that string must match the EnergyTimer method. Show calls this
	/// every time the panel is displayed.
	/// </summary>
	public bool RegisterTimer()
	{
		registerTimer1  = MonoSingleton<UIGlobalTimer>.Instant.AddObject("Energy", this.gameObject, "EnergyTimer");

		return (registerTimer1 && registerTimer2);
	}

	public float GetCurrentSliderValue(Type type)
	{
		float value = dashboardUI.GetSliderSingle(type.ToString()).Current;

		return value;
	}

    /// <summary>
    /// Checks for the item with table index 80006, the same index NormalBuyPopupOK uses. Without
    /// it, a two-button notice opens, and its OK button leads to the shop through
    /// OnClickedPopupButton. With it, a use/cancel popup opens that reports back to this object.
    /// </summary>
    public void OnEnergyClick(GameObject ButtonObject)
    {
		ItemPotionData item	= (ItemPotionData)MonoSingleton<NetworkSession>.Instant.Data.Account.ItemInventory.FindDataByTableIndex(80006);
        if (item == null )
        {
			GameObject noticeObject = AssetObject.CreateGameObject("GUI/Popup/NoticePopup.prefab" ,   MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
			GuiNoticePopup noticePopup	= noticeObject.GetComponent<GuiNoticePopup>();
			noticePopup.eventButtonClick += OnClickedPopupButton;
			noticePopup.CallNoticePopup( Localization.instance.Get("50038"), 
				Localization.instance.Get( "10167" ),
				GuiNoticePopup.BtnCount.Two, 
				Localization.instance.Get( "10166" ),
				null )	;

        }
        else
        {
            normalBuyPopupObject = AssetObject.CreateGameObject("GUI/Popup/NormalBuyPopup.prefab", MonoSingleton<GuiFrame>.Instant.Anchor.transform, Vector3.one);
			if( normalBuyPopupObject ){
				normalBuyPopupObject.transform.localPosition = new Vector3( 0f, 0f, -30f );
				normalBuyPopupObject.AddComponent<UIAccumulatedDepth>().AdjustDepth(100);
				GuiNormalBuyPopup normalBuyPopup	= normalBuyPopupObject.GetComponent<GuiNormalBuyPopup>();
				if( normalBuyPopup ){
					string bodyText		= Localization.instance.Get("10270") + " X 1";
					normalBuyPopup.OpenPopup(Localization.instance.Get("10247"), item.GetIconPath(AvatarData.SexType.Man), 
						bodyText, 
						Localization.instance.Get("50062"), ShopPayment.Types.None,
						Localization.instance.Get("10247"), ShopPayment.Types.None,
						string.Empty, 
						GuiNormalBuyPopup.ContextType.WITH_ICON, 
						GuiNormalBuyPopup.ButtonType.USE_CANCEL, 
						this );

				}
			}

		}

    }

	public void RenewFriendMailNotice()
	{
        // 우편 있는 경우 메일 들어왔다 표시
        if (MonoSingleton<NetworkSession>.Verify() && MonoSingleton<NetworkSession>.Instant.Data.Account != null)
        {
            Account account = MonoSingleton<NetworkSession>.Instant.Data.Account;

            SetNewIcon(ButtonType.Button_Friend, account.WaitFriendCount);
            SetNewIcon(ButtonType.Button_Mail, account.NewMailCount);
        }
    }

#region button
	// 채팅 버튼 눌림....
	void PushedChattingButton(){
		if( manager != null ){
			manager.PushedChattingButton();
		}
	}

	void OnClickedPopupButton( string title, GameObject target ){
		// The notice popup is destroyed before the button is checked. Only the button named
		// ibtn_ButtonOk goes on to open the instant shop in starter-package mode.
		Object.Destroy(NGUITools.FindInParents<GuiNoticePopup>(target).gameObject);

		if ( target.name.Equals( "ibtn_ButtonOk" ) ){
			// 상점으로 가기.
			if( MonoSingleton<GuiFrame>.Verify() ){
				MonoSingleton<GuiFrame>.Instant.ShowInstantShopButton( (int)ShopCatalog.ButtonMode.StarterPackage );
			}
		}
	}

	void OnMoveToShop(GameObject ButtonObject)
	{
		if (manager != null)
        {
			// The starting tab is set before the manager opens the shop, so the shop opens on the
			// Gacha category.
			ScriptSingleton<ShopCatalog>.Instant.StartingShopTab	= ShopCategory.Gacha;
			manager.PushedShopButton();
        }
	}

	void OnFriend(GameObject buttonObject)
    {
        if(friendListButton != null)
        {
            friendListButton.OpenFriendList();
        }
    }

    void OnPost(GameObject buttonObject)
    {
        postButton.OnPost(buttonObject);
    }

	void OnOpenOptionPopup()
	{
		// Locks the UI blind before asking the manager for the option popup; in this file only
		// On_rs_error_event clears the blind.
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();

		if (manager != null)
			manager.PushedOptionButton();
	}

#endregion
#region protocol
    void On_rs_user_update_event(rs_user_update Protocol)
    {
        if (this.gameObject.activeSelf == false)
            return;

		// 돈이 변경되는 프로토콜을 받았을 때 처리.
		SetMoneyLabels();
    }

    void OnUpdateFriendsIcon()
    {
        // The friend badge counts every entry in the account's waiting-friend list.
        SetNewIcon(ButtonType.Button_Friend, MonoSingleton<NetworkSession>.Instant.Data.Account.WaitingFriendList.Count);
    }

    void On_rs_dashboard_info_event(rs_dashboard_info Protocol)
    {
        SetNewIcon(ButtonType.Button_Friend, Protocol.waitingFriendCount);
        SetNewIcon(ButtonType.Button_Mail, Protocol.mailCount);
    }

	void On_rs_set_event(rs_set_event Protocol)
	{
		// Acts only when the account has the review-reward flag set and the server reports result
		// 1. It sets the frame's review-reward check flag, and on Android it also opens the store
		// page for the configured store type. Other platforms only get the flag.
		if(MonoSingleton<NetworkSession>.Instant.Data.Account.ReviewReward && Protocol.result == 1)
		{
			MonoSingleton<GuiFrame>.Instant.CheckReviewRewardMsg   = true;
			if(Application.platform == RuntimePlatform.Android)
			{
                if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
                    UnityEngine.Application.OpenURL("market://details?id=net.lannodex.soulheart");
                else if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.TStore)
                    UnityEngine.Application.OpenURL("http://tsto.re/0000668329");
			}
			else if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
			}
		}
	}

	void On_rs_use_coupon_event(rs_use_coupon Protocol)
	{
        if (Protocol.result == 1)
        {
            // A successful coupon (result 1) outside the world map scene asks for dashboard info
            // again, whose response updates the badges through On_rs_dashboard_info_event. It also
            // opens a message dialog with no buttons.
            if (!ScriptSingleton<SceneGuide>.Instant.IsCurrentScene(BattleSword.Scene.WorldMapScene))
            {
                MonoSingleton<NetworkSession>.Instant.On_rq_dashboard_info();
                MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(this.gameObject, string.Empty
                                                                ,Localization.instance.Get("50038")
                                                                ,Localization.instance.Get("10364")
                                                                ,MESSAGE_TYPE.TYPE_NO_BUTTON
                                                                );
            }
        }
	}

	void On_rs_error_event(rs_error Protocol)
	{
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
	}

	/// <summary>
	/// After a reconnect, each helper gets the chance to resync its own state.
	/// </summary>
	protected override void NetworkReconnected(){
		if( postButton != null )
			postButton.NetworkReconnected();

        if (friendListButton != null)
            friendListButton.NetworkReconnected();
	}
#endregion

	/// <summary>
	/// The sortByDepth argument sets the panel's depth sorting: with sorting on, the dashboard
	/// moves to z -6, and with it off, back to z 0. The energy timer is registered again on every
	/// show, while hiding only deactivates the object.
	/// </summary>
	public void Show(bool show, bool sortByDepth)
	{
		this.gameObject.SetActive(show);

		if(show)
		{
            UIPanel cPanel = this.gameObject.GetComponent<UIPanel>();
            if (cPanel != null)
                cPanel.sortByDepth = sortByDepth;

            float dep = sortByDepth ? -6f : 0f;
            this.gameObject.transform.localPosition = new Vector3(0f, 0f, dep);

			RegisterTimer();
        }
	}

    public void PushedFriendCloseButton()
    {
        if (friendListButton != null)
            friendListButton.CloseFriendList();
    }

    public void PushedPostCloseButton()
    {
        if(postButton != null)
            postButton.PushedPostCloseButton();
    }

    public void OnUpdatePost()
    {
        // The mail badge counts every post in MyPostList, and the money labels are refreshed at
        // the same time.
        SetNewIcon(ButtonType.Button_Mail, MonoSingleton<NetworkSession>.Instant.Data.Account.MyPostList.Count);
        SetMoneyLabels();
    }
}
