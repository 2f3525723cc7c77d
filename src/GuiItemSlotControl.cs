/*
 * Drives the look of one item or monster slot: frame background, star row, element icon, reinforce
 * number, pet badges, amount and level labels, and one overlay sprite that holds the slot's state.
 * Child widgets are reached in two ways: by name through the UICollection on the same object, or
 * by hierarchy path under the "Slot_Common" child. Both are resolved in Awake, so no setter may
 * run before it. SwitchUIMode sets the frame and then shows or hides the parts for each mode.
 * SetStarPoint clones the star sprite into a row and keeps the clones in a list so the next call
 * can remove them. The state setters write the overlay sprite's name and enabled flag, and
 * WhatState reads them back.
 */
using UnityEngine;

public class GuiItemSlotControl : MonoBehaviour
{
	private UICollection itemSlotUI;
	private GameObject starPointObject;
	private Transform side_Common;
	private BetterList<GameObject> starPoint = new BetterList<GameObject>();

	/// <summary>
	/// Reads the lock sprite's enabled flag directly, so it reflects the last SetStateLock call; no
	/// separate field stores it.
	/// </summary>
	public bool IsLockState
	{
		get { return side_Common.FindChild("4.Slot_Lock_Sprite").GetComponent<UISprite>().enabled; }
	}

	/// <summary>
	/// Decodes the overlay sprite: 1 for "fx_Possible", 2 for "fx_ReinforceSlotLight", 0 for any
	/// other enabled sprite (as after SetStateCheck or SetStateBliend), and -1 once
	/// SetStateNothing(false) has disabled it.
	/// </summary>
	public int WhatState
	{
		get
		{
			UISprite sprite = side_Common.FindChild("4.Slot_Radio_Sprite").GetComponent<UISprite>();

			if (sprite.enabled && sprite.spriteName.Equals("fx_Possible"))
			{
				return 1;
			}

			if (sprite.enabled && sprite.spriteName.Equals("fx_ReinforceSlotLight"))
			{
				return 2;
			}

			if (sprite.enabled)
			{
				return 0;
			}

			return -1;
		}
	}

	/// <summary>
	/// Monster shows the monster side object; the three item modes all show the item side and
	/// differ only in which of star, element and reinforce number stay visible.
	/// </summary>
	public enum Mode
	{
		Monster,
		ItemPotion,
		ItemEquipment,
		ItemGrowthStone,
	}

	private void Awake()
	{
		// Every public method dereferences side_Common or itemSlotUI without a null check, so
		// these lookups must succeed first.
		side_Common = transform.FindChild("Slot_Common");
		itemSlotUI = GetComponent<UICollection>();
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		starPoint.Clear();
	}

	public void SwitchUIMode(Mode type, int frameGrade)
	{
		// SetFrame runs first so the star sprite's name is set before its visibility is decided
		// below.
		SetFrame(frameGrade);
		itemSlotUI.SetActive("Object_SideItem", type != Mode.Monster);
		itemSlotUI.SetActive("Object_SideMonster", type == Mode.Monster);

		switch (type)
		{
			// Monster mode leaves star, element and reinforce visibility as earlier calls left
			// them.
			case Mode.Monster:
				break;

			case Mode.ItemPotion:
				SetActiveStar(false);
				SetActiveElement(false);
				SetActiveReinforceNum(false);
				break;

			case Mode.ItemGrowthStone:
				SetActiveStar(true);
				SetActiveElement(true);
				SetActiveReinforceNum(false);
				break;

			case Mode.ItemEquipment:
				SetActiveStar(true);
				SetActiveElement(true);
				SetActiveReinforceNum(true);
				break;
		}
	}

	public void SetFrame(int frameGrade)
	{
		SetBackgroundSprite(frameGrade);

		UISprite sprite = itemSlotUI.GetSprite("Sprite_Star");

		// Grades below 2, including 0 and negatives, use the low star sprite. Example: grade 1
		// gives "ItemClassIconSmall_Low" and grade 3 gives "ItemClassIconSmall_High".
		if (frameGrade < 2)
		{
			sprite.spriteName = GetStarGradeName(false);
		}
		else
		{
			sprite.spriteName = GetStarGradeName(true);
		}
	}

	public void SetStarPoint(int count)
	{
		// The existing star sprite counts as the first star; SetSpriteStar adds count - 1 clones
		// next to it. Depth 5 keeps it beneath the clones, whose depths start at 6.
		starPointObject = itemSlotUI.GetUIGameObject("Sprite_Star");

		UISprite sprite = itemSlotUI.GetSprite("Sprite_Star");
		if (sprite != null)
		{
			sprite.depth = 5;
		}

		SetSpriteStar(starPoint, starPointObject, count, 6.5f);
	}

	public void SetSlotIcon(string path)
	{
		UITexture texture = side_Common.FindChild("1.Icon/3.Icon ( Texture )").GetComponent<UITexture>();
		// Enabled before loading; if the asset fails to load, SetTexture leaves the previous image
		// in place.
		texture.enabled = true;

		SetTexture(path, texture);
	}

	public void SetSlotIconBackGround(ElementTypes Attribute)
	{
		// An element outside the five cases leaves path empty, so the load is tried with only the
		// folder prefix.
		var path = string.Empty;

		switch (Attribute)
		{
			case ElementTypes.None: path = "UI_ITEM_BG_A_NO_ICON.png"; break;
			case ElementTypes.Fire: path = "UI_ITEM_BG_A_FI_ICON.png"; break;
			case ElementTypes.Earth: path = "UI_ITEM_BG_A_EA_ICON.png"; break;
			case ElementTypes.Water: path = "UI_ITEM_BG_A_WA_ICON.png"; break;
			case ElementTypes.Wind: path = "UI_ITEM_BG_A_WI_ICON.png"; break;
		}

		SetTexture("ICON/COMMON/" + path, side_Common.FindChild("1.Icon/2.Icon_BackGround ( Texture )").GetComponent<UITexture>());
	}

	public void SetEquipAttribute(ElementTypes attribute)
	{
		UISprite attributeSprite = itemSlotUI.GetSprite("Sprite_Attribute");
		SetAttribute(attributeSprite, attribute);
	}

	public void SetPetAttribute(ElementTypes attribute)
	{
		UISprite attributeSprite = itemSlotUI.GetSprite("Sprite_PetAttribte");
		SetAttribute(attributeSprite, attribute);
	}

	public void SetRewardDia()
	{
		// Shares the "Sprite_PetAttribte" sprite with SetPetAttribute, so whichever of the two
		// runs last decides what it shows.
		UISprite attributeSprite = itemSlotUI.GetSprite("Sprite_PetAttribte");
		attributeSprite.enabled = true;
		attributeSprite.spriteName = "Price_SaleBefore_Diaicon_Small";
	}

	public void SetReinforceNum(int number)
	{
		UISprite sprite = itemSlotUI.GetSprite("Sprite_ReinforceNum");
		// The number's parent group is shown first and hidden again for values outside 1 to 9.
		// Example: 7 shows "ReinforceNumber_7" at its pixel size; 0 or 10 hide the whole group.
		sprite.transform.parent.gameObject.SetActive(true);

		if (1 <= number && number <= 9)
		{
			sprite.spriteName = "ReinforceNumber_" + number;
			sprite.MakePixelPerfect();
		}
		else
		{
			sprite.transform.parent.gameObject.SetActive(false);
		}
	}

	public void SetPetRole(int role)
	{
		UISprite sprite = itemSlotUI.GetSprite("Sprite_PetRole");
		// Enabled first so that roles 1 to 4 show; any other value hides the badge.
		sprite.enabled = true;

		switch (role)
		{
			case 1:
				sprite.spriteName = "PetAttribute_Small_Defender";
				break;

			case 2:
				sprite.spriteName = "PetAttribute_Small_Attacker";
				break;

			case 3:
				sprite.spriteName = "PetAttribute_Small_Supporter";
				break;

			case 4:
				sprite.spriteName = "PetAttribute_Small_Healer";
				break;

			default:
				sprite.enabled = false;
				break;
		}
	}

	public void SetPetGradeImg(int grade)
	{
		UISprite sprite = itemSlotUI.GetSprite("Sprite_PetClass");
		// Same pattern as SetPetRole: grades 1 to 4 pick a sprite, and anything else hides it.
		sprite.enabled = true;

		switch (grade)
		{
			case 1:
				sprite.spriteName = "PetClass_Small_Normal";
				break;

			case 2:
				sprite.spriteName = "PetClass_Small_Elite";
				break;

			case 3:
				sprite.spriteName = "PetClass_Small_Boss";
				break;

			case 4:
				sprite.spriteName = "PetClass_Small_Premium";
				break;

			default:
				sprite.enabled = false;
				break;
		}
	}

	public void SetLabelAmount(int amount)
	{
		// Zero or negative amounts hide the label's parent; a positive amount is shown with the
		// localized text for key "10168" appended.
		if (amount > 0)
		{
			itemSlotUI.GetUIGameObject("Label_Amount").transform.parent.gameObject.SetActive(true);
			itemSlotUI.SetLabel("Label_Amount", amount + Localization.instance.Get("10168"));
		}
		else
		{
			itemSlotUI.GetUIGameObject("Label_Amount").transform.parent.gameObject.SetActive(false);
		}
	}

	public void SetLabelLevel(int current, int max)
	{
		// Bracketed colour codes are NGUI inline colour markup closed by "[-]". Reaching or
		// passing max switches text and outline colour. Example: 10/10 takes this branch, and 9/10
		// takes the other.
		if (current >= max)
		{
			itemSlotUI.SetLabel("Label_Level", "[ffde00]Lv" + current + "/" + max + "[-]");
			itemSlotUI.GetLabel("Label_Level").effectColor = new Color(0.2f, 0f, 0f, 1.0f);
		}
		else
		{
			itemSlotUI.SetLabel("Label_Level", "[fff6cd]Lv" + current + "/" + max + "[-]");
			itemSlotUI.GetLabel("Label_Level").effectColor = new Color(0.318f, 0.275f, 0.071f, 1.0f);
		}
	}

	public void SetStateLock(bool sw)
	{
		side_Common.FindChild("4.Slot_Lock_Sprite").GetComponent<UISprite>().enabled = sw;
	}

	public void SetStatePossible()
	{
		SetSpriteState("fx_Possible");
	}

	public void SetStateReinforce()
	{
		SetSpriteState("fx_ReinforceSlotLight");
	}

	public void SetStateCheck()
	{
		SetSpriteState("fx_MixCheck");
	}

	public void SetStateBliend()
	{
		SetSpriteState("BlindBg");
		// SetSpriteState resets alpha to 1 through SetStateNothing, so the dimmed alpha has to be
		// set after that call.
		side_Common.FindChild("4.Slot_Radio_Sprite").GetComponent<UISprite>().alpha = 0.745f;
	}

	public void SetStateNothing(bool sw)
	{
		// Restoring full alpha here makes every other state setter undo the dimming left by
		// SetStateBliend.
		side_Common.FindChild("4.Slot_Radio_Sprite").GetComponent<UISprite>().alpha = 1.0f;
		side_Common.FindChild("4.Slot_Radio_Sprite").GetComponent<UISprite>().enabled = sw;
	}

	public void SetActiveNew(bool sw)
	{
		side_Common.FindChild("7.NewIcon").gameObject.SetActive(sw);
	}

	public void SetActiveEquipComment(bool sw)
	{
		side_Common.FindChild("5.txt_EquipComment").gameObject.SetActive(sw);
		side_Common.FindChild("6.BGEquipText").gameObject.SetActive(sw);
	}

	public void SetActiveStar(bool sw)
	{
		itemSlotUI.GetSprite("Sprite_Star").enabled = sw;
	}

	public void SetActiveElement(bool sw)
	{
		itemSlotUI.GetSprite("Sprite_Attribute").enabled = sw;
	}

	public void SetActiveElementFx(bool sw)
	{
		itemSlotUI.GetSprite("Sprite_AttribteFx").enabled = sw;
	}

	public void SetActiveReinforceNum(bool sw)
	{
		// Toggles the same parent group that SetReinforceNum toggles, so whichever runs last
		// decides visibility.
		itemSlotUI.GetUIGameObject("Sprite_ReinforceNum").transform.parent.gameObject.SetActive(sw);
	}

	public void SetActiveBackgroundFrame(bool sw)
	{
		side_Common.FindChild("0.Slot_Background ( Sprite )").GetComponent<UISprite>().enabled = sw;
	}

	private void SetSpriteStar(BetterList<GameObject> pointList, GameObject instObjct, int count, float distance)
	{
		// Previous clones are destroyed first so repeated calls do not stack rows.
		foreach (var slot in pointList)
		{
			Destroy(slot);
		}

		pointList.Clear();

		// Count 0 hides the template. A count of n at least 1 shows it and adds n - 1 clones.
		// Example: count 3 at distance 6.5 puts clones at x + 6.5 and x + 13 with depths 6 and 7.
		// Negative counts show the template with no clones.
		if (count == 0)
		{
			instObjct.SetActive(false);
		}
		else
		{
			instObjct.SetActive(true);

			for (var i = 1; i < count; i++)
			{
				var slot = AssetObject.CreateGameObject(instObjct, instObjct.transform.parent.transform, true);
				slot.transform.localScale = instObjct.transform.localScale;
				slot.transform.localPosition = new Vector3(instObjct.transform.localPosition.x + i * distance, instObjct.transform.localPosition.y, instObjct.transform.localPosition.z);
				slot.GetComponent<UISprite>().depth = i + 5;
				pointList.Add(slot);
			}
		}
	}

	private void SetSpriteState(string spriteName)
	{
		UISprite sprite = side_Common.FindChild("4.Slot_Radio_Sprite").GetComponent<UISprite>();
		sprite.spriteName = spriteName;
		// Enables the overlay through SetStateNothing(true), which also restores alpha to 1.
		SetStateNothing(true);
	}

	private void SetTexture(string path, UITexture texture)
	{
		Texture2D image = null;
		image = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;

		// A failed load or a missing target leaves the widget's current image untouched.
		if (image != null && texture != null)
		{
			texture.mainTexture = image;
		}
	}

	private void SetAttribute(UISprite attributeSprite, ElementTypes attribute)
	{
		var flag = true;

		// Earth maps to the "Land" icon. None and any unlisted value hide the sprite instead of
		// naming it.
		switch (attribute)
		{
			case ElementTypes.Fire:
				attributeSprite.spriteName = "AttributeIcon_Fire";
				break;

			case ElementTypes.Earth:
				attributeSprite.spriteName = "AttributeIcon_Land";
				break;

			case ElementTypes.Water:
				attributeSprite.spriteName = "AttributeIcon_Water";
				break;

			case ElementTypes.Wind:
				attributeSprite.spriteName = "AttributeIcon_Wind";
				break;

			default:
				flag = false;
				break;
		}

		attributeSprite.enabled = flag;
	}

	private void SetBackgroundSprite(int frameGrade)
	{
		UISprite sprite = side_Common.FindChild("0.Slot_Background ( Sprite )").GetComponent<UISprite>();
		string background = string.Empty;

		// Grades outside 1 to 4, including 0, fall back to the Normal background.
		switch (frameGrade)
		{
			case 1:
				background = "ItemSlotBg_Normal";
				break;

			case 2:
				background = "ItemSlotBg_Elite";
				break;

			case 3:
				background = "ItemSlotBg_Boss";
				break;

			case 4:
				background = "ItemSlotBg_Premium";
				break;

			default:
				background = "ItemSlotBg_Normal";
				break;
		}

		sprite.spriteName = background;
	}

	private string GetStarGradeName(bool isHigh)
	{
		return "ItemClassIconSmall_" + (isHigh ? "High" : "Low");
	}
}
