/*
 * Collects one battle's statistics in a singleton. It holds game-over and continue counts, wave,
 * turn and combo counters, the current enemy and helper monster, and damage totals for the player,
 * the enemy and each pet slot. Battle code feeds it through the Add and Set methods, and
 * BattlePacketManager reads the properties and per-slot getters to build result packets. Per-slot
 * Add calls are dropped until Initialize, Clear or ReadMemory has created the slot entries.
 * Changes stay in memory until WriteMemory saves them to PlayerSetting, and ReadMemory loads them
 * back.
 */
using System;
using System.Collections.Generic;

public sealed class BattleLogData : MonoSingleton<BattleLogData>
{
    private Dictionary<AvatarData.MonsterSlot, int> playerPetDamages = new Dictionary<AvatarData.MonsterSlot, int>();
    private Dictionary<AvatarData.MonsterSlot, int> enemeyPetDamages = new Dictionary<AvatarData.MonsterSlot, int>();

    public int gameOverCount { get; private set; }
    public int gameContinueCount { get; private set; }

    public int spotWaveIndex { get; private set; }
    public int turnCount { get; private set; }
    public int comboUseCount { get; private set; }
    public int maxComboStep { get; private set; }

    public int playerDamage { get; private set; }
    public int enemyDamage { get; private set; }

    public int monsterIndex { get; private set; }
    public int monsterLevel { get; private set; }
    public int monsterElementIndex { get; private set; }

    public sbyte helperMonsterUse { get; private set; }
    public int helperMonsterIndex { get; private set; }
    public int helperMonsterLevel { get; private set; }
    public int helperMonsterElementIndex { get; private set; }

    public void Initialize()
    {
        // Emptying first lets Initialize run again, since Dictionary.Add throws on a key that is
        // already present.
        playerPetDamages.Clear();
        enemeyPetDamages.Clear();

        foreach (AvatarData.MonsterSlot slot in Enum.GetValues(typeof(AvatarData.MonsterSlot)))
        {
            playerPetDamages.Add(slot, 0);
            enemeyPetDamages.Add(slot, 0);
        }

        Clear(true);
    }

    /// <summary>
    /// With all true, every counter and the enemy and helper records reset. With all false, only
    /// the damage totals and per-slot damages return to zero, while counts such as turnCount carry
    /// on. Either way the result is saved at once.
    /// </summary>
    public void Clear(bool all)
    {
        if (all == true)
        {
            gameOverCount = 0;
            gameContinueCount = 0;

            spotWaveIndex = 0;
            turnCount = 0;
            comboUseCount = 0;
            maxComboStep = 0;

            monsterIndex = 0;
            monsterLevel = 0;
            monsterElementIndex = 0;

            helperMonsterUse = 0;
            helperMonsterIndex = 0;
            helperMonsterLevel = 0;
            helperMonsterElementIndex = 0;
        }

        playerDamage = 0;
        enemyDamage = 0;

        // Assigning through the indexer adds any missing slot, so this also fills dictionaries
        // that Initialize never set up.
        foreach (AvatarData.MonsterSlot slot in Enum.GetValues(typeof(AvatarData.MonsterSlot)))
        {
            playerPetDamages[slot] = 0;
            enemeyPetDamages[slot] = 0;
        }

        WriteMemory();
    }

    public void SetEnemy(PlayerCharacter character)
    {
        monsterIndex = character.AvatarData.ID;
        monsterLevel = character.Level;
        monsterElementIndex = ElementData.GetElementIndex(character.AttackElementType);
    }

    /// <summary>
    /// Unlike the PlayerCharacter overload, which takes the avatar ID, a monster enemy is
    /// identified by its table index.
    /// </summary>
    public void SetEnemy(MonsterCharacter character)
    {
        monsterIndex = character.MonsterData.TableIndex;
        monsterLevel = character.Level;
        monsterElementIndex = ElementData.GetElementIndex(character.AttackElementType);
    }

    /// <summary>
    /// helperMonsterUse stays 1 until Clear(true) sets it back to 0.
    /// </summary>
    public void SetHelper(SoulCardData soulCardData)
    {
        helperMonsterUse = 1;
        helperMonsterIndex = soulCardData.Data.TableIndex;
        helperMonsterLevel = soulCardData.Data.Spec.level;
        helperMonsterElementIndex = ElementData.GetElementIndex(soulCardData.Data.ElementType);
    }

    /// <summary>
    /// A slot without a dictionary entry is ignored, not added.
    /// </summary>
    public void AddPlayerPetDamage(AvatarData.MonsterSlot slot, int damage)
    {
        if (playerPetDamages.ContainsKey(slot) == true)
        {
            playerPetDamages[slot] += damage;
        }
    }

    /// <summary>
    /// Read-once: returns the slot's total and zeroes it, so each caller gets only the damage added
    /// since the previous read. Two AddPlayerPetDamage(Leader, 30) calls make this return 60, and
    /// an immediate second call returns 0. An unknown slot yields 0.
    /// </summary>
    public int GetPlayerPetDamage(AvatarData.MonsterSlot slot)
    {
        if (playerPetDamages.ContainsKey(slot) == true)
        {
            int damage = playerPetDamages[slot];
            playerPetDamages[slot] = 0;
            return damage;
        }
        return 0;
    }

    public void AddPlayerDamage(int value)
    {
        playerDamage += value;
    }

    public void AddEnemyPetDamage(AvatarData.MonsterSlot slot, int damage)
    {
        if (enemeyPetDamages.ContainsKey(slot) == true)
        {
            enemeyPetDamages[slot] += damage;
        }
    }

    /// <summary>
    /// Same read-and-reset rule as GetPlayerPetDamage.
    /// </summary>
    public int GetEnemyPetDamage(AvatarData.MonsterSlot slot)
    {
        if (enemeyPetDamages.ContainsKey(slot) == true)
        {
            int damage = enemeyPetDamages[slot];
            enemeyPetDamages[slot] = 0;
            return damage;
        }
        return 0;
    }

    public void AddEnemyDamage(int value)
    {
        enemyDamage += value;
    }

    public void AddSpotWaveIndex()
    {
        spotWaveIndex++;
    }

    public void AddTurnCount()
    {
        turnCount++;
    }

    public void AddComboUseCount()
    {
        comboUseCount++;
    }

    /// <summary>
    /// Keeps the highest value seen, so a call with 3 after 5 leaves 5.
    /// </summary>
    public void SetMaxComboStep(int combo)
    {
        if (maxComboStep < combo)
            maxComboStep = combo;
    }

    public void AddGameOverCount()
    {
        gameOverCount++;
    }

    public void AddGameContinueCount()
    {
        gameContinueCount++;
    }

    /// <summary>
    /// Restores every value under the key names WriteMemory uses. A key that was never written
    /// reads as the 0 fallback given in ReadValue.
    /// </summary>
    public void ReadMemory()
    {
        gameOverCount = ReadValue("gameOverCount");
        gameContinueCount = ReadValue("gameContinueCount");

        spotWaveIndex = ReadValue("spotWaveIndex");
        turnCount = ReadValue("turnCount");
        comboUseCount = ReadValue("comboUseCount");
        maxComboStep = ReadValue("maxComboStep");

        playerDamage = ReadValue("playerDamage");
        enemyDamage = ReadValue("enemyDamage");

        monsterIndex = ReadValue("monsterIndex");
        monsterLevel = ReadValue("monsterLevel");
        monsterElementIndex = ReadValue("monsterElementIndex");

        helperMonsterUse = (sbyte)ReadValue("helperMonsterUse");
        helperMonsterIndex = ReadValue("helperMonsterIndex");
        helperMonsterLevel = ReadValue("helperMonsterLevel");
        helperMonsterElementIndex = ReadValue("helperMonsterElementIndex");

        // Per-slot keys embed the enum member name, giving "BattleLogPlayerPetDamage(Leader)"
        // after the prefix, so renaming a MonsterSlot member leaves its saved value unreadable.
        foreach (AvatarData.MonsterSlot slot in Enum.GetValues(typeof(AvatarData.MonsterSlot)))
        {
            string name1 = string.Format("PlayerPetDamage({0})", slot.ToString());
            string name2 = string.Format("EnemyPetDamage({0})", slot.ToString());

            playerPetDamages[slot] = ReadValue(name1);
            enemeyPetDamages[slot] = ReadValue(name2);
        }
    }

    /// <summary>
    /// Saves all counters and both per-slot dictionaries. The value returned by each WriteValue is
    /// not checked.
    /// </summary>
    public void WriteMemory()
    {
        WriteValue("gameOverCount", gameOverCount);
        WriteValue("gameContinueCount", gameContinueCount);

        WriteValue("spotWaveIndex", spotWaveIndex);
        WriteValue("turnCount", turnCount);
        WriteValue("comboUseCount", comboUseCount);
        WriteValue("maxComboStep", maxComboStep);

        WriteValue("playerDamage", playerDamage);
        WriteValue("enemyDamage", enemyDamage);

        WriteValue("monsterIndex", monsterIndex);
        WriteValue("monsterLevel", monsterLevel);
        WriteValue("monsterElementIndex", monsterElementIndex);

        WriteValue("helperMonsterUse", helperMonsterUse);
        WriteValue("helperMonsterIndex", helperMonsterIndex);
        WriteValue("helperMonsterLevel", helperMonsterLevel);
        WriteValue("helperMonsterElementIndex", helperMonsterElementIndex);

        foreach (KeyValuePair<AvatarData.MonsterSlot, int> pair in playerPetDamages)
        {
            string name = string.Format("PlayerPetDamage({0})", pair.Key.ToString());
            WriteValue(name, pair.Value);
        }

        foreach (KeyValuePair<AvatarData.MonsterSlot, int> pair in enemeyPetDamages)
        {
            string name = string.Format("EnemyPetDamage({0})", pair.Key.ToString()); ;
            WriteValue(name, pair.Value);
        }
    }

    /// <summary>
    /// Every key gets the "BattleLog" prefix before reaching PlayerSetting, with 0 as the fallback
    /// when nothing is stored.
    /// </summary>
    private int ReadValue(string readKey)
    {
        string key = "BattleLog" + readKey;

        int value = ScriptSingleton<PlayerSetting>.Instant.GetInt(key, 0);

        return value;
    }

    private bool WriteValue(string writeKey, int value)
    {
        string key = "BattleLog" + writeKey;
        bool result = ScriptSingleton<PlayerSetting>.Instant.SetInt(key, value);

        return result;
    }
}
