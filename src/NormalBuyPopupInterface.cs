/// <summary>
/// Buy popup callbacks: OK with a bool flag, and close.
/// </summary>
public interface NormalBuyPopupInterface
{
	void NormalBuyPopupOK(bool lefetClick);

	void NormalBuyPopupClose();
}
