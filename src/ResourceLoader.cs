using System.Collections;
using UnityEngine;

/// <summary>
/// Loads what the game needs before login, once a process: the tables, the language file and
/// options, the session data (a dummy account in simulation), the frame's GUI, the attendance
/// rewards and the tutorial views. The manager hears of each step and of the end.
/// </summary>
public sealed class ResourceLoader : MonoBehaviour
{
	private static bool loaded = false;

	private ResourceLoaderManager manager;

	public int LoadCount { get { return 6; } }

	public void LoadStart(ResourceLoaderManager manager)
	{
		this.manager = manager;
		StartCoroutine(Load());
	}

	private IEnumerator Load()
	{
		bool load = !loaded;
		loaded = true;

		if (load)
		{
			MonoSingleton<Document>.Instant.Initialize();
			while (!MonoSingleton<Document>.Instant.IsReady)
				yield return null;
		}
		manager.LoadNext();

		if (load)
		{
			LoadLanguage();
			MonoSingleton<OptionData>.Instant.ApplyOption();
		}
		manager.LoadNext();

		if (load)
		{
			// A simulation started from the tutorial scene plays the tutorial with its account.
			bool tutorial = BattleSword.IsSimulation && ScriptSingleton<SceneGuide>.Instant.StartScene == BattleSword.Scene.TutorialScene;
			// The dummy accounts serve online too: the tutorial's opponent, the create screen's previews.
			ScriptSingleton<DummyData>.Instant.Initialize();
			MonoSingleton<NetworkSession>.Instant.Initialize(BattleSword.IsSimulation, tutorial);
			if (tutorial && MonoSingleton<Tutorial>.Instant.Initialize())
			{
				MonoSingleton<Tutorial>.Instant.LoadTable();
				MonoSingleton<Tutorial>.Instant.ApplyCurrentStep();
			}
		}
		manager.LoadNext();

		// The frame's GUI shows the session's account, so it is built after it.
		if (load)
		{
			MonoSingleton<GuiFrame>.Instant.Initialize();
			MonoSingleton<GuiFrame>.Instant.LoadComponents();
			while (!MonoSingleton<GuiFrame>.Instant.IsReady)
				yield return null;
		}
		manager.LoadNext();

		if (load)
			ScriptSingleton<AttendanceReward>.Instant.Initialize();
		manager.LoadNext();

		// Online the login clears the tutorial's views (Tutorial.Complete), so TutorialScene loads them then.
		if (load && BattleSword.IsSimulation)
		{
			MonoSingleton<Tutorial>.Instant.LoadResource();
			while (!MonoSingleton<Tutorial>.Instant.IsReady)
				yield return null;
		}
		manager.LoadNext();

		manager.LoadFinish();
		Destroy(gameObject);
	}

	/// <summary>
	/// Language/&lt;device language&gt;.txt, or Language/English.txt when there is none for it.
	/// </summary>
	private void LoadLanguage()
	{
		TextAsset language = ScriptSingleton<AssetFiles>.Instant.LoadAsset("Language/" + ScriptSingleton<PlayerSetting>.Instant.GetSystemLanguage() + ".txt") as TextAsset;
		if (language == null)
			language = ScriptSingleton<AssetFiles>.Instant.LoadAsset("Language/English.txt") as TextAsset;
		if (language != null)
		{
			Localization.instance.languages = new TextAsset[] { language };
			Localization.instance.currentLanguage = language.name;
		}
	}
}
