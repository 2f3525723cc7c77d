using UnityEngine;

/// <summary>
/// Puts the localized text of key on the label; a key that is not in the language file (text with
/// colour tags, say) is shown as it stands.
/// </summary>
public class UILocalizeEX : MonoBehaviour
{
	public string key;

	private bool started = false;

	void Start()
	{
		started = true;
		Localize();
	}

	void OnLocalize(Localization localization)
	{
		if (started)
		{
			Localize();
		}
	}

	public void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && string.IsNullOrEmpty(key) == false)
		{
			label.text = Localization.instance.Get(key);
		}
	}
}
