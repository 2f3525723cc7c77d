/// <summary>
/// Event page callbacks: a close button, and a check button that carries a bool.
/// </summary>
public interface GuiEventPageManager
{
	void PushedCloseButton();

	void PushedCheckButton(bool check);
}
