using System.Collections;
using UnityEngine;

public partial class AvatarCommonScene
{
	/// <summary>
	/// The rq_view_load views that follow a character selection, in the order they are asked for.
	/// </summary>
	public enum LoadType
	{
		DummyAvatar = 2,
		SkillIcon = 3,
		CachedData = 4,
		CheckContinueDestination = 5,
	}

	/// <summary>
	/// Leaving the scene unhooks its events and removes its interface from the frame.
	/// </summary>
	private void OnDestroy()
	{
		this.DettachEvent();
		if (MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.Clear();
		}
	}

	/// <summary>
	/// After a character is created: the lobby models are built again from the account, so that
	/// the new one is among them, and the screen turns to character selection.
	/// </summary>
	private IEnumerator ReLoadPlayerModelAndSceneChange()
	{
		for (int i = 0; i < this.playerList.size; i++)
		{
			LobbyCharacter.Release(this.playerList[i]);
		}
		this.playerList.Clear();
		UnityEngine.Object.Destroy(this.circleObject);
		yield return base.StartCoroutine(this.PlayerModelLoad());
		this.ChangeMode(AvatarCommonScene.SceneMode.CharacterSelect);
	}
}
