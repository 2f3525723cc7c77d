using UnityEngine;

/// <summary>
/// Message board of a tutorial step; a touch on it reports to the manager.
/// </summary>
public class TutorialBoard : MonoBehaviour
{
	private TutorialBoardManager manager;
	private UILabel messageLabel;

	void Awake()
	{
		messageLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_Message");
		UIEventListener.Get(gameObject).onClick += OnTouch;
	}

	public void SetManager(TutorialBoardManager manager)
	{
		this.manager = manager;
	}

	public void Show(string message)
	{
		gameObject.SetActive(true);
		if (messageLabel != null)
		{
			messageLabel.text = message;
		}
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	private void OnTouch(GameObject board)
	{
		if (manager != null)
		{
			manager.TutorialBoardTouch();
		}
	}
}
