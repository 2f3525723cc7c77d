/*
 * Static helpers shared across the game. They hold a purchase retry record in one shared static
 * field, test strings for digits and disallowed characters, search Transform hierarchies by name,
 * convert between Unity screen pixels and NGUI root-relative coordinates, add thousands
 * separators, size and open web views, and map country names to ISO codes and back. The only state
 * the methods share is the two country lists: readCountryCodes fills them once, and both lookup
 * methods read them by matching index. GetWebViewInsets calls GetWebViewIRate, and both reorder
 * ScreenDevice.Ratio so that x is the larger component.
 */
using LitJson;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

using Debug = UnityEngine.Debug;

/// <summary>
/// Purchase request parameters plus a retry counter. IsVerify is true while the counter is above
/// zero, and DownReSendCount lowers it but clamps it at zero, so the counter never goes negative.
/// </summary>
public struct PurchasePacketDataStruct
{
    /// <summary>
    /// 재시도 카운트
    /// </summary>
    public int reSendCount;
    public int index;
    public int paymentOrder;
    public int choiceGacha;
    public int saleIndex;
    public long cost;

    public PurchasePacketDataStruct(int resendcount, int index, int paymentorder, int choicegacha, int saleindex, long cost)
    {
        reSendCount = resendcount; this.index = index; paymentOrder = paymentorder; choiceGacha = choicegacha; saleIndex = saleindex; this.cost = cost;
    }

    /// <summary>
    /// Clears only the retry counter; index, cost and the other purchase fields keep their values.
    /// </summary>
    public void Reset() { reSendCount = 0; }

    public bool IsVerify() { return reSendCount > 0; }

    public void DownReSendCount()
    {
        reSendCount--;
        if (reSendCount < 0) reSendCount = 0;
    }
}

public static class GlobalUtility
{
    /// <summary>
    /// Because the struct is a value type, calling Reset or DownReSendCount on this field changes
    /// the shared record, but calling them on a local copy leaves this field unchanged.
    /// </summary>
    public static PurchasePacketDataStruct PurchasePacket;

    /// <summary>
    /// Parallel lists: the name at index i belongs to the ISO code at index i, and readCountryCodes
    /// always adds to both together.
    /// </summary>
    public static List<string> mCountryNameList = new List<string>();
    public static List<string> mCountryISOCodeList = new List<string>();
    private static bool mCodeLoaded = false;

    /// <summary>
    /// 숫자 체크
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public static bool IsDigit(string text)
    {
        if (!string.IsNullOrEmpty(text))
        {
            char c;
            foreach (char t in text)
            {
                c = t;
                if (!char.IsDigit(c))
                    return false;
            }
            return true;
        }
        return false;
    }

	/// <summary>
    /// 게임오브젝트 이름 통해 컴포넌트 찾아오기
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <param name="goName"></param>
	/// <returns></returns>
	public static T GetComponentByGameObjectName<T>(string goName) where T : Component
	{
        // Returns the first T found on the named object or its children, or null when no object is
        // returned or it has no T.
        GameObject obj = AssetObject.FindGameObject(goName);
		if (obj != null)
            return obj.GetComponentInChildren<T>();

		return default(T);
	}

    /// <summary>
    /// 게임오브젝트 이름 통해 컴포넌트 찾아오기
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="goName"></param>
    /// <returns></returns>
    public static T[] GetComponentsByGameObjectName<T>(string goName) where T : Component
    {
        GameObject obj = AssetObject.FindGameObject(goName);
        if (obj != null)
            return obj.GetComponentsInChildren<T>();

        // Returns null rather than an empty array when the object is not found, so callers must
        // check for null before iterating.
        return null;
    }
    /// <summary>
    ///  게임오브젝트 찾아오기 이름 통해
    /// </summary>
    /// <param name="transform"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static GameObject FindObjectByName(GameObject gameObject, string name)
    {
        // Depth-first search that tests the node before its children, child subtrees in index
        // order. When names repeat, the first match in that order wins. string.Equals here is
        // ordinal and case-sensitive.
        if (gameObject.name.Equals(name))
        {
            return gameObject;
        }

        for (int i = 0; i < gameObject.transform.childCount; ++i)
        {
            GameObject target = GlobalUtility.FindObjectByName(gameObject.transform.GetChild(i).gameObject, name);
            if (target != null)
            {
                return target;
            }
        }

        return null;
    }

	/// <summary>
	/// Same search as FindObjectByName, but it walks and returns Transforms.
	/// </summary>
	public static Transform FindTransformByName(Transform transform, string name)
	{
		if (transform.name.Equals(name))
		{
			return transform;
		}

		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform target = FindTransformByName(transform.GetChild(i), name);
			if (target != null)
			{
				return target;
			}
		}

		return null;
	}

    /// <summary>
    /// 이름을 통해 컴포넌트를 찾아온다.
    /// </summary>
    /// <typeparam name="TComponent"></typeparam>
    /// <param name="gameObject"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static TComponent FindComponentByName<TComponent>(GameObject gameObject, string name) where TComponent : Component
    {
        // Finds the first object with the given name, then takes the first component of that type
        // on it or below it. Returns null when either step finds nothing.
        GameObject obj = GlobalUtility.FindObjectByName(gameObject, name);
        if (obj != null)
        {
            TComponent target = obj.GetComponentInChildren<TComponent>();
            return target;
        }

        return null;
    }

	/// <summary>
	/// Appends names in the same node-then-children order. The list is never cleared, so repeated
	/// calls accumulate names.
	/// </summary>
	public static void FindAllTransformName(Transform transform, List<string> transfromNames)
	{
		transfromNames.Add(transform.name);

		for (int i = 0; i < transform.childCount; ++i)
		{
			FindAllTransformName(transform.GetChild(i), transfromNames);
		}
	}

    public static void FindAllRendererTransform(Transform transform, List<Renderer> renderList)
    {
        // Collects at most one Renderer per object, the one exposed by the legacy renderer
        // shortcut on that transform.
        if (transform.renderer != null)
            renderList.Add(transform.renderer);

        for (int i = 0; i < transform.childCount; ++i)
        {
            FindAllRendererTransform(transform.GetChild(i), renderList);
        }
    }

    /// <summary>
    /// 엔진에서 사용되는 ui용 포인트를 ngui에서 사용되는 값으로 변경
    /// </summary>
    /// <param name="positon"></param>
    /// <returns></returns>
    public static Vector3 WorldToScreenPointForNGUI(UIRoot root, Vector3 positon)
    {
        // Width is the NGUI virtual width for the device aspect. For ratio 16:9 and manualHeight
        // 720, Width = 720/9*16 = 1280. A zero ratio.x gives Width 0.
        Vector2 ratio = ScreenDevice.Ratio;
        float Height = root.manualHeight;
        float Width = ratio.x == 0 ? 0 : (Height / ratio.y) * ratio.x;
        if (Camera.main != null)
        {
            Vector3 ret = Camera.main.WorldToScreenPoint(positon);
            // Scales camera pixels into the virtual size, then shifts the origin to the screen
            // centre. The pixel at (pixelWidth/2, pixelHeight/2) maps to (0,0), and z is forced to
            // 1. With no main camera the result is Vector3.zero.
            ret.x *= (Width / Camera.main.pixelWidth); ret.y *= (Height / Camera.main.pixelHeight);
            ret.x -= (Width / 2);
            ret.y -= (Height / 2);
            ret.z = 1.0f;
            return ret;
        }

        return Vector3.zero;
    }

    /// <summary>
    /// 스크린 사이즈를 ngui에서 사용되는 값으로 변경
    /// </summary>
    /// <param name="positon"></param>
    /// <returns></returns>
    public static Vector3 ScreenToWorldPointForNGUI(UIRoot root, Vector3 positon)
    {
        Vector2 ratio = ScreenDevice.Ratio;
        float Height = root.manualHeight;
        float Width = ratio.x == 0 ? 0 : (Height / ratio.y) * ratio.x;
        // Takes an input that is already in screen pixels and uses the camera that renders the
        // root's layer rather than Camera.main; the scaling and centring match
        // WorldToScreenPointForNGUI.
        Camera cam = NGUITools.FindCameraForLayer(root.gameObject.layer);
        Vector3 ret = positon;
        ret.x *= (Width / cam.pixelWidth); ret.y *= (Height / cam.pixelHeight);
        ret.x -= (Width / 2);
        ret.y -= (Height / 2);
        ret.z = 1.0f;
        return ret;
    }

    public static string Add2Comma(double numbers)
    {
        return Add2Comma(numbers.ToString());
    }
    /// <summary>
    /// Trace for "-1234567.89": the minus flag is set, the text splits into "1234567" and ".89",
    /// commas go in at 4 then 1 to give "1,234,567", and the result is "-1,234,567.89". Inputs of
    /// three or fewer integer digits get no commas.
    /// </summary>
    public static string Add2Comma(string numbers)
    {
        bool isMinus = false;
        string after_point = string.Empty;

        // Every '-' is removed, not only a leading one, and a single minus is restored at the
        // front.
        if (numbers.Contains("-"))
        {
            isMinus = true;
            numbers = numbers.Replace("-", string.Empty);
        }
        if (numbers.Contains("."))
        {
            string[] tempString = numbers.Split('.');
            numbers = tempString[0];
            after_point = "." + tempString[1];
        }

        int length = numbers.Length;

        if (length <= 3)
        {
            string temp = isMinus ? "-" + numbers : numbers;
            return temp + after_point;
        }

        length -= 3;

        // Commas go in from right to left, so each insertion only shifts characters already
        // processed and the remaining indexes stay valid.
        for (int i = length; i > 0; i -= 3)
        {
            numbers = numbers.Insert(i, ",");
        }

        numbers = isMinus ? "-" + numbers : numbers;
        return numbers + after_point;
    }

    public static void EnableButton(string target, bool enable)
    {
        // Scans the UIImageButtons Unity returns from FindObjectsOfType. Only the first one whose
        // name matches exactly is changed, and the loop stops there. Its optional label color
        // component gets the same enable flag.
        UIImageButton[] buttons = UnityEngine.Object.FindObjectsOfType(typeof(UIImageButton)) as UIImageButton[];

        foreach (UIImageButton button in buttons)
        {
            if (button.gameObject.name.Equals(target))
            {
                button.isEnabled = enable;
                UIButtonLabelColor btnLabelColor = button.GetComponent<UIButtonLabelColor>();
                if (btnLabelColor != null)
                {
                    btnLabelColor.OnDisableColorAll(enable);
                }
                break;
            }
        }
    }

    /// <summary>
    /// Flags ASCII characters that are neither letters nor digits: everything below '0', ':' to
    /// '@', '[' to '`', and '{' to '~'. For example, "abc_1" is flagged and "ab12" is not.
    /// Characters above '~', including non-ASCII letters, and empty text are not flagged.
    /// </summary>
    public static bool ContainsWrongChar(string Text)
    {
        bool isWrongChar = false;
        char c;

        foreach (char letter in Text)
        {
            c = letter;
            if (c < '0')
            {
                isWrongChar = true;
            }
            else if (c >= ':' && c <= '@')
            {
                isWrongChar = true;
            }
            else if (c >= '[' && c <= '`')
            {
                isWrongChar = true;
            }
            else if (c >= '{' && c <= '~')
            {
                isWrongChar = true;
            }
            // Stops at the first flagged character, so the result is true as soon as one is found.
            if (!isWrongChar)
                continue;
            else
                break;
        }
        return isWrongChar;
    }

    public static string MakeOptionTextForPotionItem(int ItemIndex)
    {
        string string_to_return = string.Empty;
        BS_ITEM_INFO _info = null;
        // Looks up the item row by index. When the row is missing, an empty string is returned.
        _info = MonoSingleton<Document>.Instant.Table.FindData<BS_ITEM_INFO>(ItemIndex);

        if(_info != null)
        {
            // Only option types 104, 105 and 106 add a label. For any other type the value is
            // still appended, so the text starts with a space.
            switch (_info.itemOptionType)
            {
                case 104:
                    string_to_return += Localization.instance.Get("10127");
                    break;
                case 105:
                    string_to_return += Localization.instance.Get("10128");
                    break;
                case 106:
                    string_to_return += Localization.instance.Get("10129");
                    break;
            }
            // The first option value is divided by 10 before it is shown; a stored 150 is shown as
            // 15.
            string_to_return = string_to_return + " " + (_info.itemOptionValue[0] / 10).ToString()+Localization.instance.Get("10131");
        }

        return string_to_return;
    }

    /// <summary>
    /// Produces "label value label" with single spaces between the parts. For example, expValue 500
    /// gives the first label, then 500, then the second label.
    /// </summary>
    public static string MakeOptionTextForGrowthStone(int expValue)
    {
        string string_to_return = string.Empty;
        string_to_return += Localization.instance.Get("10130");
        string_to_return = string_to_return +" " + expValue.ToString();
        string_to_return = string_to_return + " " + Localization.instance.Get("10132");

        return string_to_return;
    }
    /// <summary>
	/// 4:3 디바이스에서도 3:2 비율을 사용하기 위해서 카메라 위치를 이동
	/// </summary>
	/// <param name="camera"></param>
	public static void ScreenRateFor4to3(Camera camera)
	{
		// Applies only on 4:3 devices and to every camera except the one named "UI
		// BackPanelCamera". The viewport origin moves up by 0.12 of the screen height, and other
		// ratios leave the rect unchanged.
		if (ScreenDevice.RatioType == ScreenDevice.RatioTypes.r4x3)
		{
			if (camera.name.Equals("UI BackPanelCamera") == false)
			{
				camera.rect = new Rect(0f, 0.12f, 1f, 1f);
			}
		}
    }

    /// <summary>
    /// 웹뷰 영역을 조정하기 위한 비율 테이블 임시?로 설정
    /// </summary>
    /// <param name="manualHeight"></param>
    /// <returns></returns>
    public static Vector2 GetWebViewIRate(int manualHeight)
    {
        // Passes true, so on 4:3 devices the height factor gets +0.04 instead of -0.3.
        return GetWebViewIRate(manualHeight, true);
    }
    public static Vector2 GetWebViewIRate(int manualHeight, bool isFixiedValue)
    {
        Vector2 ratio = ScreenDevice.Ratio;
        // Swaps the components so x is the larger one, which lets portrait (9,16) and landscape
        // (16,9) take the same branch.
        if (ratio.x < ratio.y) { ratio.x = ScreenDevice.Ratio.y; ratio.y = ScreenDevice.Ratio.x; }

        float WIDTH = 0;
        float HEIGHT = 0;
        // On 4:3 the width is measured against a 3:2 layout, manualHeight*1.5. For example,
        // manualHeight 640 on 1024x768 gives WIDTH 1024/960 - 0.008 ≈ 1.0587 and HEIGHT 768/640 +
        // 0.04 = 1.24.
        if (ratio.x == 4 && ratio.y == 3)
        {
            WIDTH = ((float)UnityEngine.Screen.width / ((float)manualHeight / 2.0f * 3.0f));
            HEIGHT = (float)UnityEngine.Screen.height / (float)manualHeight;
            WIDTH += -0.008f;
            HEIGHT += isFixiedValue ? 0.04f : -0.3f;
        }
        else
        {
            // For other ratios the factors are screen pixels per virtual unit. A 1280x720 screen
            // at 16:9 with manualHeight 720 gives (1, 1).
            WIDTH = ((float)UnityEngine.Screen.width / ((float)manualHeight / ratio.y * ratio.x));
            HEIGHT = (float)UnityEngine.Screen.height / (float)manualHeight;
        }

        return new Vector2(WIDTH, HEIGHT);
    }

    public static UniWebViewEdgeInsets GetWebViewInsets(int manaulHeight, Vector3 scale, Vector2 offset)
    {
        //정수만 사용하는 이슈... 이유는 픽셀단위라서 절대 소수를 취급하지 않습니다.

        int retinaScale = 1;
        retinaScale = UniWebViewHelper.RunningOnRetinaIOS() ? 2 : 1;
        // Each margin is half the screen space left outside the view size in scale. It is halved
        // again on retina iOS, so the values come out in points rather than pixels.
        float webViewMargin_x = (Screen.width - scale.x) / (2 * retinaScale);
        float webViewMargin_y = (Screen.height - scale.y) / (2 * retinaScale);

        // Offset moves the view: a positive offset.y adds to top and takes from bottom, and
        // offset.x does the same to left and right. For example, a 1280x720 screen, scale
        // (1000,600) and offset (0,40) give bottom 40, top 80, left 140 and right 140.
        int bottom_float = Mathf.FloorToInt((webViewMargin_y - offset.y / (2 * retinaScale)));
        int right_float = Mathf.FloorToInt((webViewMargin_x - offset.x / (2 * retinaScale)));
        int top_float = Mathf.FloorToInt((webViewMargin_y + offset.y / (2 * retinaScale)));
        int left_float = Mathf.FloorToInt((webViewMargin_x + offset.x / (2 * retinaScale)));

        Vector2 ratio = ScreenDevice.Ratio;
        if (ratio.x < ratio.y) { ratio.x = ScreenDevice.Ratio.y; ratio.y = ScreenDevice.Ratio.x; }

        // Uses the default overload, so on 4:3 the height factor includes the +0.04 adjustment.
        Vector2 iRate = GlobalUtility.GetWebViewIRate(manaulHeight);

        //일부 이슈어 사항을 사용하기 위한 방식.
        if (ratio.x == 4 && ratio.y == 3)
        {
            // 78/retinaScale is integer division, giving 78 or 39, which is then scaled by the
            // height factor and rounded.
            top_float += Mathf.RoundToInt((78 / retinaScale) * (iRate.y));
        }

        return new UniWebViewEdgeInsets(bottom_float, right_float, top_float, left_float);
    }

    /// <summary>
    /// 웹뷰 오픈
    /// </summary>
    /// <param name="target"></param>
    /// <param name="url"></param>
    /// <param name="insets"></param>
    public static UniWebView OpenWebView(GameObject target, string url, UniWebViewEdgeInsets insets)
    {
        // Each call adds another UniWebView component to target. Insets are set before Load, and
        // the view shows itself when loading completes; the caller keeps the returned reference.
        UniWebView webView = target.AddComponent<UniWebView>();

        webView.zoomEnable = true;
        webView.loadOnStart = true;
        webView.autoShowWhenLoadComplete = true;
        webView.insets = insets;
        webView.Load(url);

        return webView;
    }

	public static void HandHeldVibration()
	{
		// Vibrates only when the OptionData singleton passes Verify and its vibration switch is
		// on. Verify is checked before Instant is read.
		if (MonoSingleton<OptionData>.Verify())
		{
			if (MonoSingleton<OptionData>.Instant.VibrationSwitch)
			{
				Handheld.Vibrate();
			}
		}
	}

    /// <summary>
    /// Matching ignores case and uses the parallel index. With the fallback table, "JP" gives
    /// "Japan" and an empty code gives "Unknown". A code that is not found gives an empty string.
    /// </summary>
    public static string getCountryName(string isocode)
    {
        GlobalUtility.readCountryCodes();

        for(int i = 0; i < mCountryISOCodeList.Count; i++)
        {
            if (mCountryISOCodeList[i].Equals(isocode, StringComparison.OrdinalIgnoreCase))
            {
                return mCountryNameList[i];
            }
        }
        return string.Empty;
    }

    /// <summary>
    /// Reverse lookup with the same rules: "japan" gives "jp", and "Unknown" in the fallback table
    /// gives an empty string.
    /// </summary>
    public static string getISOCountryCode(string countryname)
    {
        GlobalUtility.readCountryCodes();

        for (int i = 0; i < mCountryNameList.Count; i++)
        {
            if (mCountryNameList[i].Equals(countryname, StringComparison.OrdinalIgnoreCase))
            {
                return mCountryISOCodeList[i];
            }
        }
        return string.Empty;
    }

    public static void readCountryCodes()
    {
        // The flag is set before loading, so a missing or partial file is never read again and the
        // lists stay as they were left.
        if (mCodeLoaded) return;
        mCodeLoaded = true;

        string path = "Prologue/countrycode.csv";
        TextAsset csv_source = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as TextAsset;

        // With no asset, a fixed five-entry table is used instead, including "Unknown" paired with
        // an empty code, and an error is logged.
        if (csv_source == null)
        {
            mCountryNameList.Add("South-Korea");
            mCountryNameList.Add("Japan");
            mCountryNameList.Add("Taiwan");
            mCountryNameList.Add("United-States");
            mCountryNameList.Add("Unknown");

            mCountryISOCodeList.Add("kr");
            mCountryISOCodeList.Add("jp");
            mCountryISOCodeList.Add("tw");
            mCountryISOCodeList.Add("us");
            mCountryISOCodeList.Add(string.Empty);

            Debug.LogError("The file was not found.");
            return;
        }

        ByteReader reader = new ByteReader(csv_source);
        while(true)
        {
            var str_line = reader.ReadLine();

            if (str_line == null) break;

            // The first column becomes a lowercase code and the second a name. Lines with fewer
            // than two columns are skipped, and extra columns are ignored.
            var str_row = str_line.Split(',');

            if (str_row != null && str_row.Length >= 2)
            {
                mCountryISOCodeList.Add(str_row[0].ToLower());
                mCountryNameList.Add(str_row[1]);
            }
        }
    }
}
