/*
 * Lists Facebook friends whose game Serial is above 0 in a recycled drag list, with bookmarked
 * friends first. Bookmarks are saved in player settings as Facebook serials, each followed by a
 * comma. The adapter's create callback sets Varify and builds the list; its move callback refills
 * scrolled slots, and InputItemData does nothing until Varify is set. Each slot's bookmark
 * checkbox calls AddBookMarkData or RemoveBookMarkData, which save at once.
 */
using UnityEngine;


using System.Collections.Generic;

public class GuiFriendFacebookManager : MonoBehaviour 
{
    public GameObject	loginObject;

	bool isUpMoving = false;

	UIDragAdapter adapter;

	BetterList<FriendData>	itemList = new BetterList<FriendData>();
	/// <summary>
	/// Facebook serials in the order they were bookmarked. This order decides which friends come
	/// first in the list.
	/// </summary>
	BetterList<string>		bookMarkList = new BetterList<string>();
	Dictionary<string, int> itemIDToIndexDict = new Dictionary<string, int>(); 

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
		bookMarkList.Clear();
		itemIDToIndexDict.Clear();
	}

    void OnEnable()
	{
		if(Varify == false)
        {
			if(FB.IsLoggedIn == true)
            {
				adapter.enabled = true;
			}
		}
		else
			ReGernerater();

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
		// Slots are not filled before the adapter has created them.
		if(Varify == true)
		{
			for(int i = 0; i < size; i++)
			{
				int index = startIndex + i;
				GameObject slotObject = adapter.GetItemObject(index);

				if(index < itemList.size)
				{
					FriendData data = itemList[index];

                    slotObject.SetActive(true);

					var slot = slotObject.GetComponent<GuiFriendFacebookSlot>();

					slot.SetLabelName(data.FBName);
					slot.FacebookUserSerial = data.FBSerial;
					slot.CheckBookMark(IsBookMarking(data.FBSerial));
					// The present button is disabled while LastPresentTime is still in the future.
					if ((data.LastPresentTime - System.DateTime.Now).TotalSeconds > 0)
					{
						slot.SetPresenetButton(false);
					}
					else
					{
						slot.SetPresenetButton(true);
					}
					
					// Swapping the picture component on a reused slot ends any download started
					// for the friend the slot showed before.
					Destroy(slotObject.GetComponent<GuiFriendFacebookAttachPicture>());
					slotObject.AddComponent<GuiFriendFacebookAttachPicture>().DownloadingPicture(data.FBPictureURL);
				}
				else
				{
                    slotObject.SetActive(false);
				}
			}
		}
	}

	void CreateItemList()
	{
        itemList.Clear();
		itemIDToIndexDict.Clear();

		int index = 0;
		LoadBookMarkData();

		foreach(var serial in bookMarkList)
		{
			FriendData data = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.GetDataByFBSerial(serial);
			
			// A bookmarked friend whose Serial is 0 stays in bookMarkList but is not listed here.
			if(data != null && data.Serial > 0)
			{
				itemList.Add(data);
				itemIDToIndexDict.Add(data.FBSerial, index++);
			}
		}
		
		for(int i = 0; i < MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.Count; i++)
        {
            FriendData data = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.GetDataByIndex(i);
			
			if(data != null && data.Serial > 0)
			{
				// This check keeps a friend already added in the bookmark pass from being added
				// twice. For example, bookmark c with friends a, b, c gives the order c, a, b.
				if(itemList.Contains(data) == false)
				{
					itemList.Add(data);
					itemIDToIndexDict.Add(data.FBSerial, index++);
				}
			}
		}

        adapter.DragItem_MaxSize = itemList.size;
	}
	
	void LoadBookMarkData()
	{
		bookMarkList.Clear ();

		string bookmarkData = ScriptSingleton<PlayerSetting>.Instant.GetString("FacebookSlotBookMark", string.Empty);
		// An empty setting gives one empty entry, and the trailing comma written by
		// SaveBookMarkData adds a final empty entry. Each entry is kept only if the friend list
		// finds a friend for it.
		string[] bookmarkDatas = bookmarkData.Split(',');

		foreach(var data in bookmarkDatas)
		{
            // FB로그인 아직 안한 친구는 제외, 책표시 데이터도 삭제
			FriendData data2 = MonoSingleton<NetworkSession>.Instant.Data.Account.FacebookFriendList.GetDataByFBSerial(data);
			if (data2 != null)
			{
                bookMarkList.Add(data);
			}
		}
	}
	
	void SaveBookMarkData()
	{
		string bookmark = string.Empty;

		foreach(var data in bookMarkList)
		{
			// Every serial is followed by a comma, so bookmarks a and b are saved as a,b, with a
			// trailing comma.
			bookmark += data;
			bookmark += ",";
		}
		
		ScriptSingleton<PlayerSetting>.Instant.SetString("FacebookSlotBookMark", bookmark);
	}

	bool IsBookMarking(string FBSerial)
	{
		bool ret = false;

		// Keeps scanning after a match. The result only tells whether the serial is bookmarked.
		foreach(var data in bookMarkList)
		{
			if(data.Equals(FBSerial) == true)
			{
				ret = true;
			}
		}

		return ret;
	}
	
	public void AddBookMarkData(string FBSerial)
	{
		// A serial that is already bookmarked is ignored, and the setting is written only when the
		// list changes. Removal works the same way.
		if(bookMarkList.Contains(FBSerial) == false)
		{
			bookMarkList.Add(FBSerial);
			SaveBookMarkData();
		}
	}

	public void RemoveBookMarkData(string FBSerial)
	{
		if(bookMarkList.Contains(FBSerial) == true)
		{
			bookMarkList.Remove(FBSerial);
			SaveBookMarkData();
		}
	}

    public void ReInputData()
    {
        InputItemData(adapter.DragItem_FirstViewIndex, adapter.DragItem_ListSize);
    }

	public void ReGernerater()
	{
        ReGernerater(false);
	}
	
    public void ReGernerater(bool isUpMoving)
	{
        this.isUpMoving = isUpMoving;

        // Nothing is rebuilt while the parent is inactive. OnEnable rebuilds once Varify is set.
        if (gameObject.transform.parent.gameObject.activeSelf)
		{
            CreateItemList();
			ReInputData();
			
			// reposition auto
			if(isUpMoving == true)
			{
				isUpMoving = false;
                adapter.AdapterRepositionHeight();
			}
		}
	}

    void CreateDragItem()
    {
        // Marks the slots as ready before the first build, so InputItemData fills them and later
        // enables rebuild the list.
        Varify = true;
        ReGernerater();
    }

    void MoveDragItem(int movingStartIndex, int repeat, UIDragAdapter.Direction dir)
    {
        InputItemData(movingStartIndex, repeat);
    }
}
