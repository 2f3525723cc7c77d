/*
 * Fills a recycled drag list with Facebook friends whose game Serial is 0 and lets each one be
 * invited, with a per-friend cooldown kept in player settings. The adapter's create callback sets
 * Varify and builds the list. Its move callback refills the slots that scroll into view. Cooldowns
 * live in inviteTimerList and are saved as comma-separated serial=ticks pairs; loading drops
 * expired or unknown entries and rewrites the setting. A small slot calls AddInviteTimerData after
 * a successful invite, so its button stays disabled while the cooldown runs.
 */
using UnityEngine;


using System.Collections.Generic;

public partial class GuiFriendFacebookInvite : MonoBehaviour 
{
	/// <summary>
	/// Pairs a Facebook serial with the local-time tick count at which that friend's invite
	/// cooldown ends.
	/// </summary>
	struct TimerData
	{
		public TimerData(string FBSerial, long tick)
		{
			this.FBSerial	= FBSerial;
			this.tick 		= tick;
		}

		public string FBSerial;
		public long tick;
	}

    public GameObject	loginObject;

    bool isUpMoving = false;
	
	UIDragAdapter	adapter;
	
	BetterList<FriendData>	itemList = new BetterList<FriendData>();
	BetterList<TimerData>	inviteTimerList = new BetterList<TimerData>();
	Dictionary<string, int> itemIDToIndexDict = new Dictionary<string, int>(); 

    /// <summary>
    /// Set once the adapter has created its slots. Until then OnEnable only enables the adapter
    /// when logged in to Facebook, because there are no slots to fill yet.
    /// </summary>
    bool Varify = false;

    void Awake()
    {
        adapter = GetComponent<UIDragAdapter>();

        if (adapter != null)
        {
            adapter.OnCreateDragItem += CreateDragItem;
            adapter.OnMoveDragItem += MoveDragItem;
        }
    }

    void OnDestory()
    {
        itemList.Clear();
		inviteTimerList.Clear();
        itemIDToIndexDict.Clear();
    }

    void OnEnable()
    {
        if (!Varify)
        {
            if (FB.IsLoggedIn)
            {
                adapter.enabled = true;
            }
        }
        else
        {
            ReGernerater();
        }

        // On Amazon the login object is shown only while not logged in. On TStore it is always
        // shown, with its button disabled.
        if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.Amazon)
        {
            loginObject.SetActive(!FB.IsLoggedIn);
        }
        else if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.TStore)
        {
            loginObject.SetActive(true);
            DisableButton(loginObject.GetComponentInChildren<UIImageButton>(), false);

        }
    }
    void DisableButton(UIImageButton button, bool sw)
    {
        button.isEnabled = sw;
        UIButtonLabelColor buttonLabelColor = button.GetComponent<UIButtonLabelColor>();
        if (buttonLabelColor != null)
        {
            buttonLabelColor.OnDisableColorAll(sw);
        }
    }

    void InputItemData(int startIndex, int size)
    {
        for (int i = 0; i < size; i++)
        {
            // startIndex is a position in itemList, so slot objects are looked up by that same
            // absolute index. Indexes past the end of the list hide their slot.
            int index = startIndex + i;

            if (index < itemList.size)
            {
                FriendData data = itemList[index];

                adapter.GetItemObject(index).SetActive(true);
                var slot = adapter.GetItemObject(index).GetComponent<GuiFriendFacebookSmallSlot>();
                slot.SetLabelName(data.FBName);
                slot.FacebookUserSerial = data.FBSerial;
                // The invite button is enabled only when the friend has no running cooldown.
                slot.DisableInviteButton(!IsTimer(data.FBSerial));

                // Destroying the old picture component also ends its coroutine, so a late download
                // for the friend this reused slot showed before cannot overwrite the new picture.
                Destroy(adapter.GetItemObject(index).GetComponent<GuiFriendFacebookAttachPicture>());
                adapter.GetItemObject(index).AddComponent<GuiFriendFacebookAttachPicture>().DownloadingPicture(data.FBPictureURL);
            }
            else
            {
                adapter.GetItemObject(index).SetActive(false);
            }
        }
    }

    void CreateItemList()
    {
        itemList.Clear();
        itemIDToIndexDict.Clear();

		LoadInviteTimerData();
        
        for(int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.Count; i++)
        {
            FriendData data = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.GetDataByIndex(i);
			
			int index = 0;            
            // Only friends with Serial 0 are listed here. GuiFriendFacebookManager lists those
            // whose Serial is above 0.
            if(data != null && data.Serial == 0)
            {
                itemList.Add(data);
                itemIDToIndexDict.Add(data.FBSerial, index++);
            }
        }
        
        adapter.DragItem_MaxSize = itemList.size;
    }

	void LoadInviteTimerData()
	{
		inviteTimerList.Clear();

		string timerData = ScriptSingleton<PlayerSetting>.Instant.GetString("FacebookSlotInviteTimer", string.Empty);
		// An empty setting splits into one empty string. That string has no '=', so it is skipped.
		string[] timerDatas = timerData.Split(',');

		foreach(string data in timerDatas)
		{
			string[] timerD = data.Split('=');
			
			long tick = 0;

			if(timerD.Length == 2)
			{
				tick = System.Convert.ToInt64(timerD[1]);

				if(tick > 0)
				{
					// 현재 시간보다 이전이면 추가하지 않는디
					if(tick > System.DateTime.Now.Ticks)
					{
						// Entries whose serial is no longer in the Facebook friend list are
						// dropped as well.
						FriendData data2 = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.GetDataByFBSerial(timerD[0]);
						if(data2 != null)
						{
							inviteTimerList.Add(new TimerData(timerD[0], tick));
						}
					}
				}
			}
		}
		// Saving right after loading writes back only the entries that survived, so expired or
		// unknown entries are removed from the setting.
		SaveInviteTimerData();
	}

	void SaveInviteTimerData()
	{
		string timerData = string.Empty;
		foreach(var data in inviteTimerList)
		{
			// The comma goes only between entries: two timers are saved as a=5,b=7 style text with
			// no trailing comma.
			timerData += (timerData.Length > 0 ? "," : string.Empty) + data.FBSerial + "=" + data.tick;
		}
		ScriptSingleton<PlayerSetting>.Instant.SetString("FacebookSlotInviteTimer", timerData);
	}
	
	bool IsTimer(string FBSerial)
	{
		bool ret = false;
		
		foreach(var data in inviteTimerList)
		{
			// Keeps scanning after a match. The result only tells whether any entry has this
			// serial.
			if(data.FBSerial.Equals(FBSerial))
			{
				ret = true;
			}
		}
		
		return ret;
	}
	
	public void AddInviteTimerData(string FBSerial)
	{
		if(IsTimer(FBSerial) == false)
		{
			System.DateTime time = System.DateTime.Now;
			// (24 - 1) * 3600 is 82800 seconds, so the cooldown ends 23 hours from now in local
			// time.
			inviteTimerList.Add(new TimerData(FBSerial, time.AddSeconds((24 - 1) * 3600).Ticks));
			SaveInviteTimerData();
		}
	}
    
    public void ReInputData()
    {
        // Refills only the slots in view, starting from the adapter's first visible index.
        InputItemData(adapter.DragItem_FirstViewIndex, adapter.DragItem_ListSize);
    }

    public void ReGernerater()
    {
        ReGernerater(false);
    }

    public void ReGernerater(bool isUpMoving)
    {
        this.isUpMoving = isUpMoving;

        // Nothing is rebuilt while the parent is inactive. Once Varify is set, OnEnable rebuilds
        // when the list is shown again.
        if (gameObject.transform.parent.gameObject.activeSelf)
        {
            CreateItemList();
            ReInputData();

            // reposition auto
            if (isUpMoving)
            {
                isUpMoving = false;
                adapter.AdapterRepositionHeight();
            }
        }
    }

    void CreateDragItem()
    {
        // Marks the slots as ready before the first build, so later enables rebuild the list
        // instead of only enabling the adapter.
        Varify = true;
        ReGernerater();
    }

    void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir)
    {
        // Fills repeat slots starting at movingStartIndex. The direction is not needed, because
        // slots are addressed by list index.
        InputItemData(movingStartIndex, repeat);
    }
}
