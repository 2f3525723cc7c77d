/*
 * Wires the OK and Close buttons, fills both text labels from per-language files, and hides Close
 * until OpenReviewMode swaps the buttons. OK reports to the manager given through SetManager and
 * then destroys the page.
 */
using UnityEngine;

/// <summary>
/// Terms of service and privacy policy. At first start both must be ticked before OK; in review
/// mode (from the options) the texts are only shown and Close removes the page.
/// </summary>
public class GuiAccessTerms : MonoBehaviour
{
	private GuiAccessTermManager manager;
	private UICheckbox termCheckbox;
	private UICheckbox policyCheckbox;
	private GameObject okButton;
	private GameObject closeButton;

	void Awake()
	{
		termCheckbox = AssetObject.FindComponent<UICheckbox>(gameObject, "ckb_AgreeTerm");
		policyCheckbox = AssetObject.FindComponent<UICheckbox>(gameObject, "ckb_AgreePolicy");
		okButton = transform.FindChild("ibtn_Ok").gameObject;
		closeButton = transform.FindChild("ibtn_Close").gameObject;
		UIEventListener.Get(okButton).onClick += OnOkButton;
		UIEventListener.Get(closeButton).onClick += OnCloseButton;
		closeButton.SetActive(false);
		string language = ScriptSingleton<PlayerSetting>.Instant.GetSystemLanguage();
		// The path is built from the system language as Policy/<language>_Term.txt; if the file is
		// missing, the label keeps its own text.
		SetText("txt_Term", "Policy/" + language + "_Term.txt");
		SetText("txt_Policy", "Policy/" + language + "_Policy.txt");
	}

	public void SetManager(GuiAccessTermManager manager)
	{
		this.manager = manager;
	}

	public void OpenReviewMode()
	{
		okButton.SetActive(false);
		closeButton.SetActive(true);
		if (termCheckbox != null)
		{
			termCheckbox.gameObject.SetActive(false);
		}
		if (policyCheckbox != null)
		{
			policyCheckbox.gameObject.SetActive(false);
		}
	}

	private void OnOkButton(GameObject button)
	{
		// A checkbox that was not found counts as ticked; if any checkbox that was found is
		// unticked, the press is ignored and the page stays.
		if ((termCheckbox != null && !termCheckbox.isChecked) || (policyCheckbox != null && !policyCheckbox.isChecked))
		{
			return;
		}
		if (manager != null)
		{
			// The manager is told before Destroy, which Unity defers to the end of the frame, so
			// the page still exists during the call.
			manager.PushedOkButton();
		}
		Destroy(gameObject);
	}

	private void OnCloseButton(GameObject button)
	{
		MonoSingleton<JukeBox>.Instant.Play("UI_17");
		Destroy(gameObject);
	}

	private void SetText(string labelName, string path)
	{
		UILabel label = AssetObject.FindComponent<UILabel>(gameObject, labelName);
		TextAsset text = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as TextAsset;
		if (label != null && text != null)
		{
			label.text = text.text;
		}
	}
}
