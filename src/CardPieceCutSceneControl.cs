/*
 * Plays the card-piece cut scene as a chain of animation clips. Start runs the intro clip, and the
 * private OnEvent methods, which nothing in this class calls, move to the next clip, reveal the
 * assigned soul card and run its upgrade direction. AssignSoulCard must run before the card-open
 * event for the card to appear, and its upgrade and autosell flags are read at direction end. An
 * owner polls IsActiveFinish, then calls CmdDiectionDestroy and waits for IsDestroyFinish. The GUI
 * frame is locked at direction end and unlocked at destroy end.
 */
using UnityEngine;


public class CardPieceCutSceneControl : MonoBehaviour
{
	/// <summary>
	/// Set at direction end and read through IsActiveFinish; it is never reset, so one instance
	/// runs the sequence once.
	/// </summary>
	private bool directionFinish;
	/// <summary>
	/// Set at destroy end; an owner polls it through IsDestroyFinish to know when the scene can be
	/// removed.
	/// </summary>
	private bool distroyFinish;
	private Animation aniCard;
	private GuiCardDataSet classCardDataSet;
	private SoulCardData soulCardData;
	private bool upgrade;
	private bool autosell;
	private GuiCardControlAux cardAux;
	private GuiCardDirection cardDireciton;


	public CardPieceCutSceneControl ()
	{
	}


	private void Awake ()
	{
		this.aniCard = base.GetComponent<Animation> ();
	}


    private void Start()
    {
        // カード情報登録
        GameObject obj = base.transform.FindChild("ComposeItemCardUI(New)_03").gameObject;
        if (obj != null)
        {
            this.classCardDataSet = obj.GetComponent<GuiCardDataSet>();
        }
        this.cardDireciton = AssetObject.FindComponent<GuiCardDirection>(base.gameObject);
        this.cardAux = AssetObject.FindComponent<GuiCardControlAux>(base.gameObject);


        // カードモーションを再生
        if (this.aniCard != null)
        {
            this.aniCard.Play("CardPieceScene_Control01");
            MonoSingleton<JukeBox>.Instant.Play("GA_CARDINTRO", false);
            MonoSingleton<JukeBox>.Instant.Play("SOULCARD_COMPOSE_START", false);
        }
    }


	private void Update ()
	{
	}


	private void OnEventCardSparkle ()
	{
		MonoSingleton<JukeBox>.Instant.Play ("GA_SPARKLE", false);
	}


	private void OnEventIntroEnd ()
	{
		if (this.aniCard != null) {
			this.aniCard.Play ("CardPieceScene_Control02");
		}
    }


    private void OnEventCardOpen()
    {
        // ソウルカード生成
        if (this.soulCardData != null && this.classCardDataSet != null)
        {
            // The card object is activated before its data is assigned; if the data or the data
            // set is missing, the clip still plays with no card shown.
            this.classCardDataSet.gameObject.SetActive(true);
            this.classCardDataSet.AssignMonsterCard(this.soulCardData, true);
        }
        // アニメーション再生
        if (this.aniCard != null)
        {
            MonoSingleton<JukeBox>.Instant.Play("SOULCARD_COMPOSE_FINISH", false);
            this.aniCard.Play("CardPieceScene_Control03");
        }
    }


    /**
     * ＧＵＩメソッド
     * 		カード演出終了時
     */
    private void OnEventDirectionEnd()
    {
        // 売却とアップグレードが発生するか？
        if (this.upgrade == true)
        {
            // upgrade and autosell come from AssignSoulCard; when both are false, neither label is
            // shown.
            this.cardAux.SetActiveAutoReinforceTitle(true);
        }
        if (this.autosell == true)
        {
            this.cardAux.SetActiveAutoSell(true);
        }

        // カード描画アニメーション
        this.cardDireciton.PlayCardUpgraeDirection();
        this.directionFinish = true;

        if (MonoSingleton<GuiFrame>.Verify() == true)
        {
            // The lock taken here is released in OnEventDestroyEnd, so GUI input stays locked
            // between direction end and destroy end.
            MonoSingleton<GuiFrame>.Instant.Lock();
        }
    }


    private void OnEventDestroyEnd()
    {
        this.distroyFinish = true;
        if (MonoSingleton<GuiFrame>.Verify() == true)
        {
            MonoSingleton<GuiFrame>.Instant.Unlock();
        }
    }


    // コマンドメソッド
    public void AssignSoulCard(SoulCardData soulCardData, bool upgrade, bool autosell)
    {
        this.soulCardData = soulCardData;
        this.autosell = autosell;
        this.upgrade = upgrade;
    }


    /// <summary>
    /// Does nothing without an Animation component.
    /// </summary>
    public void CmdDiectionDestroy()
    {
        if (this.aniCard != null) {
            this.aniCard.Play("CardPieceScene_Destroy");
            MonoSingleton<JukeBox>.Instant.Play("GA_CARDFADEOUT", false);
        }
    }


	public bool IsActiveFinish ()
	{
		return this.directionFinish;
	}


	public bool IsDestroyFinish ()
	{
		return this.distroyFinish;
	}
}
