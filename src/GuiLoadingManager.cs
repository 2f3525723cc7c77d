/// <summary>
/// Single parameterless callback named for closing the loading image.
/// </summary>
public interface GuiLoadingManager
{
	void CloseLoadingImage();
}
