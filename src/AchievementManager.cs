/*
 * Keeps every registered achievement and routes events to them. SendAchievement runs a gameplay
 * event through each entry's Check and unlocks Google matches on GooglePlay while signed in.
 * RecvAchievement matches entries by index and raises EventReceiveAchievement for each match. The
 * window openers do nothing while not signed in.
 */
using System.Collections.Generic;

using UnityEngine;

public class AchievementManager : ScriptSingleton<AchievementManager>
{
    public delegate void ReceiveAchievement(AchievementData achievementData);
    public event ReceiveAchievement EventReceiveAchievement;

    /// <summary>
    /// Entries are checked in registration order; RegisterAchievement does not reject duplicates,
    /// so one event can match the same data more than once.
    /// </summary>
    private List<AchievementData> achievementDataList = new List<AchievementData>();

    public void OpenAchievmentWindow()
    {
        if (MonoSingleton<GooglePlay>.Instant.IsLogin)
        {

            MonoSingleton<GooglePlay>.Instant.OpenAchievements();
        }
    }
    public void OpenLeaderboardWindow()
    {
        if (MonoSingleton<GooglePlay>.Instant.IsLogin)
        {

            MonoSingleton<GooglePlay>.Instant.OpenLeaderBoards();
        }
    }

    /// <summary>
    /// Returns true only if at least one Google entry was unlocked. Check marks a matching entry
    /// completed even when not signed in, and in that case nothing is sent and the result stays
    /// false.
    /// </summary>
    public bool SendAchievement(AchievementData.DataTypes type, AvatarData.JobType job, int level, int spotIndex)
    {
        bool checkResult = false;

        foreach (AchievementData achievementData in this.achievementDataList)
        {
            if (achievementData.Check(type, job, level, spotIndex))
            {
                switch (achievementData.ServiceType)
                {
                    // ZenvezaGames entries are marked completed by Check but nothing is sent for
                    // them here.
                    case AchievementData.ServiceTypes.ZenvezaGames: { continue; }
                    case AchievementData.ServiceTypes.Google:
                    {
                        if (MonoSingleton<GooglePlay>.Instant.IsLogin)
                        {
                            // The cast yields null for any entry that is not GooglePlayData, and
                            // such an entry is skipped.
                            GooglePlayData googleAchievementData = achievementData as GooglePlayData;

                            if (null != googleAchievementData)
                            {
                                MonoSingleton<GooglePlay>.Instant.SendUnlock(job, googleAchievementData);

                                checkResult = true;
                            }
                        }
                    }
                    break;
                }
            }
        }

        return checkResult;
    }

    /// <summary>
    /// Both service types raise the same event. Every entry whose Check(index) matches is
    /// announced, not just the first.
    /// </summary>
    public void RecvAchievement(int index)
    {
        foreach (AchievementData achievementData in this.achievementDataList)
        {
            if (achievementData.Check(index))
            {
                switch (achievementData.ServiceType)
                {
                    case AchievementData.ServiceTypes.ZenvezaGames:
                    {
                        if (null != this.EventReceiveAchievement) { this.EventReceiveAchievement(achievementData); }
                    }
                    break;
                    case AchievementData.ServiceTypes.Google:
                    {
                        if (null != this.EventReceiveAchievement) { this.EventReceiveAchievement(achievementData); }
                        break;
                    }
                }
            }
        }
    }

    public void RegisterAchievement(AchievementData data)
    {
        achievementDataList.Add(data);
    }
}
