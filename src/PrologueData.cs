using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The texts and voices shown before login, when the tables are not loaded yet. They come from
/// the start-up screens' own language file (Prologue/&lt;device language&gt;.txt, "key = value"
/// lines, its keys apart from the game's): the keys the screens ask for, "Prologue_Text1".. for
/// the pages, voice n is Sound/Prologue/Prologue_n.wav.
/// </summary>
public sealed class PrologueData : MonoSingleton<PrologueData>
{
	private Dictionary<string, string> dataList = new Dictionary<string, string>();
	private List<string> textList = new List<string>();
	private List<AudioClip> soundList = new List<AudioClip>();

	public int AllTextCount { get { int count = 0; while (dataList.ContainsKey("Prologue_Text" + (count + 1))) { ++count; } return count; } }

	public string ButtonText { get { return GetData("Prologue_Button"); } }
	public string CopyRight { get { return GetData("Prologue_CopyRight"); } }
	public string DownloadNoticeTitle { get { return GetData("Prologue_DownloadNoticeTitle"); } }
	public string DownloadNotice { get { return GetData("Prologue_DownloadNotice"); } }
	public string EnterComment { get { return GetData("Prologue_EnterComment"); } }
	public string MaintanceText { get { return GetData("Prologue_Maintenance"); } }
	public string OkLabel { get { return GetData("Prologue_Ok"); } }
	public string WebCheckFailText { get { return GetData("Prologue_WebCheckFail"); } }

	public void Initialize()
	{
		dataList.Clear();
		TextAsset language = ScriptSingleton<AssetFiles>.Instant.LoadAsset("Prologue/" + ScriptSingleton<PlayerSetting>.Instant.GetSystemLanguage() + ".txt") as TextAsset;
		if (language == null)
		{
			language = ScriptSingleton<AssetFiles>.Instant.LoadAsset("Prologue/English.txt") as TextAsset;
		}
		if (language == null)
		{
			return;
		}
		foreach (string line in language.text.Split('\n'))
		{
			int index = line.IndexOf('=');
			if (index > 0)
			{
				dataList[line.Substring(0, index).Trim()] = line.Substring(index + 1).Trim().Replace("\\n", "\n");
			}
		}
	}

	/// <summary>
	/// The text of the key, or the key itself when the file has none.
	/// </summary>
	public string GetData(string key)
	{
		string value;
		return dataList.TryGetValue(key, out value) ? value : key;
	}

	public void LoadText()
	{
		textList.Clear();
		string text;
		while (dataList.TryGetValue("Prologue_Text" + (textList.Count + 1), out text))
		{
			textList.Add(text);
		}
	}

	public void LoadSound()
	{
		soundList.Clear();
		for (int i = 1; i <= textList.Count; ++i)
		{
			soundList.Add(ScriptSingleton<AssetFiles>.Instant.LoadAsset("Sound/Prologue/Prologue_" + i + ".wav") as AudioClip);
		}
	}

	public string GetText(int index)
	{
		return index >= 0 && index < textList.Count ? textList[index] : null;
	}

	public AudioClip GetSound(int index)
	{
		return index >= 0 && index < soundList.Count ? soundList[index] : null;
	}

	public void PlayMusic()
	{
		MonoSingleton<JukeBox>.Instant.PlayBgm("BGM_Prologue", true);
	}

	public void StopMusic()
	{
		MonoSingleton<JukeBox>.Instant.StopBgm();
	}
}
