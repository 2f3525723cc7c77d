/// <summary>
/// Input that also tells a delegate when it gains or loses the selection.
/// </summary>
public class UIInputEx : UIInput
{
	public delegate void OnSelectDelegate(bool isSelected);

	private OnSelectDelegate onSelect;

	public void SetDelegate(OnSelectDelegate onSelect)
	{
		this.onSelect = onSelect;
	}

	protected override void OnSelect(bool isSelected)
	{
		base.OnSelect(isSelected);
		if (onSelect != null)
		{
			onSelect(isSelected);
		}
	}
}
