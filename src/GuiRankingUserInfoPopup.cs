/*
 * Shows another player's details from an rs_pvp_userinfo response: name, level and job, pets,
 * equipped skills and a rotatable 3D model of the character. Awake hides the navigation button and
 * registers network events. A network disconnect closes the popup the same way cancelling does.
 * SetUserData fills the labels and slots at once, then starts DummyModelLoad. That coroutine
 * builds a stand-alone Account and AvatarData from the response's equipment lists, spreads the
 * work over several frames and places the model according to the screen ratio. OnDestroy undoes
 * the setup in reverse: it shows the navigation button again, unregisters events, destroys the
 * model and releases the asset bundle trace link.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuiRankingUserInfoPopup : GuiPopupNetworkBehaviour
{
	private UICollection userInfoPopupUI;
	private PlayerCharacter dummy;
	private int assetbundleTraceLinkId = -1;

	private void Awake()
	{
		userInfoPopupUI = base.GetComponent<UICollection>();

		if (MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(false);
		}

		if (MonoSingleton<NetworkSession>.Verify())
		{
			RegisterNetworkEvent();
		}

		GuiPopupOpen();
	}

	private void OnDestroy()
	{
		userInfoPopupUI = null;

		if (MonoSingleton<GuiFrame>.Verify())
		{
			MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(true);
		}

		if (MonoSingleton<NetworkSession>.Verify())
		{
			UnregisterNetworkEvent();
		}

		GuiPopupClose();

		if (dummy != null)
		{
			Destroy(dummy.gameObject);
		}

		dummy = null;

		// Releases the trace link opened in DummyModelLoad; the ID stays -1 if the coroutine never
		// began one.
		if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
		{
			MonoSingleton<AssetBundleManager>.Instant.RemoveTraceLink(assetbundleTraceLinkId);
		}
	}

	protected override void NetworkDisconnected()
	{
		OnRankingUserPopupClose();
	}

	protected override bool GuiPopupCancel()
	{
		OnRankingUserPopupClose();
		return true;
	}

	private void OnRankingUserPopupClose()
	{
		Object.Destroy(gameObject);
	}

	public void SetUserData(rs_pvp_userinfo Protocol)
	{
		SetCharacterInfo(Protocol.charNickname, Protocol.charLevel, Protocol.charClass);
		SetPetInfo(Protocol.petIndex, Protocol.petLevel, Protocol.petElementType);
		SetSkillInfo(Protocol.skillIndex, Protocol.skillEquipSlot);
		StartCoroutine(DummyModelLoad(Protocol));
	}

	private void SetCharacterInfo(string nickName, int level, int job)
	{
		Transform objectTrans = userInfoPopupUI.GetUIGameObject("Object_CharacterInfo").transform;

		if (objectTrans != null)
		{
			objectTrans.FindChild("txt_NickName").GetComponent<UILabel>().text = nickName;

			objectTrans.FindChild("JobIcon( Sprite )").GetComponent<UISprite>().spriteName = GetJobSprite(job);
			objectTrans.FindChild("txt_LvJob").GetComponent<UILabel>().text = "Lv" + level + " " + GetJobName(job);
		}
	}

	private void SetPetInfo(List<int> index, List<int> level, List<int> elementType)
	{
		Transform objectTrans = userInfoPopupUI.GetUIGameObject("Object_PetGroup").transform;

		// index, level and elementType are parallel lists read at the same position; pet i goes to
		// slot "ItemSlotUI_Sample" + (i + 1).
		for (int i = 0; i < index.Count; i++)
		{
			Transform slot = objectTrans.FindChild("ItemSlotUI_Sample" + (i + 1).ToString());

			SoulCardData SC_Data = MonoSingleton<NetworkSession>.Instant.Data.CreateLocalSoulCard(index[i], elementType[i], level[i], 0);

			if (slot != null && SC_Data != null)
			{
				slot.gameObject.SetActive(true);
				slot.GetComponent<GuiCardDataSet>().AssignMonsterSlot(SC_Data).SetStateNothing(false);
			}
		}
	}

	private void SetSkillInfo(List<int> index, List<int> equipSlot)
	{
		Transform objectTrans = userInfoPopupUI.GetUIGameObject("Object_SkillGroup").transform;

		for (int i = 0; i < index.Count; i++)
		{
			// The slot is chosen by the equipSlot value, not by list position, so a skill with
			// equipSlot 3 lands in "SkillDeck3" even when it is first in the list.
			Transform slot = objectTrans.FindChild("SkillDeck" + equipSlot[i].ToString());

			if (slot != null)
			{
				SkillFactor factor = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.CraeteSkillFactor(index[i], 0);

				if (factor != null)
				{
					// The skill is built through the local player's skill inventory, with i + 1 as
					// its ID; only the icon path of the result is used here.
					SkillData skill = MonoSingleton<NetworkSession>.Instant.Data.Account.AvatarData.SkillInventory.CreateSkillData(i + 1, index[i], factor);

					if (skill != null)
					{
						slot.gameObject.SetActive(true);
						SetTexture(skill.IconPath, slot.FindChild("1.SkillIcon ( Texture )").GetComponent<UITexture>());
					}
				}
			}
		}
	}

	private void SetTexture(string path, UITexture texture)
	{
		Texture2D Texture = null;

		Texture = ScriptSingleton<AssetFiles>.Instant.LoadAsset(path) as Texture2D;

		if (Texture != null && texture != null)
		{
			texture.mainTexture = Texture;
		}
	}

	private string GetJobSprite(int classType)
	{
		// Warrior is the fallback sprite, so an unmatched job still shows an icon.
		string sprite = "Jobicon_Warrior";
		if (AvatarData.GetJobType(classType) == AvatarData.JobType.Knight)
		{
			sprite = "Jobicon_Warrior";
		}
		else if (AvatarData.GetJobType(classType) == AvatarData.JobType.Assassin)
		{
			sprite = "Jobicon_Thief";
		}
		else if (AvatarData.GetJobType(classType) == AvatarData.JobType.Wizard)
		{
			sprite = "Jobicon_Wizard";
		}

		return sprite;
	}

	private string GetJobName(int classType)
	{
		// An unmatched job gives an empty name; each known job name is wrapped in an NGUI colour
		// tag ("[rrggbb]" ... "[-]").
		string name = string.Empty;

		if (AvatarData.GetJobType(classType) == AvatarData.JobType.Knight)
		{
			name = "[ff3f42]" + Localization.instance.Get("10009") + "[-]";
		}
		else if (AvatarData.GetJobType(classType) == AvatarData.JobType.Assassin)
		{
			name = "[feae02]" + Localization.instance.Get("10010") + "[-]";
		}
		else if (AvatarData.GetJobType(classType) == AvatarData.JobType.Wizard)
		{
			name = "[00b4ff]" + Localization.instance.Get("10011") + "[-]";
		}

		return name;
	}

	//Load Assets load object
	private IEnumerator DummyModelLoad(rs_pvp_userinfo Protocol)
	{
		if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
		{
			assetbundleTraceLinkId = MonoSingleton<AssetBundleManager>.Instant.BeginTraceLink();
		}

		Account dummyAccount = new Account();

		// Only slots with a positive table index become items. Each gets a distinct negative ID,
		// -10 * (i + 1) (slot 0 is -10 and slot 2 is -30), and is marked equipped before being
		// added to the stand-alone account.
		for (int i = 0; i < Protocol.equipIndex.Count; ++i)
		{
			int tableIndex = Protocol.equipIndex[i];

			if (0 < tableIndex)
			{
				int elementIndex = Protocol.equipElementType[i];

				ItemEquipmentFactor factor = new ItemEquipmentFactor(0, 1, elementIndex, Protocol.equipLevel[i], 0, 1, false);

				ItemEquipmentData item = new ItemEquipmentData(-10 * (i + 1), tableIndex, factor);

				item.SetEquip(true);

				if (item.Verify())
				{
					dummyAccount.ItemInventory.InsertData(item);
				}
			}
		}

		// Yields between stages so that building items, the avatar and the model do not all happen
		// in one frame.
		yield return null;

		AvatarData dummyAvatar = new AvatarData(dummyAccount, 9999, Protocol.charNickname, Protocol.charLevel, Protocol.charGender, Protocol.charClass, 0, 0, 0);

		// Parts are updated only when the avatar was accepted by the account.
		if (dummyAccount.InsertAvatarData(dummyAvatar))
		{
			dummyAvatar.EquipmentSystem.UpdateParts();
		}

		yield return null;

		Vector3 pos = Vector3.zero;

		// The model position depends on the screen ratio; 16:10, 3:2 and any unlisted ratio share
		// the same position.
		if (ScreenDevice.RatioType == ScreenDevice.RatioTypes.r16x9)
		{
			pos = new Vector3(-0.6392184f, -0.485709f, 4f);
		}
		else if (ScreenDevice.RatioType == ScreenDevice.RatioTypes.r16x10 || ScreenDevice.RatioType == ScreenDevice.RatioTypes.r3x2)
		{
			pos = new Vector3(-0.62f, -0.5f, 3.46f);
		}
		else if (ScreenDevice.RatioType == ScreenDevice.RatioTypes.r4x3)
		{
			pos = new Vector3(-0.62f, -0.36f, 4f);
		}
		else
		{
			pos = new Vector3(-0.62f, -0.5f, 3.46f);
		}

		dummy = AssetObject.CreateComponent<PlayerCharacter>();
		dummy.name = "DummyUserInfo";

		if (dummy.CreateCharacter(dummyAvatar))
		{
			// Yielding a plain object waits one frame before the model is positioned and animated.
			yield return dummy;

			dummy.transform.localPosition = pos;
			dummy.SetDefaultAnimation(MotionData.MotionTypes.CreateIdle1);
			dummy.AddDefaultAnimation(MotionData.MotionTypes.CreateIdle2);

			dummy.gameObject.name = "DummyUserInfoModel";

			dummy.RotateHorizontal(130);
		}

		// The touch-rotation control is pointed at the model whether or not CreateCharacter
		// succeeded, as long as the component exists.
		if (dummy != null)
		{
			userInfoPopupUI.GetUIComponent<RotationTouchHorizion>("Object_RotateCharacter").rotateObject = dummy.gameObject;
		}

		yield return null;

		// Closes the trace link opened at the start of the coroutine.
		if (ScriptSingleton<AssetFiles>.Instant.UseAssetBundle)
		{
			MonoSingleton<AssetBundleManager>.Instant.EndTraceLink();
		}
	}
}
