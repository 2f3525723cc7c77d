/*
 * Gathers the battle formulas: unit conversions, damage, element resistance, critical, combo, hit
 * and success rolls, and healing. Most integer tuning values are permillage, where 1000 means 1.0,
 * and are turned into multipliers through GetIntToPermillage. The formulas are separate steps
 * whose order is up to the caller, such as a base damage from GetDamageValue later passed through
 * element, critical or combo adjustment. Each step can report its intermediate values through
 * WriteLog.
 */
#define BATTLE_CALCULATOR_LOG

using UnityEngine;
using System;
using System.Diagnostics;

public static class BattleCalculator
{
	/// <summary>
	/// Toggled only through EnableLog and checked only inside WriteLog.
	/// </summary>
	private static bool enbleLog = false;
	public static void EnableLog(bool enable)
	{
		enbleLog = enable;
	}

	//value => 100 - 1%
	public static float GetIntToPercentage(int value)
	{
		return (float)value / 100.0f;
	}
	
	//value => 1% - 100
	public static int GetPercentageToInt(float value)
	{
		// The cast truncates toward zero, so 0.999f gives 99, not 100.
		return (int)(value * 100.0f);
	}

	//value => 1000 - 1%
	public static float GetIntToPermillage(int value)
	{
		return (float)value / 1000.0f;
	}
	
	//value => 1% - 1000
	public static int GetPermillageToInt(float value)
	{
		return (int)(value * 1000.0f);
	}

	//exp) "hit1@100"
	public static int GetIntHitValueFromAnimationEventMessage(string message)
	{
		// For "hit1@100" the text after the last '@' is "100", giving 100; a bare "hit" (length 3)
		// gives 1; a message without "hit" gives 0. A non-numeric suffix makes Convert.ToInt32
		// throw a FormatException.
		if (message.Contains("hit"))
		{
			if (message.Length > 3 && message.Contains("@"))
			{
				string tempString = message.Substring(message.LastIndexOf("@") + 1);
				return Convert.ToInt32(tempString);
			}
			else
			{
				return 1;
			}
		}

		return 0;
	}

	//exp) "hit1@100"
	public static float GetPercentageHitValueFromAnimationEventMessage(string message)
	{
		int value = GetIntHitValueFromAnimationEventMessage(message);
		return GetIntToPercentage(value);
	}

	/// <summary> 콤보 데미지 계산 </summary>
	public static int GetComboValue(float comboValue, int damage)
	{
		float comboDamage = damage * comboValue;
		WriteLog(string.Format("ComboDamage({0}) = FinalDamage({1}) * comboVlaue({2})", comboDamage, damage, comboValue));
		return (int)comboDamage;
	}

	/// <summary> 속성 저항 계산 </summary>
	public static int GetElementValue(int damage, ElementTypes attack, ElementTypes defence, int elementCount, PassiveAbility passiveAbility)
	{
		// The table resistance raises damage and the passive resistance lowers it. For example,
		// damage 1000, table value 200 and passive value 100 give 1000 + 200 - 100 = 1100.
		float dama = (float)damage;
		int val = ElementData.GetElementResistance(attack, defence, elementCount);
		float res1 = dama * GetIntToPermillage(val);
		float res2 = dama * GetIntToPermillage(passiveAbility.elementRegistProporation);
		int finalDamage = (int)(dama + res1 - res2);

		WriteLog(string.Format("RegistDamage({0}) = Damage({1}) + Registance1({2}) - Registance2({3}) :: "
					 + "ElementCount({4}) << Passive({5})",
		                       finalDamage, dama, res1, res2, 
		                       elementCount, passiveAbility.elementRegistProporation
		                     )
		);

		return finalDamage;
	}

	/// <summary> 속성 저항 계산 </summary>
	public static int GetElementStepValue(int damage, ElementTypes attack, ElementTypes defence, int stepCount)
	{
		float dama = (float)damage;
		int val = ElementData.GetElementResistanceStep(attack, defence, stepCount);
		float res = dama * GetIntToPermillage(val);
		int finalDamage = (int)(dama + res);

		WriteLog(string.Format("RegistDamage({0}) = Damage({1}) + Registance({2}) :: "
		                       + "ElementStep({3})",
		                       finalDamage, dama, res,
		                       stepCount
		)
		);

		return finalDamage;
	}

	/// <summary> 크리티컬 계산 </summary>
	public static int GetCriticalValue(int damage, float criticalRatio)
	{
		float dama = (float)damage;
		float crit = dama * criticalRatio;
		int finalDamage = (int)(dama + crit);

		WriteLog(string.Format("Critical({0}) = Damage({1}) * Ratio({2})", crit, dama, criticalRatio));
		WriteLog(string.Format("FinalDamage({0}) = Damage({1}) + Critical({2})", finalDamage, dama, crit));
		WriteLog("Damage Calculate.");

		return finalDamage;
	}

	/// <summary> 도트 데미지 계산 </summary>
	public static int GetDotDamageValue(int dotDamage, float hitValue)
	{
		int hitDamage = (int)(dotDamage * hitValue);
		
		WriteLog(string.Format("DotDamage({0}) = DotDamage({1}) * HitValue({2})", hitDamage, dotDamage, hitValue));	

		return hitDamage;
	}

	#region GET_RESULT
	public static int GetDamageValue(int attack, int defence, float hitValue)
	{
		// With the defaults, A and C are 0, B is 1.0 and D is 0.25. So attack 200 against defence
		// 400 gives 200 - 100 = 100 before hitValue is applied.
		return BattleCalculator.GetDamageValue(attack, defence, hitValue, 0, 1000, 0, 250);
	}
	
	/// <summary> 최종 데미지 계산 </summary>
	public static int GetDamageValue(int attack, int defence, float hitValue, int a, int b, int c, int d)
	{
		float attackPoint = GetIntToPermillage(a);
		float attackRate = GetIntToPermillage(b);
		float defencePoint = GetIntToPermillage(c);
		float defenceRate = GetIntToPermillage(d);

		float realAttack = (attack + attackPoint) * attackRate;
		// Damage never drops below a tenth of the real attack. For example, attack 200 against
		// defence 1000 gives 200 - 250 = -50, which is raised to 20.
		float minAttack = realAttack * 0.1f;
		float realDefence = (defence + defencePoint) * defenceRate;
		float realDamage = realAttack - realDefence;
		if (realDamage < minAttack)
		{
			realDamage = minAttack;
		}
		
		int hitDamage = (int)(realDamage * hitValue);
		
		// A negative result can come only from a negative attack or hitValue, and it is clamped to
		// 0.
		if (hitDamage < 0)
			hitDamage = 0;
		
		WriteLog(string.Format("RealAttack({0}) = (Attack({1}) + A({2})) * B({3})", realAttack, attack, attackPoint, attackRate));	
		WriteLog(string.Format("RealDefence({0}) = (Defence({1}) + A({2})) * B({3})", realDefence, defence, defencePoint, defenceRate));
		WriteLog(string.Format("RealDamage({0}) = RealAttack({1}) - RealDefence({2})", realDamage, realAttack, realDefence));
		WriteLog(string.Format("HitDamage({0}) = RealDamage({1}) * HitValue({2})", hitDamage, realDamage, hitValue));
		
		return hitDamage;
	}
	#endregion

	#region GET_ATTACK
	public static int GetAttackValue(float damageProportion, int attack)
	{
		int dmg = (int)((float)damageProportion * (float)attack);
		WriteLog(string.Format("FinalPower({0}) = D.Prop({1}) * Attack({2})", dmg, damageProportion, attack));
		return dmg;
	}

	public static int GetDotAttackValue(SkillStatusData statusData, int attack)
	{
		int dmg = (int)(statusData.Spec.dotDamageProportion * (float)attack) + statusData.Spec.dotDamageValue;
		WriteLog(string.Format("DotPower({0}) = (D.Prop({1}) * Attack({2})) + Value({3})",
		                       dmg, statusData.Spec.dotDamageProportion, attack, statusData.Spec.dotDamageValue));
		return dmg;
	}

	public static int GetComboValue(int attack, float powerRatio, int comboCount)
	{
		// With the defaults, the seventh combo multiplies by 7 * 0.24 + 1.1 = 2.78. So attack 100
		// at ratio 1 gives 278, and any other count gives 100.
		return GetComboValue(attack, powerRatio, comboCount, 240, 1100);
	}

	public static int GetComboValue(int attack, float powerRatio, int comboCount, int a, int b)
	{
		float baseValue1 = GetIntToPermillage(a);
		float baseValue2 = GetIntToPermillage(b);

		// Only a count of exactly 7 gets the bonus, and counts above 7 fall back to the plain
		// value.
		if (comboCount == 7)
		{
			//최대 콤보값
			return Mathf.RoundToInt(attack * powerRatio * ((comboCount * baseValue1) + baseValue2));
		}
		else
		{
			return Mathf.RoundToInt(attack * powerRatio);
		}
	}
	#endregion

	/// <summary> 명중 결과 체크 </summary>
	public static bool IsHit(int hitPoint, int avoidPoint)
	{
		int value = hitPoint - avoidPoint;
		// Differences of 1000 or more always hit, and differences of 0 or less never hit.
		// Random.Range with int arguments returns 0 to 999, so a difference of 300 hits on 300 of
		// 1000 outcomes.
		if (value >= 1000)
			return true;
		
		float rate = UnityEngine.Random.Range(0, 1000);
		
		if (rate < value)
			return true;
		
		return false;
	}

	/// <summary> 성공체크 </summary>
	public static bool IsSuccess(int value)
	{
		// Value is a permillage chance: 250 succeeds on 250 of the 1000 possible rolls, 1000 or
		// more always succeeds, and 0 or less never does.
		float rate = UnityEngine.Random.Range(0, 1000);
		if (rate < value)
			return true;
		
		return false;
	}

	/// <summary> 브레이크 카운트 계산, 파이어, 콤보마다 리치코드에 사용됨 </summary>
	public static int GetBreakCount(int comboCount)
	{
		int resultComboCount = 0;
		// Counts of 0 or 1 give 0, and above that the result is one less, so 5 gives 4.
		if (comboCount < 2)
		{
			resultComboCount = 0;
		}
		else
		{
			resultComboCount = comboCount - 1;
		}
		return resultComboCount;
	}

	/// <summary> 데스블로에서 회복율 계산(50%)  </summary>
	public static int GetHealValueDeathblow(int value)
	{
		return (int)((float)value * 0.5f);
	}

	/// <summary> 회복 포션 체력 계산 </summary>
	public static int GetPotionValule(int target, int value)
	{
		// Value is a permillage of the target, so target 2000 with value 250 heals 500.
		return (int)((float)target * (value/1000.0f ) );
	}

	/// <summary> 각종 어빌리티에 의한 포인트 및 비율 적용하여 최종 포인트 계산 </summary>
	public static int GetHyperPoint(int point, float ratio, int value)
	{
		// A ratio of 0 means "no scaling", not "zero". The ratio is applied before the flat bonus,
		// so point 100, ratio 1.5 and value 20 give 170.
		if (ratio != 0)
		{
			point = (int)((float)point * ratio);
		}

		if (value != 0)
		{
			point = point + value;
		}

		return point;
	}

	/// <summary> 각종 어빌리티에 의한 퍼미리지 및 비율 적용하여 최종 퍼미리지 계산 </summary>
	public static float GetHyperPoint(float point, float ratio, int value)
	{
		// Follows the same order and zero rules as the integer overload, but without truncation.
		if (ratio != 0)
		{
			point = point * ratio;
		}
		
		if (value != 0)
		{
			point = point + value;
		}
		
		return point;
	}


	/// <summary>
	/// Calls are kept only where BATTLE_CALCULATOR_LOG is defined, which this file does at its top,
	/// and enbleLog then gates the body at run time.
	/// </summary>
	[Conditional("BATTLE_CALCULATOR_LOG")]
	public static void WriteLog(string message)
	{
		if (enbleLog == false)
			return;
	}
}
