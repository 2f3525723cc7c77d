/*
 * Connects the game to Google Play Games. Every public method, and IsLogin, does nothing unless
 * PlayerSetting's StoreType is GooglePlay, and otherwise forwards to the Android manager
 * singleton. Initialize registers a fixed achievement table with AchievementManager and builds a
 * per-job leaderboard ID map, once per instance. Update polls the live sign-in state and, the
 * first time it sees the player signed in after creation or after Logout, sends the current
 * character level as achievement progress and as a leaderboard score. A separate saved login flag
 * is kept in PlayerSetting and is not tied to the live state.
 */
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class GooglePlay : MonoSingleton<GooglePlay>
{
    /// <summary>
    /// Job to (data type to leaderboard ID). A null or empty ID means no leaderboard exists for
    /// that pair.
    /// </summary>
    private Dictionary<AvatarData.JobType, Dictionary<AchievementData.DataTypes, string>> leaderBoardCode = new Dictionary<AvatarData.JobType, Dictionary<AchievementData.DataTypes, string>>();

    /// <summary>
    /// Guards RegisterAchievementAndLeaderBoardCode so a repeated Initialize neither registers
    /// duplicate achievements nor hits Dictionary.Add's exception on existing keys.
    /// </summary>
    private bool once = true;

    public GooglePlay() { }

	public void Initialize()
	{
		if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
		{
			RegisterAchievementAndLeaderBoardCode();
		}
	}

    public void SendCurrentCharacterLevel()
    {
		if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
		{
			// Level and job come from the account's avatar data in the network session. The same
			// level goes to both the achievement manager and the leaderboard.
			int level = NetworkSession.Instant.Data.Account.AvatarData.Spec.level;
			AvatarData.JobType jobType = NetworkSession.Instant.Data.Account.AvatarData.Job;

			ScriptSingleton<AchievementManager>.Instant.SendAchievement(AchievementData.DataTypes.LevelUp, jobType, level, 0);
			MonoSingleton<GooglePlay>.Instant.SendScore(jobType, AchievementData.DataTypes.LevelUp, level);
		}
    }

    public bool IsSavedLoginState
    {
        get
        {
            // Reads false when PlayerSetting fails Verify, and the setter then does nothing. The
            // value is stored under the "GPG_Service_Login" key.
            bool saved_state = false;
            if (ScriptSingleton<PlayerSetting>.Verify())
            {
                saved_state = ScriptSingleton<PlayerSetting>.Instant.GetBool("GPG_Service_Login", false);
            }
            return saved_state;
        }
        set
        {
            if (ScriptSingleton<PlayerSetting>.Verify())
            {
                ScriptSingleton<PlayerSetting>.Instant.SetBool("GPG_Service_Login", value);
            }
        }
    }

    public bool IsLogin
    {
        get
        {
			if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
			{
				return NORDEVEXAndroidManager.Instance.GPG_IsSigned();
			}

			return false;
        }
    }

    public void Login()
    {
		if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
		{
			// Only starts sign-in. Update sees the result later through IsLogin.
			NORDEVEXAndroidManager.Instance.GPG_SignIn();
		}
    }

    public void Logout()
    {
		if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
		{
			NORDEVEXAndroidManager.Instance.GPG_SignOut();
			// Clears the saved flag and re-arms the switch, so the next detected sign-in sends the
			// level again.
			IsSavedLoginState = false;
			updateSwitchForLogin = true;
		}
    }

    public void SendUnlock(AvatarData.JobType jobType, GooglePlayData googlePlayData)
    {
		if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
		{
			// Only the achievement's Tag is passed to the unlock call.
			NORDEVEXAndroidManager.Instance.GPG_UnlockAchievement(googlePlayData.Tag);
		}
    }

    public void SendScore(AvatarData.JobType jobType, AchievementData.DataTypes dataType, int score)
    {
		if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
		{
			// A score is submitted only when the job has a map and the data type has a non-empty
			// ID. Knight with LevelUp is sent, Knight with SpotClear (null) is skipped, and jobs
			// not in the map are skipped.
			if (leaderBoardCode.ContainsKey(jobType))
			{
				Dictionary<AchievementData.DataTypes, string> info = leaderBoardCode[jobType];
				if (info.ContainsKey(dataType) && !string.IsNullOrEmpty(info[dataType]))
				{
					NORDEVEXAndroidManager.Instance.GPG_SubmitLeaderBoardScore(info[dataType], score);
				}
			}
		}
    }

    public void OpenAchievements()
    {
		if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
		{
			NORDEVEXAndroidManager.Instance.GPG_OpenAchievements();
		}
    }

    public void OpenLeaderBoards()
    {
		if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
		{
			NORDEVEXAndroidManager.Instance.GPG_OpenLeaderBoards();
		}
    }

    private void RegisterAchievementAndLeaderBoardCode()
    {
        if (once)
        {
            once = false;

            // 36 rows in six groups of six; the meaning of each row's six values is defined by
            // TempTableData. Each row is wrapped in a GooglePlayData with false and registered.
            List<TempTableData> googlePlayData = new List<TempTableData>();

            googlePlayData.Add(new TempTableData(1, 1, 10, 0, "ACHIEVEMENT_ID_01", 5));
            googlePlayData.Add(new TempTableData(1, 1, 20, 0, "ACHIEVEMENT_ID_02", 10));
            googlePlayData.Add(new TempTableData(1, 1, 30, 0, "ACHIEVEMENT_ID_03", 15));
            googlePlayData.Add(new TempTableData(1, 1, 40, 0, "ACHIEVEMENT_ID_04", 20));
            googlePlayData.Add(new TempTableData(1, 1, 50, 0, "ACHIEVEMENT_ID_05", 25));
            googlePlayData.Add(new TempTableData(1, 1, 60, 0, "ACHIEVEMENT_ID_06", 30));

            googlePlayData.Add(new TempTableData(1, 2, 10, 0, "ACHIEVEMENT_ID_07", 5));
            googlePlayData.Add(new TempTableData(1, 2, 20, 0, "ACHIEVEMENT_ID_08", 10));
            googlePlayData.Add(new TempTableData(1, 2, 30, 0, "ACHIEVEMENT_ID_09", 15));
            googlePlayData.Add(new TempTableData(1, 2, 40, 0, "ACHIEVEMENT_ID_10", 20));
            googlePlayData.Add(new TempTableData(1, 2, 50, 0, "ACHIEVEMENT_ID_11", 25));
            googlePlayData.Add(new TempTableData(1, 2, 60, 0, "ACHIEVEMENT_ID_12", 30));

            googlePlayData.Add(new TempTableData(2, 9001, 1, 0, "ACHIEVEMENT_ID_13", 5));
            googlePlayData.Add(new TempTableData(2, 9002, 1, 0, "ACHIEVEMENT_ID_14", 5));
            googlePlayData.Add(new TempTableData(2, 9003, 1, 0, "ACHIEVEMENT_ID_15", 5));
            googlePlayData.Add(new TempTableData(2, 9004, 1, 0, "ACHIEVEMENT_ID_16", 5));
            googlePlayData.Add(new TempTableData(2, 9005, 1, 0, "ACHIEVEMENT_ID_17", 5));
            googlePlayData.Add(new TempTableData(2, 9006, 1, 0, "ACHIEVEMENT_ID_18", 5));

            googlePlayData.Add(new TempTableData(2, 10001, 1, 0, "ACHIEVEMENT_ID_19", 10));
            googlePlayData.Add(new TempTableData(2, 10002, 1, 0, "ACHIEVEMENT_ID_20", 10));
            googlePlayData.Add(new TempTableData(2, 10003, 1, 0, "ACHIEVEMENT_ID_21", 10));
            googlePlayData.Add(new TempTableData(2, 10004, 1, 0, "ACHIEVEMENT_ID_22", 10));
            googlePlayData.Add(new TempTableData(2, 10005, 1, 0, "ACHIEVEMENT_ID_23", 10));
            googlePlayData.Add(new TempTableData(2, 10006, 1, 0, "ACHIEVEMENT_ID_24", 10));

            googlePlayData.Add(new TempTableData(2, 9001, 2, 0, "ACHIEVEMENT_ID_25", 5));
            googlePlayData.Add(new TempTableData(2, 9002, 2, 0, "ACHIEVEMENT_ID_26", 5));
            googlePlayData.Add(new TempTableData(2, 9003, 2, 0, "ACHIEVEMENT_ID_27", 5));
            googlePlayData.Add(new TempTableData(2, 9004, 2, 0, "ACHIEVEMENT_ID_28", 5));
            googlePlayData.Add(new TempTableData(2, 9005, 2, 0, "ACHIEVEMENT_ID_29", 5));
            googlePlayData.Add(new TempTableData(2, 9006, 2, 0, "ACHIEVEMENT_ID_30", 5));

            googlePlayData.Add(new TempTableData(2, 10001, 2, 0, "ACHIEVEMENT_ID_31", 10));
            googlePlayData.Add(new TempTableData(2, 10002, 2, 0, "ACHIEVEMENT_ID_32", 10));
            googlePlayData.Add(new TempTableData(2, 10003, 2, 0, "ACHIEVEMENT_ID_33", 10));
            googlePlayData.Add(new TempTableData(2, 10004, 2, 0, "ACHIEVEMENT_ID_34", 10));
            googlePlayData.Add(new TempTableData(2, 10005, 2, 0, "ACHIEVEMENT_ID_35", 10));
            googlePlayData.Add(new TempTableData(2, 10006, 2, 0, "ACHIEVEMENT_ID_36", 10));

            foreach (TempTableData data in googlePlayData)
            {
                ScriptSingleton<AchievementManager>.Instant.RegisterAchievement(new GooglePlayData(false, data));
            }

            Dictionary<AchievementData.DataTypes, string> leaderBoardCode_enchant = new Dictionary<AchievementData.DataTypes, string>();
            leaderBoardCode_enchant.Add(AchievementData.DataTypes.LevelUp, "LEADERBOARD_ID_KNIGHT");
            // SpotClear gets a key with a null ID, so SendScore finds the key but submits nothing.
            leaderBoardCode_enchant.Add(AchievementData.DataTypes.SpotClear, null);
            leaderBoardCode.Add(AvatarData.JobType.Knight, leaderBoardCode_enchant);

            Dictionary<AchievementData.DataTypes, string> leaderBoardCode_assasin = new Dictionary<AchievementData.DataTypes, string>();
            leaderBoardCode_assasin.Add(AchievementData.DataTypes.LevelUp, "LEADERBOARD_ID_ASSASSIN");
            leaderBoardCode_assasin.Add(AchievementData.DataTypes.SpotClear, null);
            leaderBoardCode.Add(AvatarData.JobType.Assassin, leaderBoardCode_assasin);
        }
    }

	/// <summary>
	/// Runs every frame but sends the level only once per armed switch, and only while signed in
	/// under the GooglePlay store type.
	/// </summary>
	private void Update()
	{
		if (this.IsLogin)
		{
			if (ScriptSingleton<PlayerSetting>.Instant.StoreType == PlayerSetting.StoreTypes.GooglePlay)
			{
				if (updateSwitchForLogin)
				{
					updateSwitchForLogin = false;
					this.SendCurrentCharacterLevel();
				}
			}
		}
	}
	/// <summary>
	/// Starts true, so the first sign-in seen after creation sends the level; Logout sets it back
	/// to true.
	/// </summary>
	private bool updateSwitchForLogin = true;
}
