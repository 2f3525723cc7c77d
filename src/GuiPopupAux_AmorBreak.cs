/*
 * Loads the AmorBreak setup prefab under a given parent and records its on/off choice in
 * OptionData, saving prefs when this component is destroyed.
 */
using UnityEngine;

public class GuiPopupAux_AmorBreak : MonoBehaviour
{
	readonly string path = "GUI/Popup/PopupAux_AmorBreakSetup.prefab";

	public void AttachAuxPopup( Transform parent )
	{
		if( MonoSingleton<GuiFrame>.Verify() )
		{
			GameObject clone = MonoSingleton<GuiFrame>.Instant.LoadGameObject( path, true );
			
			if( clone != null )
			{
				clone.transform.parent = parent;
				clone.transform.localPosition = Vector3.zero;
				clone.transform.localScale = Vector3.one;
			}
		}
	}

	void OnDestroy()
	{
		if( MonoSingleton<OptionData>.Verify() )
		{
			MonoSingleton<OptionData>.Instant.SavePrefsValue();
		}
	}
	
	void OnAmorBreakerSetup( UICheckbox check )
	{
		// Only the checked box acts. ckb_CheckOn gives true and any other name gives false, and
		// the value also goes to game option 8 so the options row matches.
		if( check.isChecked )
		{
			bool sw = true;
			
			if( check.name.Equals("ckb_CheckOn") )
			{
				sw = true;
			}
			else
			{
				sw = false;
			}
			
			MonoSingleton<OptionData>.Instant.SetSwitchAmorBreakDirectionShort( sw );
			MonoSingleton<OptionData>.Instant.SetGameOptionOther( 8, sw );
		}
	}
}
