/*
 * Drives the enemy health display. It has one total gauge, found among the children in Awake, and
 * optional per-character gauges built from a prefab and kept in a dictionary keyed by character.
 * SetEnemy and SetMonster zero the running totals and set up the total gauge, AddMonster adds more
 * health to it, and AddHealth applies a clamped change to one character's gauge and, if asked, to
 * the total. While per-character gauges are shown, Update moves each one every frame to follow its
 * character on screen. Awake has to run before the other methods, since they use totalHealthGauge
 * and offsetObject.
 */
using UnityEngine;

using System.Collections.Generic;

public sealed class GuiBattleEnemyBoard : MonoBehaviour
{
	// member
	private string	title = null;
	private ElementTypes	elementType = ElementTypes.None;
	/// <summary>
	/// The total health sums of all enemies added since the last SetEnemy or SetMonster;
	/// ResetHealth sets both back to zero.
	/// </summary>
	private int  	totalHealthPoint = 0;
	private int  	totalHealthCapacity = 0;

	// widget
	private GuiMonsterHPBar totalHealthGauge = null;

	/// <summary>
	/// Set by ShowHealthGauge; Update moves the per-character gauges only while it is true.
	/// </summary>
	private bool showHealthGauges = false;

	/// <summary>
	/// The value is the slider inside each gauge, and its parent object is what gets shown, hidden
	/// and destroyed. A character can be added only once, because Dictionary.Add throws on a
	/// duplicate key.
	/// </summary>
	private Dictionary<BaseCharacter, SliderControlSingle> healthGauges = new Dictionary<BaseCharacter, SliderControlSingle>();
	
	/// <summary>
	/// Name of the child transform on a character where its gauge is anchored.
	/// </summary>
	private readonly string healthPositionName = "fx_hp_point";

	// Ver.03 힘드어 박스 위치를 조정한다
	private GameObject offsetObject = null;

	// method
	public void Show(bool show)
	{
		// Showing moves the box down 300 units and hiding moves it up 300, so calls have to
		// alternate. Two Show(true) calls in a row leave it 600 lower.
		if (show == true)
		{
			offsetObject.transform.localPosition = Vector.Y(offsetObject.transform.localPosition, offsetObject.transform.localPosition.y - 300);
		}
		else
		{
			offsetObject.transform.localPosition = Vector.Y(offsetObject.transform.localPosition, offsetObject.transform.localPosition.y + 300);

		}
	}

	/// <summary>
	/// Accepts only a character of type Player. The total gauge gets the Raid background and always
	/// shows the level. Returns false for other types, or when a per-character gauge was requested
	/// and could not be built.
	/// </summary>
	public bool SetEnemy(PlayerCharacter player, bool healthGauge)
	{
		if (player.Type == LogicCharacterType.Player)
		{
			// this is for Pvp
			title = player.AvatarData.Name;
			elementType = player.AvatarData.DefenceElementType;

			ResetHealth();
			totalHealthGauge.SetName(player.AvatarData.Name, player.Level, MonsterData.MonsterTypes.Raid, false);
			AddHealth(player.AvatarData.Ability.health, player.AvatarData.Ability.health);
			totalHealthGauge.ChangeAttributeIcon(elementType);
			totalHealthGauge.ChangeBackGround(MonsterData.MonsterTypes.Raid);
			totalHealthGauge.gameObject.SetActive(true);
			
			if (healthGauge == true)
			{
				int capacity = player.AvatarData.Ability.health;				
				return InsertCharacter(player, capacity, capacity);
			}

			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Accepts only a character of type Monster. Its own monster type sets the background, and
	/// nolevel is passed to the gauge. The return value follows the same rules as SetEnemy.
	/// </summary>
	public bool SetMonster(MonsterCharacter monster, bool healthGauge, bool nolevel)
	{
		if (monster.Type == LogicCharacterType.Monster)
		{
			title = monster.MonsterData.Name;
			elementType = monster.MonsterData.ElementType;

			ResetHealth();
			totalHealthGauge.SetName(monster.MonsterData.Name, monster.Level, monster.MonsterData.MonsterType, nolevel);
			AddHealth(monster.MonsterSpec.ability.health, monster.MonsterSpec.ability.health);
			totalHealthGauge.ChangeAttributeIcon(elementType);
			totalHealthGauge.ChangeBackGround(monster.MonsterData.MonsterType);
			totalHealthGauge.gameObject.SetActive(true);
			
			if (healthGauge == true)
			{
				int capacity = monster.MonsterSpec.ability.health;				
				return InsertCharacter(monster, capacity, capacity);
			}
			
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Adds another monster without resetting the totals; total decides whether its health also
	/// goes into the total gauge. Returns false for null.
	/// </summary>
	public bool AddMonster(MonsterCharacter monster, bool healthGauge, bool total)
	{
		if (null != monster)
		{
			int capacity = monster.MonsterSpec.ability.health;
			
			if (total == true)
			{
				AddHealth(capacity, capacity);
			}

			if (healthGauge == true)
			{				
				return InsertCharacter(monster, capacity, capacity);
			}

			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns false when the character has no gauge or its gauge is null. Otherwise the whole
	/// gauge object, the slider's parent, is destroyed.
	/// </summary>
	public bool RemoveCharacter(BaseCharacter character)
	{
		if (healthGauges.ContainsKey(character))
		{
			SliderControlSingle gauge = healthGauges[character];
			
			if (null != gauge)
			{
				if (healthGauges.Remove(character))
				{
					// 캐릭터별 HP는 다른 곳에서 관리하므로 totalHealth는 수정하지 않는다				
					Object.Destroy(gauge.transform.parent.gameObject);
					return true;
				}
			}
		}

		return false;
	}
	
	public void ShowHealthGauge (bool show)
	{
		showHealthGauges = show;
		
		foreach (KeyValuePair<BaseCharacter, SliderControlSingle> item in healthGauges)
		{
			item.Value.transform.parent.gameObject.SetActive(show);
		}
	}
	
	public void DestoryAllHealthGauge ()
	{
		foreach (KeyValuePair<BaseCharacter, SliderControlSingle> item in healthGauges)
		{
			Object.Destroy(item.Value.transform.parent.gameObject);
		}		
		healthGauges.Clear();
	}
	
	/// <summary>
	/// Finds the anchor child on the character, converts its world position to GUI coordinates and
	/// places a new gauge there. The gauge starts hidden until ShowHealthGauge reveals it. Returns
	/// false if the anchor, the created object or the slider is missing.
	/// </summary>
	private bool InsertCharacter(BaseCharacter character, int current, int max)
	{
		Transform target = GlobalUtility.FindTransformByName(character.gameObject.transform, healthPositionName);
		
		if (target != null)
		{
			// 캐릭터별 HP 게이지를 생성한다
			string healthGaugePath = "GUI/SubMonsterHPBar.prefab";
			GameObject item = AssetObject.CreateGameObject(healthGaugePath);
			
			if (null != item)
			{
				// HP 게이지의 Transform을 설정한다
				Vector3 screenPos = MonoSingleton<GuiFrame>.Instant.GetWorldToScreenPoint(target.position);

				// On 4:3 screens the gauge is moved 78 units lower; UpdateHealthGauge repeats the
				// same shift.
				if (ScreenDevice.Ratio.x == 4.0f && ScreenDevice.Ratio.y == 3.0f)
				{
					screenPos.y += -78.0f;
				}
				
				item.transform.parent = gameObject.transform;
				
				item.transform.localPosition = screenPos;
				item.transform.localScale = new Vector3(.25f, .5f, 1f);
				item.transform.eulerAngles = Vector3.zero;
				
				// 숫자를 증가시킬 Slider를 찾는다
				SliderControlSingle gauge = item.GetComponentInChildren<SliderControlSingle>();
				
				if (null != gauge)
				{
					gauge.InitSlider(current, max);
					gauge.transform.parent.gameObject.SetActive(false);
					healthGauges.Add(character, gauge);
					return true;
				}
			}
		}

		return false;
	}

	void Awake()
	{
		totalHealthGauge = gameObject.GetComponentInChildren<GuiMonsterHPBar>();

		if (null != totalHealthGauge)
		{
			offsetObject = AssetObject.FindGameObject(totalHealthGauge.gameObject, "offset_QuestMonsterHpBar");

			totalHealthGauge.gameObject.SetActive(false);
		}
	}
	
	void Update()
	{
		if (showHealthGauges == true)
		{
			UpdateHealthGauge();
		}
	}
	
	/// <summary>
	/// Adds to both running sums and redraws the total gauge. Reset passes a capacity of 0 so that
	/// points are added without adding capacity.
	/// </summary>
	private void AddHealth(int health, int capacity)
	{
		// 값이 증가된 만큼 TotalHealth에 반영한다
		totalHealthPoint += health;
		totalHealthCapacity += capacity;
		totalHealthGauge.SetSlider(title, totalHealthPoint, totalHealthCapacity);
	}

	/// <summary>
	/// Clamps the change so the gauge stays within 0 and its maximum. With current 30 and max 100,
	/// -50 becomes -30 and +80 becomes +70. The clamped value also goes to the total; if the
	/// character has no gauge, the total gets the value unclamped.
	/// </summary>
	public void AddHealth(BaseCharacter character, int value, bool total)
	{
		foreach (KeyValuePair<BaseCharacter, SliderControlSingle> item in healthGauges)
		{
			if (item.Key == character)
			{
				// HP는 0 이상 Max 이하를 유지해야 한다				
				int maxValue = item.Value.GetTotalValue();
				int curValue = item.Value.GetCurrentValue();

				int sumValue = curValue + value;
				
				if (sumValue < 0)
				{
					value = -curValue;
				}
				
				if (sumValue > maxValue)
				{
					value = maxValue - curValue;
				}

				item.Value.ChangeSlider(value);
				break;
			}
		}

		if (total == true)
		{
			totalHealthPoint += value;
			totalHealthGauge.ChangeSlider(value);
		}
	}

	/// <summary>
	/// For a monster, refills its gauge to its spec health times healthRatio, truncated, e.g. 1000
	/// × 0.35 = 350, keeping the gauge's maximum. With gauge true the same amount is added to the
	/// total points. A non-monster gets a gauge value of 0.
	/// </summary>
	public void Reset(BaseCharacter character, float healthRatio, bool gauge)
	{
		foreach (KeyValuePair<BaseCharacter, SliderControlSingle> item in healthGauges)
		{
			if (item.Key == character)
			{
				int health = 0;
				MonsterCharacter monster = character as MonsterCharacter;

				if (null != monster)
				{
					health = (int)(monster.MonsterSpec.ability.health * healthRatio);

					if (gauge == true)
					{
						AddHealth(health, 0);
					}
				}

				item.Value.InitSlider(health, item.Value.Max);
			}
		}
	}
	
	private void ResetHealth()
	{
		totalHealthPoint = 0;
		totalHealthCapacity = 0;
	}
	
	/// <summary>
	/// Positions are recalculated every frame; a gauge whose character or anchor is missing keeps
	/// its last position.
	/// </summary>
	private void UpdateHealthGauge()
	{
		foreach (KeyValuePair<BaseCharacter, SliderControlSingle> item in healthGauges)
		{
			BaseCharacter character = item.Key;
			
			if (null != character)
			{
				Transform target = GlobalUtility.FindTransformByName(character.gameObject.transform, healthPositionName);
				
				if (target != null)
				{
					// Character의 좌표가 바뀔수 있으므로 주기적으로 체크해야 한다
					// 3D -> 스크린 -> GUI 좌표계 변환
					Vector3 screenPos = MonoSingleton<GuiFrame>.Instant.GetWorldToScreenPoint(target.position);
					if (ScreenDevice.Ratio.x == 4.0f && ScreenDevice.Ratio.y == 3.0f)
					{
						screenPos.y += -78.0f;
					}

					item.Value.transform.parent.gameObject.transform.localPosition = screenPos;
				}
			}
		}
	}
}
