using UnityEngine;

/// <summary>
/// 전투시 나타나는 몬스터 꺽쇠.
/// </summary>
public class GuiMonsterHPBar : MonoBehaviour
{
	/// <summary>
	/// UICollection on the same GameObject; every label, slider and sprite below is looked up from
	/// it by name.
	/// </summary>
	private UICollection monsterHPBarUI;

	public UICollection MonsterHPBar
	{
		get { return monsterHPBarUI; }
	}

	private void Awake()
	{
		monsterHPBarUI = GetComponent<UICollection>();
	}

	private void OnDestroy()
	{
	}

	/// <summary>
	/// 몬스터 (이름, 레벨) 초기화. 몬스터 정보에 있는 레벨 앞에 색을 주어 타입별로 색을 다르게 준다.
	/// </summary>
	/// <param name='name'> 이름. </param>
	/// <param name='level'> 레벨. </param>
	/// <param name='monsterType'> 몬스터 타입(보통,정예,보스) </param>
	/// <param name='nolevel'> 몬스터 type이 레이드일경우,레벨 표시 금지 boolean값.</param>
	public void SetName(string name,int level,MonsterData.MonsterTypes monsterType, bool nolevel)
	{
		// Starts empty, so a type not listed below gets no colour tag and the label keeps its
		// default colour.
		string txt_monsterName = string.Empty;
		// Each case picks an NGUI colour tag that prefixes the whole label text; Boss and Raid
		// share the same tag.
		switch(monsterType)
		{
		case MonsterData.MonsterTypes.Normal:
			txt_monsterName = "[c0beb6]";
			break;
		case MonsterData.MonsterTypes.Elite:
			txt_monsterName = "[d9b1ff]";
			break;
		case MonsterData.MonsterTypes.Boss:
			txt_monsterName = "[ffcf2a]";
			break;
		case MonsterData.MonsterTypes.Raid:
			txt_monsterName = "[ffcf2a]";
			break;
		}
		// Example: Elite, level 12, name "Orc" gives "[d9b1ff]LV12 Orc"; with nolevel set it gives
		// "[d9b1ff] Orc".
		if(!nolevel)
			monsterHPBarUI.GetLabel("Label_MonsterName").text = txt_monsterName + "LV" + level.ToString() + " " + name;
		else
			monsterHPBarUI.GetLabel("Label_MonsterName").text = txt_monsterName + " " + name;
	}

	/// <summary>
	/// 체력 초기화.
	/// </summary>
	/// <param name='monName'> 몬스터 이름. </param>
	/// <param name='current'> 현재 체력. </param>
	/// <param name='max'> 최대 체력. </param>
	public void SetSlider(string monName, float current, float max)
	{
		monsterHPBarUI.GetSliderDouble("Slider_HPBar").InitSlider(current, max);
		// The value label shows max here; ChangeSlider later replaces it with the running value.
		monsterHPBarUI.GetLabel("Label_SliderValue").text = max.ToString();
	}
	
	/// <summary>
	/// 체력 변경.
	/// </summary>
	/// <param name='value'> 변경 값. </param>
	public void ChangeSlider(float value)
	{
		SliderControlDouble sliderControl = null;
		sliderControl = monsterHPBarUI.GetSliderDouble("Slider_HPBar");
		// Clamps the delta so the bar stays within 0..Max. Example: Current 30, Max 100, value -50
		// becomes -30 and the label shows 0.
		if(sliderControl.Current + value > sliderControl.Max)
			value = sliderControl.Max - sliderControl.Current;
		else if(sliderControl.Current + value < 0)
			value = -1 * sliderControl.Current;

		// The label is computed from the clamped delta before the slider changes, because Current
		// still holds the old value here.
		monsterHPBarUI.GetLabel("Label_SliderValue").text = (sliderControl.Current + value).ToString();
		sliderControl.ChangeSlider(value);
	}

	/// <summary>
	/// 몬스터 속성에 따른 아이콘 변경 함수.
	/// </summary>
	/// <param name='attribute'> 속성표시자료. </param>
	public void ChangeAttributeIcon(ElementTypes attribute)
	{
		//아이콘 이미지 변경
		UISprite element = monsterHPBarUI.GetSprite("Sprite_Element");
		// Without the sprite nothing changes; an element not listed below keeps the previous
		// sprite name.
		if (element == null) 
			return;

		switch(attribute)
		{
		case ElementTypes.Earth:
			element.spriteName = "ItemCardicon_Attribute_Land";
			break;
		case ElementTypes.Fire:
			element.spriteName = "ItemCardicon_Attribute_Fire";
			break;
		case ElementTypes.Water:
			element.spriteName = "ItemCardicon_Attribute_Water";
			break;
		case ElementTypes.Wind:
			element.spriteName = "ItemCardicon_Attribute_Wind";
			break;
		case ElementTypes.None:
			element.spriteName = "ItemCardicon_Attribute_Nothing";
			break;
		}
		// Resizes to the chosen sprite's native size so icons of different sizes are not
		// stretched.
		element.MakePixelPerfect ();
	}
	/// <summary>
	/// 몬스터 타입에 따른 게이지바 배경 함수
	/// </summary>
	/// <param name='monsterType'> 몬스터 타입. </param>
	public void ChangeBackGround(MonsterData.MonsterTypes monsterType)
	{
		//몬스터 타입 별 이미지 변경.
		UISprite HPBarBg = monsterHPBarUI.GetSprite("Sprite_BarBackground");
		// Same rule as the element icon: no sprite, no change; an unlisted type keeps the previous
		// background.
		if (HPBarBg == null) 
			return;
		switch(monsterType)
		{
		case MonsterData.MonsterTypes.Normal:
			HPBarBg.spriteName = "sld_Forward_background";
			break;
		case MonsterData.MonsterTypes.Elite:
			HPBarBg.spriteName = "EliteMonsterBarBg";
			break;
		case MonsterData.MonsterTypes.Boss:
			HPBarBg.spriteName = "BossMonsterBarBg";
			break;
		case MonsterData.MonsterTypes.Raid:
			HPBarBg.spriteName = "RiadMonsterBarBg";
			break;
		}
		HPBarBg.MakePixelPerfect();
	}
}
