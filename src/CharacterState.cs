/*
 * Keeps the list of status effects on one character and folds it into battle numbers. Insert, and
 * ReadMemory from saved battle state, add entries. Remove, Decrease, RemoveStatus,
 * ClearStatusEffect and the UpdateStatus1 then UpdateStatus2 tick take entries out. The query
 * methods turn the list into attack, defence, dot, reduction, reflection, passive and gauge
 * values. WriteMemory and ReadMemory share one six-field text format. UpdateEffect rebuilds the
 * visuals after most changes, so at most one entry, the newest one with a mesh that loads, shows
 * an effect at a time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public sealed class CharacterState : MonoBehaviour
{
    /// <summary>
    /// One applied status: who cast it, the skill and status data it came from, its visual effect
    /// and its counters.
    /// </summary>
    class StateObject
    {
        public LogicCharacter character;
        public SkillActiveData activeSkill;
        public SkillStatusData statusData;
        /// <summary>
        /// The spawned effect object; after UpdateEffect runs, at most one entry in the list holds
        /// one.
        /// </summary>
        public GameObject effect;
        /// <summary>
        /// Parent for the spawned effect; it must not be null when the status data has a mesh path.
        /// </summary>
        public GameObject effectPoint;
        /// <summary>
        /// Turns left. UpdateStatus1 lowers it by one and stops at 0, and UpdateStatus2 drops the
        /// entry at 0.
        /// </summary>
        public int durationCount;
        /// <summary>
        /// Uses left. Decrease lowers it and drops the entry at 0 or below.
        /// </summary>
        public int validateCount;
        /// <summary>
        /// Change in health per tick: positive heals and negative damages, as set in Insert.
        /// </summary>
        public int dotDamage;

        public StateObject()
        {
            character = null;
            activeSkill = null;
            statusData = null;
            effect = null;
            effectPoint = null;
            durationCount = 0;
            validateCount = 0;
            dotDamage = 0;
        }
    }

    /// <summary>
    /// Kept in insertion order. First-match queries such as GetReflectionType and GetDobalAttacker
    /// return the oldest matching entry, while UpdateEffect favours the newest.
    /// </summary>
    private List<StateObject> stateObjectList = new List<StateObject>();

    /// <summary>
    /// Restores entries saved by WriteMemory under the same key and appends them after any entries
    /// already present; an empty slot is skipped. Restored entries have no caster, so Remove with a
    /// specific character never matches them, and GetDobalAttacker returns null for them.
    /// </summary>
    public void ReadMemory( string key, GameObject effectPoint )
    {
        int count = MonoSingleton<BattleMemory>.Instant.ReadState( key );
        for ( int i = 0; i < count; ++i )
        {
            string tag = MonoSingleton<BattleMemory>.Instant.ReadState( key, i );
            if ( string.IsNullOrEmpty( tag ) == false )
            {
                int idx = 0;
                // Fields come in WriteMemory's order: active table index, level, status table
                // index, duration, uses, dot. For example "5,2,9,3,1,-20" gives a level 2 status
                // with 3 turns, 1 use and 20 damage per tick. Fewer than six fields, or a field
                // that is not a number, throws.
                string[] values = tag.Split( new string[] { "," }, StringSplitOptions.None );

                int activeTableIdx = Convert.ToInt32( values[idx++] );
                int activeLevel = Convert.ToInt32( values[idx++] );
                int statusTableIdx = Convert.ToInt32( values[idx++] );
                int durationCount = Convert.ToInt32( values[idx++] );
                int validateCount = Convert.ToInt32( values[idx++] );
                int dotDamage = Convert.ToInt32( values[idx++] );

                StateObject obj = new StateObject();
                obj.activeSkill = new SkillActiveData( idx * -1, activeTableIdx, new SkillActiveFactor( activeLevel, 1 ) );
                obj.statusData = new SkillStatusData( statusTableIdx, activeLevel );
                obj.durationCount = durationCount;
                obj.validateCount = validateCount;
                obj.dotDamage = dotDamage;
                obj.effect = null;
                obj.effectPoint = effectPoint;
                obj.character = null;
                stateObjectList.Add( obj );
            }
        }

        // Rebuilds the effects so that the restored list shows one again.
        UpdateEffect();
    }

    /// <summary>
    /// Stores the entry count under key, then one comma-joined string per index, which ReadMemory
    /// reads back. Casters and effect objects are not stored, so they are lost on a round trip.
    /// </summary>
    public void WriteMemory( string key )
    {
        MonoSingleton<BattleMemory>.Instant.WriteState( key, stateObjectList.Count );
        for ( int i = 0; i < stateObjectList.Count; ++i )
        {
            string tag = string.Format( "{0},{1},{2},{3},{4},{5}",
                stateObjectList[i].activeSkill.TableIndex,
                stateObjectList[i].activeSkill.Level,
                stateObjectList[i].statusData.TableIndex,
                stateObjectList[i].durationCount,
                stateObjectList[i].validateCount,
                stateObjectList[i].dotDamage );
            MonoSingleton<BattleMemory>.Instant.WriteState( key, i, tag );
        }
    }

    /// <summary>
    /// Adds a new entry built from the arguments and always returns true. character must not be
    /// null, because its pure attack point feeds the dot value.
    /// </summary>
    public bool Insert( LogicCharacter character, SkillActiveData activeSkill, SkillStatusData statusData, GameObject effectPoint, bool self )
    {
        StateObject obj = new StateObject();
        obj.effect = null;
        obj.effectPoint = effectPoint;
        obj.character = character;
        obj.activeSkill = new SkillActiveData( activeSkill );
        obj.statusData = new SkillStatusData( statusData );
        // A self-applied status with SelfDuration gets one extra turn: duration 2 becomes 3, so
        // after one UpdateStatus1 call it still has 2 turns left.
        if ( self && statusData.SelfDuration )
        {
            obj.durationCount = obj.statusData.Spec.duration + 1;
        }
        else
        {
            obj.durationCount = obj.statusData.Spec.duration;
        }
        obj.validateCount = obj.statusData.Spec.count;
        // Heal statuses keep the dot value as it is, and all others store it negated; this sign is
        // how GetStatusHealPoint and GetStatusDamagePoint tell them apart. A value of 15 is kept
        // as +15 for a heal and as -15 otherwise.
        if ( statusData.Heal )
        {
            obj.dotDamage = BattleCalculator.GetDotAttackValue( obj.statusData, character.GetAttackPointPure() );
        }
        else
        {
            obj.dotDamage = BattleCalculator.GetDotAttackValue( obj.statusData, character.GetAttackPointPure() ) * -1;
        }
        stateObjectList.Add( obj );
        UpdateEffect();

        return true;
    }

    /// <summary>
    /// Removes every entry of stateType cast by character, or cast by anyone when character is
    /// null. Effects are rebuilt only if something was removed.
    /// </summary>
    public void Remove( LogicCharacter character, SkillStatusData.StateTypes stateType )
    {
        // Matches are gathered first, because a List cannot be changed while foreach walks it; the
        // other removal methods follow the same pattern.
        List<StateObject> rmvList = new List<StateObject>();
        foreach( StateObject obj in stateObjectList )
        {
            if ( character == null || obj.character == character )
            {
                if( obj.statusData.StateType == stateType )
                {
                    rmvList.Add( obj );
                }
            }
        }
        foreach( StateObject rmvObj in rmvList )
        {
            stateObjectList.Remove( rmvObj );
            if( rmvObj.effect != null )
            {
                GameObject.Destroy( rmvObj.effect );
            }
        }
        if( rmvList.Count > 0 )
        {
            UpdateEffect();
        }
    }

    /// <summary>
    /// Uses up one charge of every entry of stateType: an entry with validateCount 1 is removed,
    /// and one with 3 drops to 2. Effects are rebuilt whenever any entry matched, even if none was
    /// removed.
    /// </summary>
    public void Decrease( SkillStatusData.StateTypes stateType )
    {
        List<StateObject> rmvList = new List<StateObject>();
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.StateType == stateType )
            {
                rmvList.Add( obj );
            }
        }
        foreach ( StateObject rmvObj in rmvList )
        {
            rmvObj.validateCount--;
            if ( rmvObj.validateCount <= 0 )
            {
                stateObjectList.Remove( rmvObj );
                if ( rmvObj.effect != null )
                {
                    GameObject.Destroy( rmvObj.effect );
                }
            }
        }
        if ( rmvList.Count > 0 )
        {
            UpdateEffect();
        }
    }

    /// <summary>
    /// Removes entries and destroys their effect objects without calling UpdateEffect.
    /// </summary>
    public bool RemoveStatus( int tableIndex )
    {
        List<StateObject> rmvList = new List<StateObject>();
        foreach ( StateObject obj in stateObjectList )
        {
            if( obj.statusData.TableIndex == tableIndex )
            {
                rmvList.Add( obj );
            }
        }
        foreach( StateObject rmvObj in rmvList )
        {
            stateObjectList.Remove( rmvObj );
            if( rmvObj.effect != null )
            {
                GameObject.Destroy( rmvObj.effect );
            }
        }

        // True when at least one entry had that status table index.
        return ( rmvList.Count > 0 );
    }

    public bool CheckStatus( int tableIndex )
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.TableIndex == tableIndex )
            {
                return true;
            }
        }
        return false;
    }

    public int GetStateTypeCount( SkillStatusData.StateTypes stateType )
    {
        int count = 0;
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.StateType == stateType )
            {
                count++;
            }
        }
        return count;
    }

    public int GetStatusTypeCount( SkillStatusData.StatusTypes statusType )
    {
        int count = 0;
        foreach( StateObject obj in stateObjectList )
        {
            if( obj.statusData.StatusType == statusType )
            {
                count++;
            }
        }
        return count;
    }

    /// <summary>
    /// Returns the caster of the oldest Provocation entry, or null when there is none.
    /// </summary>
    public LogicCharacter GetDobalAttacker()
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if( obj.statusData.StateType == SkillStatusData.StateTypes.Provocation )
            {
                return obj.character;
            }
        }
        return null;
    }

    public bool CheckStateType( SkillStatusData.StateTypes stateType )
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if( obj.statusData != null && obj.statusData.StateType == stateType )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Sums the positive dot values, which are the heals. GetStatusDamagePoint sums the negative
    /// ones, so its result is 0 or below.
    /// </summary>
    public int GetStatusHealPoint()
    {
        int point = 0;
        foreach( StateObject obj in stateObjectList )
        {
            if ( obj.dotDamage != 0 && obj.dotDamage > 0 )
            {
                point += obj.dotDamage;
            }
        }
        return point;
    }

    public int GetStatusDamagePoint()
    {
        int point = 0;
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.dotDamage != 0 && obj.dotDamage < 0 )
            {
                point += obj.dotDamage;
            }
        }
        return point;
    }

    /// <summary>
    /// Adds each entry's share of the base attack and its flat value, without compounding: attack
    /// 100 with entries of 0.2 and +5 gives 100 + 20 + 5 = 125. The result is floored at 1, so
    /// debuffs cannot push it to 0 or below.
    /// </summary>
    public int GetStatusAttackPoint( int attack )
    {
        int point = attack;
        foreach( StateObject obj in stateObjectList )
        {
            if( obj.statusData.Spec.attackProportion != 0.0f )
            {
                // The cast truncates toward zero, so 0.15 of 10 adds 1 and -0.15 of 10 takes away
                // 1.
                int attackP = (int)( attack * obj.statusData.Spec.attackProportion );
                point += attackP;
            }
            if( obj.statusData.Spec.attackValue != 0 )
            {
                point += obj.statusData.Spec.attackValue;
            }
        }
        if( point < 1 )
        {
            point = 1;
        }
        return point;
    }

    /// <summary>
    /// Follows the same rule as GetStatusAttackPoint, applied to defence and floored at 1, with
    /// each step written to the battle log.
    /// </summary>
    public int GetStatusDefencePoint( int defence )
    {
        int point = defence;
        BattleCalculator.WriteLog( string.Format( "Defence = ({0})", defence ) );
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.defenceProportion != 0.0f )
            {
                int defenceP = (int)( defence * obj.statusData.Spec.defenceProportion );
                point += defenceP;
                BattleCalculator.WriteLog( string.Format( "Defence += {0}(P)", defenceP ) );
            }
            if ( obj.statusData.Spec.defenceValue != 0 )
            {
                point += obj.statusData.Spec.defenceValue;
                BattleCalculator.WriteLog( string.Format( "Defence += {0}(V)", obj.statusData.Spec.defenceValue ) );
            }
        }
        if ( point < 1 )
        {
            point = 1;
        }
        BattleCalculator.WriteLog( string.Format( "Defence = ({0})", point ) );
        return point;
    }

    /// <summary>
    /// Hit and avoid proportions are integers summed as they are, starting from 0 rather than from
    /// a base value.
    /// </summary>
    public int GetStatusHitPoint()
    {
        int point = 0;
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.hitProportion != 0 )
            {
                int defenceP = obj.statusData.Spec.hitProportion;
                point += defenceP;
            }
        }
        return point;
    }

    public int GetStatusAvoidPoint()
    {
        int point = 0;
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.avoidProportion != 0 )
            {
                int defenceP = obj.statusData.Spec.avoidProportion;
                point += defenceP;
            }
        }
        return point;
    }

    /// <summary>
    /// Returns the defensive animation of the oldest entry that has a dot value, or null when no
    /// entry has one.
    /// </summary>
    public SkillAnimation PlayStatusEffect()
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.dotDamage != 0 )
            {
                SkillResource resource = obj.activeSkill.SkillResource;
                return resource.defensiveAnimation;
            }
        }
        return null;
    }

    /// <summary>
    /// Counts one turn off every entry and clamps at 0. Nothing is removed here, so UpdateStatus2
    /// must be called afterwards to drop expired entries.
    /// </summary>
    public void UpdateStatus1()
    {
        foreach( StateObject obj in stateObjectList )
        {
            obj.durationCount--;
            if( obj.durationCount <= 0 )
            {
                obj.durationCount = 0;
            }
        }
    }

    /// <summary>
    /// Drops the entries whose duration reached 0. Effects are rebuilt only when a dropped entry
    /// held the shown effect, because the others had none to replace.
    /// </summary>
    public void UpdateStatus2()
    {
        List<StateObject> rmvList = new List<StateObject>();
        foreach( StateObject obj in stateObjectList )
        {
            if ( obj.durationCount <= 0 )
            {
                rmvList.Add( obj );
            }
        }
        bool updateEffect = false;
        foreach( StateObject rmvObj in rmvList )
        {
            if ( rmvObj.effect != null )
            {
                GameObject.Destroy( rmvObj.effect );
                updateEffect = true;
            }
            stateObjectList.Remove( rmvObj );
        }
        if( updateEffect == true )
        {
            UpdateEffect();
        }
    }

    public bool IsDebuff()
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if( obj.statusData != null && obj.statusData.StatusType == SkillStatusData.StatusTypes.DeBuff )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// True when any entry can reflect; GetReflectionDamage and GetReflectionType use the same
    /// test.
    /// </summary>
    public bool IsReflection()
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.reflectionSuccessProportion != 0 )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Uses the same test as GetReduceDamage, so it is true exactly when GetReduceDamage would use
    /// an entry.
    /// </summary>
    public bool IsDamageReduce()
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.damageReduceProportion != 0.0f || obj.statusData.Spec.damageReduceValue != 0 )
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Only the first reducing entry counts. Damage comes in negative, as a loss of health, and the
    /// result replaces it: -100 with 0.3 and 10 gives (int)(-100+30)-10 = -80. A result of 0 or
    /// more becomes 0, so a hit never turns into a heal.
    /// </summary>
    public int GetReduceDamage( int damage )
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.damageReduceProportion != 0.0f || obj.statusData.Spec.damageReduceValue != 0 )
            {
                float reduceP = obj.statusData.Spec.damageReduceProportion * damage;
                int reduceV = obj.statusData.Spec.damageReduceValue;

                int point = (int)( damage - reduceP ) - reduceV;
                if ( point >= 0 )
                {
                    point = 0;
                }
                BattleCalculator.WriteLog( string.Format( "Reduce({0})= Damage({1}) - ReduceP({2}) - ReduceV({3})", point, damage, reduceP, reduceV ) );
                return point;
            }
        }
        return 0;
    }

    /// <summary>
    /// Rolls once for each reflecting entry in order and returns the first success: a 0.5
    /// proportion and 10 flat on 200 damage gives 100 + 10 = 110. When every roll fails it returns
    /// 0.
    /// </summary>
    public int GetReflectionDamage( int damage )
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.reflectionSuccessProportion != 0 )
            {
                if ( BattleCalculator.IsSuccess( obj.statusData.Spec.reflectionSuccessProportion ) )
                {
                    int reflectP = (int)( obj.statusData.Spec.reflectionDamageProportion * damage ) + obj.statusData.Spec.reflectionDamageValue;
                    return reflectP;
                }
            }
        }
        return 0;
    }

    public SkillStatusData.ReflectionTypes GetReflectionType()
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.reflectionSuccessProportion != 0 )
            {
                return obj.statusData.ReflectionType;
            }
        }

        // Default returned when no entry reflects.
        return SkillStatusData.ReflectionTypes.DamageValidate;
    }

    /// <summary>
    /// Sums the max health and max mana modifiers of all entries into a new PassiveAbility; entries
    /// without status data add nothing.
    /// </summary>
    public PassiveAbility GetPassiveAbility()
    {
        PassiveAbility ability = new PassiveAbility();
        foreach( StateObject obj in stateObjectList )
        {
            if( obj.statusData != null )
            {
                ability.maxHealthProportion += obj.statusData.Spec.maxHealthProportion;
                ability.maxHealthValue += obj.statusData.Spec.maxHealthValue;
                ability.maxManaProportion += obj.statusData.Spec.maxManaProportion;
                ability.maxManaValue += obj.statusData.Spec.maxManaValue;
            }
        }
        return ability;
    }

    /// <summary>
    /// This method and the three hyper methods after it each sum one spec field over all entries,
    /// starting from 0.
    /// </summary>
    public float GetHyperGaugePropration()
    {
        float value = 0.0f;
        foreach( StateObject obj in stateObjectList )
        {
            if( obj.statusData.Spec.hyperGaugeProportion != 0.0f )
            {
                value += obj.statusData.Spec.hyperGaugeProportion;
            }
        }

        return value;
    }

    public int GetHyperGaugeValue()
    {
        int value = 0;
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.hyperGaugeValue != 0 )
            {
                value += obj.statusData.Spec.hyperGaugeValue;
            }
        }

        return value;
    }

    public float GetHyperDamagePropration()
    {
        float value = 0.0f;
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.hyperDamageProportion != 0.0f )
            {
                value += obj.statusData.Spec.hyperDamageProportion;
            }
        }

        return value;
    }

    public int GetHyperDamageValue()
    {
        int value = 0;
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.Spec.hyperDamageValue != 0 )
            {
                value += obj.statusData.Spec.hyperDamageValue;
            }
        }

        return value;
    }

    /// <summary>
    /// Totals the negative dot values of Bleeding entries only, so the result is 0 or below.
    /// </summary>
    public int GetBleedDamageValue()
    {
        int value = 0;
        foreach ( StateObject obj in stateObjectList )
        {
            if ( obj.statusData.StateType == SkillStatusData.StateTypes.Bleeding )
            {
                if ( obj.dotDamage != 0 && obj.dotDamage < 0 )
                {
                    value += obj.dotDamage;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Removes the entries chosen by the skill's stateClear flags, or every entry when activeSkill
    /// is null, and returns the number of items listed for removal. It destroys their effects but
    /// does not call UpdateEffect.
    /// </summary>
    public int ClearStatusEffect( SkillActiveData activeSkill )
    {
        List<StateObject> rmvList = new List<StateObject>();
        foreach ( StateObject obj in stateObjectList )
        {
            // 전체 소거
            if ( activeSkill == null )
            {
                rmvList.Add( obj );
                continue;
            }
            
            // Clear : 버프효과
            if( activeSkill.stateClear.AllBuff == true && obj.statusData.StatusType == SkillStatusData.StatusTypes.Buff )
            {
                rmvList.Add( obj );
            }
            // Clear : 디버프효과
            if ( activeSkill.stateClear.AllDebuff == true && obj.statusData.StatusType == SkillStatusData.StatusTypes.DeBuff )
            {
                rmvList.Add( obj );
            }
            // Clear : 기절.수면.침묵
            if ( activeSkill.stateClear.Stun_Sleep_Silence == true )
            {
                if ( obj.statusData.StateType == SkillStatusData.StateTypes.Silence
                    || obj.statusData.StateType == SkillStatusData.StateTypes.Fainting
                    || obj.statusData.StateType == SkillStatusData.StateTypes.Sleeping )
                {
                    rmvList.Add( obj );
                }
            }
            // Clear : 독.치명.출혈
            if ( activeSkill.stateClear.Toxication_Deathblow_Bleeding == true )
            {
                if ( obj.statusData.StateType == SkillStatusData.StateTypes.Toxication
                    || obj.statusData.StateType == SkillStatusData.StateTypes.Deathblow
                    || obj.statusData.StateType == SkillStatusData.StateTypes.Bleeding )
                {
                    rmvList.Add( obj );
                }
            }
            // Clear : 공다감소.방어력감소
            if( activeSkill.stateClear.AttDown_DefDown == true && obj.statusData.StatusType == SkillStatusData.StatusTypes.DeBuff )
            {
                if( obj.statusData.Spec.attackProportion > 0.0f || obj.statusData.Spec.attackValue > 0 )
                {
                    rmvList.Add( obj );
                }
            }
            // Clear : 공격,방어력 증가 및 Dot
            if ( activeSkill.stateClear.AttUp_DefUp_DotHeal == true && obj.statusData.StatusType == SkillStatusData.StatusTypes.Buff )
            {
                if ( obj.statusData.Spec.attackProportion > 0.0f || obj.statusData.Spec.attackValue > 0 )
                {
                    rmvList.Add( obj );
                }
            }
            // 모든 상태 소거
            if ( activeSkill.stateClear.AllState == true )
            {
                rmvList.Add( obj );
            }
        }

        foreach ( StateObject rmvObj in rmvList )
        {
            if ( rmvObj.effect != null )
            {
                GameObject.Destroy( rmvObj.effect );
            }
            stateObjectList.Remove( rmvObj );
        }
        return rmvList.Count;
    }

    /// <summary>
    /// Destroys every entry's effect, then walks back from the newest entry and spawns the effect
    /// of the first one that has a mesh path and whose object is created, so at most one effect
    /// shows.
    /// </summary>
    private void UpdateEffect()
    {
        foreach ( StateObject obj in stateObjectList )
        {
            if( obj.effect != null )
            {
                GameObject.Destroy( obj.effect );
                obj.effect = null;
            }
        }
        // The reverse loop and the break make the newest status win; if its asset fails to load,
        // the next older entry is tried.
        for ( int i = stateObjectList.Count - 1; i >= 0; i-- )
        {
            StateObject obj = stateObjectList[i];
            if ( string.IsNullOrEmpty( obj.statusData.MeshPath ) == false && obj.effect == null )
            {
                obj.effect = AssetObject.CreateGameObject( obj.statusData.MeshPath, obj.effectPoint.transform, true );
                if ( obj.effect != null )
                {
                    // Places the new object on the effect point it is parented to.
                    obj.effect.transform.position = obj.effectPoint.transform.position;
                    break;
                }
            }
        }
    }
}
