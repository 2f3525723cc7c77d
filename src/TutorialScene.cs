using System.Collections;
using UnityEngine;

/// <summary>
/// Passes through to the scene of the tutorial's current entry. Battle and world map entries
/// go through the DirectorScene first (as GuiFrame.SceneChange expects), except when coming from
/// it; a finished or skipped tutorial leads to the lobby.
/// </summary>
public sealed class TutorialScene : NormalSceneBehaviour
{
	/// <summary>
	/// How the tutorial prompt on the character screen was answered: 1 play, 2 skip.
	/// </summary>
	public static int tutorialEndEventIndex = 0;

	private bool isLoad = false;

	private void Awake()
	{
		isLoad = BattleSword.Initialize(BattleSword.Scene.TutorialScene);
	}

	private IEnumerator Start()
	{
		if (!isLoad)
		{
			yield break;
		}
		MonoSingleton<Tutorial>.Instant.LoadResource();
		while (!MonoSingleton<Tutorial>.Instant.IsReady)
		{
			yield return null;
		}
		if (tutorialEndEventIndex == 2)
		{
			tutorialEndEventIndex = 0;
			MonoSingleton<Tutorial>.Instant.Complete(true);
		}

		TutorialData data = MonoSingleton<Tutorial>.Instant.GetCurrentData();
		if (!MonoSingleton<Tutorial>.Instant.IsPlaying || data == null)
		{
			ScriptSingleton<SceneGuide>.Instant.ChangeScene(BattleSword.Scene.MainLobbyScene);
			yield break;
		}

		BattleSword.Scene scene = (BattleSword.Scene)System.Enum.Parse(typeof(BattleSword.Scene), data.SceneName);
		BattleSword.Scene previous = ScriptSingleton<SceneGuide>.Instant.PreviousScene;
		if (previous != BattleSword.Scene.DirectorScene &&
			(scene == BattleSword.Scene.BattleHuntingScene ||
			(scene == BattleSword.Scene.WorldMapScene && previous != BattleSword.Scene.MainLobbyScene) ||
			(scene == BattleSword.Scene.MainLobbyScene && previous == BattleSword.Scene.BattleHuntingScene)))
		{
			MonoSingleton<NetworkSession>.Instant.Data.CinemaData.StateType = CinemaData.StateTypes.Intro;
			scene = BattleSword.Scene.DirectorScene;
		}
		ScriptSingleton<SceneGuide>.Instant.ChangeScene(scene);
	}
}
