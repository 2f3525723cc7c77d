/// <summary>
/// Builds the packets a battle reports to the server. Four packet types carry kill, spot or tower
/// result, and PvP result data. BattlePacketManager fills them from the BattleLogData singleton,
/// passes each to the matching NetworkSession request and returns that request's bool. Every Send
/// method except SendPvpResult keeps its packet as the current battlePacket, which GetBattlePacket
/// and IsExistBattlePacket expose until Clear or the next send replaces it. Reading pet damage
/// through GetPlayerPetDamage or GetEnemyPetDamage zeroes those slot totals in BattleLogData, so
/// each send consumes them.
/// </summary>
public class BattleMonsterKillPacket : BattlePacket
{
    public int monsterIndex;
    public int monsterLevel;
    public ElementTypes elementType;

    public int spotWaveIndex;
    public int turnCount;

    /// <summary>
    /// The pet fields hold slot totals since the previous read, because reading them resets
    /// BattleLogData's per-slot totals. charDamage is the running player total, which is not reset.
    /// </summary>
    public int charDamage;
    public int leaderPetDamage;
    public int secondPetDamage;
    public int thirdPetDamage;
    public int helperPetDamage;
}

public class BattleTowerResultPacket : BattlePacket
{
    public bool clear;

    // 재시작
    public int gameOverCount;
    public int gameContinueCount;

    /// <summary>
    /// Copied from BattleLogData.helperMonsterUse, which SetHelper sets to 1 and Clear(true) sets
    /// to 0.
    /// </summary>
    public sbyte helperMonsterUse;
    public int helperMonsterIndex;
    public int helperMonsterLevel;
    /// <summary>
    /// Despite the name, it receives the element index from ElementData.GetElementIndex, not an
    /// ElementTypes value.
    /// </summary>
    public int helperMonsterElementType;

    public int turnCount;
    public int ComboUseCount;
    public int maxComboStep;
}

/// <summary>
/// Used by both SendSpotResult and SendSpotDead; a death is sent with clear false.
/// </summary>
public class BattleSpotResultPacket : BattlePacket
{
    public bool clear;

    // 재시작
    public int gameOverCount;
    public int gameContinueCount;

    public sbyte helperMonsterUse;
    public int helperMonsterIndex;
    public int helperMonsterLevel;
    public int helperMonsterElementType;

    public int turnCount;
    public int ComboUseCount;
    public int maxComboStep;
}

public class BattlePvpResultPacket : BattlePacket
{
    /// <summary>
    /// Encodes the outcome and the battle type together; SendPvpResult shows the arithmetic.
    /// </summary>
    public int Result; // ePvpResult

    // pvp
    public int turnCount;
    public int ComboUseCount;
    public int maxComboStep;

    public int playerDamage;
    public int playerLeaderPetDamage;
    public int playerSecondPetDamage;
    public int playerThirdPetDamage;

    public int enemyDamage;
    public int enemyLeaderPetDamage;
    public int enemySecondPetDamage;
    public int enemyThirdPetDamage;
}

public class BattlePacketManager : MonoSingleton<BattlePacketManager>
{
    /// <summary>
    /// Last packet sent by SendMonsterKill, SendSpotDead, SendTowerResult or SendSpotResult; null
    /// after Clear.
    /// </summary>
    private BattlePacket battlePacket = null;

    public void Clear()
    {
        battlePacket = null;
    }

    public BattlePacket GetBattlePacket()
    {
        return this.battlePacket;
    }

    public bool IsExistBattlePacket()
    {
        return this.battlePacket != null;
    }

    /// <summary>
    /// Reads all four player slots, including Friend, so each kill report carries only the pet
    /// damage dealt since the last read and leaves those totals at zero. The packet is stored
    /// before the request goes out.
    /// </summary>
    public bool SendMonsterKill(int monsterIndex, int monsterLevel, ElementTypes elementType)
    {
        BattleMonsterKillPacket packet = new BattleMonsterKillPacket();
        packet.monsterIndex = monsterIndex;
        packet.monsterLevel = monsterLevel;
        packet.elementType = elementType;
        packet.spotWaveIndex = MonoSingleton<BattleLogData>.Instant.spotWaveIndex;
        packet.turnCount = MonoSingleton<BattleLogData>.Instant.turnCount;
        packet.charDamage = MonoSingleton<BattleLogData>.Instant.playerDamage;
        packet.leaderPetDamage = MonoSingleton<BattleLogData>.Instant.GetPlayerPetDamage(AvatarData.MonsterSlot.Leader);
        packet.secondPetDamage = MonoSingleton<BattleLogData>.Instant.GetPlayerPetDamage(AvatarData.MonsterSlot.Secondly);
        packet.thirdPetDamage = MonoSingleton<BattleLogData>.Instant.GetPlayerPetDamage(AvatarData.MonsterSlot.Thirdly);
        packet.helperPetDamage = MonoSingleton<BattleLogData>.Instant.GetPlayerPetDamage(AvatarData.MonsterSlot.Friend);

        this.battlePacket = packet;

        return MonoSingleton<NetworkSession>.Instant.On_rq_monster_kill(packet);
    }

    /// <summary>
    /// Same payload as SendSpotResult with clear forced to false, but sent through a separate
    /// request.
    /// </summary>
    public bool SendSpotDead()
    {
        BattleSpotResultPacket packet = new BattleSpotResultPacket();
        packet.clear = false;
        packet.gameOverCount = MonoSingleton<BattleLogData>.Instant.gameOverCount;
        packet.gameContinueCount = MonoSingleton<BattleLogData>.Instant.gameContinueCount;
        packet.helperMonsterUse = MonoSingleton<BattleLogData>.Instant.helperMonsterUse;
        packet.helperMonsterIndex = MonoSingleton<BattleLogData>.Instant.helperMonsterIndex;
        packet.helperMonsterLevel = MonoSingleton<BattleLogData>.Instant.helperMonsterLevel;
        packet.helperMonsterElementType = MonoSingleton<BattleLogData>.Instant.helperMonsterElementIndex;
        packet.turnCount = MonoSingleton<BattleLogData>.Instant.turnCount;
        packet.ComboUseCount = MonoSingleton<BattleLogData>.Instant.comboUseCount;
        packet.maxComboStep = MonoSingleton<BattleLogData>.Instant.maxComboStep;

        this.battlePacket = packet;

        return MonoSingleton<NetworkSession>.Instant.On_rq_spot_dead(packet);
    }

    /// <summary>
    /// Tower battles share the spot packet's fields but use their own packet type and request.
    /// </summary>
    public bool SendTowerResult(bool clearStage)
    {
        BattleTowerResultPacket packet = new BattleTowerResultPacket();
        packet.clear = clearStage;
        packet.gameOverCount = MonoSingleton<BattleLogData>.Instant.gameOverCount;
        packet.gameContinueCount = MonoSingleton<BattleLogData>.Instant.gameContinueCount;
        packet.helperMonsterUse = MonoSingleton<BattleLogData>.Instant.helperMonsterUse;
        packet.helperMonsterIndex = MonoSingleton<BattleLogData>.Instant.helperMonsterIndex;
        packet.helperMonsterLevel = MonoSingleton<BattleLogData>.Instant.helperMonsterLevel;
        packet.helperMonsterElementType = MonoSingleton<BattleLogData>.Instant.helperMonsterElementIndex;
        packet.turnCount = MonoSingleton<BattleLogData>.Instant.turnCount;
        packet.ComboUseCount = MonoSingleton<BattleLogData>.Instant.comboUseCount;
        packet.maxComboStep = MonoSingleton<BattleLogData>.Instant.maxComboStep;

        this.battlePacket = packet;

        return MonoSingleton<NetworkSession>.Instant.On_rq_tower_result(packet);
    }

    public bool SendSpotResult(bool clearStage)
    {
        BattleSpotResultPacket packet = new BattleSpotResultPacket();
        packet.clear = clearStage;
        packet.gameOverCount = MonoSingleton<BattleLogData>.Instant.gameOverCount;
        packet.gameContinueCount = MonoSingleton<BattleLogData>.Instant.gameContinueCount;
        packet.helperMonsterUse = MonoSingleton<BattleLogData>.Instant.helperMonsterUse;
        packet.helperMonsterIndex = MonoSingleton<BattleLogData>.Instant.helperMonsterIndex;
        packet.helperMonsterLevel = MonoSingleton<BattleLogData>.Instant.helperMonsterLevel;
        packet.helperMonsterElementType = MonoSingleton<BattleLogData>.Instant.helperMonsterElementIndex;
        packet.turnCount = MonoSingleton<BattleLogData>.Instant.turnCount;
        packet.ComboUseCount = MonoSingleton<BattleLogData>.Instant.comboUseCount;
        packet.maxComboStep = MonoSingleton<BattleLogData>.Instant.maxComboStep;

        this.battlePacket = packet;

        return MonoSingleton<NetworkSession>.Instant.On_rq_spot_result(packet);
    }

    /// <summary>
    /// Reads only the Leader, Secondly and Thirdly slots for both sides, and this packet is not
    /// kept in battlePacket.
    /// </summary>
    public bool SendPvpResult(bool win)
    {
        BattlePvpResultPacket packet = new BattlePvpResultPacket();
        packet.Result = win ? 1 : 0;
        // The lowest value carries the win flag and the battle type adds steps of 2. With
        // BattleType cast to int as 3, a win gives 1 + (3 - 2) * 2 = 3 and a loss gives 2. With 2,
        // the result is just 1 or 0.
        packet.Result += ((int)MonoSingleton<NetworkSession>.Instant.Data.BattleData.BattleType - 2) * 2;
        packet.turnCount = MonoSingleton<BattleLogData>.Instant.turnCount;
        packet.ComboUseCount = MonoSingleton<BattleLogData>.Instant.comboUseCount;
        packet.maxComboStep = MonoSingleton<BattleLogData>.Instant.maxComboStep;
        packet.playerDamage = MonoSingleton<BattleLogData>.Instant.playerDamage;
        packet.playerLeaderPetDamage = MonoSingleton<BattleLogData>.Instant.GetPlayerPetDamage(AvatarData.MonsterSlot.Leader);
        packet.playerSecondPetDamage = MonoSingleton<BattleLogData>.Instant.GetPlayerPetDamage(AvatarData.MonsterSlot.Secondly);
        packet.playerThirdPetDamage = MonoSingleton<BattleLogData>.Instant.GetPlayerPetDamage(AvatarData.MonsterSlot.Thirdly);
        packet.enemyDamage = MonoSingleton<BattleLogData>.Instant.enemyDamage;
        packet.enemyLeaderPetDamage = MonoSingleton<BattleLogData>.Instant.GetEnemyPetDamage(AvatarData.MonsterSlot.Leader);
        packet.enemySecondPetDamage = MonoSingleton<BattleLogData>.Instant.GetEnemyPetDamage(AvatarData.MonsterSlot.Secondly);
        packet.enemyThirdPetDamage = MonoSingleton<BattleLogData>.Instant.GetEnemyPetDamage(AvatarData.MonsterSlot.Thirdly);

        return MonoSingleton<NetworkSession>.Instant.On_rq_pvp_result(packet);
    }
}
