using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rules of the touch combo: the ring pattern, the damage ratio and armor pieces won by the hits,
/// and the hits an enemy lands on its own.
/// </summary>
public sealed class ComboData
{
	/// <summary>
	/// Touch targets on the combo screen, numbered 1 to 81.
	/// </summary>
	public const int TouchPointCount = 81;

	public const int MaxComboCount = 7;

	/// <summary>
	/// One distinct target per gauge step, in touch order.
	/// </summary>
	public List<int> GetPattern(LogicCharacterType targetType, ElementTypes elementType, int gaugeCount)
	{
		List<int> points = new List<int>();
		for (int i = 1; i <= TouchPointCount; i++)
		{
			points.Add(i);
		}
		List<int> pattern = new List<int>();
		for (int i = 0; i < gaugeCount && points.Count > 0; i++)
		{
			int pick = Random.Range(0, points.Count);
			pattern.Add(points[pick]);
			points.RemoveAt(pick);
		}
		return pattern;
	}

	/// <summary>
	/// Damage ratio: 1.09^n for a full combo, else n × 0.24 + 1.1; no hit gives 0 (no combo).
	/// </summary>
	public float GetComboValue(int successCount, bool isFullCombo)
	{
		if (successCount <= 0)
		{
			return 0f;
		}
		return isFullCombo ? Mathf.Pow(1.09f, successCount) : (successCount * 0.24f + 1.1f);
	}

	/// <summary>
	/// Armor pieces broken: one per two hits.
	/// </summary>
	public int GetComboValue(int successCount)
	{
		return (successCount > 0) ? successCount / 2 : 0;
	}

	public int GetAutoComboCount()
	{
		return Random.Range(0, MaxComboCount + 1);
	}
}
