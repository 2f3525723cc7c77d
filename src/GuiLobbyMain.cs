/*
 * Sets text and state on lobby main-screen widgets found by name through the UICollection. Each
 * setter looks up a container object and returns quietly if the collection has none. It then walks
 * the container's UILabel children and writes only labels whose names match exactly, so labels
 * absent from the hierarchy are skipped. The Disable methods toggle the badge, new icon or button
 * of a named lobby entry. SetRotateObject hands a character object to the rotation control. Apart
 * from the cached collection, the class keeps no state.
 */
using UnityEngine;

public class GuiLobbyMain : MonoBehaviour
{
	private UICollection lobbyMainUI;

	private void Awake()
	{
		lobbyMainUI = GetComponent<UICollection>();
	}//Awake

	private void Start() {}//start
	
	private void OnDestroy() {}//OnDestroy

	public void SetCharacterInfoTitleLabel( string nickName, string level, long exp )
	{
		// The title, spec and resistance setters all write into the same "Label_FloatingsValue"
		// container.
		GameObject titleObject = lobbyMainUI.GetUIGameObject("Label_FloatingsValue");
		
		if( titleObject == null ){
			return;
		}
		
		// Labels are matched by exact GameObject name; any other label under the container is left
		// unchanged.
		foreach(UILabel text in titleObject.GetComponentsInChildren<UILabel>())
		{
			if(text.name.Equals("txt_CharacterName")){
				text.text = nickName;
			}
			else if(text.name.Equals("txt_CharacterLevel")){
				text.text = "Lv " + level;
			}
			else if(text.name.Equals("txt_CharacterExp")){
				text.text = "Exp : " + exp.ToString();
			}
		}
	}//SetCharacterInfoTitleLabel

	/// <summary>
	/// Each value is written as a plain integer into its matching label.
	/// </summary>
	public void SetCharacterInfoSepc( int Atk, int Def, int Pendding1, int Pendding2, int Pendding3 )
	{
		GameObject titleObject = lobbyMainUI.GetUIGameObject("Label_FloatingsValue");
		
		if( titleObject == null ){
			return;
		}
		
		foreach(UILabel text in titleObject.GetComponentsInChildren<UILabel>())
		{
			if(text.name.Equals("txt_AttackValue")){
				text.text = Atk.ToString();
			}
			else if(text.name.Equals("txt_DefenceValue")){
				text.text = Def.ToString();
			}
			else if(text.name.Equals("txt_PendingLabelValue1")){
				text.text = Pendding1.ToString();
			}
			else if(text.name.Equals("txt_PendingLabelValue2")){
				text.text = Pendding2.ToString();
			}
			else if(text.name.Equals("txt_PendingLabelValue3")){
				text.text = Pendding3.ToString();
			}
		}
	}//SetCharacterInfoSepc

	public void SetCharacterInfoResist( float water, float land, float fire, float wind )
	{
		GameObject titleObject = lobbyMainUI.GetUIGameObject("Label_FloatingsValue");
		
		if( titleObject == null ){
			return;
		}
		
		foreach(UILabel text in titleObject.GetComponentsInChildren<UILabel>())
		{
			if(text.name.Equals("txt_ResistanceWaterValue")){
				// Resistance is scaled by 10 and given a % suffix; for example, 2.5 shows as
				// "25%".
				text.text = (water * 10f).ToString() + "%";
			}
			else if(text.name.Equals("txt_ResistanceLandValue")){
				text.text = (land * 10f).ToString() + "%";
			}
			else if(text.name.Equals("txt_ResistanceFireValue")){
				text.text = (fire * 10f).ToString() + "%";
			}
			else if(text.name.Equals("txt_ResistanceWindValue")){
				text.text = (wind * 10f).ToString() + "%";
			}
		}
	}//SetCharacterInfoResist

	public void SetLimitLabel( string name, int limitLevel )
	{
		GameObject lobbyContents = lobbyMainUI.GetUIGameObject(name);
		
		if( lobbyContents == null ){
			return;
		}
		
		foreach(UILabel text in lobbyContents.GetComponentsInChildren<UILabel>())
		{
			if(text.name.Equals("txt_CheckCondition")){
				// For example, limitLevel 15 gives "LV15 " followed by the localized text for key
				// 10033.
				text.text = "LV" + limitLevel.ToString() + " " + Localization.instance.Get("10033");
			}
		}
	}//SetLimitLabel

	public void SetNoticeLabel( string name, string text )
	{
		GameObject lobbyContents = lobbyMainUI.GetUIGameObject(name);
		
		if( lobbyContents == null ){
			return;
		}
		
		foreach(UILabel textLabel in lobbyContents.GetComponentsInChildren<UILabel>())
		{
			if(textLabel.name.Equals("txt_NoticeNumber")){
				textLabel.text = text;
			}
		}
	}//SetNoticeLabel
	
	public void DisableNotice( string name, bool sw )
	{
		GameObject lobbyContents = lobbyMainUI.GetUIGameObject(name);
		
		if( lobbyContents == null ){
			return;
		}
		
		foreach(UILabel textLabel in lobbyContents.GetComponentsInChildren<UILabel>())
		{
			if(textLabel.name.Equals("txt_NoticeNumber")){
				// Toggles the label's parent, so the whole notice badge shows or hides, not just
				// the number.
				textLabel.transform.parent.gameObject.SetActive(sw);
			}
		}
	}//DisableNotice

	public void DisableNew( string name, bool sw )
	{
		GameObject lobbyContents = lobbyMainUI.GetUIGameObject(name);
		
		if( lobbyContents == null ){
			return;
		}
		else{
			// FindChild looks only at direct children, so sprite_NewIcon must sit directly under
			// the named object.
			lobbyContents.transform.FindChild("sprite_NewIcon").gameObject.SetActive(sw);
		}
	}//DisableNew

	public void DisableButton( string name, bool sw )
	{
		GameObject lobbyContents = lobbyMainUI.GetUIGameObject(name);
		
		if( lobbyContents == null ){
			return;
		}
		
		UIImageButton button = lobbyContents.GetComponentInChildren<UIImageButton>();
		
		if( button != null ){
			// Here sw true enables the button and false disables it.
			button.isEnabled = sw;
			
			UIButtonLabelColor colorButton = button.GetComponent<UIButtonLabelColor>();
			
			if( colorButton != null ){
				colorButton.OnDisableColorAll(sw);
			}
			
			foreach(UILabel textLabel in button.GetComponentsInChildren<UILabel>())
			{
				if(textLabel.name.Equals("txt_CheckCondition")){
					// The condition label is shown only while the button is disabled; for example,
					// sw false leaves the button inactive with txt_CheckCondition visible.
					textLabel.enabled = !sw;
				}
			}
		}
	}//DisableButton

	public void SetRotateObject( GameObject target )
	{
		// The RotationTouchHorizion on "Rotate_Character" is given target as the object it
		// rotates.
		lobbyMainUI.GetUIComponent<RotationTouchHorizion>("Rotate_Character").rotateObject = target;
	}//SetRotateObject
}
