/// <summary>
/// Gauge change callback that carries an int count.
/// </summary>
public interface GuiHUDBottomGageManager
{
	void GaugeChanged(int count);
}
