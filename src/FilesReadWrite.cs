using System;
using System.IO;
using System.Text;
using UnityEngine;

/// <summary>
/// 다양한 플랫폼에 대한 파일 입출력 클래스
/// </summary>
public static class FilesReadWrite
{
	static string persistentDataPath;
	static string dataPath;
	static Platform platform;
	/// <summary>
	/// Paths and platform are captured once, at the first use of the class.
	/// </summary>
	static FilesReadWrite()
	{
		persistentDataPath = Application.persistentDataPath;
		dataPath = Application.dataPath;

        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
			platform = Platform.IPhone;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
			platform = Platform.Android;
        }
        else
        {
			platform = Platform.Other;
        }
	}

	/// <summary>
	/// application project 경로 반환
	/// ios/private/xxyy/지금 앱 작성위치
	/// system/mount/xxyy/지금 앱 작성위치
	/// /private/var/mobile/applications/xxyyzz/.app
	/// </summary>
	public static string GetDataPath()
	{
		return dataPath;
	}

	/// <summary>
	/// 문자열 기록 mode는 FileMode.OpenOrCreate, 혹은 FileMode.Create
	/// </summary>
	public static void WriteStringToFile(string str, string filename, FileMode mode)
	{
		string path = PathForFile(filename);
		FileStream fileStream = null;

		// Only Create and OpenOrCreate are handled. With any other mode fileStream stays null and
		// the writer constructor throws.
		switch (mode)
		{
		case FileMode.Create:
			fileStream = new FileStream(path, FileMode.Create, FileAccess.Write);
			break;
		case FileMode.OpenOrCreate:
			// OpenOrCreate does not truncate. A shorter write leaves the old file's tail after the
			// new text.
			fileStream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
			break;
		}
		StreamWriter streamWriter = new StreamWriter(fileStream, Encoding.UTF8);
		streamWriter.WriteLine(str);

		streamWriter.Close();
		fileStream.Close();
	}

	/// <summary>
	/// 문자열 읽기
	/// </summary>
	static string[] ReadStringFromFile(string filename)
	{
		string path = PathForFile(filename);
		if (File.Exists(path))
		{
			string[] str;
			str = File.ReadAllLines(path);
			return str;
		}
		else
		{
			// A missing file is created with placeholder text, and null is returned for this call.
			// A later read finds that file but no keys in it.
			WriteStringToFile("BattleSword", filename, FileMode.Create);
			return null;
		}
	}

	/// <summary>
	/// txt는 공백을 모두 제거하고 스트링 문자열 반환
	/// prop.ini에 대해 제대로 작동함
	/// </summary>
	public static string ReadStringFromPropFile(string valueText)
	{
		// file 읽기 실패한 경우
		string[] textList = ReadStringFromFile("prop.ini");
		if (textList == null)
		{
			return string.Empty;
		}

		// 실제 텍스트 찾기
		for (int i = 0; i < textList.Length; i++)
		{
			string temp;
			string subTemp;

			// 공백 텍스트
			temp = textList[i];
			// Lines are skipped when empty, when they start with ';', or when they have no ':'.
			if (temp.Length == 0)
				continue;

			// 주석처리
			if (temp[0].Equals(';'))
				continue;

			// 콜론(:) 검출되지 않음
			if (textList[i].LastIndexOf(':') < 0)
				continue;

			// :까지 추출
			subTemp = textList[i].Substring(0, textList[i].LastIndexOf(':'));
			// The key is everything before the last ':', so a key may itself contain colons. For
			// example, "a:b : 1" has the key "a:b" and the value "1".
			subTemp = subTemp.Trim();

			// 검출되면 문장 부분을 떼서 반환
			if (subTemp == valueText)
			{
				string result;

				// ;가 나올떄까지 반환
				result = textList[i].Substring(textList[i].LastIndexOf(':') + 1);

				// 공백제거
				result = result.Trim();

				// 주석 포함되어 있으면 제거
				if (result.Length > 0 && result[result.Length - 1].Equals(';'))
				{
					result = result.Substring(0, result.LastIndexOf(';'));
					result = result.Trim();
				}

				// The first matching line wins, and later duplicates are ignored.
				return result;
			}
		}

		// A missing key and an empty value both return an empty string, so callers cannot tell
		// them apart.
		return string.Empty;
	}

	/// <summary>
	/// 각 플랫폼에 맞는 경로로 반환
	/// </summary>
	public static string PathForFile(string filename)
	{
        if (platform == Platform.IPhone)
        {
			string path = persistentDataPath;
			return Path.Combine(path, filename);
        }
        else if (platform == Platform.Android)
        {
			string path = persistentDataPath;
			// On Android the file sits in the parent of persistentDataPath, not in it.
			path = path.Substring(0, path.LastIndexOf('/'));
			return Path.Combine(path, filename);
        }
        else
        {
			string file = dataPath;
			// On other platforms the file sits in the parent of the data folder, beside the
			// project's data directory.
			file = file.Substring(0, file.LastIndexOf('/'));
				return Path.Combine(file, filename);
        }
	}
}
