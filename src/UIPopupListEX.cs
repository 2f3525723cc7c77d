/// <summary>
/// Popup list whose items are localization keys: the selection stays the key, the label shows its
/// text.
/// </summary>
public class UIPopupListEX : UIPopupList
{
	public override string selection
	{
		get
		{
			return base.selection;
		}
		set
		{
			base.selection = value;
			if (textLabel != null && value != null)
			{
				textLabel.text = Localization.instance.Get(value);
			}
		}
	}
}
