using UnityEngine;

/// <summary>
/// Base of the scene scripts. While enabled the scene takes the Android back key and answers the
/// escape dialog that CommonSceneBehaviour shows for it.
/// </summary>
public class NormalSceneBehaviour : NetworkBehaviour, SceneBehaviour, AndroidKeyReceiver, GuiDialogBoxQuestionManager
{
	private void OnEnable()
	{
		Constructor();
	}

	private void OnDisable()
	{
		Destructor();
	}

	public void Constructor()
	{
		CommonSceneBehaviour.SetManager(this);
		MonoSingleton<AndroidKey>.Instant.Register(this);
	}

	public void Destructor()
	{
		if (MonoSingleton<AndroidKey>.Verify())
		{
			MonoSingleton<AndroidKey>.Instant.Unregister(this);
		}
	}

	/// <summary>
	/// A second press while the escape dialog is up is taken by IsPushedAndroidBackButton.
	/// </summary>
	public virtual bool PushedAndroidBackButton()
	{
		if (IsPushedAndroidBackButton())
		{
			return true;
		}
		return CommonSceneBehaviour.ShowEscapeDialogBox();
	}

	/// <summary>
	/// True while the escape dialog raised by the back key is open.
	/// </summary>
	public virtual bool IsPushedAndroidBackButton()
	{
		return CommonSceneBehaviour.IsEscapeDialogBox();
	}

	public virtual void PushedDialogBoxQuestion(bool ok)
	{
		CommonSceneBehaviour.PushedDialogBoxQuestion(ok);
	}

	public virtual void PushedDialogBoxQuestionCancel()
	{
		CommonSceneBehaviour.PushedDialogBoxQuestionCancel();
	}
}
