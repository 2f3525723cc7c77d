/*
 * Shows timed battle messages, a level-up panel and a scrolling warning banner, and passes
 * progress, quest and bonus values to the GuiHUDMain found among the children. Awake finds every
 * label and warning sprite once, records the lowest and highest x of the top warning sprites, and
 * disables the component. Update therefore runs only while ShowWarning has the component enabled.
 * Most Show coroutines set text or activate an object, wait a fixed time, then clear or hide it
 * again. They must be started through StartCoroutine for their waits to take effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class GuiBattleMessageBoard : MonoBehaviour
{
	private void Awake()
	{
		this.hudMain = base.gameObject.GetComponentInChildren<GuiHUDMain>();
		GameObject openNextWorldObject = AssetObject.FindGameObject(base.gameObject, "OpenNextWorld");
		this.openNextWorld = AssetObject.FindComponent<UILabel>(openNextWorldObject, "txt_NextWorldComment");
		this.levelObject = AssetObject.FindGameObject(base.gameObject, "LevelUpUI");
		this.levelLabel = AssetObject.FindComponent<UILabel>(this.levelObject, "txt_Level");
		this.levelAttack = AssetObject.FindComponent<UILabel>(this.levelObject, "txt_Attack");
		this.levelDefence = AssetObject.FindComponent<UILabel>(this.levelObject, "txt_Defence");
		this.levelEnergy = AssetObject.FindComponent<UILabel>(this.levelObject, "txt_Energy");
		this.levelHealth = AssetObject.FindComponent<UILabel>(this.levelObject, "txt_HP");
		this.levelMana = AssetObject.FindComponent<UILabel>(this.levelObject, "txt_MP");
		this.warningObject = AssetObject.FindGameObject(base.gameObject, "WarringMessageAppear");
		GameObject topMarkObject = AssetObject.FindGameObject(this.warningObject, "WarringMark_Top");
		UISprite[] topSprites = topMarkObject.GetComponentsInChildren<UISprite>(true);
		foreach (UISprite uisprite in topSprites)
		{
			// warningMin starts at 1000 and warningMax at -1000, so the first sprite sets both
			// bounds unless its x falls outside that range. With no sprites the bounds stay
			// inverted.
			if (this.warningMin > uisprite.gameObject.transform.localPosition.x)
			{
				this.warningMin = uisprite.gameObject.transform.localPosition.x;
			}
			if (this.warningMax < uisprite.gameObject.transform.localPosition.x)
			{
				this.warningMax = uisprite.gameObject.transform.localPosition.x;
			}
			this.warningTopList.Add(uisprite);
			this.warningWidth = uisprite.gameObject.transform.localScale.x;
		}
		// Bottom sprites are only collected and not measured, so their wrapping in Update uses the
		// bounds taken from the top row.
		GameObject bottomMarkObject = AssetObject.FindGameObject(this.warningObject, "WarringMark_Bottom");
		UISprite[] bottomSprites = bottomMarkObject.GetComponentsInChildren<UISprite>(true);
		foreach (UISprite item in bottomSprites)
		{
			this.warningBottomList.Add(item);
		}
		// Disabled here so Update does not scroll the banner until ShowWarning switches the
		// component on.
		base.enabled = false;
	}

	/// <summary>
	/// The message type picks the title slot and the second line. Mission shows the quest subject
	/// already held by the HUD and ignores targetName, while Boss and Hunting show targetName. Each
	/// branch clears both slots with null after two seconds.
	/// </summary>
	public IEnumerator ShowMessage(GuiBattleMessageBoard.MessageTypes messageType, string title, string targetName)
	{
		if (messageType == GuiBattleMessageBoard.MessageTypes.Mission)
		{
			this.hudMain.SetText(GuiHUDMain.TextType.Information, this.hudMain.GetQuestSubject());
			this.hudMain.SetText(GuiHUDMain.TextType.TitleMission, title);
			yield return new WaitForSeconds(2f);
			this.hudMain.SetText(GuiHUDMain.TextType.Information, null);
			this.hudMain.SetText(GuiHUDMain.TextType.TitleMission, null);
		}
		else if (messageType == GuiBattleMessageBoard.MessageTypes.Boss)
		{
			this.hudMain.SetText(GuiHUDMain.TextType.TargetName, targetName);
			this.hudMain.SetText(GuiHUDMain.TextType.TitleBoss, title);
			yield return new WaitForSeconds(2f);
			this.hudMain.SetText(GuiHUDMain.TextType.TargetName, null);
			this.hudMain.SetText(GuiHUDMain.TextType.TitleBoss, null);
		}
		else if (messageType == GuiBattleMessageBoard.MessageTypes.Hunting)
		{
			this.hudMain.SetText(GuiHUDMain.TextType.TargetName, targetName);
			this.hudMain.SetText(GuiHUDMain.TextType.TitleHunting, title);
			yield return new WaitForSeconds(2f);
			this.hudMain.SetText(GuiHUDMain.TextType.TargetName, null);
			this.hudMain.SetText(GuiHUDMain.TextType.TitleHunting, null);
		}
		yield break;
	}

	public IEnumerator ShowClearMessage(GuiBattleMessageBoard.MessageTypes messageType)
	{
		string path = "FX/UI/FX_BATTLE_RESULT_";
		// Hunting battles load the VICTORY effect and every other type loads the CLEAR effect.
		if (messageType == GuiBattleMessageBoard.MessageTypes.Hunting)
		{
			path += "VICTORY.prefab";
		}
		else
		{
			path += "CLEAR.prefab";
		}
		GameObject effect = AssetObject.CreateGameObject(path, null);
		// Yielding a plain object waits one frame before the effect is positioned and scaled.
		yield return effect;
		effect.transform.localPosition = new Vector3(0f, 0.38f);
		effect.transform.localScale = new Vector3(0.62f, 0.62f, 1f);
		string message = string.Empty;
		// GetNextOpenSpotMessage fills message through the ref argument. The next-world label
		// appears only when it returns true.
		if (MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.GetNextOpenSpotMessage(ref message))
		{
			yield return new WaitForSeconds(0.8f);
			this.openNextWorld.transform.localPosition = new Vector3(0f, -140f, 0f);
			this.openNextWorld.enabled = true;
			this.openNextWorld.text = message;
			// The label's y scale grows from 0 to 26 over 0.2 seconds while its x scale stays at
			// 26, so the text unfolds vertically.
			TweenScale tween = TweenScale.Begin(this.openNextWorld.gameObject, 0.2f, new Vector3(26f, 26f, 1f));
			tween.from = new Vector3(26f, 0f, 1f);
			yield return new WaitForSeconds(2f);
			this.openNextWorld.enabled = false;
		}
		yield break;
	}

	public IEnumerator ShowWarning()
	{
		if (this.warningObject != null)
		{
			this.warningObject.SetActive(true);
			GameObject topObject = AssetObject.FindGameObject(this.warningObject, "Top");
			// Both anchors are tied to the camera that is current at call time, so the banner rows
			// attach to the screen edges that camera sees.
			topObject.GetComponent<UIAnchor>().uiCamera = UICamera.currentCamera;
			GameObject bottomObject = AssetObject.FindGameObject(this.warningObject, "Bottom");
			bottomObject.GetComponent<UIAnchor>().uiCamera = UICamera.currentCamera;
			base.enabled = true;
			// The banner scrolls for about 3.3 seconds, then Update stops and the object is
			// hidden.
			yield return new WaitForSeconds(3.3000002f);
			base.enabled = false;
			this.warningObject.SetActive(false);
		}
		yield break;
	}

	public enum MessageTypes
	{
		Mission,
		Boss,
		Hunting
	}

	public IEnumerator ShowLevelUp(AvatarData before, AvatarData current)
	{
		if (before != null && current != null && this.levelObject != null)
		{
			this.levelObject.SetActive(true);
			// Each label shows the gain between the two snapshots. For example, attack 120 before
			// and 135 now is shown as "+15". Energy is read from the level table for each level
			// rather than from the spec.
			int attackDif = current.Spec.ability.attack - before.Spec.ability.attack;
			int defenceDif = current.Spec.ability.defence - before.Spec.ability.defence;
			int energyDif = MonoSingleton<Document>.Instant.Table.GetCharacterLevelEnergy(current.Spec.level) - MonoSingleton<Document>.Instant.Table.GetCharacterLevelEnergy(before.Spec.level);
			int hpDif = current.Spec.ability.health - before.Spec.ability.health;
			int mpDif = current.Spec.ability.mana - before.Spec.ability.mana;
			this.levelLabel.text = Localization.instance.Get("10070") + current.Spec.level;
			this.levelAttack.text = Localization.instance.Get("10079") + " +" + attackDif.ToString();
			this.levelDefence.text = Localization.instance.Get("10080") + " +" + defenceDif.ToString();
			this.levelEnergy.text = Localization.instance.Get("10446") + " +" + energyDif.ToString();
			this.levelHealth.text = Localization.instance.Get("10081") + " +" + hpDif.ToString();
			this.levelMana.text = Localization.instance.Get("10082") + " +" + mpDif.ToString();
			yield return new WaitForSeconds(2f);
			this.levelObject.SetActive(false);
		}
		yield break;
	}

	public void SetBattleProgress(int battleCount)
	{
		// A count of zero leaves the slider untouched.
		if (battleCount != 0)
		{
			this.hudMain.SetSlider(0f, battleCount);
		}
	}

	public void NextBattle()
	{
		this.hudMain.ChangeSlider(1f);
	}

	public void EnableMissionInformation(bool sw)
	{
		this.hudMain.SetActiveQuestInfo(sw);
	}

	public void SetMissionInformation(string title, int viewStep)
	{
		// A view step of zero hides the gauge before the subject text is set.
		if (viewStep == 0)
		{
			this.hudMain.ShowGauge(false);
		}
		this.hudMain.SetQuestSubject(this.hudMain.GetMissionText(title, viewStep));
	}

	public void SetBonus()
	{
		int goldUp = MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.goldUp;
		int expUp = MonoSingleton<NetworkSession>.Instant.Data.LatestPoint.expUp;
		// Event boosters count only while their named timer is playing. They are multiplied by 10
		// to match the units of goldUp and expUp.
		int eventGold = (!MonoSingleton<UIGlobalTimer>.Instant.IsPlaying("EventGoldBoost")) ? 0 : (MonoSingleton<NetworkSession>.Instant.Data.EventGoldBooster * 10);
		int eventExp = (!MonoSingleton<UIGlobalTimer>.Instant.IsPlaying("EventExpBoost")) ? 0 : (MonoSingleton<NetworkSession>.Instant.Data.EventExpBooster * 10);
		int goldBonus = goldUp + eventGold;
		int expBonus = expUp + eventExp;
		// When both the base and the event bonus apply, 1000 is subtracted from their sum. For
		// example, expUp 1500 with an event booster of 20 (200) gives 1700 − 1000 = 700.
		if (expUp > 0 && eventExp > 0)
		{
			expBonus -= 1000;
		}
		if (goldUp > 0 && eventGold > 0)
		{
			goldBonus -= 1000;
		}
		// Values are shown at a tenth of their size, so 700 becomes "70". A zero or negative total
		// passes null for that label.
		this.hudMain.SetBonusLabel((goldBonus <= 0) ? null : (goldBonus * 0.1f).ToString(), (expBonus <= 0) ? null : (expBonus * 0.1f).ToString());
	}

	private void Update()
	{
		// Sprites move 200 local units per second, independent of frame rate.
		float step = Time.deltaTime * 200f;
		foreach (UISprite uisprite in this.warningTopList)
		{
			Vector3 localPosition = uisprite.gameObject.transform.localPosition;
			// A top sprite at or past the left bound jumps to the right bound, minus its overshoot
			// and this frame's step, which keeps the spacing between sprites. For example, with
			// min -300, max 300, x -304 and step 4, the sprite lands at 300 − 4 − 4 = 292.
			if (localPosition.x <= this.warningMin)
			{
				float overflow = this.warningMin - localPosition.x;
				uisprite.gameObject.transform.localPosition = new Vector3(this.warningMax - overflow - step, localPosition.y, localPosition.z);
			}
			else
			{
				uisprite.gameObject.transform.localPosition = new Vector3(localPosition.x - step, localPosition.y, localPosition.z);
			}
		}
		foreach (UISprite uisprite2 in this.warningBottomList)
		{
			Vector3 localPosition2 = uisprite2.gameObject.transform.localPosition;
			// The bottom row mirrors the top row: it moves right and wraps from warningMax back to
			// warningMin, keeping its overshoot.
			if (localPosition2.x >= this.warningMax)
			{
				float overflow2 = localPosition2.x - this.warningMax;
				uisprite2.gameObject.transform.localPosition = new Vector3(this.warningMin + overflow2 + step, localPosition2.y, localPosition2.z);
			}
			else
			{
				uisprite2.gameObject.transform.localPosition = new Vector3(localPosition2.x + step, localPosition2.y, localPosition2.z);
			}
		}
	}

	private GuiHUDMain hudMain;

	private UILabel openNextWorld;

	private GameObject levelObject;

	private UILabel levelLabel;

	private UILabel levelAttack;

	private UILabel levelDefence;

	private UILabel levelEnergy;

	private UILabel levelHealth;

	private UILabel levelMana;

	private GameObject warningObject;

	private float warningWidth;

	/// <summary>
	/// Start values chosen so that the first measured sprite replaces them in Awake.
	/// </summary>
	private float warningMin = 1000f;

	private float warningMax = -1000f;

	private List<UISprite> warningTopList = new List<UISprite>();

	private List<UISprite> warningBottomList = new List<UISprite>();
}
