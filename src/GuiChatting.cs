/*
 * Runs an in-game chat panel: Start waits for the card frame asset to load, looks up the panel's
 * child objects, sizes the input bar for the screen ratio and then calls Ready. Network events
 * subscribed in Awake, plus the friend-invite reply toggled by Show, reach the Receive methods,
 * which build localized text and pass it to InsertChatItem. InsertChatItem clones one of four
 * template rows into the grid, lays out its labels by accumulated width, records a ChattingItem
 * and trims the oldest removable row once the grid is full. NotifyMessage then forwards some rows
 * to the optional manager with a display time, using lastTextType and a timer to keep recent
 * notices and channel broadcasts from being replaced by lower-priority rows. Tapping a row's name
 * or link finds its ChattingItem to request user info or open a card popup, and channel mode swaps
 * the bottom buttons and opens a number pad.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class GuiChatting : AsyncMonoBehaviour, AndroidKeyReceiver
{
	/// <summary>
	/// Decides what tapping a row does: PushedChattingUserName acts on any value other than None,
	/// and PushedChattingLink opens an item or soul card popup for ItemCard or SoulCard.
	/// </summary>
	public  enum    LinkTypes
	{
		None,
		UserName,
		ItemCard,
		SoulCard,
	}


	/// <summary>
	/// Selects which template row InsertChatItem clones and how NotifyMessage forwards it;
	/// SystemNotice rows are also the ones the trim loop in InsertChattingItemEx tries to keep.
	/// </summary>
	public	enum	TextTypes
	{
		SystemNotice,
		SystemMessage,
		ChannelMessage,
		UserMessage,
	}

	/// <summary>
	/// One entry per row in the grid, kept in chattingItemList in insert order. The tap handlers
	/// find an entry by comparing gameObject with the touched object's parent, and index, level and
	/// element feed the card popups. Being a struct without its own equality, List.Remove matches
	/// it field by field.
	/// </summary>
	private struct	ChattingItem
	{
		public	TextTypes	textType;
		public	LinkTypes	linkType;
		public	GameObject	gameObject;
		public	string		nickName;
		public	int			index;
		public	int			level;
		public	int			element;

		public	ChattingItem(TextTypes textType, LinkTypes linkType, GameObject gameObject, string nickName, int index, int level, int element)
		{	
			this.textType	= textType; 
			this.linkType	= linkType; 
			this.gameObject = gameObject;
			this.nickName	= nickName;
			this.index		= index;	
			this.level		= level;
			this.element	= element;
		}
	};

	// card frame path
	private	string	cardFramePath		= "GUI/ItemCardUI(New).prefab";

	// GameObject
	private GameObject	rootObject			= null;
	/// <summary>
	/// The two boards are also collected into moveObjectList at the end of Start.
	/// </summary>
	private GameObject	middleObject		= null;
	private GameObject	bottomObject		= null;
	/// <summary>
	/// Only one of these two is active at a time: PushedChannelInputButton shows moveButton in
	/// channel mode and sendButton otherwise.
	/// </summary>
	private GameObject	sendButton			= null;		
	private GameObject	moveButton			= null;

	// Child GameObject
	private GameObject	chatGridObject		= null;
	/// <summary>
	/// Templates for the four row types; every inserted row is a clone of one of these, activated
	/// after its text and layout are set.
	/// </summary>
	private GameObject	systemNoticeObject	= null;
	private GameObject	systemMessageObject	= null;	
	private	GameObject	channelMessageObject= null;	
	private GameObject	userMessageObject	= null;

	// Chatting Channel Info
	private UILabel				chattingChannelLabel	= null;
	private UIImageButton		channelInputButton		= null;
	/// <summary>
	/// Mirrors the rows inserted into uiGridEx, in the same order; InsertChattingItemEx keeps its
	/// count at the grid's maxPerLine once that is reached.
	/// </summary>
	private	List<ChattingItem>	chattingItemList		= new List<ChattingItem>();

	// Dragging
	private	UIScrollBar			uiScrollBar			= null;
	/// <summary>
	/// Set to true on the first scroll bar change and not reset anywhere in this class; while
	/// false, InsertChattingCollider leaves each new row's collider disabled.
	/// </summary>
	private	bool				isScrollBar			= false;
	private	UIGridEx			uiGridEx			= null;
	private List<GameObject>	moveObjectList		= new List<GameObject>();

	// Chatting Input
	private UIInput				uiInput				= null;
	/// <summary>
	/// Set in Start from the screen ratio and used to stretch the input background and place the
	/// offsets around it.
	/// </summary>
	private float				inputWidth			= 0;

	// UserInformation Card
	private	GuiBattleCard		guiBattleCard			= null;
	/// <summary>
	/// Holds the one card popup on screen; TouchCard, the user-info close button and Show(false)
	/// destroy it, and each CreateAndShowCard call overwrites the reference.
	/// </summary>
	private	GameObject			guiBattleCardObject		= null;
	private	GameObject			topPannelObject			= null;
	/// <summary>
	/// Nickname currently shown in the user-info popup; the invite button sends it, and every close
	/// path resets it to null.
	/// </summary>
	private	string				currentUserName			= null;

	// UserInformation Child Gameobject
	private	GameObject			closeButton						= null;
	private	GameObject			userInformationObject			= null;
	private	GameObject			userInformationCardPositionObject = null;

	// Chatting Manager
	private	GuiChattingManager	manager	= null;

	// Chatting Action
	private	SimpleTimer			chattingTimer		= new SimpleTimer();
	/// <summary>
	/// Both timers are started at the end of Start and restarted after each accepted request, so
	/// sends and channel joins are checked with IsExpired against the intervals below.
	/// </summary>
	private	SimpleTimer			channelTimer		= new SimpleTimer();
	private	readonly float		ChattingInputTime	= 1f;	// 1sec
	private	readonly float		ChannelInputTime	= 2f;	// 2sec

	// Move Action
	private	TouchScreenKeyboard	touchScreenKeyboard	= null;
	/// <summary>
	/// True while the bottom bar is in channel-number mode; Update then polls the touch keyboard,
	/// and OnSubmit routes enter to the channel path.
	/// </summary>
	private	bool				isChannelInput		= false;

	// 팝업
	private UILabel	hasCharacter	= null;
	private UILabel	btn_cancel		= null;
	private UILabel	btn_confirm		= null;

	// 최대 광고 개수
	private	readonly int	MaxNoticeCount		= 5;

	// 메시지의 간격
	private	TextTypes		lastTextType		= TextTypes.UserMessage;
	/// <summary>
	/// With lastTextType and lastChattingTimer, records how long the last forwarded row keeps
	/// priority; Update resets lastTextType to UserMessage when that time runs out.
	/// </summary>
	private	float			lastChattingTime	= 0f;
	private	SimpleTimer		lastChattingTimer	= new SimpleTimer();


	/// <summary>
	/// Registering with AndroidKey while visible lets the back key reach PushedAndroidBackButton;
	/// hiding unregisters it.
	/// </summary>
	public	void Show (bool show)
	{
		if (show)
		{
			if (MonoSingleton<AndroidKey>.Verify())
			{
				MonoSingleton<AndroidKey>.Instant.Register(this);
			}
		}
		else
		{
			if (MonoSingleton<AndroidKey>.Verify())
			{
				MonoSingleton<AndroidKey>.Instant.Unregister(this);
			}

			// Hiding repeats the steps of PushedUserInformationCloseButton, so the panel reopens
			// with no card and no user-info popup.
			currentUserName = null;
			closeButton.SetActive(true);
			topPannelObject.SetActive(false);

			if (guiBattleCardObject != null)
			{
				Destroy(guiBattleCardObject);
			}
			userInformationObject.SetActive(false);
		}

		// The friend-invite reply is only listened to while the panel is shown; the other network
		// handlers stay subscribed from Awake until OnDestroy.
		FriendEventEnable(show);

		// The grid is locked before rootObject's active state changes and repositioned afterwards.
		uiGridEx.LockPosition();
		rootObject.SetActive(show);
		uiGridEx.UpdatePosition();
	}

	/// <summary>
	/// Without a manager, NotifyMessage forwards nothing, while rows are still added to the grid.
	/// </summary>
	public	void SetManager (GuiChattingManager manager)
	{
		this.manager = manager;
	}


	//
	void OnDestroy ()
	{
		// network
		if (MonoSingleton<NetworkSession>.Verify())
		{
			// Removes exactly the five handlers Awake added, so session events stop calling into
			// this destroyed component.
			MonoSingleton<NetworkSession>.Instant.Event.rs_user_info_event		-= ReceiveUserInformation;
			MonoSingleton<NetworkSession>.Instant.Event.rs_channel_info_event	-= ReceiveChannelInformation;
			MonoSingleton<NetworkSession>.Instant.Event.rs_join_channel_event	-= ReceiveChannelChanged;
			MonoSingleton<NetworkSession>.Instant.Event.rs_send_chat_event		-= ReceiveChattingMessage;
			MonoSingleton<NetworkSession>.Instant.Event.rs_notice_data_event	-= ReceiveNoticeMessage;
		}
		
		// Drag
		if (uiScrollBar != null)
		{
			// Matches the onChange subscription made in Start.
			uiScrollBar.onChange -= OnVerticalBar;
		}
	}
	
	/// <summary>
	/// Subscribes here, before Start's asset wait, so events are delivered from the first frame;
	/// InsertChatItem depends on the grid and template fields that Start fills.
	/// </summary>
	void Awake ()
	{
		// network
		if (MonoSingleton<NetworkSession>.Verify())
		{
			MonoSingleton<NetworkSession>.Instant.Event.rs_user_info_event		+= ReceiveUserInformation;
			MonoSingleton<NetworkSession>.Instant.Event.rs_channel_info_event	+= ReceiveChannelInformation;
			MonoSingleton<NetworkSession>.Instant.Event.rs_join_channel_event	+= ReceiveChannelChanged;
			MonoSingleton<NetworkSession>.Instant.Event.rs_send_chat_event		+= ReceiveChattingMessage;
			MonoSingleton<NetworkSession>.Instant.Event.rs_notice_data_event	+= ReceiveNoticeMessage;
		}


		 
		// rootObject is the part of the panel that Show turns on and off.
		rootObject	= AssetObject.FindGameObject(gameObject, "ChattingOffset");
		//============================  팝업  =================================
		hasCharacter	= AssetObject.FindGameObject(gameObject, "txt_SubTitle").GetComponent<UILabel>();
		btn_cancel	= AssetObject.FindGameObject(gameObject, "Label_Close").GetComponent<UILabel>();
		btn_confirm	= AssetObject.FindGameObject(gameObject, "Label_FriendInvite").GetComponent<UILabel>();
		if(null != hasCharacter)
		{
			hasCharacter.text = Localization.instance.Get("10464");			//친구초대
		}
		if(null != btn_cancel)
		{
			btn_cancel.text = Localization.instance.Get("10196");						//닫기
		}
		if(null != btn_confirm)
		{
			btn_confirm.text = Localization.instance.Get("10187");			//초대
		}
		//=================================================================
	}

	// 
	public bool	PushedAndroidBackButton ()
	{
		// The back key closes the panel through the same path as the close button, and the method
		// always returns true.
		PushedChattingCloseButton();
		return true;
	}

	// 트리거 반응
	private	void FriendEventEnable(bool enable)
	{
		// Adds or removes ReceiveFriendInviteMessage; Show passes the same flag it uses for
		// visibility.
		if (MonoSingleton<NetworkSession>.Verify())
		{
			if (enable)
			{
				MonoSingleton<NetworkSession>.Instant.Event.rs_invite_friend_nickname_event	+= ReceiveFriendInviteMessage;
			}
			else
			{
				MonoSingleton<NetworkSession>.Instant.Event.rs_invite_friend_nickname_event	-= ReceiveFriendInviteMessage;
			}
		}
	}
	 
	// Initalize
	IEnumerator	Start ()
	{
		// 카드 아이템 프레임에 필요한 에셋을 로드한다
		MonoSingleton<AssetLoader>.Instant.AddLoadList(cardFramePath);
		// Start runs as a coroutine: it queues the card frame asset and yields one frame at a time
		// until the loader is done, so CreateCardObject can later instantiate cardFramePath.
		MonoSingleton<AssetLoader>.Instant.StartLoading();

		// 다 읽혀질때까지 대기
		while (MonoSingleton<AssetLoader>.Instant.IsLoading())
		{
			yield return null;
		}

		//
		topPannelObject	= AssetObject.FindGameObject(gameObject, "TopPanel");

		//
		userInformationObject = AssetObject.FindGameObject(gameObject, "UserInfoPopup");

		// The popup gets depth 100 through UIAccumulatedDepth; card objects get 500 in
		// CreateCardObject, so a card draws above the popup.
		if (userInformationObject != null)
		{
			userInformationCardPositionObject = AssetObject.FindGameObject(gameObject, "ItemSample");

			// depth
			UIAccumulatedDepth uiAccumulatedDepth = userInformationObject.AddComponent<UIAccumulatedDepth>();
			uiAccumulatedDepth.AdjustDepth(100);
		}

		//
		closeButton	= AssetObject.FindGameObject(gameObject, "ChattingClose");

		//============================================================================================================
		// top board
		//============================================================================================================

		// top board
		GameObject topObject	= AssetObject.FindGameObject(gameObject, "TopBoard");

		if (topObject != null)
		{
			// chat channel
			chattingChannelLabel	= AssetObject.FindComponent<UILabel>(topObject, "txt_ChName");

			if (chattingChannelLabel != null)
			{
				// Channel 0 shows the channel label prefix with no number until a channel message
				// arrives.
				UpdateChattingChannelLabel(0);
			}
			
			// channel movet button
			channelInputButton		= AssetObject.FindComponent<UIImageButton>(topObject, "ibtn_ChMove");
			
			if (channelInputButton != null)
			{
				UILabel	channelInputButtonText	= AssetObject.FindComponent<UILabel>(topObject, "txt_Name");

				channelInputButtonText.text	= Localization.instance.Get("50102");
			}
		}


		//============================================================================================================
		// middle board
		//============================================================================================================

		// middle board
		middleObject			= AssetObject.FindGameObject(gameObject, "MiddleBoard");

		if (middleObject != null)
		{
			// chatting panel
			GameObject		chattingPanelObject	= AssetObject.FindGameObject(middleObject, "ChattingPanel");

			if (chattingPanelObject != null)
			{
				// grid object
				chatGridObject		= AssetObject.FindGameObject(chattingPanelObject, "ChattingGrid");
				
				if (chatGridObject != null)
				{
					// uigrid
					uiGridEx				= AssetObject.FindComponent<UIGridEx>(chatGridObject);

					// chatting prefab
					systemNoticeObject		= AssetObject.FindGameObject(chatGridObject, "TextOuput_Notice");
					systemMessageObject		= AssetObject.FindGameObject(chatGridObject, "TextOuput_Guide");
					channelMessageObject	= AssetObject.FindGameObject(chatGridObject, "TextOuput_Guide2");
					userMessageObject		= AssetObject.FindGameObject(chatGridObject, "TextOuput_Normal");
				}
			}

			// drag
			uiScrollBar	= AssetObject.FindComponent<UIScrollBar>(middleObject, "UIDragScrollBar");

			// scroll bar
			if (uiScrollBar != null)
			{
				// The first scroll bar change switches on the colliders of every row through
				// OnVerticalBar.
				uiScrollBar.onChange	+= OnVerticalBar;
			}
		}



		//============================================================================================================
		// bottom board
		//============================================================================================================

		// bottom board
		bottomObject		= AssetObject.FindGameObject(gameObject, "BottomBoard");

		if (bottomObject != null)
		{
			moveButton				= AssetObject.FindGameObject(bottomObject, "BtnMove");
			sendButton				= AssetObject.FindGameObject(bottomObject, "BtnSend");

			// channel send button
			UIImageButton	channelSendButton	= AssetObject.FindComponent<UIImageButton>(bottomObject, "ibtn_Move");

			if (channelSendButton != null)
			{
				UILabel label	= AssetObject.FindComponent<UILabel>(bottomObject, "txt_MoveName");

				if (label != null)
				{
					label.text	= Localization.instance.Get("50100");
				}
			}

			// chatting send button
			UIImageButton	chattingSendButton	= AssetObject.FindComponent<UIImageButton>(bottomObject, "ibtn_Send");

			if (chattingSendButton != null)
			{
				UILabel label	= AssetObject.FindComponent<UILabel>(bottomObject, "txt_SendName");

				if (label != null)
				{
					label.text	= Localization.instance.Get("50099");
				}
			}

			// chatting input
			uiInput				= AssetObject.FindComponent<UIInput>(bottomObject, "TextInput");
			
			if (uiInput != null)
			{
				// delegate
				UIInputEx		uiInputEx	= AssetObject.FindComponent<UIInputEx>(bottomObject, "TextInput");

				if (uiInputEx != null)
				{
					// Focus changes of the input field are reported to OnSelected.
					uiInputEx.SetDelegate(OnSelected);
				}

				// validator
				uiInput.validator		= InputValidator;
				// ClearInputText(null) empties the field and sets the default placeholder text.
				ClearInputText(null);
			}
			
			// input area 
			BoxCollider		collider		= AssetObject.FindComponent<BoxCollider>(bottomObject, "TextInput");
			
			if (collider != null)
			{
				// offsetUp is the TextInput's parent and offsetDown a child named offset under it;
				// both are placed relative to inputWidth below.
				GameObject		offsetUp		= collider.gameObject.transform.parent.gameObject;

				GameObject		offsetDown		= AssetObject.FindGameObject(collider.gameObject, "offset");

				if ((offsetUp != null) && (offsetDown != null))
				{
					UILabel			uiLabel			= AssetObject.FindComponent<UILabel>(offsetUp, "txt_Input");

					if (uiLabel != null)
					{
						// 1. 크기 설정
						switch (ScreenDevice.RatioType)
						{
						// 16:9 and 16:10 screens get a 1090 wide input bar; 3:2, 4:3 and any other
						// ratio get 800.
						case ScreenDevice.RatioTypes.r3x2:	inputWidth = 800.0f; break;
						case ScreenDevice.RatioTypes.r4x3:	inputWidth = 800.0f; break;
						case ScreenDevice.RatioTypes.r16x9:	inputWidth = 1090.0f; break;		// 적정 캐릭터수 38자
						case ScreenDevice.RatioTypes.r16x10:inputWidth = 1090.0f; break;
						default:							inputWidth = 800.0f; break;
						}

						GameObject		spirteObject	= AssetObject.FindGameObject(bottomObject, "ChattingInPutBg");

						if (spirteObject != null)
						{
							// The background's x scale becomes inputWidth and the input's collider
							// takes the whole scale vector, so the tap area matches the drawn bar.
							spirteObject.transform.localScale	= Vector.X(spirteObject.transform.localScale, inputWidth);
							collider.size				= spirteObject.transform.localScale;
						}

						// 2. Up 위치 설정
						float		ux				= (inputWidth * 0.5f) + (uiLabel.gameObject.transform.localScale.x * 0.5f);	 

						// With inputWidth 800 and a txt_Input x scale of 40, ux = 400 + 20 = 420,
						// so offsetUp moves to x 420.
						offsetUp.transform.localPosition	= Vector.X(offsetUp.transform.localPosition, ux);

						// 3. Down 위치 설정
						float		dx				= (inputWidth * 0.5f) - (uiLabel.gameObject.transform.localScale.x * 0.5f);					

						// With the same numbers dx = 400 - 20 = 380, and offsetDown moves to x
						// -380.
						offsetDown.transform.localPosition	= Vector.X(offsetDown.transform.localPosition, -dx);
					}
				}
			}
		}

		// move border
		moveObjectList.Add(middleObject);
		moveObjectList.Add(bottomObject);

		// Starting both timers here means the first chat send and the first channel join each wait
		// out their interval.
		chattingTimer.Start();
		channelTimer.Start();

		// Ready is called only after every lookup, the input layout and the timers are done.
		Ready();
	}

	//
	void	Update ()
	{
		// Chatting touch
		if (isChannelInput)
		{
			// On touch devices the number pad's done flag submits the channel;
			// PushedChannelSendButton always ends by toggling channel mode off, which stops this
			// polling.
			if (touchScreenKeyboard != null && touchScreenKeyboard.done == true)
				PushedChannelSendButton();
		}


		// Notice message
		if (lastChattingTimer.isPlaying && lastChattingTimer.IsExpired(lastChattingTime))
		{
			// Once lastChattingTime seconds have passed since the last forwarded row, priority
			// drops back to UserMessage so every row type can be forwarded again.
			lastTextType = TextTypes.UserMessage;
			lastChattingTimer.Stop();
		}
	}

	// 
	private	void	InsertChatItem (TextTypes textType, LinkTypes linkType, string message)
	{
		// Overloads fill the missing arguments with null and zero.
		InsertChatItem(textType, linkType, message, null, null);
	}

	//
	private	void	InsertChatItem (TextTypes textType, LinkTypes linkType, string message, string nameText, string nickName)
	{
		InsertChatItem(textType, linkType, message, nameText, nickName, null, 0, 0, 0, null);
	}

	//
	private	void	InsertChatItem (TextTypes textType, LinkTypes linkType, string message, string nameText, string nickName, string post, int index, int level, int element, string levelText)
	{
		// Only nickName and message are filtered; nameText, post and levelText are shown as given.
		// The filtered nickName is what gets stored in ChattingItem and later sent by
		// PushedChattingUserName.
		if (!string.IsNullOrEmpty(nickName))
			nickName = MonoSingleton<Document>.Instant.Filter.NameFiltering(nickName);

		if (!string.IsNullOrEmpty(message))
			message = MonoSingleton<Document>.Instant.Filter.MessageFiltering(message);

		// width sums the rendered widths of the row's labels, each being relativeSize.x times
		// localScale.x, and is passed on to NotifyMessage for the manager.
		float			width		= 0f;

		if (TextTypes.SystemNotice == textType)
		{
			// 1. copy
			GameObject	cloneObject	= AssetObject.CreateGameObject(systemNoticeObject, chatGridObject.transform, Vector3.one);


			// 2. message, width
			if (cloneObject != null)
			{
				UILabel	uiLabel	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_Content");

				if (uiLabel != null)
				{
					uiLabel.text	= message;

					// For example a relativeSize.x of 12.5 at x scale 20 gives a width of 250.
					width			= uiLabel.relativeSize.x * uiLabel.transform.localScale.x;
				}

				// 3. active
				cloneObject.SetActive(true);
			}
			
			// The SystemNotice and SystemMessage branches differ only in the template they clone.
			InsertChattingCollider(cloneObject);
			InsertChattingItemEx(textType, linkType, cloneObject, width);
		}
		else if (TextTypes.SystemMessage == textType)
		{
			// 1. copy
			GameObject	cloneObject	= AssetObject.CreateGameObject(systemMessageObject, chatGridObject.transform, Vector3.one);

			
			// 2. message, width
			if (cloneObject != null)
			{
				UILabel	uiLabel	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_Content");
				
				if (uiLabel != null)
				{
					uiLabel.text	= message;
					
					width			= uiLabel.relativeSize.x * uiLabel.transform.localScale.x;
				}

				// 3. active
				cloneObject.SetActive(true);
			}

			InsertChattingCollider(cloneObject);
			InsertChattingItemEx(textType, linkType, cloneObject, width);
		}  
		else if (TextTypes.ChannelMessage == textType)
		{
			// 1. copy
			GameObject	cloneObject	= AssetObject.CreateGameObject(channelMessageObject, chatGridObject.transform, Vector3.one);

			// A channel row is laid out left to right: nickname at the origin, then the post
			// label, the item link button and the message, each placed at the width accumulated so
			// far.
			if (cloneObject != null)
			{
				// Name
				UILabel	uiLabel	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_UserName");

				if (uiLabel != null)
				{
					if (!string.IsNullOrEmpty(nickName))
					{
						uiLabel.text	= nickName;

						width			= uiLabel.relativeSize.x * uiLabel.transform.localScale.x;

						BoxCollider	boxCollider	= AssetObject.FindComponent<BoxCollider>(cloneObject, "NameLink");

						if (boxCollider != null)
						{
							// The name collider keeps the label's scale except for x, which
							// becomes the rendered name width, and its center moves by half that
							// width so the box starts at the label's left edge.
							boxCollider.size	= Vector.X(uiLabel.transform.localScale, uiLabel.transform.localScale.x * uiLabel.relativeSize.x);
							boxCollider.center	= Vector.X(boxCollider.center, boxCollider.size.x / 2f);
						}
					}
				}
				
				// post position
				UILabel	postLabel	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_PostPosition");

				if (postLabel != null)
				{
					if (!string.IsNullOrEmpty(post))
					{
						// For example a 120 wide name and a 60 wide post label place the link
						// button at x 180.
						postLabel.transform.localPosition	= Vector.X(postLabel.transform.localPosition, width);

						postLabel.text	= post;

						width			+= postLabel.relativeSize.x * postLabel.transform.localScale.x;
					}
				}
					
				GameObject	itemLinkObject	= AssetObject.FindGameObject(cloneObject, "BtnItemLink");

				if (itemLinkObject != null)
				{
					if (!string.IsNullOrEmpty(nameText))
					{
						float		tempWidth	= 0f;

						itemLinkObject.transform.localPosition	= Vector.X(itemLinkObject.transform.localPosition, width);

						// class & level
						if (string.IsNullOrEmpty(levelText))
						{
							UISprite	spriteItemClass	= AssetObject.FindComponent<UISprite>(cloneObject, "sprite_ItemCless");

							if (spriteItemClass != null)
							{
								spriteItemClass.gameObject.SetActive(false);
							}

							UILabel		labelItemLevel	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_Level");

							if (labelItemLevel != null)
							{
								labelItemLevel.gameObject.SetActive(false);
							}
						}
						else
						{
							UISprite	spritePetClassPremium	= AssetObject.FindComponent<UISprite>(cloneObject, "sprite_PetClassPremium");

							if (spritePetClassPremium != null)
							{
								spritePetClassPremium.gameObject.SetActive(false);
							}
						}

						// The same check then places whichever icon stays visible, with tempWidth
						// counting from zero inside the link button: an icon 30 wide is centred at
						// 15 and leaves tempWidth at 30 for the next label.
						if (string.IsNullOrEmpty(levelText))
						{
							UISprite	spritePetClassPremium	= AssetObject.FindComponent<UISprite>(cloneObject, "sprite_PetClassPremium");

							if (spritePetClassPremium != null)
							{
								tempWidth	+= spritePetClassPremium.transform.localScale.x * 0.5f;

								spritePetClassPremium.transform.localPosition	= Vector.X(spritePetClassPremium.transform.localPosition, tempWidth);

								tempWidth	+= spritePetClassPremium.transform.localScale.x * 0.5f;
							}
						}
						else
						{
							UISprite	spriteItemClass	= AssetObject.FindComponent<UISprite>(cloneObject, "sprite_ItemCless");

							if (spriteItemClass != null)
							{
								tempWidth	+= spriteItemClass.transform.localScale.x * 0.5f;

								spriteItemClass.transform.localPosition	= Vector.X(spriteItemClass.transform.localPosition, tempWidth);

								tempWidth	+= spriteItemClass.transform.localScale.x * 0.5f;
							}

							UILabel		labelItemLevel	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_Level");

							if (labelItemLevel != null)
							{
								labelItemLevel.text	= levelText;

								labelItemLevel.transform.localPosition	= Vector.X(labelItemLevel.transform.localPosition, tempWidth);

								tempWidth	+= labelItemLevel.transform.localScale.x * labelItemLevel.relativeSize.x;
							}
						}

						// item name
						UILabel		nameLabel		= AssetObject.FindComponent<UILabel>(cloneObject, "txt_Name");

						if (nameLabel != null)
						{
							// A leading space is prepended to the item name before it is measured.
							nameLabel.text	= " " + nameText;

							nameLabel.transform.localPosition	= Vector.X(nameLabel.transform.localPosition, tempWidth);

							tempWidth		+= nameLabel.transform.localScale.x * nameLabel.relativeSize.x;
						}

						// Only the link's content width is added here, not the padding around the
						// link sprite.
						width		+= tempWidth;

						UISprite	spriteLink	= AssetObject.FindComponent<UISprite>(cloneObject, "sprite_Link");
						// offsetWidth is the link sprite's distance from the button origin, added
						// on both sides: content 200 wide with the sprite at x -8 gives a sprite
						// scale of 216.
						float		offsetWidth	= System.Math.Abs(spriteLink.transform.localPosition.x);

						if (spriteLink != null)
						{
							spriteLink.transform.localScale	= Vector.X(spriteLink.transform.localScale, tempWidth + (offsetWidth * 2f));
						}

						BoxCollider	itemBoxCollider	= AssetObject.FindComponent<BoxCollider>(cloneObject, "BtnItemLink");

						if (itemBoxCollider != null)
						{
							itemBoxCollider.size	= spriteLink.transform.localScale;
							// The center is half the size minus the offset: 216 / 2 - 8 = 100, so
							// the box spans x -8 to 208, matching the sprite.
							itemBoxCollider.center	= Vector.X(itemBoxCollider.center, (itemBoxCollider.size.x * 0.5f) - offsetWidth);
						}
					}
				}

				// message
				UILabel	uiLabelEx	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_Message");

				if (uiLabelEx != null)
				{
					// The message goes after the name, post and link, and its width completes the
					// row width.
					uiLabelEx.transform.localPosition	= Vector.X(uiLabelEx.transform.localPosition, width);

					uiLabelEx.text	= message;

					width		+= uiLabelEx.transform.localScale.x * uiLabelEx.relativeSize.x;
				}

				// active
				cloneObject.SetActive(true);
			}

			InsertChattingCollider(cloneObject);
			// Channel rows keep nickName, index, level and element so PushedChattingLink can
			// rebuild the linked card later.
			InsertChattingItemEx(textType, linkType, cloneObject, width, nickName, index, level, element);
		}
		else if (TextTypes.UserMessage == textType)
		{
			// 1. copy
			GameObject	cloneObject	= AssetObject.CreateGameObject(userMessageObject, chatGridObject.transform, Vector3.one);

			if (cloneObject != null)
			{
				// 1. name
				UILabel	uiLabel	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_UserName");

				if (uiLabel != null)
				{
					// nameText arrives preformatted from ReceiveChannelMessage and may carry a
					// color tag; its collider is sized the same way as in the channel branch.
					uiLabel.text	= nameText;

					BoxCollider	boxCollider	= AssetObject.FindComponent<BoxCollider>(cloneObject, "NameLink");

					if (boxCollider != null)
					{
						boxCollider.size	= Vector.X(uiLabel.transform.localScale, uiLabel.transform.localScale.x * uiLabel.relativeSize.x);
						boxCollider.center	= Vector.X(boxCollider.center, boxCollider.size.x / 2f);
					}

					width	+= uiLabel.transform.localScale.x * uiLabel.relativeSize.x;
				}
				
				// 2. message
				UILabel	uiLabelEx	= AssetObject.FindComponent<UILabel>(cloneObject, "txt_Content");
				
				if (uiLabelEx != null)
				{
					uiLabelEx.text	= message;

					// The message starts where the name ends, at the name label's rendered width.
					uiLabelEx.transform.localPosition	= Vector.X(uiLabelEx.transform.localPosition, uiLabel.transform.localScale.x * uiLabel.relativeSize.x);

					width	+= uiLabelEx.transform.localScale.x * uiLabelEx.relativeSize.x;
				}

				// active
				cloneObject.SetActive(true);
			}

			InsertChattingCollider(cloneObject);
			// User rows store only the nickname, which PushedChattingUserName uses for the
			// user-info request.
			InsertChattingItemEx(textType, linkType, cloneObject, width, nickName);
		}

		// The grid is repositioned once after the row, whichever branch ran.
		uiGridEx.UpdatePosition();
	}

	// 
	private	void	InsertChattingItemEx (TextTypes textType, LinkTypes linkType, GameObject cloneObject, float width)
	{
		InsertChattingItemEx(textType, linkType, cloneObject, width, null, 0, 0, 0);
	}

	//
	private	void	InsertChattingItemEx (TextTypes textType, LinkTypes linkType, GameObject cloneObject, float width, string nickName)
	{
		InsertChattingItemEx(textType, linkType, cloneObject, width, nickName, 0, 0, 0);
	}

	//
	private	void	InsertChattingItemEx (TextTypes textType, LinkTypes linkType, GameObject cloneObject, float width, string nickName, int index, int level, int element)
	{
		// Every row's z is set to -1 before it enters the grid.
		cloneObject.transform.localPosition	= Vector.Z(cloneObject.transform.localPosition, -1.0f);

		// Below maxPerLine rows the new row is simply appended; at the limit it is appended and
		// one older row is removed, so the count stays at maxPerLine.
		if (chattingItemList.Count < uiGridEx.maxPerLine)
		{
			// insert
			uiGridEx.InsertItem(cloneObject);
			chattingItemList.Add(new ChattingItem(textType, linkType, cloneObject, nickName, index, level, element)); 
		}
		else
		{
			// insert
			uiGridEx.InsertItem(cloneObject);
			chattingItemList.Add(new ChattingItem(textType, linkType, cloneObject, nickName, index, level, element)); 

			// remove
			int	sysNoticeCnt	= 0;

			// The walk starts at the oldest row: the first non-notice row found is removed, but if
			// more than MaxNoticeCount notices come before it, the oldest row is removed instead.
			// For example [N, N, U, ...] loses U, while six leading notices cause the first notice
			// to go.
			foreach (ChattingItem item in chattingItemList)
			{
				if (TextTypes.SystemNotice == item.textType)
				{
					++sysNoticeCnt;
				}
				else
				{
					uiGridEx.RemoveItem(item.gameObject);

					Destroy(item.gameObject);

					// Each removal inside the foreach is followed at once by break, before the
					// enumerator moves on.
					chattingItemList.Remove(item);

					break;
				}

				if (sysNoticeCnt > MaxNoticeCount)
				{
					ChattingItem firstItem	= chattingItemList[0];

					uiGridEx.RemoveItem(firstItem.gameObject);

					Destroy(firstItem.gameObject);

					chattingItemList.Remove(firstItem);

					break;
				}
			}
		}

		// Notify
		NotifyMessage(textType, cloneObject, width);
	}

	//
	private	void	InsertChattingCollider (GameObject itemObject)
	{
		// drag
		if (uiScrollBar != null)
		{
			// box collider
			BoxCollider	bc	= AssetObject.FindComponent<BoxCollider>(itemObject);

			// The row's own collider is stretched to the screen resolution and shifted so its
			// corner sits at the row origin: 1920 by 1080 gives size (1920, 1080, 1) and center
			// (960, 540, 0).
			if (bc != null)
			{
				float	width	= Screen.currentResolution.width;
				float	height	= Screen.currentResolution.height;

				bc.size		= new Vector3(width, height, 1);
				bc.center	= new Vector3(width * 0.5f, height * 0.5f, 0);
			}

			// enable
			bc.enabled	= isScrollBar;
		}
	}

	//
	private	void	UpdateChattingChannelLabel (int channel)
	{
		// Channel 0 becomes null, which string.Format prints as empty, leaving just the prefix and
		// a space; channel 7 prints the prefix followed by 7.
		if (chattingChannelLabel != null)
		{
			string		channelText	= (channel == 0) ? null : channel.ToString();

			// send text
			chattingChannelLabel.text	= string.Format("{0} {1}", Localization.instance.Get("50101"), channelText);
		}
	}

	// 
	private string	GetInputText ()
	{
		return uiInput.text;
	}

	//
	private void	ClearInputText (string text)
	{
		// The placeholder is the given text, or the default key when text is null or empty,
		// wrapped in an NGUI color tag; supportEncoding is turned on so the tag is parsed rather
		// than shown.
		uiInput.text			= string.Empty;
		uiInput.defaultText		= string.Format("[6e6e6e]{0}[-]", string.IsNullOrEmpty(text) ? Localization.instance.Get("91003") : text);
		uiInput.label.supportEncoding	= true;
	}

	// 카드 오브젝트를 생성한다
	private	GameObject	CreateCardObject ()
	{
		// The preloaded frame is instantiated under this object at z -11, and depth 500 lifts it
		// above the user-info popup's 100.
		GameObject	cardObject	= AssetObject.CreateGameObject(cardFramePath, gameObject.transform, Vector3.one);
		
		if (cardObject != null)
		{
			// 적당한 위치로 옮긴다
			cardObject.transform.localPosition	= new Vector3(0f, 0f, -11f);
			
			// UIAccumulatedDepth 에 의해서 카드 오브젝트 뎁스 정렬
			UIAccumulatedDepth	uiAccumulatedDepth	= cardObject.AddComponent<UIAccumulatedDepth>();
			
			uiAccumulatedDepth.AdjustDepth(500);
		}

		return cardObject;
	}
	/// <summary>
	/// Item cards always get the TouchCard collider, so tapping the card closes it through
	/// TouchCard. While a card is up, the top panel shows and the chat close button is hidden.
	/// </summary>
	private	bool	CreateAndShowCard (ItemData itemData)
	{
		guiBattleCardObject		= CreateCardObject();
		
		if (guiBattleCardObject != null)
		{
			guiBattleCard	= new GuiBattleItemCard(itemData, guiBattleCardObject);
			guiBattleCard.Show(true, true);
			guiBattleCard.AddCollider(gameObject, "TouchCard");
			topPannelObject.SetActive(true);
			closeButton.SetActive(false);

			return true;
		}
		
		return false;
	}
	/// <summary>
	/// Soul cards take the collider only when asked: chat links pass true, while the user-info
	/// popup passes false and is closed by its own button.
	/// </summary>
	private	bool	CreateAndShowCard (SoulCardData monsterCard, bool collider)
	{
		guiBattleCardObject		= CreateCardObject();
		
		if (guiBattleCardObject != null)
		{
			guiBattleCard	= new GuiBattleSoulCard(monsterCard, guiBattleCardObject);
			guiBattleCard.Show(true, true);

			if (collider)
			{
				guiBattleCard.AddCollider(gameObject, "TouchCard");
			}

			topPannelObject.SetActive(true);
			closeButton.SetActive(false);

			return true;
		}
		
		return false;
	}



	//
	private	int	GetChannel (string text)
	{
		// Accepts one to three characters that are all ASCII digits and returns their value, so
		// "12" gives 12 and "999" is the largest; "1234" and "1a" give 0. Both callers check for
		// empty text first, and callers treat 0 as invalid.
		if (text.Length < 4)
		{
			char	min	= '0';
			char	max	= '9';

			foreach (char c in text)
			{
				if (min <= c && c <= max)
				{
					continue;
				}

				return 0;
			}

			return System.Convert.ToInt32(text);
		}

		return 0;
	}

	// UI Up & Down
	private	void	MoveUpDown (bool moveUp)
	{
	}

	// input validator
	private	char	InputValidator (string currentText, char nextChar)
	{
		// Rejects a character by returning '\0' once the current text already holds 30 characters:
		// at 29 the next character is accepted, at 30 it is not.
		int		maxSize		= 30;

		if (!string.IsNullOrEmpty(currentText))
		{
			if (currentText.Length >= maxSize)
			{
				return '\0';
			}
		}

		return nextChar;
	}




	//
	private	void	PushedChattingCloseButton ()
	{
		Show(false);
	}

	//
	private	void	PushedChattingSendButton ()
	{
		// chatting input
		if (string.IsNullOrEmpty(GetInputText()) == false)
		{
			// Empty input is ignored here; OnSubmit applies the send interval.
			OnSubmit(GetInputText());
		}

		MoveUpDown(false);
	}

	//
	private	void	PushedChannelSendButton ()
	{
		// chatting input
		if (channelTimer.IsExpired(ChannelInputTime))
		{
			// iphone
			if (string.IsNullOrEmpty(GetInputText()))
			{
				// When the input field is empty the channel number is taken from the touch
				// keyboard's text (the iphone path); otherwise it is read from the field.
				if (touchScreenKeyboard != null && string.IsNullOrEmpty(touchScreenKeyboard.text) == false)
				{
					int		channel		= GetChannel(touchScreenKeyboard.text);
					
					if (channel > 0)
					{
						MonoSingleton<NetworkSession>.Instant.On_rq_join_channel(channel);
					}
					else
					{
						string	inputMessage	= Localization.instance.Get("91005");

						// An invalid number, including 0, produces a local system message instead
						// of a join request.
						InsertChatItem(TextTypes.SystemMessage, LinkTypes.None, inputMessage);
					}
				}
			}
			// aos
			else
			{
				int		channel		= GetChannel(GetInputText());
				
				if (channel > 0)
				{
					MonoSingleton<NetworkSession>.Instant.On_rq_join_channel(channel);
				}
				else
				{
					string	inputMessage	= Localization.instance.Get("91005");

					InsertChatItem(TextTypes.SystemMessage, LinkTypes.None, inputMessage);
				}
			}
			
			// The keyboard reference is dropped and the timer restarted only when the interval
			// allowed this attempt.
			touchScreenKeyboard  = null;

			channelTimer.Start();
		}

		// Channel mode is toggled on every call, whether or not the join was attempted.
		PushedChannelInputButton();
	}

	//
	private	void	PushedChannelInputButton ()
	{
		// Leaving channel mode restores the send button, hides the touch keyboard and resets the
		// placeholder; entering it swaps the buttons, opens a number pad and shows the channel
		// prompt only if the field is empty.
		if (isChannelInput)
		{
			isChannelInput	= false;
			sendButton.SetActive(true);
			moveButton.SetActive(false);
			
			if (touchScreenKeyboard != null)
			{
				touchScreenKeyboard.active	= false;
			}

			ClearInputText(null);

			MoveUpDown(false);
		}
		else
		{
			isChannelInput	= true;
			sendButton.SetActive(false);
			moveButton.SetActive(true);
			string		inputMessage	= Localization.instance.Get("91004");

			touchScreenKeyboard	= TouchScreenKeyboard.Open(null, TouchScreenKeyboardType.NumberPad);

			if (string.IsNullOrEmpty(GetInputText()))
			{
				ClearInputText(inputMessage);
			}

			MoveUpDown(true);
		}
	}

	//
	private	void	PushedChattingUserName (GameObject touchObject)
	{
		// The touched object is a child of the row, so its parent is compared with each row's root
		// clone; only the first match is used.
		foreach (var item in chattingItemList)
		{
			if (item.gameObject.Equals(touchObject.transform.parent.gameObject))
			{
				if (item.linkType != LinkTypes.None)
				{
					// No request is sent for an empty nickname or for the player's own nickname.
					if (!string.IsNullOrEmpty(item.nickName) && !item.nickName.Equals(MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname))
						MonoSingleton<NetworkSession>.Instant.On_rq_user_info(item.nickName);
				}

				break;
			}
		}
	}

	//
	private	void	PushedChattingLink (GameObject touchObject)
	{
		foreach (var item in chattingItemList)
		{
			if (item.gameObject.Equals(touchObject.transform.parent.gameObject))
			{
				if (item.linkType != LinkTypes.None)
				{
					if (LinkTypes.ItemCard == item.linkType)
					{
						// The stored index, level and element are passed on unchanged to build the
						// popup card.
						ReceiveItemCardInformation(item.index, item.level, item.element);
					}
					else if (LinkTypes.SoulCard == item.linkType)
					{
						ReceiveSoulCardInformation(item.index, item.level, item.element);
					}
				}

				break;
			}
		}
	}

	// input enter
	private void	OnSubmit (string text)
	{
		// channel
		if (isChannelInput)
		{
			// In channel mode enter always goes to the channel path, whatever the text.
			PushedChannelSendButton();
		}
		// chatting
		else
		{
			// delay
			if (!string.IsNullOrEmpty(text) && chattingTimer.IsExpired(ChattingInputTime))
			{
				// The field is cleared either way, so text submitted before ChattingInputTime has
				// passed since the last send is dropped without being sent.
				MonoSingleton<NetworkSession>.Instant.On_rq_send_chat(text);

				chattingTimer.Start();
			}

			ClearInputText(null);
		}

		MoveUpDown(false);
	}

	//
	private	void	OnSelected (bool isSelected)
	{
		if (isSelected)
		{
			MoveUpDown(true);
		}
		else
		{
			// chatting input value
			UILabel	uiLabel		= AssetObject.FindComponent<UILabel>(uiInput.gameObject);

			if (uiLabel != null)
			{
				// Encoding is switched back on for the input's label when it loses focus, so color
				// tags in the placeholder are parsed.
				uiLabel.supportEncoding	= true;
			}

			MoveUpDown(false);
		}
	}

	// drag
	private void	OnVerticalBar (UIScrollBar sb)
	{
		// Runs its body only on the first change: it enables the collider of every existing row,
		// and isScrollBar makes InsertChattingCollider enable the colliders of later rows.
		if (isScrollBar == false)
		{
			isScrollBar		= true;

			foreach (ChattingItem item in chattingItemList)
			{
				BoxCollider	bc	= AssetObject.FindComponent<BoxCollider>(item.gameObject);

				if (bc != null)
				{
					bc.enabled	= true;
				}
			}			
		}
	}




	//============================================================================================================
	// Card Action
	//============================================================================================================

	private	void	TouchCard ()
	{
		// Closes only the card; the user-info popup, if open, stays open.
		closeButton.SetActive(true);
		topPannelObject.SetActive(false);

		if (guiBattleCardObject != null)
		{
			Destroy(guiBattleCardObject);
		}
	}

	//============================================================================================================
	// Button Action
	//============================================================================================================

	private void	PushedUserInformationCloseButton ()
	{
		currentUserName	= null;
		closeButton.SetActive(true);
		topPannelObject.SetActive(false);
		
		if (guiBattleCardObject != null)
		{
			Destroy(guiBattleCardObject);
		}

		userInformationObject.SetActive(false);
	}

	private	void	PushedUserInformationInviteButton ()
	{
		// me for Invite
		if (!string.IsNullOrEmpty(currentUserName))
		{
			// Inviting is skipped for the player's own nickname, and the popup is closed
			// afterwards in every case.
			if (!currentUserName.Equals(MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname))
				MonoSingleton<NetworkSession>.Instant.On_rq_invite_friend_nickname(currentUserName);
		}

		PushedUserInformationCloseButton();
	}



	//============================================================================================================
	// Receive Network Event
	//============================================================================================================

	private	void	ReceiveNoticeMessage (rs_notice_data Protocol)
	{
		// Every string in the notice packet becomes its own notice row.
		foreach (string message in Protocol.text)
		{
			ReceiveSystemNotice(message);
		}
	}

	/// <summary>
	/// Dispatches on chatType and then chatIndex; combinations not listed here are ignored.
	/// </summary>
	private	void	ReceiveChattingMessage (rs_send_chat Protocol)
	{
		// message
		if (Protocol.chatType == 1)
		{
			// system notice
			if (Protocol.chatIndex == 8)
			{
				foreach (string message in Protocol.strArgs)
				{
					ReceiveSystemNotice(message);
				}
			}
		}
		// channel
		else if (Protocol.chatType == 2)
		{
			int		channel	= 0;

			// A missing channel number stays 0.
			if (Protocol.intArgs.Count > 0)		{	channel	= (int)Protocol.intArgs[0];		}	// number

			// user enter
			if (Protocol.chatIndex == 1)
			{
				// chatIndex 1, 2 and 3 map to the (entry, success) pairs (true, false), (false,
				// true) and (false, false).
				ReceiveChannelMessage(true, false, channel);
			}
			// user leave
			else if (Protocol.chatIndex == 2)
			{
				ReceiveChannelMessage(false, true, channel);
			}
			// user disconnect
			else if (Protocol.chatIndex == 3)
			{
				ReceiveChannelMessage(false, false, channel);
			}
			// system channel
			else if (Protocol.chatIndex == 8)
			{
				foreach (string message in Protocol.strArgs)
				{
					ReceiveSystemNotice(message);
				}
			}
		}
		// broadcast
		else if (Protocol.chatType == 3)
		{
			// Missing arguments fall back to the name "KnownUser", a null piece text and zero
			// numbers.
			string	user	= "KnownUser";
			string	piece	= null;
			int		index	= 0;
			int		level	= 0;
			int		element	= 0;

			if (Protocol.strArgs.Count > 0)		{	user	= Protocol.strArgs[0];			}	// string
			if (Protocol.strArgs.Count > 1)		{	piece	= Protocol.strArgs[1];			}	// string

			if (Protocol.intArgs.Count > 0)		{	index	= (int)Protocol.intArgs[0];		}	// number
			if (Protocol.intArgs.Count > 1)		{	level	= (int)Protocol.intArgs[1];		}	// number
			if (Protocol.intArgs.Count > 2)		{	element	= (int)Protocol.intArgs[2];		}	// number

			// soul card
			if (Protocol.chatIndex == 4)
			{
				// Broadcast indexes map to display types as 4 to 0, 6 to 1, 5 to 3 and 7 to 4;
				// type 2 is not reached from here.
				ReceiveChannelMessage(0, user, index, level, element);
			}
			// special soul card
			else if (Protocol.chatIndex == 6)
			{
				ReceiveChannelMessage(1, user, index, level, element);
			}
			// piece soul card
			else if (Protocol.chatIndex == 5)
			{
				ReceiveChannelMessage(3, user, index, level, element);
			}
			// special piece soul card
			else if (Protocol.chatIndex == 7)
			{
				ReceiveChannelMessage(4, user, index, level, element);
			}
			// user piece
			else if (Protocol.chatIndex == 9)
			{
				// Index 9 shows the piece text as a user row under the sender's name.
				ReceiveChannelMessage(user, piece);
			}
			// tower
			else if (Protocol.chatIndex == 10)
			{
				// Index 10 reads the floor from the first integer argument.
				ReceiveTowerMessage(user, index);
			}
		}
		// local
		else if (Protocol.chatType == 99)
		{
			// Local messages carry a piece id and count, each 0 when absent.
			int		pieceID		= Protocol.intArgs.Count > 0 ? (int)Protocol.intArgs[0] : 0;
			int		pieceCount	= Protocol.intArgs.Count > 1 ? (int)Protocol.intArgs[1] : 0;

			// user piece
			if (Protocol.chatIndex == 1)
			{
				ReceiveLocalMessage(pieceID, pieceCount);
			}
		}
	}

	private	void	ReceiveSystemNotice (string text)
	{
		// The localized string is used as a format with the text as {0}.
		string	inputString	= string.Format(Localization.instance.Get("91200"), text);

		InsertChatItem(TextTypes.SystemNotice, LinkTypes.None, inputString);
	}

	private	void	ReceiveSystemMessage (string text)
	{
		string	inputString	= string.Format(Localization.instance.Get("91200"), text);

		InsertChatItem(TextTypes.SystemMessage, LinkTypes.None, inputString);
	}

	private	void	ReceiveChannelInformation (rs_channel_info Protocol)
	{
	}

	private	void	ReceiveChannelChanged (rs_join_channel Protocol)
	{
	}

	/// <summary>
	/// Entry and leave both update the channel label with the given number; the third case only
	/// adds its message.
	/// </summary>
	private void	ReceiveChannelMessage (bool entry, bool success, int channel)
	{
		string	inputString		= null;

		if (entry)
		{
			inputString	= string.Format(Localization.instance.Get("91000"), channel);
			UpdateChattingChannelLabel(channel);
		}
		else if (success)
		{
			inputString	= string.Format(Localization.instance.Get("91001"), channel);
			UpdateChattingChannelLabel(channel);
		}
		else
		{
			inputString	= string.Format(Localization.instance.Get("91002"), channel);
		}

		InsertChatItem(TextTypes.SystemMessage, LinkTypes.None, inputString);
	}

	/// <summary>
	/// Types 0 to 2 link soul cards and 3 to 4 item cards, each with its own localized message key.
	/// </summary>
	private void	ReceiveChannelMessage (int type, string userName, int tableIndex, int level, int elementIndex)
	{
		LinkTypes	linkType	= LinkTypes.None;
		string		message		= null;
		string		itemName	= null;
		string		itemLevel	= null;
		string		command		= null;

		// Type Setting
		switch (type)
		{
		case 0:
			message		= Localization.instance.Get("91110");
			linkType	= LinkTypes.SoulCard;
			break;
		case 1:
			message		= Localization.instance.Get("91111");
			linkType	= LinkTypes.SoulCard;
			break;
		case 2:
			message		= Localization.instance.Get("91112");
			linkType	= LinkTypes.SoulCard;
			break;
		case 3:
			message		= Localization.instance.Get("91120");
			linkType	= LinkTypes.ItemCard;
			break;
		case 4:
			message		= Localization.instance.Get("91121");
			linkType	= LinkTypes.ItemCard;
			break;
		}


		// get name
		ElementTypes	elementType	= ElementData.GetElementType(elementIndex);

		// Item cards also get grade text, which sends InsertChatItem down the class-sprite and
		// level layout; soul cards get only a name, so the premium sprite is used.
		if (linkType == LinkTypes.ItemCard)
		{
			ItemEquipmentData card = ScriptSingleton<PictorialCardBook>.Instant.FindItemCardData(elementType, tableIndex);
			
			if(card != null)
			{
				itemName	= card.Name;
			
				itemLevel	= string.Format(Localization.instance.Get("91101"), card.Spec.grade);		//+
			}
		}
		else if (linkType == LinkTypes.SoulCard)
		{
			SoulCardData card = ScriptSingleton<PictorialCardBook>.Instant.FindSoulCardData(elementType, tableIndex);
			
			if(card != null)
				itemName	= card.Name;
		}

		// The command text becomes the post label, padded with spaces, and the message gets two
		// leading spaces.
		command		= string.Format(" {0}  ", Localization.instance.Get("91100"));
		message		= message.Insert(0, "  ");

		InsertChatItem(TextTypes.ChannelMessage, linkType, message, itemName, userName, command, tableIndex, level, elementIndex, itemLevel);
	}

	private	void	ReceiveChannelMessage (string nickName, string userMessage)
	{
		string	nameFormat	= null;

		// The name format is a localized format string with the nickname as {0}; for the player's
		// own nickname it is also wrapped in a color tag.
		if (nickName.Equals(MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname))
		{
			nameFormat	= string.Format("[9cff00]{0}[-]", Localization.instance.Get("91300"));
		}
		else
		{
			nameFormat	= Localization.instance.Get("91300");
		}

		string	inputString	= string.Format(nameFormat, nickName);
		string	inputMessage	= userMessage.Insert(0, " ");

		// UserName links let a tap on the name request that user's info.
		InsertChatItem(TextTypes.UserMessage, LinkTypes.UserName, inputMessage, inputString, nickName);
	}



	private	void	ReceiveFriendInviteMessage (rs_invite_friend_nickname protocol)
	{
		// 메시지창 닫기
		MonoSingleton<MessageDlg>.Instant.OpneMessageDlg(gameObject, string.Empty, string.Empty, "10179", MESSAGE_TYPE.TYPE_NO_BUTTON);

		// 블라인드 처리
		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Lock();
		
		StartCoroutine(ScreenClearStart());
	}

	private	void	ReceiveTowerMessage (string name, int floor)
	{
		// Builds the tower message from three localized pieces around the name and floor number.
		string	inputString	= string.Format("{0} {1}{2} {3}{4}", Localization.instance.Get("10429"), name, Localization.instance.Get("10430"), floor, Localization.instance.Get("10431"));

		InsertChatItem(TextTypes.SystemMessage, LinkTypes.None, inputString);
	}

	private	void	ReceiveLocalMessage (int pieceID, int pieceCount)
	{
		// The piece is looked up in the player's own inventory; when it is not found the raw id is
		// shown instead.
		SoulPieceData	soulPieceData	= MonoSingleton<NetworkSession>.Instant.Data.Account.SoulPieceInventory.FindDataByID(pieceID);

		string	inputMessage		= null;

		if (soulPieceData != null)
		{
			inputMessage	= string.Format("{0} {1} {2}", Localization.instance.Get("91202"), soulPieceData.Name, Localization.instance.Get("91122"));
		}
		else
		{
			inputMessage	= "wrong piece id : " + pieceID;
		}

		InsertChatItem(TextTypes.SystemMessage, LinkTypes.None, inputMessage);
	}

	private	IEnumerator		ScreenClearStart ()
	{
		// Waits 1.5 seconds of scaled time before clearing the blind locked by
		// ReceiveFriendInviteMessage.
		yield return new WaitForSeconds(1.5f);

		MonoSingleton<GuiFrame>.Instant.Component<UIBlind>().Clear();
		yield return null;
	}		




	//============================================================================================================
	// Receive
	//============================================================================================================

	private	void	ReceiveUserInformation (rs_user_info protocol)
	{
		string			userName		= protocol.nickName;
		int				leaderIndex		= protocol.leaderMonsterIndex;
		int				leaderLevel		= protocol.leaderMonsterLevel;
		int				leaderElement	= protocol.leaderMonsterElement;
		List<int>		patyIndexs		= protocol.charType;
		List<int>		partyLevels		= protocol.charLevel;

		if (userInformationObject != null)
		{
			// The popup is shown even when the leader card cannot be built.
			userInformationObject.SetActive(true);

			SoulCardData	monsterData	= MonoSingleton<NetworkSession>.Instant.Data.CreateLocalSoulCard(leaderIndex, leaderElement, leaderLevel, 0);

			if (monsterData != null)
			{
				userInformationObject.SetActive(true);

				// The leader card has no TouchCard collider and takes the position and scale of
				// the ItemSample marker when that marker exists.
				if (CreateAndShowCard(monsterData, false))
				{
					if (userInformationCardPositionObject != null)
					{
						guiBattleCardObject.transform.localPosition	= userInformationCardPositionObject.transform.localPosition;
						guiBattleCardObject.transform.localScale	= userInformationCardPositionObject.transform.localScale;
					}
				}
			}

			// title
			UILabel	titleLabel	= AssetObject.FindComponent<UILabel>(userInformationObject, "txt_Title");

			if (titleLabel != null)
			{
				titleLabel.text	= userName;
				// currentUserName is set only when the title label is found; otherwise the invite
				// button below stays disabled.
				currentUserName	= userName;
			}

			// set information
			for (int i = 1; i <= 3; ++i)
			{
				// Slots 1 to 3 take the matching party entry, and missing slots pass level 0,
				// which hides them: with two entries slot 3 is hidden. partyLevels must hold at
				// least as many entries as the index list.
				if (patyIndexs.Count >= i)
				{
					UpdateUserInformation(i, (int)patyIndexs[i - 1], (int)partyLevels[i - 1]);
				}
				else
				{
					UpdateUserInformation(i, 0, 0);
				}
			}
			
			// friend invite
			UIImageButton	uiImageButton	= AssetObject.FindComponent<UIImageButton>(userInformationObject, "ibtn_ButtonFriendInvite");
			
			// Invite is enabled only for a non-empty name that is not the player's own.
			if (uiImageButton != null)
			{
				if (string.IsNullOrEmpty(currentUserName))
				{
					uiImageButton.isEnabled	= false;
				}
				else if (currentUserName.Equals(MonoSingleton<NetworkSession>.Instant.Data.Account.Nickname))
				{
					uiImageButton.isEnabled	= false;
				}
				else
				{
					uiImageButton.isEnabled	= true;
				}
			}
		}
	}

	private	void	ReceiveItemCardInformation (int index, int level, int element)
	{
		// Note the argument order: index, then element, then level, with 0 last.
		ItemData	itemData	= MonoSingleton<NetworkSession>.Instant.Data.CreateLocalItem(index, element, level, 0);

		if (itemData != null)
		{
			CreateAndShowCard(itemData);
		}
	}

	private	void	ReceiveSoulCardInformation (int index, int level, int element)
	{
		SoulCardData	cardData	= MonoSingleton<NetworkSession>.Instant.Data.CreateLocalSoulCard(index, element, level, 0);

		if (cardData != null)
		{
			CreateAndShowCard(cardData, true);
		}
	}



	//
	private	void	UpdateUserInformation (int n, int jobIndex, int jobLevel)
	{
		// Slot n maps to the child named CharacterInfo followed by n, and level 0 hides the slot.
		GameObject	userObject	= AssetObject.FindGameObject(userInformationObject, "CharacterInfo" + n);
		
		if (userObject != null)
		{
			if (jobLevel == 0)
			{
				userObject.SetActive(false);
			}
			else
			{
				userObject.SetActive(true);

				// level
				UILabel		levelLabel	= AssetObject.FindComponent<UILabel>(userObject, "txt_Lv");

				if (levelLabel != null)
				{
					levelLabel.text	= string.Format("Lv{0}", jobLevel);
				}

				// name & sprite
				UILabel		jobNameLabel	= AssetObject.FindComponent<UILabel>(userObject, "txt_Name");

				if (jobNameLabel != null)
				{
					// Only the three listed job types set a colored name and an icon; any other
					// type leaves the label and sprite as they were.
					AvatarData.JobType	jobType	= AvatarData.GetJobType(jobIndex);

					if (jobType == AvatarData.JobType.Knight)
					{
						jobNameLabel.text	= string.Format("[ff3f3f]{0}[-]", Localization.instance.Get("1001"));
						UpdateJobSprite(userObject, "Jobicon_Warrior");
					}
					else if (jobType == AvatarData.JobType.Assassin)
					{
						jobNameLabel.text	= string.Format("[ffae00]{0}[-]", Localization.instance.Get("1002"));
						UpdateJobSprite(userObject, "Jobicon_Thief");
					}
					else if (jobType == AvatarData.JobType.Wizard)
					{
						jobNameLabel.text	= string.Format("[00b4ff]{0}[-]", Localization.instance.Get("1003"));
						UpdateJobSprite(userObject, "Jobicon_Wizard");
					}
				}
			}
		}
	}

	private void	UpdateJobSprite (GameObject target, string spriteName)
	{
		UISprite	uiSprite	= AssetObject.FindComponent<UISprite>(target, "JobIcon( Sprite )");
		
		if (uiSprite != null)
		{
			uiSprite.spriteName	= spriteName;
		}
	}




	//
	private	void	NotifyMessage (TextTypes textType, GameObject cloneObject, float width)
	{
		// Notices are always forwarded for 30 seconds and system messages never; channel rows are
		// forwarded for 7 seconds unless a notice holds priority, and user rows only when neither
		// a notice nor a channel row does. For example, after a notice, channel and user rows stay
		// in the grid only until Update resets priority 30 seconds later.
		if (manager != null)
		{
			float	time	= 1.0f;

			// System Notice
			if (TextTypes.SystemNotice == textType)
			{
				time	= 30.0f;
				
				manager.ReceiveChattingMessage(cloneObject, width, time);
				
				// 
				lastTextType		= textType;
				lastChattingTime	= time;
				lastChattingTimer.Start();
			}			
			// Message
			else if (TextTypes.SystemMessage == textType)
			{
				// none
			}			
			// Chatting Channel
			else if (TextTypes.ChannelMessage == textType)
			{
				if (lastTextType != TextTypes.SystemNotice)
				{
					time	= 7.0f;
					
					manager.ReceiveChattingMessage(cloneObject, width, time);
					
					// 
					lastTextType		= textType;
					lastChattingTime	= time;
					lastChattingTimer.Start();
				}
			}			
			// User Message
			else if (TextTypes.UserMessage == textType)
			{
				if (lastTextType != TextTypes.SystemNotice && lastTextType != TextTypes.ChannelMessage)
				{
					time	= 7.0f;
					
					manager.ReceiveChattingMessage(cloneObject, width, time);
					
					// 
					lastTextType		= textType;
					lastChattingTime	= time;
					lastChattingTimer.Start();
				}
			}
		}
	}
}
