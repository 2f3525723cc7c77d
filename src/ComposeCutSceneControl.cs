/*
 * Plays the card-compose cut scene. Start fills the two source cards and the new card from data
 * passed earlier through AssignSoulCard. The animation then runs the intro, overlap and
 * new-card-open clips, each started from an OnEvent method that nothing in this class calls. At
 * direction end it plays the background track again, runs the new card's upgrade direction and
 * locks the GUI frame. CmdDiectionDestroy plays the fade-out, destroy end unlocks the frame, and
 * an owner polls IsActiveFinish and IsDestroyFinish.
 */
using UnityEngine;


public class ComposeCutSceneControl : ComposeDelegate
{
	public GameObject objPrevCard1;
	public GameObject objPrevCard2;
	public GameObject objNewCard;
	private bool directionFinish;
	private bool distroyFinish;
	private SoulCardData prevCardData1;
	private SoulCardData prevCardData2;
	private SoulCardData newCardData;
	private Animation aniCard;
	private GuiCardDataSet compPrevCardSet1;
	private GuiCardDataSet compPrevCardSet2;
	private GuiCardDataSet compNewCardSet;
	private GuiCardDirection compCardDirection;


	public ComposeCutSceneControl ()
	{
	}


	private void Awake ()
	{
		this.aniCard = base.GetComponent<Animation> ();
	}


	/// <summary>
	/// Start reads the stored card data, so AssignSoulCard must run before the first frame; a
	/// source card is shown only when both its object and its data are set.
	/// </summary>
	private void Start ()
	{
		if (this.objPrevCard1 != null && this.prevCardData1 != null) {
			this.compPrevCardSet1 = this.objPrevCard1.GetComponent<GuiCardDataSet> ();
			this.compPrevCardSet1.AssignMonsterCard (this.prevCardData1, true);
		}
		if (this.objPrevCard2 != null && this.prevCardData2 != null) {
			this.compPrevCardSet2 = this.objPrevCard2.GetComponent<GuiCardDataSet> ();
			this.compPrevCardSet2.AssignMonsterCard (this.prevCardData2, true);
		}
		if (this.newCardData != null) {
			this.compNewCardSet = this.objNewCard.GetComponent<GuiCardDataSet> ();
			this.compCardDirection = this.compNewCardSet.GetComponent<GuiCardDirection> ();
			this.compNewCardSet.AssignMonsterCard (this.newCardData, true);
		}
		if (this.aniCard != null) {
			// BGM_03 is stopped for the scene and played again in OnEventDirectionEnd.
			MonoSingleton<JukeBox>.Instant.Stop ("BGM_03");
			MonoSingleton<JukeBox>.Instant.Play ("SOULCARD_COMPOSE_START", false);
			this.aniCard.Play ("ComposeCardScene_Control01");
		}
	}


	private void Update ()
	{
	}


	private void OnEventIntroEnd ()
	{
		if (this.aniCard != null) {
			this.aniCard.Play ("ComposeCardScene_Control02");
		}
	}


	private void OnEventCardOverlapEnd ()
	{
		if (this.aniCard != null) {
			this.aniCard.Play ("ComposeCardScene_Control03");
		}
	}


	private void OnEventNewCardOpen ()
	{
		if (this.aniCard != null) {
			MonoSingleton<JukeBox>.Instant.Play ("SOULCARD_COMPOSE_FINISH", false);
			this.aniCard.Play ("ComposeCardScene_NewCardOpen");
		}
	}


	private void OnEventDirectionEnd ()
	{
		MonoSingleton<JukeBox>.Instant.PlayBgm ("BGM_03", true);
		if (this.newCardData != null && this.compCardDirection != null && this.compNewCardSet != null) {
			this.compCardDirection.PlayGachaCardUpgraeDirection ();
		}
		this.directionFinish = true;
		if (MonoSingleton<GuiFrame>.Verify () == true) {
			MonoSingleton<GuiFrame>.Instant.Lock ();
		}
	}


	private void OnEventDestroyEnd ()
	{
		this.distroyFinish = true;
		if (MonoSingleton<GuiFrame>.Verify () == true) {
			MonoSingleton<GuiFrame>.Instant.Unlock ();
		}
	}


	public void CmdDiectionDestroy ()
	{
		if (this.aniCard != null) {
			this.aniCard.Play ("ComposeCardScene_Destroy");
			MonoSingleton<JukeBox>.Instant.Play ("GA_CARDFADEOUT", false);
		}
	}


	/// <summary>
	/// Only stores the data; Start uses it, so values passed after Start are not shown.
	/// </summary>
	public void AssignSoulCard (SoulCardData prevCardData1, SoulCardData prevCardData2, SoulCardData newCardData)
	{
		this.prevCardData1 = prevCardData1;
		this.prevCardData2 = prevCardData2;
		this.newCardData = newCardData;
	}


	/// <summary>
	/// With a new card and its direction component, finishing needs both the direction-end flag and
	/// the card direction's own end: for example, if the flag is true but the card direction is
	/// still running, this returns false. Otherwise the flag alone decides.
	/// </summary>
	public bool IsActiveFinish ()
	{
		if (this.newCardData == null || this.compCardDirection == null) {
			return this.directionFinish;
		}
		if (this.directionFinish && this.compCardDirection.IsDirectionEnd () == true) {
			return true;
		}
		return false;
	}


	public bool IsDestroyFinish ()
	{
		return this.distroyFinish;
	}
}
