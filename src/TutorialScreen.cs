using UnityEngine;

/// <summary>
/// Touch blocker of the tutorial: over the whole screen or the battle areas (PVE, PVP), so only
/// the guided target can be tapped. While waiting for a touch it takes any tap and reports the
/// step's action.
/// </summary>
public class TutorialScreen : MonoBehaviour
{
	private TutorialScreenManager manager;
	private GameObject allBlock;
	private GameObject pveBlock;
	private GameObject pvpBlock;
	private GameObject touchArea;
	private string waitingAction = null;

	void Awake()
	{
		allBlock = transform.FindChild("Block_All").gameObject;
		pveBlock = transform.FindChild("Block_PVE").gameObject;
		pvpBlock = transform.FindChild("Block_PVP").gameObject;
		touchArea = transform.FindChild("TouchArea").gameObject;
		UIEventListener.Get(touchArea).onClick += OnTouch;
		touchArea.SetActive(false);
	}

	public void SetManager(TutorialScreenManager manager)
	{
		this.manager = manager;
	}

	public void EnableAll(bool enable)
	{
		allBlock.SetActive(enable);
	}

	public void EnablePVE(bool enable)
	{
		pveBlock.SetActive(enable);
	}

	public void EnablePVP(bool enable)
	{
		pvpBlock.SetActive(enable);
	}

	public void WaitingTouch(string actionName)
	{
		waitingAction = actionName;
		gameObject.SetActive(true);
		touchArea.SetActive(true);
	}

	private void OnTouch(GameObject area)
	{
		touchArea.SetActive(false);
		string actionName = waitingAction;
		waitingAction = null;
		if (manager != null)
		{
			manager.TutorialScreenTouch(actionName);
		}
	}
}
