/*
 * Fills an equipment popup for an avatar. Each equipped part gets a slot widget, empty parts are
 * hidden, and the selected part's card and focus highlight are shown. ShowInfo fills partsName and
 * slotDict, which SelectEquipDeck indexes, so it must run before any selection. Popup open and
 * close follow OnEnable and OnDisable, and cancelling sends "OnCloseEquip" up the hierarchy.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuiLobbyBottomEquip : GuiPopupBehaviour
{
	/// <summary>
	/// Focus sprite of the currently selected part; stays null until the first selection.
	/// </summary>
	private Transform reinforceTransform;
	private UICollection lobbyBottomEquipUI;
	private Dictionary<ItemEquipmentData.PartsTypes, ItemEquipmentData> slotDict = new Dictionary<ItemEquipmentData.PartsTypes, ItemEquipmentData>();
	private Dictionary<ItemEquipmentData.PartsTypes, string> partsName = new Dictionary<ItemEquipmentData.PartsTypes, string>();

	private void Awake()
	{
		lobbyBottomEquipUI = GetComponent<UICollection>();
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
		slotDict.Clear();
		partsName.Clear();
	}

	private void OnEnable()
	{
		GuiPopupOpen();
	}

	private void OnDisable()
	{
		GuiPopupClose();
	}

	protected override bool GuiPopupCancel()
	{
		// DontRequireReceiver avoids an error when no ancestor handles the message.
		SendMessageUpwards("OnCloseEquip", gameObject, SendMessageOptions.DontRequireReceiver);
		return true;
	}

	private void SetPartsObjectsName()
	{
		// Cleared first because Dictionary.Add throws on a duplicate key and ShowInfo may run more
		// than once.
		partsName.Clear();
		partsName.Add(ItemEquipmentData.PartsTypes.Arm, "Object_Glove");
		partsName.Add(ItemEquipmentData.PartsTypes.Chest, "Object_Tunic");
		partsName.Add(ItemEquipmentData.PartsTypes.Foot, "Object_Boots");
		partsName.Add(ItemEquipmentData.PartsTypes.Head, "Object_Helmet");
		partsName.Add(ItemEquipmentData.PartsTypes.LeftHand, "Object_Aux");
		partsName.Add(ItemEquipmentData.PartsTypes.RightHand, "Object_Weapon");
		partsName.Add(ItemEquipmentData.PartsTypes.Leg, "Object_Pants");
		partsName.Add(ItemEquipmentData.PartsTypes.Shoulder, "Object_Shoulder");
		partsName.Add(ItemEquipmentData.PartsTypes.Underwear, "Object_Under");
		partsName.Add(ItemEquipmentData.PartsTypes.Costume, "Object_Set");
	}

	public void ShowInfo(AvatarData data)
	{
		data.UpdateAbility();

		SetPartsObjectsName();
		slotDict.Clear();

		foreach (ItemEquipmentData.PartsTypes type in System.Enum.GetValues(typeof(ItemEquipmentData.PartsTypes)))
		{
			// Every PartsTypes value gets an entry, null for empty parts, and each value needs a
			// partsName entry or the lookups below throw.
			slotDict.Add(type, data.EquipmentSystem.GetParts(type));
		}

		lobbyBottomEquipUI.GetUIGameObject("Object_CharacterInfo").GetComponent<GuiCharacterInfoPopup>().ShowCharacterInfo(true);

		foreach (KeyValuePair<ItemEquipmentData.PartsTypes, ItemEquipmentData> kvp in slotDict)
		{
			if (kvp.Value != null)
			{
				GameObject partsObject = lobbyBottomEquipUI.GetUIGameObject(partsName[kvp.Key]);
				partsObject.SetActive(true);
				var slotUI = partsObject.transform.FindChild("1.ItemSlotUI(New)").GetComponent<GuiCardDataSet>().AssignItemSlot(kvp.Value);
				slotUI.SetStateNothing(false);
				slotUI.SetActiveEquipComment(false);

				// The element effect shows when the part's element matches the session account
				// avatar's defence element, except on the weapon.
				if (kvp.Value.ElementType == MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.DefenceElementType && kvp.Value.PartsType != ItemEquipmentData.PartsTypes.RightHand)
				{
					slotUI.SetActiveElementFx(true);
				}
				else
				{
					slotUI.SetActiveElementFx(false);
				}
			}
			else
			{
				lobbyBottomEquipUI.SetActive(partsName[kvp.Key], false);
			}
		}

		// The weapon is the default selection each time the popup is filled.
		SelectEquipDeck(ItemEquipmentData.PartsTypes.RightHand);
	}

	public void SelectEquipDeck(GameObject target)
	{
		// Substrings are tested in order and anything unmatched falls back to the weapon. Example:
		// "Object_Boots" selects Foot.
		var type = ItemEquipmentData.PartsTypes.RightHand;

		if (target.name.Contains("Aux"))
		{
			type = ItemEquipmentData.PartsTypes.LeftHand;
		}
		else if (target.name.Contains("Boots"))
		{
			type = ItemEquipmentData.PartsTypes.Foot;
		}
		else if (target.name.Contains("Glove"))
		{
			type = ItemEquipmentData.PartsTypes.Arm;
		}
		else if (target.name.Contains("Helmet"))
		{
			type = ItemEquipmentData.PartsTypes.Head;
		}
		else if (target.name.Contains("Pants"))
		{
			type = ItemEquipmentData.PartsTypes.Leg;
		}
		else if (target.name.Contains("Set"))
		{
			type = ItemEquipmentData.PartsTypes.Costume;
		}
		else if (target.name.Contains("Shoulder"))
		{
			type = ItemEquipmentData.PartsTypes.Shoulder;
		}
		else if (target.name.Contains("Tunic"))
		{
			type = ItemEquipmentData.PartsTypes.Chest;
		}
		else if (target.name.Contains("Under"))
		{
			type = ItemEquipmentData.PartsTypes.Underwear;
		}
		else if (target.name.Contains("Weapon"))
		{
			type = ItemEquipmentData.PartsTypes.RightHand;
		}

		SelectEquipDeck(type);
	}

	private void SelectEquipDeck(ItemEquipmentData.PartsTypes type)
	{
		GameObject partsObject = lobbyBottomEquipUI.GetUIGameObject(partsName[type]);
		// slotDict holds null for empty parts, and that null is passed to the card unchanged.
		lobbyBottomEquipUI.GetUIComponent<GuiCardDataSet>("Object_Card").AssignItemCard(slotDict[type], true);

		// The first selection has no previous highlight; later selections switch off the old focus
		// sprite and tween before lighting the new one.
		if (reinforceTransform == null)
		{
			reinforceTransform = partsObject.transform.FindChild("0.InfoFocus ( Sprite )");
			reinforceTransform.GetComponent<UISprite>().enabled = true;
			reinforceTransform.GetComponent<TweenColor>().enabled = true;
		}
		else
		{
			reinforceTransform.GetComponent<UISprite>().enabled = false;
			reinforceTransform.GetComponent<TweenColor>().enabled = false;

			reinforceTransform = partsObject.transform.FindChild("0.InfoFocus ( Sprite )");
			reinforceTransform.GetComponent<UISprite>().enabled = true;
			reinforceTransform.GetComponent<TweenColor>().enabled = true;
		}
	}
}
