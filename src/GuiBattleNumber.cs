/*
 * ShowNumber adds a label child placed at the character's screen position. Update moves every live
 * label up, fades it, and destroys it after lifeTime seconds.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Damage, heal and combo numbers that rise from a character and fade out.
/// </summary>
public sealed class GuiBattleNumber : MonoBehaviour
{
	public enum FontTypes
	{
		HealthDamageNormal,
		HealthDamageCrit,
		HealthHealNormal,
		HealthHealCrit,
		ManaHealNormal,
		Combo
	}

	private class Number
	{
		public UILabel label;
		public float time;
	}

	private const float lifeTime = 1.0f;
	private const float riseSpeed = 60.0f;
	private readonly string missKey = "10220";

	private List<Number> numberList = new List<Number>();

	public void ShowNumber(FontTypes fontType, BaseCharacter character, int number, bool miss)
	{
		if (character == null)
		{
			return;
		}
		GameObject numberObject = NGUITools.AddChild(gameObject);
		numberObject.name = "BattleNumber";
		UILabel label = numberObject.AddComponent<UILabel>();
		// A negative value shows without its sign, so -120 shows as 120; a miss shows the
		// localized text instead of a number.
		label.text = miss ? Localization.instance.Get(missKey) : Mathf.Abs(number).ToString();
		label.color = GetColor(fontType);
		if (fontType == FontTypes.HealthDamageCrit || fontType == FontTypes.HealthHealCrit || fontType == FontTypes.Combo)
		{
			numberObject.transform.localScale = Vector3.one * 1.5f;
		}
		UIRoot root = NGUITools.FindInParents<UIRoot>(gameObject);
		if (root != null)
		{
			// The position is set once at spawn, so the number does not follow the character
			// afterwards; without a UIRoot it stays where AddChild put it.
			numberObject.transform.localPosition = GlobalUtility.WorldToScreenPointForNGUI(root, character.GetSelectPosition());
		}
		Number item = new Number();
		item.label = label;
		numberList.Add(item);
	}

	private static Color GetColor(FontTypes fontType)
	{
		switch (fontType)
		{
			case FontTypes.HealthHealNormal:
			case FontTypes.HealthHealCrit:
				return Color.green;
			case FontTypes.ManaHealNormal:
				return Color.blue;
			case FontTypes.Combo:
				return Color.yellow;
			default:
				// Damage, normal or critical, falls through to white.
				return Color.white;
		}
	}

	private void Update()
	{
		// Walking backwards keeps RemoveAt from skipping entries, and a label destroyed elsewhere
		// is simply dropped.
		for (int i = numberList.Count - 1; i >= 0; --i)
		{
			Number item = numberList[i];
			item.time += Time.deltaTime;
			if (item.label == null || item.time >= lifeTime)
			{
				if (item.label != null)
				{
					Destroy(item.label.gameObject);
				}
				numberList.RemoveAt(i);
				continue;
			}
			item.label.transform.localPosition += Vector3.up * riseSpeed * Time.deltaTime;
			// At 0.25 s a number has risen 15 units and has alpha 0.75.
			item.label.alpha = 1.0f - item.time / lifeTime;
		}
	}
}
