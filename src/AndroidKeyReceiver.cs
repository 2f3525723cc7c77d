/// <summary>
/// Receives the Android back key from AndroidKey; true means the press was used.
/// </summary>
public interface AndroidKeyReceiver
{
	bool PushedAndroidBackButton();
}
