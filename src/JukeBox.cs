using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the music and the sound effects by sound id: "BGM..." ids are Sound/BGM/&lt;id&gt;.ogg,
/// other ids Sound/&lt;id&gt;.wav. Each effect id has its own source, so an id plays once at a time.
/// </summary>
public sealed class JukeBox : MonoSingleton<JukeBox>
{
	private AudioSource bgmSource;
	private string bgmID = string.Empty;
	private Dictionary<string, AudioSource> effectList = new Dictionary<string, AudioSource>();

	private bool bgmMute = false;
	private bool effectMute = false;
	private float bgmVolume = 1f;
	private float effectVolume = 1f;

	private static string GetPath(string id)
	{
		return id.StartsWith("BGM") ? "Sound/BGM/" + id + ".ogg" : "Sound/" + id + ".wav";
	}

	public void Play(string id)
	{
		Play(id, false, 1f);
	}

	public void Play(string id, bool loop)
	{
		Play(id, loop, 1f);
	}

	/// <summary>
	/// The volume is a share of the effect volume set in the options.
	/// </summary>
	public void Play(string id, bool loop, float volume)
	{
		if (string.IsNullOrEmpty(id))
		{
			return;
		}
		AudioSource source;
		if (!effectList.TryGetValue(id, out source) || source == null)
		{
			source = CreateSource(id, false);
			if (source == null)
			{
				return;
			}
			effectList[id] = source;
		}
		source.loop = loop;
		source.volume = volume * effectVolume;
		source.mute = effectMute;
		source.Play();
	}

	public void Stop(string id)
	{
		AudioSource source;
		if (effectList.TryGetValue(id, out source) && source != null)
		{
			source.Stop();
		}
	}

	/// <summary>
	/// The music already playing goes on when asked for again.
	/// </summary>
	public void PlayBgm(string id, bool loop)
	{
		if (bgmSource != null && bgmSource.isPlaying && bgmID == id)
		{
			return;
		}
		StopBgm();
		bgmSource = CreateSource(id, true);
		if (bgmSource != null)
		{
			bgmID = id;
			bgmSource.loop = loop;
			bgmSource.Play();
		}
	}

	public void StopBgm()
	{
		if (bgmSource != null)
		{
			Destroy(bgmSource.gameObject);
		}
		bgmSource = null;
		bgmID = string.Empty;
	}

	/// <summary>
	/// A source of the jukebox's own, on a child named after the id; null when there is no clip.
	/// </summary>
	private AudioSource CreateSource(string id, bool isBgm)
	{
		GameObject sourceObject = new GameObject(id);
		AudioSource source = CreateAudioSource(sourceObject, isBgm, GetPath(id));
		if (source == null)
		{
			Destroy(sourceObject);
			return null;
		}
		sourceObject.transform.parent = transform;
		return source;
	}

	/// <summary>
	/// A source on the object playing the clip at the path, with the music or effect settings;
	/// null when there is no such clip.
	/// </summary>
	public AudioSource CreateAudioSource(GameObject gameObject, bool isBgm, string path)
	{
		AudioClip clip = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as AudioClip;
		if (clip == null)
		{
			return null;
		}
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.clip = clip;
		source.mute = isBgm ? bgmMute : effectMute;
		source.volume = isBgm ? bgmVolume : effectVolume;
		return source;
	}

	public void SetBgmMute(bool mute)
	{
		bgmMute = mute;
		if (bgmSource != null)
		{
			bgmSource.mute = mute;
		}
	}

	public void SetEffectMute(bool mute)
	{
		effectMute = mute;
		foreach (AudioSource source in effectList.Values)
		{
			if (source != null)
			{
				source.mute = mute;
			}
		}
	}

	public void SetBgmVolume(float volume)
	{
		bgmVolume = volume;
		if (bgmSource != null)
		{
			bgmSource.volume = volume;
		}
	}

	public void SetEffectVolume(float volume)
	{
		effectVolume = volume;
	}
}
