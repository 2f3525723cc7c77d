/*
 * Shows the attendance bonus popup. On Start it clones a template cell once per day of Term,
 * numbers each cell and fills its reward count and icon. It stamps the days already attended and
 * reveals the current day's stamp after a delay. The reward table is chosen from the
 * LoginBonusData month. The popup is opened in Awake and closed in OnDestroy, so it lasts exactly
 * as long as the GameObject. Closing notifies the manager, clears the bonus data and destroys the
 * object.
 */
using UnityEngine;
using System.Collections;

public class GuiLoginBonusPopup : GuiPopupBehaviour
{
	private GuiLoginBonusPopupManager manager;
	private UICollection loginBonusUI;
	/// <summary>
	/// Number of cells built.
	/// </summary>
	private readonly int Term = 28;

	public void SetManager( GuiLoginBonusPopupManager manager )
	{
		this.manager = manager;
	}

	// Use this for initialization
	private void Awake()
	{
		loginBonusUI = GetComponent<UICollection>();
		GuiPopupOpen();
	}

	private void OnDestroy()
	{
		GuiPopupClose();
	}
	
	protected override bool GuiPopupCancel()
	{
		OnLoginBonusClose();
		return true;
	}

	/*===========================================================================
		[ Public Method] 
	===========================================================================*/
	private void Start()
	{
		CreateGridCheckItem();
	}//Start

	private void CreateGridCheckItem()
	{
		Transform checkDay = null;
		
		Transform createForm = loginBonusUI.GetUIGameObject("Object_CheckGridRoot").transform;
		GameObject goItem = loginBonusUI.GetUIGameObject("Object_CheckItem");
		
		int attendDay = MonoSingleton<NetworkSession>.Instant.Data.LoginBonusData.AttendanceCount;
		
		for (int i = 0; i < Term; ++i)
		{
			AttendanceItem data = GetAttendanceData(i);
			
			// Each cell is a copy of the Object_CheckItem template, placed under
			// Object_CheckGridRoot.
			GameObject transform = AssetObject.CreateGameObject(goItem, createForm, true, Vector3.one);
			transform.transform.localPosition			= Vector3.zero;
			transform.transform.localScale				= Vector3.one;
			
			transform.SetActive(true);
			
			// With attendDay 5, cells 0–3 are stamped at once, ShowStamp stamps cell 4 after one
			// second, and cells 5–27 stay blank. attendDay 0 stamps nothing and starts no
			// coroutine.
			if ( i < (attendDay - 1) ){
				transform.transform.FindChild("LoginStemp ( Sprite )").GetComponent<UISprite>().enabled = true;
			}
			else if ( i == (attendDay - 1) ) {
				checkDay = transform.transform;
			}
			
			
			transform.transform.FindChild("txt_LoginNumber").GetComponent<UILabel>().text = (i + 1).ToString();
			
			if( data != null ) {
				transform.transform.FindChild("txt_Amount").GetComponent<UILabel>().text = "X" + data.count.ToString();
				SetTexture(data.path, transform.transform.FindChild("LoginBonusIcon (Texture)").GetComponent<UITexture>());
			}
		}
		
		// The grid is repositioned once, after all cells exist.
		createForm.GetComponent<UIGrid>().Reposition();
		
		if( checkDay != null ){
			StartCoroutine(ShowStamp(checkDay));
		}
	}

	private void SetTexture(string path, UITexture texture){
		Texture2D itemTexture = null;
		
		itemTexture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;
		
		// A missing texture or target leaves the template's texture in place.
		if(itemTexture != null && texture != null) {
			texture.mainTexture = itemTexture;
		}
	}

	private void OnLoginBonusClose( )
	{
		if(manager != null){
			manager.PushedAttendancePopupClose();
		}
		
		// The bonus data is cleared before the object is destroyed. Destroy then triggers
		// OnDestroy, which closes the popup.
		MonoSingleton<NetworkSession>.Instant.Data.LoginBonusData.Clear();
		Destroy(gameObject);
	}//OnLoginBonusClose

	private AttendanceItem GetAttendanceData( int i )
	{
		LoginBonusData loginBonusData = MonoSingleton<NetworkSession>.Instant.Data.LoginBonusData;
		
		// The even table is used only when Valify is set and Month is even. An odd month or data
		// without Valify uses the odd table.
		if(loginBonusData.Valify && (loginBonusData.Month) % 2 == 0){
			return ScriptSingleton<AttendanceReward>.Instant.GetAttendanceItemEven(i);
		}else{
			return ScriptSingleton<AttendanceReward>.Instant.GetAttendanceItemOdd(i);
		}
	}//GetAttendanceData

	private IEnumerator ShowStamp( Transform checkDay )
	{
		yield return new WaitForSeconds(1);
		checkDay.transform.FindChild("LoginStemp ( Sprite )").GetComponent<UISprite>().enabled = true;
	}//ShowStamp
}
