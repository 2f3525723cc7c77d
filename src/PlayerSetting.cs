using UnityEngine;

/// <summary>
/// The app's settings and the values kept on the device, all in PlayerPrefs. The game server is
/// "ServerIp"/"ServerPort" (127.0.0.1:9100 unless set); the web addresses are empty unless set.
/// </summary>
public sealed class PlayerSetting : ScriptSingleton<PlayerSetting>
{
	public enum StoreTypes
	{
		GooglePlay,
		TStore,
		Amazon,
		Undefined,
	}

	public static class StoreTypeList
	{
		public const StoreTypes GOOGLE = StoreTypes.GooglePlay;
	}

	public int MajorVersion { get { return 1; } }
	public int MinorVersion { get { return 0; } }
	public int RevisionVersion { get { return 0; } }
	public int BuildVersion { get { return 0; } }

	public StoreTypes StoreType { get { return StoreTypes.GooglePlay; } }

	/// <summary>
	/// The server's OS type: 0 iOS, the market's type on Android, 2 elsewhere.
	/// </summary>
	public int OperatingSystem
	{
		get
		{
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				return 0;
			}
			return Application.platform == RuntimePlatform.Android ? NORDEVEXAndroidManager.Instance.GetOSType() : 2;
		}
	}

	public string InstallTrackingId
	{
		get { return GetString("InstallTrackId", "0"); }
		set { SetString("InstallTrackId", value); }
	}

	private DeviceCapacity deviceCapacity;

	public bool GetBool(string key, bool defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) != 0;
	}

	public void SetBool(string key, bool value)
	{
		PlayerPrefs.SetInt(key, value ? 1 : 0);
	}

	public int GetInt(string key, int defaultValue)
	{
		return PlayerPrefs.GetInt(key, defaultValue);
	}

	/// <summary>
	/// True once the value is kept.
	/// </summary>
	public bool SetInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		return PlayerPrefs.GetInt(key, value) == value;
	}

	public float GetFloat(string key, float defaultValue)
	{
		return PlayerPrefs.GetFloat(key, defaultValue);
	}

	public string GetString(string key, string defaultValue)
	{
		return PlayerPrefs.GetString(key, defaultValue);
	}

	public void SetString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	/// <summary>
	/// Forgets everything kept on the device, the account included.
	/// </summary>
	public void Reset()
	{
		PlayerPrefs.DeleteAll();
	}

	public string GetVersion()
	{
		return string.Format("{0}.{1}.{2}", MajorVersion, MinorVersion, BuildVersion);
	}

	public void SetLatestVersion(string version)
	{
		SetString("LatestVersion", version);
	}

	public string GetServerIp()
	{
		return GetString("ServerIp", "127.0.0.1");
	}

	public short GetServerPort()
	{
		return (short)GetInt("ServerPort", 9100);
	}

	/// <summary>
	/// Keys of what is kept per server (the account) start with this.
	/// </summary>
	public string GetServerPrefix()
	{
		return GetServerIp() + ":" + GetServerPort() + "_";
	}

	public string GetPatchAddress()
	{
		return GetString("PatchAddress", string.Empty);
	}

	public void SetPatchAddress(string address)
	{
		SetString("PatchAddress", address);
	}

	public string GetVersionAndPatchAddress()
	{
		return GetString("VersionAddress", string.Empty);
	}

	public string GetCheckPageAddress()
	{
		return GetString("CheckPageAddress", string.Empty);
	}

	public string GetBBSAddress(string page)
	{
		return GetPageAddress("BBSAddress", page);
	}

	public string GetBBSListAddress(string page)
	{
		return GetPageAddress("BBSListAddress", page);
	}

	public string GetCafeAddress()
	{
		return GetString("CafeAddress", string.Empty);
	}

	public string GetBannerAddress()
	{
		return GetString("BannerAddress", string.Empty);
	}

	/// <summary>
	/// The page is appended to the address; with no address there is no page either.
	/// </summary>
	private string GetPageAddress(string key, string page)
	{
		string address = GetString(key, string.Empty);
		return string.IsNullOrEmpty(address) ? address : address + page;
	}

	public string GetDeviceModel()
	{
		return SystemInfo.deviceModel;
	}

	public DeviceCapacity GetDeviceCapacity()
	{
		return deviceCapacity;
	}

	public void SetDeviceCapacity(string message)
	{
		deviceCapacity = new DeviceCapacity(message);
	}

	public void SetDownloadSize(long size)
	{
		SetString("DownloadSize", size.ToString());
	}

	public string GetPhoneNumber()
	{
		return GetString("PhoneNumber", string.Empty);
	}

	public void SetPhoneNumber(string phoneNumber)
	{
		SetString("PhoneNumber", phoneNumber);
	}

	public string GetMailAddress()
	{
		return GetString("MailAddress", string.Empty);
	}

	public void SetMailAddress(string mailAddress)
	{
		SetString("MailAddress", mailAddress);
	}

	public string GetISOCountryCode()
	{
		return GetString("ISOCountryCode", string.Empty);
	}

	public void SetISOCountryCode(string code)
	{
		SetString("ISOCountryCode", code);
	}

	public string GetLanguageCodeShort()
	{
		return GetString("LanguageCodeShort", "en");
	}

	public void SetLanguageCodeShort(string code)
	{
		SetString("LanguageCodeShort", code);
	}

	/// <summary>
	/// The device language's name, e.g. "English"; it names the language files.
	/// </summary>
	public string GetSystemLanguage()
	{
		return Application.systemLanguage.ToString();
	}

	public long GetInstallTrackId()
	{
		long trackId;
		return long.TryParse(InstallTrackingId, out trackId) ? trackId : 0;
	}

	/// <summary>
	/// The character level that unlocks the auto play button.
	/// </summary>
	public int GetAutoButtonLevel()
	{
		return GetInt("AutoButtonLevel", 5);
	}

	/// <summary>
	/// The character level that unlocks the auto skill button.
	/// </summary>
	public int GetAutoButtonSkillLevel()
	{
		return GetInt("AutoButtonSkillLevel", 10);
	}
}
