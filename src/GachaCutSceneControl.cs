/*
 * Drives the gacha card scene's own animation and reports its progress through eventFinish. Awake
 * finds the intro, class mark and open children and listens to the class mark, whose star or level
 * end starts the scene clip. The direction-finish event starts the card upgrade. Update then
 * raises direction_finish once when the upgrade ends, and destroy finish raises destroy_finish.
 * The Assign methods pass data on to the children.
 */
using UnityEngine;


public class GachaCutSceneControl : MonoBehaviour
{
	public delegate void ActionFinished (GameObject sender, string actKey);


	private Animation aniCard;
	private GachaDirectionTimeClassMark classMark;
	private GachaItemCardIntro classIntro;
	private GachaItemCardOpen classOpen;
	private bool isCardOpenFinish;
	private bool isSendDirectionFinish;


	public event GachaCutSceneControl.ActionFinished eventFinish;


	public GachaCutSceneControl ()
	{
	}


	private void Awake ()
	{
		this.aniCard = base.GetComponent<Animation> ();
		GameObject introObject = base.transform.FindChild ("ItemCardIntro").gameObject;
		GameObject classMarkObject = base.transform.FindChild ("ItemCardClassMark").gameObject;
		GameObject openObject = base.transform.FindChild ("ItemCardOpen").gameObject;
		GameObject starObject = classMarkObject.transform.FindChild ("ItemCardClassMark_Star").gameObject;
		this.classIntro = introObject.GetComponent<GachaItemCardIntro> ();
		this.classMark = classMarkObject.GetComponent<GachaDirectionTimeClassMark> ();
		this.classOpen = openObject.GetComponent<GachaItemCardOpen> ();
		this.classMark.eventFinish += this.OnDelegateActionFinished;
	}


	private void Start ()
	{
	}


	private void Update ()
	{
		// isCardOpenFinish is only set while eventFinish has a subscriber, and
		// isSendDirectionFinish limits this raise to one.
		if (this.isCardOpenFinish && !this.isSendDirectionFinish && this.classOpen.IsUpgradeFinish ()) {
			this.eventFinish (base.gameObject, "direction_finish");
			this.isSendDirectionFinish = true;
		}
	}


	private void OnEventClassMark ()
	{
	}


	private void OnEventDirectionFinish ()
	{
		if (this.eventFinish != null) {
			this.isCardOpenFinish = true;
			this.classOpen.PlayCardUpgrade ();
		}
	}


	private void OnEventDestroyFinish ()
	{
		if (this.eventFinish != null) {
			this.eventFinish (base.gameObject, "destroy_finish");
		}
	}


	public void OnDelegateActionFinished (GameObject sender, string actKey)
	{
		// The class mark reports several keys; only these two start the scene clip, and other
		// listeners handle the rest.
		if (actKey == "star_end" || actKey == "level_end") {
			if (this.aniCard != null) {
				this.aniCard.Play ("GachaCardScene_SceneControl01");
			}
		}
	}


	public void AssignAttribute (bool soulCardGacha, int starCount)
	{
		if (this.classIntro != null) {
			this.classIntro.AssignAttribute (soulCardGacha, starCount);
		}
		if (this.classMark != null) {
			this.classMark.AssignAttribute (soulCardGacha, starCount);
		}
		if (this.classOpen != null) {
			this.classOpen.AssignAttribute (soulCardGacha, starCount);
		}
	}


	public void AssignSoulCard (SoulCardData cardData)
	{
		if (this.classOpen != null) {
			this.classOpen.AssignSoulCard (cardData);
		}
	}


	public void AssignItemCard (ItemEquipmentData itemData)
	{
		if (this.classOpen != null) {
			this.classOpen.AssignItemCard (itemData);
		}
	}


	public void AssignGrowthStone (ItemGrowthStoneData stoneData)
	{
		if (this.classOpen != null) {
			this.classOpen.AssignGrowthStone (stoneData);
		}
	}
}
