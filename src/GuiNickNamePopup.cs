/*
 * Runs a nickname popup that fills in a default name, checks the typed text locally and then asks
 * the network session to check it. It shows a localized message that clears itself after three
 * seconds. Update disables the Send button whenever the input text changes. nickNameStr holds the
 * last text sent for a server check, so checking the same text again only replays the message for
 * the stored NickNameState. At Awake a country picker is built from GlobalUtility's country list
 * and the player's country is preselected; OnOk sends the chosen country's ISO code once the local
 * name checks pass.
 */
using UnityEngine;
using System.Collections;

public class GuiNickNamePopup : MonoBehaviour
{
	private UICollection Collection;

    private UIInputCustomMaxChar Input_Nickname;
    private UILabel Label_Message;

    /// <summary>
    /// Result of a nickname check; OnCheck maps each value to a localized message. Within this file
    /// only Start assigns NickNameState, setting it to NotCheck.
    /// </summary>
    public enum State
    {
        NotCheck = 0,
        NotUse = 1,
        AlreadyUse = 2,
        Blocked = 3,
        NotEnoughLength = 4,
        InvalidCharacter = 5,
        DBError = 6,
    }

    /// <summary>
    /// Last text sent for a server check; compared in OnCheck to decide whether a new request is
    /// needed.
    /// </summary>
    private string nickNameStr = string.Empty;
    /// <summary>
    /// Last input text seen by Update, used to detect edits frame by frame.
    /// </summary>
    private string changeNameStr = string.Empty;

    

    #region National Name

  
    /// <summary>
    /// ChooseNation root under BtnPopup/Forward_Object; the country button and the panel are looked
    /// up beneath it.
    /// </summary>
    private GameObject _nationObj;
    private GameObject _nationPanel;
    /// <summary>
    /// Grid item last matched by userSelectItemChangeColor; OnOk sends nothing while this is null.
    /// </summary>
    private GameObject _selectedNationObj = null;
    private bool _showNationPanel = false;

    

    #endregion
    //====================================================================================================
    // 이벤트 관련 멤버 함수.
    //====================================================================================================
    #region MonoBehaviour 멤버 함수.

    public bool IsOkNickName
    {
        // Returns false when the collection is missing or not verified, otherwise the Send
        // button's enabled flag.
        get
        {
            if (Collection != null && Collection.Varify)
            {
                return Collection.GetImageButton("Button_Send").isEnabled;
            }
            else
            {
                return false;
            }
        }
        // Ignored while the collection is not ready; otherwise enables or disables Send together
        // with its label colors.
        set
        {
            if (Collection != null && Collection.Varify)
            {
                DisableButton(Collection.GetImageButton("Button_Send"), value);
            }
        }
    }

    public State NickNameState { get; set; }

    // Use this for initialization
	void Awake()
	{
		Collection = this.gameObject.GetComponent< UICollection >();
        if (Collection)
        {
            Input_Nickname = Collection.GetUIComponent<UIInputCustomMaxChar>("Input_Nickname");
            Label_Message = Collection.GetLabel("Label_Message");
        }

        // Runs even when no UICollection was found, because the country picker only needs child
        // objects under this GameObject.
        setNationsPanel();
	}

    void Start()
    {
        NickNameState = State.NotCheck;
        // Default name is "S" followed by UserSerial plus a fixed offset; for example, serial 5
        // gives "S172069". This relies on Awake having found Input_Nickname.
        Input_Nickname.text = "S" + (NetworkSession.Instant.Data.Account.UserSerial + 172064).ToString();

        IsOkNickName = false;
    }
    // Update is called once per frame
    void Update()
    {
        if (Collection != null && Collection.Varify)
        {
            // Any edit turns Send off, so a check result for older text cannot leave the button
            // enabled. The text set in Start differs from the initial empty changeNameStr, so the
            // first Update also runs this branch.
            if (changeNameStr.Equals(Input_Nickname.text) == false)
            {
                changeNameStr = Input_Nickname.text;
                DisableButton(Collection.GetImageButton("Button_Send"), false);
            }
        }
    }
    #endregion

    //====================================================================================================
    // 일반 멤버 함수.
    //====================================================================================================
    #region 일반 멤버 함수.
    bool CheckValidNickName()
    {
        // Checks run in order: empty, shorter than 4 characters, then the name filter. For "abc"
        // (length 3) the second check fails and shows message 50070 formatted with "4". Every
        // failure disables Send.
        if (string.IsNullOrEmpty(Input_Nickname.text))
        {
            SetMessage(Localization.instance.Get("50069"));
            nickNameStr = Input_Nickname.text;
            IsOkNickName = false;
            return false;
        }
        if (Input_Nickname.text.Length < 4)
        {
            string convert = string.Format(Localization.instance.Get("50070"), "4");
            SetMessage(convert);
            nickNameStr = Input_Nickname.text;
            IsOkNickName = false;
            return false;
        }
        if (Document.Instant.Filter.NameFilterCheck(Input_Nickname.text))
        {
            SetMessage(Localization.instance.Get("50113"));
            // A filtered name clears the remembered text, so the next text that passes is always
            // sent to the server, even if it repeats an earlier request.
            nickNameStr = string.Empty;
            IsOkNickName = false;
            return false;
        }

        return true;
    }

    void OnCheck()
    {
        if (CheckValidNickName())
        {
            // Only text that differs from the last request goes to the server. Pressing Check
            // again on the same text shows the message for the current NickNameState without a
            // round trip.
            if (nickNameStr.Equals(Input_Nickname.text) == false)
            {
                nickNameStr = Input_Nickname.text;
                NetworkSession.Instant.On_rq_check_nickname(Input_Nickname.text);
                // Locks the UI blind while the request is pending; nothing in this class unlocks
                // it.
                GuiFrame.Instant.Component<UIBlind>().Lock();
            }
            else
            {
                // Has no default branch, so any other value shows no message.
                switch (NickNameState)
                {
                    case State.NotCheck:
                        SetMessage(Localization.instance.Get("50071"));
                        break;
                    case State.AlreadyUse:
                        SetMessage(Localization.instance.Get("50064"));
                        break;
                    case State.NotUse:
                        SetMessage(Localization.instance.Get("50065"));
                        break;
                    case State.NotEnoughLength:
                        SetMessage(string.Format(Localization.instance.Get("50070"), "4"));
                        break;
                    case State.Blocked:
                        SetMessage(Localization.instance.Get("50113"));
                        break;
                    case State.InvalidCharacter:
                        SetMessage(Localization.instance.Get("50039"));
                        break;
                    case State.DBError:
                        SetMessage(Localization.instance.Get("50114"));
                        break;
                }
            }
        }
    }

    void OnOk()
    {
        // Closes the country panel first, which also restores the country button's color and
        // collider.
        showNations(false);
        if (CheckValidNickName())
        {
            // CheckNations always returns true, so any name that passes the local checks sends a
            // country request once a country is selected.
            if (CheckNations() == true && null != _selectedNationObj)
            {
                // The grid item's object name is the country name, which is turned into an ISO
                // code here.
                string countryISOCode = GlobalUtility.getISOCountryCode(_selectedNationObj.gameObject.name);
                NetworkSession.Instant.On_rq_set_user_country(countryISOCode);
            }
        }
    }

    public void OnMoveNextScene()
    {
        // Sends the current input text without running CheckValidNickName.
        NetworkSession.Instant.On_rq_create_nickname(Input_Nickname.text);

        {
            var blind = GuiFrame.Instant.Component<UIBlind>();

            blind.Lock();
        }
    }

    /// <summary>
    /// Does nothing when the label is missing or already shows this text. Otherwise
    /// StopAllCoroutines cancels the earlier clear timer, so only the newest message's three-second
    /// timer runs.
    /// </summary>
    public void SetMessage(string Message)
    {
        if ((Label_Message)
            && (!Label_Message.text.Equals(Message)))
        {
            StopAllCoroutines();
            Label_Message.text = Message;
            StartCoroutine(ClearLogText());
        }
    }


    /// <summary>
    /// sw is the enabled state: true enables the button and its label colors, false disables them.
    /// </summary>
    void DisableButton(UIImageButton button, bool sw)
    {
        button.isEnabled = sw;
        UIButtonLabelColor labelBtnColor = button.GetComponent<UIButtonLabelColor>();
        if (labelBtnColor != null)
        {
            labelBtnColor.OnDisableColorAll(sw);
        }
    }

    IEnumerator ClearLogText()
    {
        yield return new WaitForSeconds(3);
        // Clearing goes through SetMessage, which skips the update when the label is already
        // empty.
        SetMessage(string.Empty);
    }

    #endregion

    #region Nations


    bool CheckNations()
    {
        GameObject popup = transform.FindChild("BtnPopup").gameObject;
        GameObject forwardObj = null;
        UILabel label = null;
        

            if (null != popup)
            {

                // Walks BtnPopup/Forward_Object/Message and takes its UILabel.
                forwardObj = popup.transform.FindChild("Forward_Object").gameObject
                    .transform.FindChild("Message").gameObject;
                label = forwardObj.GetComponent<UILabel>();
            }
        return true;
    }



    /// <summary>
    /// Clones the hidden "nationContent" template once per country name, skipping "Unknown". Each
    /// clone is named after its country, and that name serves as sprite name, label text and the
    /// key that OnOk turns into an ISO code.
    /// </summary>
    void setNationsPanel()
    {
        _nationObj = gameObject.transform.FindChild("BtnPopup").transform.FindChild("Forward_Object").transform.FindChild("ChooseNation").gameObject;
        _nationPanel = _nationObj.transform.FindChild("NationPanel").gameObject;
        GameObject _grid = null;
        GameObject obj = null;
        GameObject selectCountry = null;
        string playerISO = ScriptSingleton<PlayerSetting>.Instant.GetISOCountryCode();
        {
            // An empty player ISO code falls back to "us" before being turned into a country name.
            if (playerISO.Length == 0)
            {
                playerISO = "us";
            }
        }

        string countryName = GlobalUtility.getCountryName(playerISO);

        if (null != _nationPanel)
        {
            _grid = _nationPanel.transform.FindChild("Grid").gameObject;

            for (int i = 0; i < GlobalUtility.mCountryNameList.Count; i++)
            {
                if (GlobalUtility.mCountryNameList[i].Equals("Unknown"))
                {
                    continue;
                }

                obj = (GameObject)Instantiate(_nationPanel.transform.FindChild("nationContent").gameObject);

                UISprite _nationImg = obj.transform.FindChild("NationImg").GetComponent<UISprite>();
                UILabel _nationName = obj.transform.FindChild("NationName").GetComponent<UILabel>();
                if (null != _nationImg)
                {
                    _nationImg.spriteName = GlobalUtility.mCountryNameList[i];
                }

                if (null != _nationName)
                {
                    _nationName.text = GlobalUtility.mCountryNameList[i];
                }

                obj.transform.parent = _grid.transform;
                // userSelectItemChangeColor matches items by this name, and OnOk converts it to an
                // ISO code, so it must stay the plain country name.
                obj.gameObject.name = GlobalUtility.mCountryNameList[i];
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = new Vector3(0, 0, -30);
                obj.transform.localRotation = Quaternion.identity;
                obj.SetActive(true);

                // Only the first item whose name equals the player's country is kept. If none
                // matches, nothing is preselected.
                if (null == selectCountry && countryName.Equals(obj.gameObject.name))
                {
                    selectCountry = obj.gameObject;
                }
                
                
            }

            UIGrid _gridTmp = _grid.GetComponent<UIGrid>();
            if (null != _gridTmp)
            {
                // NGUI sorts grid children by name, so the list appears in country-name order once
                // repositioned.
                _gridTmp.sorted = true;
                _gridTmp.repositionNow = true;
            }
        }

        

        if (selectCountry != null)
        {
            SelectUserNations(selectCountry);
        }
        // The panel always starts closed, whether or not a country was preselected.
        showNations(false);
    }

    void OnClickNationBtn()
    {
        // Toggles on the stored flag rather than on the panel's active state.
        if (_showNationPanel == true)
        {
            showNations(false);
        }
        else
        {
            showNations(true);
        }
    }

    /// <summary>
    /// Opening tints the country button's background red and disables its collider; closing
    /// restores both through resetNationsItem. The panel's active state follows bFlag last.
    /// </summary>
    void showNations(bool bFlag)
    {
        // The flag is stored before the early returns below, so it can change even when the panel
        // itself is not toggled.
        _showNationPanel = bFlag;

        GameObject mSpriteObj = null;
        GameObject mNationBtnObj = null;

        mNationBtnObj = _nationObj.transform.FindChild("ChooseNationBtn").gameObject;
        BoxCollider collider = mNationBtnObj.GetComponent<BoxCollider>();

        mSpriteObj = mNationBtnObj.transform.FindChild("Background").gameObject;
        if (null == mSpriteObj) { return; }

        UISprite _nationBG = mSpriteObj.GetComponent<UISprite>();

        if (null == _nationObj) { return; }
        if (_showNationPanel == true)
        {
            if (null != _nationBG)
            {
                _nationBG.color = Color.red;
                

            }

            if (null != collider)
            {
                collider.enabled = false;
            }
        }
        else
        {
            resetNationsItem();
        }

        _nationPanel.SetActive(bFlag);
    }

    /// <summary>
    /// Restores the country button to white and re-enables its collider, undoing what
    /// showNations(true) did.
    /// </summary>
    void resetNationsItem()
    {
        GameObject mSpriteObj = null;
        GameObject mNationBtnObj = null;

        mNationBtnObj = _nationObj.transform.FindChild("ChooseNationBtn").gameObject;
        BoxCollider collider = mNationBtnObj.GetComponent<BoxCollider>();

        mSpriteObj = mNationBtnObj.transform.FindChild("Background").gameObject;
        if (null == mSpriteObj) { return; }

        UISprite _nationBG = mSpriteObj.GetComponent<UISprite>();
        if (null != _nationBG)
        {
            _nationBG.color = Color.white;
        }

        if (null != collider)
        {
            collider.enabled = true;
        }
    }

    /// <summary>
    /// Order matters: userSelectItemChangeColor sets _selectedNationObj, which changeNationsBtnData
    /// then reads before the panel is closed.
    /// </summary>
    void SelectUserNations(GameObject obj)
    {
        userSelectItemChangeColor(obj);

        changeNationsBtnData();
        showNations(false);
    }


    /// <summary>
    /// Hides the button's placeholder Label and shows UserSelectNationContent with the selected
    /// item's flag sprite and name. It returns early when nothing is selected or a needed child is
    /// missing.
    /// </summary>
    void changeNationsBtnData()
    {
        if (null == _selectedNationObj) { return; }
        GameObject _nationBtnObj = _nationObj.transform.FindChild("ChooseNationBtn").gameObject;
        if (null == _nationBtnObj) { return; }
        GameObject _nationsLabelObj = _nationBtnObj.transform.FindChild("Label").gameObject;
        GameObject _selectedNationsObj = _nationBtnObj.transform.FindChild("UserSelectNationContent").gameObject;

        if (null != _nationsLabelObj) { _nationsLabelObj.SetActive(false); }
        if (null != _selectedNationsObj)
        {
            UISprite _nationBG = _selectedNationsObj.transform.FindChild("Background").GetComponent<UISprite>();
            UILabel _nationLabel = _selectedNationsObj.transform.FindChild("NationName").GetComponent<UILabel>();

            if (null == _nationBG || null == _nationLabel) { return; }
            _nationBG.spriteName = _selectedNationObj.transform.FindChild("NationImg").GetComponent<UISprite>().spriteName;
            _nationLabel.text = _selectedNationObj.transform.FindChild("NationName").GetComponent<UILabel>().text;
            _selectedNationsObj.SetActive(true);
        }
    }

    /// <summary>
    /// Scans every grid child, tinting the one whose name equals obj's name red and the rest white.
    /// If names repeat, the last match becomes _selectedNationObj.
    /// </summary>
    void userSelectItemChangeColor(GameObject obj)
    {
        GameObject _grid = _nationPanel.transform.FindChild("Grid").gameObject;
        UISprite colorResultTmp = obj.transform.FindChild("BG").GetComponent<UISprite>();
        for (int _index = 0; _index < _grid.transform.childCount; _index++)
        {
            GameObject _gridTmp = _grid.transform.GetChild(_index).gameObject;
            UISprite _gridChildTmp = _gridTmp.transform.FindChild("BG").GetComponent<UISprite>();

            if (null == _gridTmp) { continue; }
            if (obj.gameObject.name.Equals(_gridTmp.gameObject.name))
            {
                _selectedNationObj = _gridTmp;
                if (null != _gridChildTmp)
                {
                    _gridChildTmp.color = Color.red;
                }
            }
            else
            {
                if (null != _gridChildTmp)
                {
                    _gridChildTmp.color = Color.white;
                }
            }
        }
    }

    #endregion
}
