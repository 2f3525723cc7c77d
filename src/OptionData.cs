/*
 * Holds the options in memory and copies them to and from PlayerPrefs. Awake loads them, the
 * setters change only memory, SavePrefsValue persists them, and ApplyOption pushes the screen and
 * sound options to the device and the JukeBox. The arrays are indexed by option number, so slot 0
 * is never loaded or saved.
 */
using UnityEngine;

/// <summary>
/// The user's options, kept in PlayerPrefs. Game options are numbered as the option rows:
/// 1 graphics, 2 keep the screen on, 4 local push, 5 global push, 6 vibration, 7 armor break,
/// 8 short armor break direction. Sound options: 1 music, 2 effects.
/// </summary>
public sealed class OptionData : MonoSingleton<OptionData>
{
	public static class SOUND_OPTION
	{
		public const int BGM = 1;
		public const int SD = 2;
	}

	/// <summary>
	/// Each size is one more than the highest option number, because index 0 is unused: OtherCount
	/// 9 covers options 1 to 8.
	/// </summary>
	private const int OtherCount = 9;
	private const int SoundCount = 3;

	private int graphic = 2;
	private bool[] other = new bool[OtherCount];
	private bool[] soundMute = new bool[SoundCount];
	private float[] soundVolume = new float[SoundCount];

	public bool LocalPushSwitch { get { return other[4]; } }
	public bool VibrationSwitch { get { return other[6]; } }
	public bool AmorBreakSwitch { get { return other[7]; } }
	public bool AmorBreakDirectionShort { get { return other[8]; } }

	private void Awake()
	{
		LoadPrefsValue();
	}

	public void LoadPrefsValue()
	{
		graphic = PlayerPrefs.GetInt("Option_Graphic", 2);
		for (int i = 1; i < OtherCount; ++i)
		{
			// Every game option defaults on except 8, which defaults off. The loop also loads and
			// saves slot 3, which has no listed row.
			other[i] = PlayerPrefs.GetInt("Option_Other_" + i, i == 8 ? 0 : 1) != 0;
		}
		for (int i = 1; i < SoundCount; ++i)
		{
			soundMute[i] = PlayerPrefs.GetInt("Option_SoundMute_" + i, 0) != 0;
			// Sounds default to unmuted at full volume 1.
			soundVolume[i] = PlayerPrefs.GetFloat("Option_SoundVolume_" + i, 1f);
		}
	}

	public void SavePrefsValue()
	{
		PlayerPrefs.SetInt("Option_Graphic", graphic);
		for (int i = 1; i < OtherCount; ++i)
		{
			PlayerPrefs.SetInt("Option_Other_" + i, other[i] ? 1 : 0);
		}
		for (int i = 1; i < SoundCount; ++i)
		{
			PlayerPrefs.SetInt("Option_SoundMute_" + i, soundMute[i] ? 1 : 0);
			PlayerPrefs.SetFloat("Option_SoundVolume_" + i, soundVolume[i]);
		}
	}

	/// <summary>
	/// Puts the options in force: the screen timeout and the sound.
	/// </summary>
	public void ApplyOption()
	{
		ScreenSleepTimeOut(other[2]);
		MonoSingleton<JukeBox>.Instant.SetBgmMute(soundMute[SOUND_OPTION.BGM]);
		MonoSingleton<JukeBox>.Instant.SetEffectMute(soundMute[SOUND_OPTION.SD]);
		MonoSingleton<JukeBox>.Instant.SetBgmVolume(soundVolume[SOUND_OPTION.BGM]);
		MonoSingleton<JukeBox>.Instant.SetEffectVolume(soundVolume[SOUND_OPTION.SD]);
	}

	public bool GetSoundOptionMute(int id)
	{
		// Valid ids are 0 to 2; any other id throws IndexOutOfRangeException.
		return soundMute[id];
	}

	public void SetSoundOptionMute(int id, bool mute)
	{
		soundMute[id] = mute;
	}

	public float GetSoundOptionVolume(int id)
	{
		return soundVolume[id];
	}

	public void SetSoundOptionVolume(int id, float volume)
	{
		soundVolume[id] = volume;
	}

	/// <summary>
	/// 2 high, 1 middle, 0 low.
	/// </summary>
	public int GetGameOptionGraphic()
	{
		return graphic;
	}

	public void SetGameOptionGraphic(int quality)
	{
		graphic = quality;
	}

	public bool GetGameOptionOther(int id)
	{
		return other[id];
	}

	public void SetGameOptionOther(int id, bool sw)
	{
		other[id] = sw;
	}

	public void SetSwitchLocalPush(bool sw)
	{
		other[4] = sw;
	}

	public void SetSwitchVibration(bool sw)
	{
		other[6] = sw;
	}

	public void SetSwitchAmorBreak(bool sw)
	{
		other[7] = sw;
	}

	public void SetSwitchAmorBreakDirectionShort(bool sw)
	{
		other[8] = sw;
	}

	public void SetGlobalPush(bool sw)
	{
		// Acts on the push alarm at once and stores nothing.
		if (sw)
		{
			NORDEVEXAndroidManager.Instance.RegisterPushAlarm();
		}
		else
		{
			NORDEVEXAndroidManager.Instance.UnregisterPushAlarm();
		}
	}

	public void ScreenSleepTimeOut(bool keepOn)
	{
		// NeverSleep keeps the display on; SystemSetting returns to the device's own timeout.
		Screen.sleepTimeout = keepOn ? SleepTimeout.NeverSleep : SleepTimeout.SystemSetting;
	}
}
