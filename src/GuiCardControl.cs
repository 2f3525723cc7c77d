/*
 * Drives one card widget (front and back faces, stat labels, gauge, stars, icons and puzzle
 * pieces) through the UICollection on the same GameObject, which Awake caches and every other
 * method reads. SwitchUIMode stores the mode and chooses which groups are visible. ShowCard
 * records which face is up; later icon and star calls read that mode and face, so callers should
 * switch mode and show a face before filling in content. Stat rows come either as bare values or
 * as values compared with another figure, and the Update*StatInfo methods fill the current and
 * next-level rows from equipment or soul card data.
 */
using System;
using UnityEngine;

public class GuiCardControl : MonoBehaviour
{
	/// <summary>
	/// Card layout chosen by SwitchUIMode; ShowCard and SetSpriteStar also branch on it, and
	/// Monster suppresses the star row entirely.
	/// </summary>
	public enum Mode
	{
		Monster,
		ItemPotion,
		ItemEquipment,
		ItemGrowthStone
	}

	/// <summary>
	/// Extra star objects cloned by SetSpriteStar for the back face; the template star itself is
	/// not stored here.
	/// </summary>
	private readonly BetterList<GameObject> starBackPoint = new BetterList<GameObject>();

	/// <summary>
	/// Extra star objects cloned by SetSpriteStar for the front face, rebuilt on every call for
	/// that face.
	/// </summary>
	private readonly BetterList<GameObject> starFrontPoint = new BetterList<GameObject>();

	private UICollection itemCardUI;

	/// <summary>
	/// Last mode passed to SwitchUIMode; it stays Monster, the enum default, until a mode is set.
	/// </summary>
	private GuiCardControl.Mode currentMode;

	/// <summary>
	/// Face shown by the last ShowCard call; SetSpriteStar uses it to choose the front or back star
	/// row, and SwitchUIMode uses it for equipment cards.
	/// </summary>
	private bool isShowFront;

	private GameObject starPointBackObject;

	private GameObject starPointFrontObject;

	private void Update()
	{
	}

	/// <summary>
	/// Caches the UICollection from this GameObject; every other method depends on this lookup
	/// finding one.
	/// </summary>
	private void Awake()
	{
		this.starBackPoint.Clear();
		this.starFrontPoint.Clear();
		this.itemCardUI = base.GetComponent<UICollection>();
		iTweenTrigger.AttachObject(base.gameObject);
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		this.starBackPoint.Clear();
		this.starFrontPoint.Clear();
	}

	/// <summary>
	/// Sets the frame textures before toggling faces, so the chosen face already carries the graded
	/// frame.
	/// </summary>
	public void ShowCard(bool isFront, int frameGrade)
	{
		this.SetCardFrame(frameGrade);
		this.ShowCard(isFront);
	}

	/// <summary>
	/// The per-mode icon hiding runs after the faces are toggled and overrides any earlier
	/// SetAttribute or SetChacterJob call, so in those modes those icons stay hidden until they are
	/// set again.
	/// </summary>
	public void ShowCard(bool isFront)
	{
		this.isShowFront = isFront;
		base.transform.FindChild("ItemBack").gameObject.SetActive(!isFront);
		base.transform.FindChild("ItemFront").gameObject.SetActive(isFront);
		if (this.currentMode == GuiCardControl.Mode.ItemPotion)
		{
			this.itemCardUI.GetSprite("Front_Sprite_Element").enabled = false;
			this.itemCardUI.GetSprite("Front_Sprite_CharJobIcon").enabled = false;
		}
		else if (this.currentMode == GuiCardControl.Mode.ItemGrowthStone)
		{
			this.itemCardUI.GetSprite("Front_Sprite_CharJobIcon").enabled = false;
		}
	}

	/// <summary>
	/// Resets the puzzle pieces first, and only when their container is active, then deactivates
	/// the card's children.
	/// </summary>
	public void ShowNothing()
	{
		if (this.itemCardUI.GetUIGameObject("Front_Object_Piece") != null && this.itemCardUI.GetUIGameObject("Front_Object_Piece").activeSelf)
		{
			this.SetDisablePieceBliend();
		}
		this.HideCard();
	}

	/// <summary>
	/// Each mode enables the shared groups first and then adjusts them, so order matters: Monster
	/// hides the Mp row only after SetActiveAllSpecLabel has shown it, and GrowthStone reshows the
	/// gauge value text that SetActiveComplexItem(false) has just hidden.
	/// </summary>
	public void SwitchUIMode(GuiCardControl.Mode type)
	{
		this.currentMode = type;
		bool isMonster = true;
		switch (type)
		{
		case GuiCardControl.Mode.Monster:
			isMonster = true;
			this.SetActiveAllSpecLabel(true);
			this.SetActiveComplexItem(true);
			this.SetActiveMonsterSkill(true);
			this.SetLabelOptionETC(string.Empty);
			this.itemCardUI.GetUIGameObject("Front_Label_Mp").transform.parent.gameObject.SetActive(false);
			break;
		case GuiCardControl.Mode.ItemPotion:
			isMonster = false;
			this.SetActiveAllSpecLabel(true);
			this.SetActiveComplexItem(false);
			this.itemCardUI.GetUIGameObject("Front_Label_Mp").transform.parent.gameObject.SetActive(true);
			this.itemCardUI.SetActive("Front_Object_Star", false);
			break;
		case GuiCardControl.Mode.ItemGrowthStone:
			isMonster = false;
			this.SetActiveAllSpecLabel(true);
			this.SetActiveComplexItem(false);
			this.itemCardUI.GetUIGameObject("Front_Label_Mp").transform.parent.gameObject.SetActive(true);
			this.itemCardUI.GetUIGameObject("Front_Object_Gauge").transform.FindChild("txt_GageValue").gameObject.SetActive(true);
			this.itemCardUI.SetActive("Front_Object_Star", true);
			break;
		case GuiCardControl.Mode.ItemEquipment:
			isMonster = false;
			this.SetActiveAllSpecLabel(true);
			this.SetActiveComplexItem(true);
			this.SetLabelOptionETC(string.Empty);
			this.itemCardUI.GetUIGameObject("Front_Label_Mp").transform.parent.gameObject.SetActive(true);
			this.itemCardUI.SetActive("Front_Object_Star", true);
			// Face-down equipment cards drop the job icon that SetActiveComplexItem(true) enabled
			// just above.
			if (!isShowFront)
			{
				this.itemCardUI.GetSprite("Front_Sprite_CharJobIcon").enabled = false;
			}
			break;
		}
		// The monster/item split chooses the gauge artwork and which side panel shows; the back
		// star row is shown only for items.
		this.SetGageType(isMonster);
		this.itemCardUI.SetActive("Object_SideItem", !isMonster);
		this.itemCardUI.SetActive("Object_SideMonster", isMonster);
		this.itemCardUI.SetActive("Back_Object_Star", !isMonster);
	}

	/// <summary>
	/// Has no effect in Monster mode. Otherwise it rebuilds the star row of whichever face ShowCard
	/// last showed, spacing stars 25 units apart.
	/// </summary>
	public void SetSpriteStar(int count)
	{
		if (this.currentMode != GuiCardControl.Mode.Monster)
		{
			if (this.isShowFront)
			{
				this.starPointFrontObject = this.itemCardUI.GetUIGameObject("Front_Object_Star");
				this.SetSpriteStar(this.starFrontPoint, this.starPointFrontObject, count, 25f);
			}
			else
			{
				this.starPointBackObject = this.itemCardUI.GetUIGameObject("Back_Object_Star");
				this.SetSpriteStar(this.starBackPoint, this.starPointBackObject, count, 25f);
			}
		}
	}

	public void SetCardIcon(string path)
	{
		this.SetTexture(path, this.itemCardUI.GetUIComponent<UITexture>("Front_Texture_Icon"));
	}

	/// <summary>
	/// Maps each listed element to a background image file under ICON/COMMON/ and applies it behind
	/// the icon.
	/// </summary>
	public void SetCardIconBackGround(ElementTypes Attribute)
	{
		string text = string.Empty;
		switch (Attribute)
		{
		case ElementTypes.None:
			text = "UI_ITEM_BG_A_NO_CARD.png";
			break;
		case ElementTypes.Fire:
			text = "UI_ITEM_BG_A_FI_CARD.png";
			break;
		case ElementTypes.Earth:
			text = "UI_ITEM_BG_A_EA_CARD.png";
			break;
		case ElementTypes.Water:
			text = "UI_ITEM_BG_A_WA_CARD.png";
			break;
		case ElementTypes.Wind:
			text = "UI_ITEM_BG_A_WI_CARD.png";
			break;
		}
		this.SetTexture("ICON/COMMON/" + text, this.itemCardUI.GetUIComponent<UITexture>("Front_Texture_Icon_Back"));
	}

	public void SetSkillIcon(string path)
	{
		this.SetTexture(path, this.itemCardUI.GetUIComponent<UITexture>("Front_Texture_SkillIcon"));
	}

	/// <summary>
	/// Resets the puzzle overlay. Among the sprites GetComponentsInChildren returns by default
	/// (active objects only), those named PieceBlind... are switched on and all others off, the
	/// PieceLabel... labels are hidden, and finally the whole container is deactivated.
	/// </summary>
	public void SetDisablePieceBliend()
	{
		GameObject uIGameObject = this.itemCardUI.GetUIGameObject("Front_Object_Piece");
		if (uIGameObject != null)
		{
			UISprite[] componentsInChildren = uIGameObject.GetComponentsInChildren<UISprite>();
			UISprite[] array = componentsInChildren;
			for (int i = 0; i < array.Length; i++)
			{
				UISprite uISprite = array[i];
				if (uISprite.name.StartsWith("PieceBlind"))
				{
					uISprite.enabled = true;
				}
				else
				{
					uISprite.enabled = false;
				}
			}
			UILabel[] labelsInChildren = uIGameObject.GetComponentsInChildren<UILabel>();
			UILabel[] labelArray = labelsInChildren;
			for (int j = 0; j < labelArray.Length; j++)
			{
				UILabel uILabel = labelArray[j];
				if (uILabel.name.StartsWith("PieceLabel"))
				{
					uILabel.enabled = false;
				}
			}
			uIGameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Reveals one piece by number and reactivates the container. For pieceNo 2 it looks up child
	/// PieceSprite2 and then PieceBlind2 ( Sprite ), PieceFocus2 ( Sprite ) and PieceLabel2 beneath
	/// it. All of these children must exist, because FindChild results are used without null
	/// checks.
	/// </summary>
	public void SetPieceBliend(int pieceNo)
	{
		GameObject uIGameObject = this.itemCardUI.GetUIGameObject("Front_Object_Piece");
		if (uIGameObject != null)
		{
			uIGameObject.SetActive(true);
			Transform transform = uIGameObject.transform.FindChild("PieceSprite" + pieceNo);
			transform.FindChild("PieceBlind" + pieceNo + " ( Sprite )").GetComponent<UISprite>().enabled = false;
			transform.FindChild("PieceFocus" + pieceNo + " ( Sprite )").GetComponent<UISprite>().enabled = true;
			transform.FindChild("PieceLabel" + pieceNo).GetComponent<UILabel>().text = Localization.instance.Get("10106") + pieceNo;
			transform.FindChild("PieceLabel" + pieceNo).GetComponent<UILabel>().enabled = true;
		}
	}

	public void SetLabelCardName(string cardName)
	{
		this.itemCardUI.SetLabel("Front_Label_CardName", cardName);
	}

	/// <summary>
	/// Positive amounts are shown with a localized suffix appended, so 3 becomes "3" plus that
	/// text; zero or negative hides the label.
	/// </summary>
	public void SetLabelAmount(int amount)
	{
		if (amount > 0)
		{
			this.itemCardUI.GetLabel("Front_Label_Amount").enabled = true;
			this.itemCardUI.SetLabel("Front_Label_Amount", amount.ToString() + Localization.instance.Get("10168"));
		}
		else
		{
			this.itemCardUI.GetLabel("Front_Label_Amount").enabled = false;
		}
	}

	public void SetLabelSkill(string skill)
	{
		this.itemCardUI.SetLabel("Front_Label_PetSkill", skill);
	}

	public void SetLabelPetLevel(int current, int max)
	{
		// Current and max are written to separate labels, so 5 and 10 read as "Lv5" and " / Lv10".
		this.itemCardUI.SetLabel("Front_Label_PetLevel", "Lv" + current.ToString());
		this.itemCardUI.SetLabel("Front_Label_PetLevelMax", " / Lv" + max.ToString());
	}

	public void SetLabelSldGage(string text)
	{
		// Writes to the first UILabel under the gauge, using NGUI colour tags to tint the prefix
		// and the value differently.
		UILabel componentInChildren = this.itemCardUI.GetUIGameObject("Front_Object_Gauge").GetComponentInChildren<UILabel>();
		componentInChildren.text = "[fff1bf]EXP:[-] [ffcb15]" + text + "[-]";
	}

	/// <summary>
	/// Passing double.MaxValue as modifyValue prints only the value; any other value appends a
	/// coloured difference, as in SetLabelSpec.
	/// </summary>
	public void SetLabelSpecAtk(double currentValue, double modifyValue)
	{
		this.SetLabelSpec("Front_Label_Atk", currentValue, modifyValue);
	}

	public void SetLabelSpecDef(double currentValue, double modifyValue)
	{
		this.SetLabelSpec("Front_Label_Def", currentValue, modifyValue);
	}

	public void SetLabelSpecHp(double currentValue, double modifyValue)
	{
		this.SetLabelSpec("Front_Label_Hp", currentValue, modifyValue);
	}

	public void SetLabelSpecMp(double currentValue, double modifyValue)
	{
		this.SetLabelSpec("Front_Label_Mp", currentValue, modifyValue);
	}

	/// <summary>
	/// Shows or hides the whole next-level group that the Spec*NextLevel setters fill.
	/// </summary>
	public void SetActiveNextLevel(bool isActive)
	{
		this.itemCardUI.SetActive("CardSpec_NextLevel", isActive);
	}

	public void SetLabelSpecAtkNextLevel(double currentValue, double incValue, int nextlevel)
	{
		this.SetLabelSpecNext("Front_Label_AtkNext", currentValue, incValue, nextlevel);
	}

	public void SetLabelSpecDefNextLevel(double currentValue, double incValue, int nextlevel)
	{
		this.SetLabelSpecNext("Front_Label_DefNext", currentValue, incValue, nextlevel);
	}

	public void SetLabelSpecHpNextLevel(double currentValue, double incValue, int nextlevel)
	{
		this.SetLabelSpecNext("Front_Label_HpNext", currentValue, incValue, nextlevel);
	}

	public void SetLabelSpecMpNextLevel(double currentValue, double incValue, int nextlevel)
	{
		this.SetLabelSpecNext("Front_Label_MpNext", currentValue, incValue, nextlevel);
	}

	public void SetLabelOption(string option)
	{
		this.itemCardUI.SetLabel("Front_Label_Option", option);
	}

	/// <summary>
	/// Skipped when the card has no OptionETC label, so it can be called on every layout.
	/// </summary>
	public void SetLabelOptionETC(string option)
	{
		if (this.itemCardUI.GetUIGameObject("Front_Label_OptionETC") != null)
		{
			this.itemCardUI.SetLabel("Front_Label_OptionETC", option);
		}
	}

	/// <summary>
	/// Atk, Def, Hp and Mp are toggled through their parent objects, so each value's whole row
	/// shows or hides together.
	/// </summary>
	public void SetActiveAllSpecLabel(bool sw)
	{
		this.itemCardUI.SetActive("Front_Label_Option", sw);
		this.itemCardUI.GetUIGameObject("Front_Label_Atk").transform.parent.gameObject.SetActive(sw);
		this.itemCardUI.GetUIGameObject("Front_Label_Def").transform.parent.gameObject.SetActive(sw);
		this.itemCardUI.GetUIGameObject("Front_Label_Hp").transform.parent.gameObject.SetActive(sw);
		this.itemCardUI.GetUIGameObject("Front_Label_Mp").transform.parent.gameObject.SetActive(sw);
	}

	public void SetActiveOptionLabel(bool sw)
	{
		this.itemCardUI.SetActive("Front_Label_Option", sw);
	}

	public void SetActiveMonsterSkill(bool sw)
	{
		this.itemCardUI.SetActive("Front_Texture_SkillIcon", sw);
		this.itemCardUI.SetActive("Front_Label_PetSkill", sw);
	}

	/// <summary>
	/// The grade picks the front frame, while the back frame always uses the normal back image; for
	/// example grade 3 loads Texture/ItemCardFr_Boss_Front.png on the front. Both frames get the
	/// same fixed scale. Grades below 2 get the Low class icon on both faces and all others get
	/// High, so grade 1 shows Low and grade 2 shows High.
	/// </summary>
	public void SetCardFrame(int frameGrade)
	{
		UITexture uIComponent = this.itemCardUI.GetUIComponent<UITexture>("Front_Sprite_Frame");
		UITexture backFrame = this.itemCardUI.GetUIComponent<UITexture>("Back_Sprite_Frame");
		this.SetTexture("Texture/" + this.GetFrameName(frameGrade, true) + ".png", uIComponent);
		this.SetTexture("Texture/" + this.GetFrameName(frameGrade, false) + ".png", backFrame);
		uIComponent.transform.localScale = new Vector3(404f, 564f);
		backFrame.transform.localScale = new Vector3(404f, 564f);
		UISprite component = this.itemCardUI.GetUIGameObject("Front_Object_Star").transform.FindChild("ClessIcon ( Sprite )").GetComponent<UISprite>();
		UISprite backClassIcon = this.itemCardUI.GetUIGameObject("Back_Object_Star").transform.FindChild("ClessIcon ( Sprite )").GetComponent<UISprite>();
		if (frameGrade < 2)
		{
			component.spriteName = this.GetStarGradeName(false);
			backClassIcon.spriteName = this.GetStarGradeName(false);
		}
		else
		{
			component.spriteName = this.GetStarGradeName(true);
			backClassIcon.spriteName = this.GetStarGradeName(true);
		}
	}

	/// <summary>
	/// The sprite is enabled first and disabled again only for None or unlisted elements, so one
	/// call both picks the icon and decides its visibility.
	/// </summary>
	public void SetAttribute(ElementTypes attribute)
	{
		UISprite sprite = this.itemCardUI.GetSprite("Front_Sprite_Element");
		sprite.enabled = true;
		switch (attribute)
		{
		case ElementTypes.Fire:
			sprite.spriteName = "ItemCardicon_Attribute_Fire";
			break;
		case ElementTypes.Earth:
			sprite.spriteName = "ItemCardicon_Attribute_Land";
			break;
		case ElementTypes.Water:
			sprite.spriteName = "ItemCardicon_Attribute_Water";
			break;
		case ElementTypes.Wind:
			sprite.spriteName = "ItemCardicon_Attribute_Wind";
			break;
		default:
			sprite.enabled = false;
			break;
		}
	}

	/// <summary>
	/// Only Knight, Assassin and Wizard have icons; any other job hides the sprite.
	/// </summary>
	public void SetChacterJob(AvatarData.JobType job)
	{
		UISprite sprite = this.itemCardUI.GetSprite("Front_Sprite_CharJobIcon");
		sprite.enabled = true;
		switch (job)
		{
		case AvatarData.JobType.Knight:
			sprite.spriteName = "Jobicon_Warrior";
			break;
		case AvatarData.JobType.Assassin:
			sprite.spriteName = "Jobicon_Thief";
			break;
		case AvatarData.JobType.Wizard:
			sprite.spriteName = "Jobicon_Wizard";
			break;
		default:
			sprite.enabled = false;
			break;
		}
	}

	/// <summary>
	/// Roles 1 to 4 map to the four role sprites; any other number hides the icon.
	/// </summary>
	public void SetPetRole(int role)
	{
		UISprite sprite = this.itemCardUI.GetSprite("Front_Sprite_PetRole");
		sprite.enabled = true;
		switch (role)
		{
		case 1:
			sprite.spriteName = "PetAttribute_Defender";
			break;
		case 2:
			sprite.spriteName = "PetAttribute_Attacker";
			break;
		case 3:
			sprite.spriteName = "PetAttribute_Supporter";
			break;
		case 4:
			sprite.spriteName = "PetAttribute_Healer";
			break;
		default:
			sprite.enabled = false;
			break;
		}
	}

	/// <summary>
	/// Only 1 to 9 have sprites: 4 becomes ReinforceNumber_4, resized to its native size, while 0
	/// or 10 hides the parent object.
	/// </summary>
	public void SetReinforceNum(int number)
	{
		UISprite sprite = this.itemCardUI.GetSprite("Front_Sprite_ReinforceNum");
		sprite.transform.parent.gameObject.SetActive(true);
		if (1 <= number && number <= 9)
		{
			sprite.spriteName = "ReinforceNumber_" + number.ToString();
			sprite.MakePixelPerfect();
		}
		else
		{
			sprite.transform.parent.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Grades 1 to 4 map to class sprites, and the sprite is resized to native size only when a
	/// grade matched.
	/// </summary>
	public void SetPetGradeImg(int grade)
	{
		UISprite sprite = this.itemCardUI.GetSprite("Front_Sprite_PetGrade");
		sprite.enabled = true;
		switch (grade)
		{
		case 1:
			sprite.spriteName = "PetClass_Normal";
			break;
		case 2:
			sprite.spriteName = "PetClass_Elite";
			break;
		case 3:
			sprite.spriteName = "PetClass_Boss";
			break;
		case 4:
			sprite.spriteName = "PetClass_Premium";
			break;
		default:
			sprite.enabled = false;
			break;
		}
		if (sprite.enabled)
		{
			sprite.MakePixelPerfect();
		}
	}

	/// <summary>
	/// The label text is read back from the slider after it is set rather than built from the
	/// arguments, so it shows whatever values the slider stored. This call also clears the
	/// max-level marker.
	/// </summary>
	public void SetSlider(float current, float max)
	{
		this.itemCardUI.SetSingleSlider("Front_Object_Gauge", current, max);
		SliderControlSingle sliderSingle = this.itemCardUI.GetSliderSingle("Front_Object_Gauge");
		UILabel componentInChildren = this.itemCardUI.GetUIGameObject("Front_Object_Gauge").GetComponentInChildren<UILabel>();
		if (componentInChildren != null && sliderSingle != null)
		{
			componentInChildren.text = "EXP " + GlobalUtility.Add2Comma(sliderSingle.Current.ToString()) + "/" + GlobalUtility.Add2Comma(sliderSingle.Max.ToString());
		}
		if (this.itemCardUI.GetSprite("Front_Sprite_ExpMax") != null)
		{
			this.itemCardUI.GetSprite("Front_Sprite_ExpMax").enabled = false;
		}
	}

	/// <summary>
	/// Moves the gauge and refreshes the EXP text like SetSlider, but does not touch the max-level
	/// marker.
	/// </summary>
	public void ChangeSlider(float value)
	{
		this.itemCardUI.ChangeSingleSlider("Front_Object_Gauge", value);
		SliderControlSingle sliderSingle = this.itemCardUI.GetSliderSingle("Front_Object_Gauge");
		UILabel componentInChildren = this.itemCardUI.GetUIGameObject("Front_Object_Gauge").GetComponentInChildren<UILabel>();
		if (componentInChildren != null && sliderSingle != null)
		{
			componentInChildren.text = "EXP " + GlobalUtility.Add2Comma(sliderSingle.Current.ToString()) + "/" + GlobalUtility.Add2Comma(sliderSingle.Max.ToString());
		}
	}

	/// <summary>
	/// Fills the gauge completely (1 of 1), blanks the EXP text and shows the max-level marker in
	/// its place.
	/// </summary>
	public void ChangeSliderMax()
	{
		this.itemCardUI.SetSingleSlider("Front_Object_Gauge", 1f, 1f);
		UILabel componentInChildren = this.itemCardUI.GetUIGameObject("Front_Object_Gauge").GetComponentInChildren<UILabel>();
		if (componentInChildren != null)
		{
			componentInChildren.text = string.Empty;
		}
		if (this.itemCardUI.GetSprite("Front_Sprite_ExpMax") != null)
		{
			this.itemCardUI.GetSprite("Front_Sprite_ExpMax").enabled = true;
		}
	}

	/// <summary>
	/// Hides the template front star and toggles only its stored clones.
	/// </summary>
	public void ShowFrontPoint(bool show)
	{
		this.itemCardUI.SetActive("Front_Object_Star", false);
		foreach (GameObject current in this.starFrontPoint)
		{
			current.SetActive(show);
		}
	}

	/// <summary>
	/// Hides both template star objects and toggles only the stored back clones.
	/// </summary>
	public void ShowBackPoint(bool show)
	{
		GameObject uIGameObject = this.itemCardUI.GetUIGameObject("Back_Object_Star");
		if (uIGameObject != null)
		{
			uIGameObject.SetActive(false);
		}
		this.itemCardUI.SetActive("Front_Object_Star", false);
		foreach (GameObject current in this.starBackPoint)
		{
			current.SetActive(show);
		}
	}

	/// <summary>
	/// Deactivates every direct child of the card except those named PieceBlind and ItemAuxObject.
	/// </summary>
	private void HideCard()
	{
		for (int i = 0; i < base.transform.childCount; i++)
		{
			if (!base.transform.GetChild(i).name.Equals("PieceBlind") && !base.transform.GetChild(i).name.Equals("ItemAuxObject"))
			{
				base.transform.GetChild(i).gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Missing labels are skipped silently. The text always starts with ":". With current 120 and
	/// modify 100 it becomes ":" plus 120 plus a green (+20); with double.MaxValue as the modifier
	/// only the value is shown.
	/// </summary>
	private void SetLabelSpec(string key, double currentValue, double modifyValue)
	{
		UILabel label = this.itemCardUI.GetLabel(key);
		if (label == null)
		{
			return;
		}
		label.text = ":";
		if (modifyValue == double.MaxValue)
		{
			label.text += GlobalUtility.Add2Comma(currentValue);
		}
		else
		{
			label.text = label.text + GlobalUtility.Add2Comma(currentValue) + this.GetLabelSpecValue(currentValue, modifyValue);
		}
	}

	/// <summary>
	/// Shows only the increase, so incValue 15 gives "+UP: +15". Zero or negative increases blank
	/// the label, which is how a row with no gain is hidden.
	/// </summary>
	private void SetLabelSpecNext(string key, double currentValue, double incValue, int nextlevel)
	{
		UILabel label = this.itemCardUI.GetLabel(key);
		if (label == null)
		{
			return;
		}
		if (incValue > 0.0)
		{
			label.text = string.Format("+UP: +{0}", GlobalUtility.Add2Comma(incValue));
		}
		else
		{
			label.text = string.Empty;
		}
	}

	/// <summary>
	/// Toggles the gauge's background, foreground, thumb and value text together with the job icon
	/// and the reinforce number holder; all these children must exist under their expected names.
	/// </summary>
	private void SetActiveComplexItem(bool sw)
	{
		GameObject uIGameObject = this.itemCardUI.GetUIGameObject("Front_Object_Gauge");
		uIGameObject.transform.FindChild("sld_ItemReinforceGauge_background ( Background )").gameObject.SetActive(sw);
		uIGameObject.transform.FindChild("sld_ItemReinforceGauge_foreground ( Foreground )").gameObject.SetActive(sw);
		uIGameObject.transform.FindChild("sld_ItemReinforceGauge_thumb ( Thumb )").gameObject.SetActive(sw);
		uIGameObject.transform.FindChild("txt_GageValue").gameObject.SetActive(sw);
		this.itemCardUI.GetSprite("Front_Sprite_CharJobIcon").enabled = sw;
		this.itemCardUI.GetUIGameObject("Front_Sprite_ReinforceNum").transform.parent.gameObject.SetActive(sw);
	}

	/// <summary>
	/// The template object counts as the first star, and count - 1 clones are placed to its right.
	/// For count 3 and distance 25, clones sit at template x + 25 and x + 50. Count 1 shows only
	/// the template and count 0 hides it. Earlier clones are destroyed first, so repeated calls
	/// never stack stars.
	/// </summary>
	private void SetSpriteStar(BetterList<GameObject> pointList, GameObject instObjct, int count, float distance)
	{
		foreach (GameObject current in pointList)
		{
			UnityEngine.Object.Destroy(current);
		}
		pointList.Clear();
		if (count == 0)
		{
			instObjct.SetActive(false);
			return;
		}
		instObjct.SetActive(true);
		for (int i = 1; i < count; i++)
		{
			GameObject gameObject = AssetObject.CreateGameObject(instObjct, instObjct.transform.parent.transform, true);
			gameObject.transform.localScale = instObjct.transform.localScale;
			gameObject.transform.localRotation = instObjct.transform.localRotation;
			gameObject.transform.localPosition = new Vector3(instObjct.transform.localPosition.x + (float)i * distance, instObjct.transform.localPosition.y, instObjct.transform.localPosition.z);
			pointList.Add(gameObject);
		}
	}

	/// <summary>
	/// Assigns the loaded asset only when it is a Texture2D and the target exists; otherwise the
	/// widget keeps its previous texture.
	/// </summary>
	private void SetTexture(string path, UITexture texture)
	{
		Texture2D texture2D = null;
		texture2D = (ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D);
		if (texture2D != null && texture != null)
		{
			texture.mainTexture = texture2D;
		}
	}

	/// <summary>
	/// Includes inactive children, so hidden gauge parts get their artwork too. Names containing (
	/// Background ) or ( Foreground ) get those sprites, and every other sprite, including the
	/// thumb, gets the light sprite.
	/// </summary>
	private void SetGageType(bool isMonster)
	{
		GameObject uIGameObject = this.itemCardUI.GetUIGameObject("Front_Object_Gauge");
		string backgroundSpriteName;
		string gaugeSpriteName;
		string lightSpriteName;
		if (isMonster)
		{
			backgroundSpriteName = "ItemCardFr_MonsterExpProgress_Bg";
			gaugeSpriteName = "ItemCardFr_MonsterExpProgress_Gauge";
			lightSpriteName = "ItemCardFr_MonsterExpProgress_Light";
		}
		else
		{
			backgroundSpriteName = "ItemCardFr_ItemReinforceProgress_Bg";
			gaugeSpriteName = "ItemCardFr_ItemReinforceProgress_Gauge";
			lightSpriteName = "ItemCardFr_ItemReinforceProgress_Light";
		}
		UISprite[] componentsInChildren = uIGameObject.GetComponentsInChildren<UISprite>(true);
		UISprite[] array = componentsInChildren;
		for (int i = 0; i < array.Length; i++)
		{
			UISprite uISprite = array[i];
			if (uISprite.name.Contains("( Background )"))
			{
				uISprite.spriteName = backgroundSpriteName;
			}
			else if (uISprite.name.Contains("( Foreground )"))
			{
				uISprite.spriteName = gaugeSpriteName;
			}
			else
			{
				uISprite.spriteName = lightSpriteName;
			}
		}
	}

	/// <summary>
	/// Grades 1 to 4 choose a prefix, and any other number falls back to Normal. The front appends
	/// Front, while the back ignores the grade and returns ItemCardFr_Normal_Back.
	/// </summary>
	private string GetFrameName(int frame, bool isFront)
	{
		string text = string.Empty;
		switch (frame)
		{
		case 1:
			text = "ItemCardFr_Normal_";
			break;
		case 2:
			text = "ItemCardFr_Elite_";
			break;
		case 3:
			text = "ItemCardFr_Boss_";
			break;
		case 4:
			text = "ItemCardFr_Premium_";
			break;
		default:
			text = "ItemCardFr_Normal_";
			break;
		}
		if (isFront)
		{
			text += "Front";
		}
		else
		{
			text = "ItemCardFr_Normal_Back";
		}
		return text;
	}

	private string GetStarGradeName(bool isHigh)
	{
		return "ItemFront_ClessIcon_" + ((!isHigh) ? "Low" : "High");
	}

	/// <summary>
	/// Returns a padded, coloured suffix showing how currentValue differs from compareValue:
	/// current 80 against 100 gives a red (-20), and equal values give an empty string.
	/// </summary>
	private string GetLabelSpecValue(double currentValue, double compareValue)
	{
		double difference = currentValue - compareValue;
		string result = string.Empty;
		if (difference > 0.0)
		{
			result = "  [5aff00](+" + GlobalUtility.Add2Comma(difference.ToString()) + ")[-]";
		}
		else if (difference < 0.0)
		{
			result = "  [ff3636](-" + GlobalUtility.Add2Comma((-1.0 * difference).ToString()) + ")[-]";
		}
		else
		{
			result = string.Empty;
		}
		return result;
	}

	/// <summary>
	/// Current stats are passed with double.MaxValue so they show without a comparison. Each
	/// next-level increment is the next level's stat minus the current one, e.g. attack 50 to 65
	/// shows +UP: +15. The next-level group is shown only when next-level data exists and level
	/// &lt;= levelMaxValue.
	/// </summary>
	public void UpdateEquipStatInfo(ItemEquipmentData EquipItem)
	{
		this.SetLabelSpecAtk(EquipItem.Spec.attackPoint, double.MaxValue);
		this.SetLabelSpecDef(EquipItem.Spec.defencePoint, double.MaxValue);
		this.SetLabelSpecHp(EquipItem.Spec.healthPoint, double.MaxValue);
		this.SetLabelSpecMp(EquipItem.Spec.manaPoint, double.MaxValue);
		ItemEquipmentData itemEquipmentData = (ItemEquipmentData)GuiCardInfoPopup.GetNextLevelEquipCardData(EquipItem);
		if (itemEquipmentData != null && EquipItem.Spec.level <= EquipItem.Spec.levelMaxValue)
		{
			this.SetLabelSpecAtkNextLevel(itemEquipmentData.Spec.attackPoint, itemEquipmentData.Spec.attackPoint - EquipItem.Spec.attackPoint, EquipItem.Spec.level + 1);
			this.SetLabelSpecDefNextLevel(itemEquipmentData.Spec.defencePoint, itemEquipmentData.Spec.defencePoint - EquipItem.Spec.defencePoint, EquipItem.Spec.level + 1);
			this.SetLabelSpecHpNextLevel(itemEquipmentData.Spec.healthPoint, itemEquipmentData.Spec.healthPoint - EquipItem.Spec.healthPoint, EquipItem.Spec.level + 1);
			this.SetLabelSpecMpNextLevel(itemEquipmentData.Spec.manaPoint, itemEquipmentData.Spec.manaPoint - EquipItem.Spec.manaPoint, EquipItem.Spec.level + 1);
			this.SetActiveNextLevel(true);
		}
		else
		{
			this.SetActiveNextLevel(false);
		}
	}

	/// <summary>
	/// Uses level &lt; maxLevel as the cut-off. Soul cards have no mana, so the Mp next-level row
	/// is given zero and comes out blank.
	/// </summary>
	public void UpdateSoulCardStatInfo(SoulCardData monsterData)
	{
		this.SetLabelSpecAtk(monsterData.Data.Spec.ability.attack, double.MaxValue);
		this.SetLabelSpecDef(monsterData.Data.Spec.ability.defence, double.MaxValue);
		this.SetLabelSpecHp(monsterData.Data.Spec.ability.health, double.MaxValue);
		SoulCardData soulCardData = GuiCardInfoPopup.GetNextLevelSoulCardData(monsterData);
		if (soulCardData != null && monsterData.Data.Spec.level < monsterData.Spec.maxLevel)
		{
			this.SetLabelSpecAtkNextLevel(soulCardData.Data.Spec.ability.attack, soulCardData.Data.Spec.ability.attack - monsterData.Data.Spec.ability.attack, monsterData.Data.Spec.level + 1);
			this.SetLabelSpecDefNextLevel(soulCardData.Data.Spec.ability.defence, soulCardData.Data.Spec.ability.defence - monsterData.Data.Spec.ability.defence, monsterData.Data.Spec.level + 1);
			this.SetLabelSpecHpNextLevel(soulCardData.Data.Spec.ability.health, soulCardData.Data.Spec.ability.health - monsterData.Data.Spec.ability.health, monsterData.Data.Spec.level + 1);
			this.SetLabelSpecMpNextLevel(0.0, 0.0, 0);
			this.SetActiveNextLevel(true);
		}
		else
		{
			this.SetActiveNextLevel(false);
		}
	}
}
