/*
 * Drives the character-select screen. On enable it shows the first avatar's level with the account
 * nickname and hides the parents of the three empty-slot buttons. The other methods reach slot
 * widgets by joining Button_JobSlot or Button_EmptySlot with the slot number, so slot 2 maps to
 * Button_JobSlot2. They change those widgets' labels, job icons, focus sprite and enabled state.
 */
using UnityEngine;
using static BattleSword;

public class GuiCharSelectMain : MonoBehaviour
{
    UICollection charSelectUI;
    
    void Awake()
    {
        charSelectUI = GetComponent<UICollection>();
    }

	void OnEnable()
	{
		// Runs only when the network session and the collection both verify. Avatar index 0 is
		// read, and the info label is left untouched when that avatar is null.
		if( NetworkSession.Verify() && charSelectUI != null && charSelectUI.Varify ){
			AvatarData avatarData = NetworkSession.Instant.Data.Account.GetAvatarData(0);
			if(avatarData != null ){
				SetUserInfoLabel(avatarData.Spec.level, NetworkSession.Instant.Data.Account.Nickname);
			}
			SetActiveButtons(false);
		}
	}

	void OnDestroy()
	{

	}

	/// <summary>
	/// Finds the focus sprite by child name and toggles only its renderer, leaving the button
	/// active.
	/// </summary>
	public void SetFocusButton( int slotNo, bool sw )
	{
		UIImageButton button = charSelectUI.GetImageButton ("Button_JobSlot"+slotNo.ToString());
		GlobalUtility.FindTransformByName(button.transform, "BtnJobFocus ( Sprite )").GetComponent<UISprite>().enabled = sw;
	}
	
	public void SetLabelText( string name, string text )
	{
		charSelectUI.GetLabel (name).text = text;
	}

	public void SetUserInfoLabel( int level, string nickName )
	{
		// Level 12 with nickname Hero gives "Lv12 [fff2a9]Hero[-]", where the bracket tags colour
		// only the nickname.
		charSelectUI.GetLabel ("Label_UserInfo").text = "Lv" + level + " [fff2a9]" + nickName + "[-]";
	}

	/// <summary>
	/// Every label except txt_CharacterCreate gets the same orange colour and localized text. A
	/// missing button is ignored.
	/// </summary>
	public void SetEmptyButtonLabel( int slotNo, int limitLevel )
	{
		UIImageButton button = charSelectUI.GetImageButton ("Button_EmptySlot" + slotNo.ToString ());
		if (button != null) {
			UILabel[] labels = button.GetComponentsInChildren<UILabel> ();

			foreach( UILabel label in labels ){
				if( !label.name.Equals("txt_CharacterCreate") ){
					label.color = new Color(1.0f, 0.7058824f, 0.0f, 1.0f);
					label.text = Localization.instance.Get ("10023");
				}
			}
		}
	}

	/// <summary>
	/// Labels are matched by name, and any label that is neither the name label nor the level label
	/// receives jobName.
	/// </summary>
	public void SetJobButtonLabel( int slotNo, string characterName, string jobName, string level )
	{
		UIImageButton button = charSelectUI.GetImageButton ("Button_JobSlot"+slotNo.ToString());
		if( button != null ){
			UILabel[] labels = button.GetComponentsInChildren<UILabel>();
			
			foreach( UILabel label in labels ){
				if( label.name.Equals("txt_CharacterName") ){
					label.text = characterName;
				}else if( label.name.Equals("txt_CharacterLevel") ){
					label.text = level;
				}else{
					label.text = jobName;
				}
			}
		}
	}

	/// <summary>
	/// Hover reuses the idle sprite. A job outside the three listed leaves the sprites unchanged
	/// but still resizes through MakePixelPerfect.
	/// </summary>
	public void SetJobButtonIcon( int slotNo, AvatarData.JobType job )
	{
		UIImageButton button = charSelectUI.GetImageButton ("Button_JobSlot"+slotNo.ToString());
		if( button != null ){
			if(job == AvatarData.JobType.Knight){
				button.target.spriteName 		= button.normalSprite 		= "ibtn_JobWarrior_idle";
				button.hoverSprite 				= "ibtn_JobWarrior_idle";
				button.pressedSprite 			= "ibtn_JobWarrior_pressed";
				button.disabledSprite 			= "ibtn_JobWarrior_disable";
			}
			else if(job == AvatarData.JobType.Assassin){
				button.target.spriteName 		= button.normalSprite 		= "ibtn_JobThief_idle";
				button.hoverSprite 				= "ibtn_JobThief_idle";
				button.pressedSprite 			= "ibtn_JobThief_pressed";
				button.disabledSprite 			= "ibtn_JobThief_disable";
			}
			else if(job == AvatarData.JobType.Wizard){
				button.target.spriteName 		= button.normalSprite 		= "ibtn_JobWizard_idle";
				button.hoverSprite 				= "ibtn_JobWizard_idle";
				button.pressedSprite 			= "ibtn_JobWizard_pressed";
				button.disabledSprite 			= "ibtn_JobWizard_disable";
			}

			button.target.MakePixelPerfect();
		}
	}

	public void SetRotateObject( GameObject target )
	{
		charSelectUI.GetUIComponent<RotationTouchHorizion> ("Rotate_Character").rotateObject = target;
	}

	/// <summary>
	/// Unlike the label setters, this assumes the button exists. The parent's collider and the
	/// terms label are set opposite to sw, so enabling the button turns them off and disabling it
	/// turns them on.
	/// </summary>
	public void SetDisableEmptyButton( int slotNo, bool sw )
	{
		UIImageButton button = charSelectUI.GetImageButton ("Button_EmptySlot"+slotNo.ToString());

		button.isEnabled = sw;
		button.GetComponent<UIButtonLabelColor> ().OnDisableColor (sw);
		button.transform.parent.GetComponent<BoxCollider> ().enabled = !sw;
		GlobalUtility.FindTransformByName (button.transform, "txt_CreacterTerms").GetComponent<UILabel> ().enabled = !sw;
	}

	/// <summary>
	/// Shows exactly one of the slot's two buttons: true shows the empty button and hides the job
	/// button, and false does the reverse. The terms label is turned off whenever the empty button
	/// is shown.
	/// </summary>
	public void ShowEmptyButton( int slotNo, bool sw )
	{
		charSelectUI.GetImageButton ("Button_JobSlot" + slotNo.ToString ()).gameObject.SetActive (!sw);
		UIImageButton button = charSelectUI.GetImageButton ("Button_EmptySlot" + slotNo.ToString ());
		button.gameObject.SetActive (sw);
		GlobalUtility.FindTransformByName (button.transform, "txt_CreacterTerms").GetComponent<UILabel> ().enabled = !sw;
	}

	/// <summary>
	/// Toggles the empty button's parent object, which hides the whole slot group rather than the
	/// button alone.
	/// </summary>
	public void HideEmptyButton( int slotNo, bool sw )
	{
		charSelectUI.GetImageButton ("Button_EmptySlot" + slotNo.ToString ()).transform.parent.gameObject.SetActive (sw);
	}

	/// <summary>
	/// Applies to slots 1 to 3 only.
	/// </summary>
	public void SetActiveButtons( bool sw )
	{
		HideEmptyButton (1, sw);
		HideEmptyButton (2, sw);
		HideEmptyButton (3, sw);
	}
}
