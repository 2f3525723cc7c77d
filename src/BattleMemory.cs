/*
 * Persists enough battle state for an interrupted battle to be resumed and caps how often that may
 * happen, storing everything in PlayerSetting under keys prefixed "Battle". Write saves the
 * continue counter, the mission flag, the latest map point and the friend helper. Check reads them
 * back and answers Continue, OverCount or NoData. Check raises only the in-memory counter; the
 * stored one moves only when Write or Reset runs. Mana, health, state and plain values are saved
 * under keys the caller supplies.
 */
using System;

public sealed class BattleMemory : MonoSingleton<BattleMemory>
{
    public enum ResultTypes
    {
        NoData,
        OverCount,
        Continue
    }

    /// <summary>
    /// 0 means no saved battle, 1 a freshly saved one, and higher values count resumes made through
    /// Check.
    /// </summary>
    private int continueCount = 0;

    private readonly string headKey = "Battle";
    private readonly string memoryKey = "Memory";
    private readonly string slotKey = "Slot";
    private readonly string missionKey = "Mission";
    private readonly string latestKey = "Latest";
    private readonly string speedKey = "SpeedUp";
    private readonly string friendKey = "Friend";

    private readonly string manaKey = "Mana";
    private readonly string healthKey = "Health";
    private readonly string stateKey = "State";

    /// <summary>
    /// True only once Check has raised the counter past 1. Right after the first Write it is 1, so
    /// this returns false.
    /// </summary>
    public bool IsContinue()
    {
        return continueCount > 1;
    }

    public void Reset()
    {
        continueCount = 0;

        WriteInt(memoryKey, continueCount);
    }

    /// <summary>
    /// Trace: the first Write stores 1, and Check reads it, raises it to 2, restores point and
    /// friend, and returns Continue. Once later Writes have stored 4, the next Check raises it to
    /// 5, resets the counter and returns OverCount. A stored 0 gives NoData, and a battle saved
    /// with isMission false gives OverCount.
    /// </summary>
    public BattleMemory.ResultTypes Check()
    {
        // ReadBool falls back to true, so a mission flag that was never written counts as a
        // mission.
        if (IsMission())
        {
            continueCount = ReadInt(memoryKey);

            if (continueCount != 0)
            {
                if (++continueCount <= 4)
                {
                    ReadFriendAndLatestPoint();

                    return ResultTypes.Continue;
                }
                else
                {
                    Reset();

                    return ResultTypes.OverCount;
                }
            }
        }
        else
            return ResultTypes.OverCount;

        return ResultTypes.NoData;
    }

    public void Write(bool isMission)
    {
        if (continueCount == 0)
        {
            continueCount = 1;
        }

        WriteInt(memoryKey, continueCount);
        WriteBool(missionKey, isMission);
        WriteFriendAndLatestPoint();
    }

    public bool IsMission()
    {
        return ReadBool(missionKey);
    }

    public int ReadMana(string key)
    {
        return ReadInt(string.Format("{0}{1}", key, manaKey));
    }

    public int ReadHealth(string key)
    {
        return ReadInt(string.Format("{0}{1}", key, healthKey));
    }

    public void WriteMana(string key, int value)
    {
        WriteInt(string.Format("{0}{1}", key, manaKey), value);
    }

    public void WriteHealth(string key, int value)
    {
        WriteInt(string.Format("{0}{1}", key, healthKey), value);
    }

    /// <summary>
    /// The trailing "*" keeps this integer entry apart from the indexed strings of ReadState(key,
    /// index). For key "A" they are "BattleAState*" versus "BattleAState0", "BattleAState1" and so
    /// on.
    /// </summary>
    public int ReadState(string key)
    {
        string newKey = string.Format("{0}{1}*", key, stateKey);

        return ReadInt(newKey);
    }

    public void WriteState(string key, int value)
    {
        string newKey = string.Format("{0}{1}*", key, stateKey);

        WriteInt(newKey, value);
    }

    public string ReadState(string key, int index)
    {
        string newKey = string.Format("{0}{1}{2}", key, stateKey, index);

        return ReadString(newKey);
    }

    public void WriteState(string key, int index, string value)
    {
        string newKey = string.Format("{0}{1}{2}", key, stateKey, index);

        WriteString(newKey, value);
    }

    public int ReadValue(string key)
    {
        return ReadInt(key);
    }

    public void WriteValue(string key, int value)
    {
        WriteInt(key, value);
    }

    private int ReadInt(string key)
    {
        string readKey = string.Format("{0}{1}", headKey, key);

        return ScriptSingleton<PlayerSetting>.Instant.GetInt(readKey, 0);
    }

    private void WriteInt(string key, int value)
    {
        string writeKey = string.Format("{0}{1}", headKey, key);

        ScriptSingleton<PlayerSetting>.Instant.SetInt(writeKey, value);
    }

    private bool ReadBool(string key)
    {
        string readKey = string.Format("{0}{1}", headKey, key);

        return ScriptSingleton<PlayerSetting>.Instant.GetBool(readKey, true);
    }

    private void WriteBool(string key, bool value)
    {
        string writeKey = string.Format("{0}{1}", headKey, key);

        ScriptSingleton<PlayerSetting>.Instant.SetBool(writeKey, value);
    }

    private string ReadString(string key)
    {
        string readKey = string.Format("{0}{1}", headKey, key);

        return ScriptSingleton<PlayerSetting>.Instant.GetString(readKey, null);
    }

    private void WriteString(string key, string value)
    {
        string writeKey = string.Format("{0}{1}", headKey, key);

        ScriptSingleton<PlayerSetting>.Instant.SetString(writeKey, value);
    }

    /// <summary>
    /// Parses the six comma-separated integers written by WriteFriendAndLatestPoint, in the same
    /// order. For example, "2,1,5,0,1,9" sets world 2, area 1, spot 5, expUp 0, goldUp 1 and
    /// friendSerial 9. A stored string with fewer than six fields or a non-numeric field throws.
    /// </summary>
    private void ReadFriendAndLatestPoint()
    {
        string point = ReadString(latestKey);
        if (string.IsNullOrEmpty(point) == false)
        {
            int index = 0;
            string[] result = point.Split(new string[] { "," }, StringSplitOptions.None);

            var worldIndex = Convert.ToInt32(result[index++]);
            var areaIndex = Convert.ToInt32(result[index++]);
            var spotIndex = Convert.ToInt32(result[index++]);
            var expUp = Convert.ToInt32(result[index++]);
            var goldUp = Convert.ToInt32(result[index++]);
            var friendSerial = Convert.ToInt32(result[index++]);

            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex = worldIndex;
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex = areaIndex;
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex = spotIndex;
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.expUp = expUp;
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.goldUp = goldUp;
            MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.friendSerial = friendSerial;
        }

        // speedUp reads as true when nothing was saved.
        MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.speedUp = ReadBool(speedKey);

        // This must come after the point is restored, because the rebuilt FriendData takes its
        // serial from LatestPoint.friendSerial. Only index, element and level were saved, so the
        // other constructor arguments get zeros and empty strings before the entry is added to the
        // account's friend list.
        string friend = ReadString(friendKey);
        if (string.IsNullOrEmpty(friend) == false)
        {
            int index = 0;
            string[] result = friend.Split(new string[] { "," }, StringSplitOptions.None);

            var monsterIndex = Convert.ToInt32(result[index++]);
            var elementIndex = Convert.ToInt32(result[index++]);
            var monsterLevel = Convert.ToInt32(result[index++]);
            var data = new FriendData(MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.friendSerial, friendKey, 0, monsterIndex, monsterLevel, elementIndex, 0, 0, string.Empty, string.Empty, string.Empty, false);

            MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.Add(data);
        }
    }

    /// <summary>
    /// The friend is looked up by LatestPoint.friendSerial. If none is found, null is written for
    /// it, and the reader skips a null or empty friend string.
    /// </summary>
    private void WriteFriendAndLatestPoint()
    {
        var point = string.Format("{0},{1},{2},{3},{4},{5}",
                                  MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.worldIndex,
                                  MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.AreaIndex,
                                  MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.spotIndex,
                                  MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.expUp,
                                  MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.goldUp,
                                  MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.friendSerial);

        WriteString(latestKey, point);

        WriteBool(speedKey, MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.speedUp);

        FriendData data = MonoSingleton<NetworkSession>.Instant.Data.Account.FriendList.GetData(MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.friendSerial);
        if (data != null)
        {
            var friend = string.Format("{0},{1},{2}", data.MonsterIndex, data.MonsterElementType, data.MonsterLevel);

            WriteString(friendKey, friend);
        }
        else
            WriteString(friendKey, null);
    }
}
