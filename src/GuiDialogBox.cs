/*
 * Each Show method goes through Open, which builds the popup under the GUI frame's anchor, fills
 * its labels and buttons, records a Dialog and registers for the back key. Button presses reach
 * OnDialogButton through UIButtonMessage, which finds the owning dialog and passes it to Answer.
 * Answer and the back key both close the dialog first, then call its manager, cast back by kind.
 * The list is kept in opening order, so the back key acts on the last entry, and registration is
 * dropped once the list empties.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The modal dialogs (GUI/Popup/NoticePopup.prefab, laid out as MessageDlg does): each one tells
/// its manager which button was pushed and closes. While one is open it takes the Android back
/// key: a question gets PushedDialogBoxQuestionCancel, a confirm counts as confirmed, the others
/// as declined; a notice without buttons ignores it.
/// </summary>
public sealed class GuiDialogBox : MonoSingleton<GuiDialogBox>, AndroidKeyReceiver
{
	private enum Kinds
	{
		Question,
		Confirm,
		Notify,
		/// <summary>
		/// ItemUse, ExpandItemInven and ExpandSoulInven show OK and Cancel like Question, while
		/// Confirm and ArmorBreak show a single centre button.
		/// </summary>
		ItemUse,
		ExpandItemInven,
		ExpandSoulInven,
		ArmorBreak,
	}

	private class Dialog
	{
		public GameObject dialogObject;
		public Kinds kind;
		/// <summary>
		/// Held as object and cast in Answer by kind, so each Show method must pair its kind with
		/// the matching manager type.
		/// </summary>
		public object manager;
	}

	private const string dialogPath = "GUI/Popup/NoticePopup.prefab";

	private List<Dialog> dialogList = new List<Dialog>();

	public void ShowGuiDialogBoxQuestion(GuiDialogBoxQuestionManager manager, string title, string message)
	{
		ShowGuiDialogBoxQuestion(manager, title, message, null, null, false);
	}

	public void ShowGuiDialogBoxQuestion(GuiDialogBoxQuestionManager manager, string title, string message, string ok, string cancel)
	{
		ShowGuiDialogBoxQuestion(manager, title, message, ok, cancel, false);
	}

	/// <summary>
	/// A front dialog is drawn over everything else, the tutorial's screen included.
	/// </summary>
	public void ShowGuiDialogBoxQuestion(GuiDialogBoxQuestionManager manager, string title, string message, string ok, string cancel, bool front)
	{
		Open(Kinds.Question, manager, title, message, ok, cancel, front);
	}

	public void ShowGuiDialogBoxConfirm(GuiDialogBoxConfirmManager manager, string title, string message, string ok)
	{
		Open(Kinds.Confirm, manager, title, message, ok, null, false);
	}

	public void ShowGuiDialogBoxItemUse(GuiDialogBoxItemUseManager manager, string title, string message, string ok, string cancel)
	{
		Open(Kinds.ItemUse, manager, title, message, ok, cancel, false);
	}

	public void ShowGuiDialogBoxExpandItemInven(GuiDialogBoxExpandItemInvenManager manager, string title, string message, string ok, string cancel)
	{
		Open(Kinds.ExpandItemInven, manager, title, message, ok, cancel, false);
	}

	public void ShowGuiDialogBoxExpandSoulInven(GuiDialogBoxExpandSoulInvenManager manager, string title, string message, string ok, string cancel)
	{
		Open(Kinds.ExpandSoulInven, manager, title, message, ok, cancel, false);
	}

	/// <summary>
	/// A notice without buttons; the manager gets it at once and clears it when done.
	/// </summary>
	public void ShowGuiDialogBoxNotify(GuiDialogBoxNotifyManager manager, string message, string subMessage)
	{
		// Here message fills the title label and subMessage fills the notice label; a null
		// subMessage shows as empty.
		GameObject dialogObject = Open(Kinds.Notify, manager, message, subMessage, null, null, false);
		manager.CreatedDialogBoxNotify(AssetObject.InsertComponent<GuiDialogBoxNotify>(dialogObject));
	}

	/// <summary>
	/// Asks once, where the server allows armor break, for the armor break direction setting.
	/// True when the box opened: its OK then goes on through CreatedDialogBoxNotify.
	/// </summary>
	public bool ShowGuiDialogBoxArmorBreakCheckMessageBox(GuiDialogBoxNotifyManager manager)
	{
		// Skipped when the setting's preference key already exists or the server flag is off.
		if (PlayerPrefs.HasKey("Option_Other_8") || !MonoSingleton<NetworkSession>.Instant.Data.AmorbreakerServerControl)
		{
			return false;
		}
		GameObject dialogObject = Open(Kinds.ArmorBreak, manager, string.Empty, string.Empty, null, null, false);
		// The aux popup is attached under the button popup's Forward_Object, next to the standard
		// labels.
		AssetObject.InsertComponent<GuiPopupAux_AmorBreak>(dialogObject).AttachAuxPopup(dialogObject.transform.FindChild("BtnPopup").FindChild("Forward_Object"));
		return true;
	}

	public void ClearDialog()
	{
		// Dialogs are destroyed without telling their managers.
		foreach (Dialog dialog in dialogList)
		{
			if (dialog.dialogObject != null)
			{
				Destroy(dialog.dialogObject);
			}
		}
		dialogList.Clear();
		MonoSingleton<AndroidKey>.Instant.Unregister(this);
	}

	public bool PushedAndroidBackButton()
	{
		// Entries whose objects were destroyed elsewhere compare equal to null in Unity and are
		// pruned first.
		dialogList.RemoveAll(dialog => dialog.dialogObject == null);
		if (dialogList.Count == 0)
		{
			MonoSingleton<AndroidKey>.Instant.Unregister(this);
			// Returning false reports the key as not taken when no dialog is left.
			return false;
		}
		Dialog top = dialogList[dialogList.Count - 1];
		if (top.kind == Kinds.Question)
		{
			// Back on a question calls PushedDialogBoxQuestionCancel, not
			// PushedDialogBoxQuestion(false) as the Cancel button does.
			Close(top);
			((GuiDialogBoxQuestionManager)top.manager).PushedDialogBoxQuestionCancel();
		}
		else if (top.kind != Kinds.Notify)
		{
			Answer(top, top.kind == Kinds.Confirm || top.kind == Kinds.ArmorBreak);
		}
		// A notice still takes the key: true is returned even though nothing closes.
		return true;
	}

	/// <summary>
	/// Sent by the dialog's buttons (their UIButtonMessage) with the button pushed.
	/// </summary>
	private void OnDialogButton(GameObject button)
	{
		foreach (Dialog dialog in dialogList)
		{
			if (dialog.dialogObject != null && button.transform.IsChildOf(dialog.dialogObject.transform))
			{
				// Every button except ibtn_ButtonCancel counts as OK, so the centre button and OK
				// both answer true; a button outside every dialog is ignored.
				Answer(dialog, button.name != "ibtn_ButtonCancel");
				return;
			}
		}
	}

	private void Answer(Dialog dialog, bool ok)
	{
		// Closing first means the dialog is already off the list and due for destruction when the
		// manager's handler runs, and that handler may open another dialog.
		Close(dialog);
		switch (dialog.kind)
		{
		case Kinds.Question: ((GuiDialogBoxQuestionManager)dialog.manager).PushedDialogBoxQuestion(ok); break;
		case Kinds.Confirm: ((GuiDialogBoxConfirmManager)dialog.manager).PushedDialogBoxConfirm(); break;
		case Kinds.ItemUse: ((GuiDialogBoxItemUseManager)dialog.manager).PushedDialogBoxItemUse(ok); break;
		case Kinds.ExpandItemInven: ((GuiDialogBoxExpandItemInvenManager)dialog.manager).PushedDialogBoxExpandItemInven(ok); break;
		case Kinds.ExpandSoulInven: ((GuiDialogBoxExpandSoulInvenManager)dialog.manager).PushedDialogBoxExpandSoulInven(ok); break;
		// ArmorBreak ignores ok and passes a null dialog to CreatedDialogBoxNotify.
		case Kinds.ArmorBreak: ((GuiDialogBoxNotifyManager)dialog.manager).CreatedDialogBoxNotify(null); break;
		}
	}

	private void Close(Dialog dialog)
	{
		dialogList.Remove(dialog);
		// Unity's Destroy takes effect at the end of the frame.
		Destroy(dialog.dialogObject);
		if (dialogList.Count == 0)
		{
			MonoSingleton<AndroidKey>.Instant.Unregister(this);
		}
	}

	/// <summary>
	/// Missing button labels are the usual OK and Cancel texts.
	/// </summary>
	private GameObject Open(Kinds kind, object manager, string title, string message, string ok, string cancel, bool front)
	{
		GameObject dialogObject = AssetObject.CreateGameObject(dialogPath, MonoSingleton<GuiFrame>.Instant.Anchor.transform, true, Vector3.one);
		// Front dialogs use z -700 instead of -640 and a depth base of 900 instead of 600.
		dialogObject.transform.localPosition = new Vector3(0, 0, front ? -700 : -640);
		Transform buttonPopup = dialogObject.transform.FindChild("BtnPopup");
		Transform noButtonPopup = dialogObject.transform.FindChild("NoBtnPopup");
		if (kind == Kinds.Notify)
		{
			buttonPopup.gameObject.SetActive(false);
			noButtonPopup.gameObject.SetActive(true);
			noButtonPopup.FindChild("Label_NoBtnPopup_Title").GetComponent<UILabel>().text = title;
			noButtonPopup.FindChild("Label_NoBtnPopup_Notice").GetComponent<UILabel>().text = message ?? string.Empty;
		}
		else
		{
			noButtonPopup.gameObject.SetActive(false);
			buttonPopup.gameObject.SetActive(true);
			Transform forward = buttonPopup.FindChild("Forward_Object");
			forward.gameObject.SetActive(true);
			forward.FindChild("Normal_Label").FindChild("Label_BtnPopup_Title").GetComponent<UILabel>().text = title;
			forward.FindChild("Normal_Label").FindChild("Label_BtnPopup_Notice").GetComponent<UILabel>().text = message;
			bool single = kind == Kinds.Confirm || kind == Kinds.ArmorBreak;
			Transform buttons = forward.FindChild("PopupButton");
			SetButton(buttons.FindChild("ibtn_ButtonCenter"), single, ok ?? Localization.instance.Get("10049"));
			SetButton(buttons.FindChild("ibtn_ButtonOk"), !single, ok ?? Localization.instance.Get("10049"));
			SetButton(buttons.FindChild("ibtn_ButtonCancel"), !single, cancel ?? Localization.instance.Get("10050"));
		}
		AssetObject.InsertComponent<UIAccumulatedDepth>(dialogObject).AdjustDepth(front ? 900 : 600);

		dialogList.Add(new Dialog { dialogObject = dialogObject, kind = kind, manager = manager });
		// Registering on every open keeps the back key routed here while any dialog is up.
		MonoSingleton<AndroidKey>.Instant.Register(this);
		return dialogObject;
	}

	private void SetButton(Transform button, bool show, string label)
	{
		// Hidden buttons get no label and no message target.
		button.gameObject.SetActive(show);
		if (show)
		{
			button.GetComponentInChildren<UILabel>().text = label;
			UIButtonMessage message = AssetObject.InsertComponent<UIButtonMessage>(button.gameObject);
			message.target = gameObject;
			// UIButtonMessage finds the method by this name string, so renaming OnDialogButton
			// stops every dialog button from answering.
			message.functionName = "OnDialogButton";
		}
	}
}
