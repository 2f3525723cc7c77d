/*
 * Runs the reward screen: it waits until its card board shows every card, plays the open, gather
 * and spread card directions, and then lets the player pick cards until the reward count runs out.
 * Awake looks up the labels and buttons, hides the optional reward rows, disables the three
 * navigation buttons and creates the GuiBattleCardBoard that reports picks back through
 * SelectCard. Start registers with GuiFrame and hides the board. Show and StartRewardAction bring
 * it back, and OnDestroy unregisters it. Picks and button presses reach the manager only if one
 * has been set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class GuiBattleRewardBoard : AsyncMonoBehaviour, GuiBattleCardBoardManager, GuiFrameEventReceiver
{
    private UILabel rewardNumberLabel;
    private UILabel rewardGoldLabel;
    private UILabel rewardItemLabel;
    private UILabel rewardSoulLabel;
    private UILabel rewardStoneLabel;
    private UILabel rewardPieceLabel;
    private UISprite rewardItemSprite;
    private UISprite rewardSoulSprite;
    private UISprite rewardStoneSprite;
    private UISprite rewardPieceSprite;

    private UIImageButton nextButton;
    private UIImageButton replayButton;
    private UIImageButton worldMapButton;

    private GuiBattleRewardBoardManager manager;

    private int rewardCount;

    public GuiBattleCardBoard CardBoard { get; private set; }

    private void Awake()
    {
        UIAccumulatedDepth accumalted = gameObject.AddComponent<UIAccumulatedDepth>();
        accumalted.AdjustDepth(60);

        rewardNumberLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_RewardNumber");
        rewardGoldLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_Gold");
        rewardItemLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_RewardItem");
        // The four optional reward rows and their new-card sprites start hidden, and UpdateResult
        // turns on only those with a positive count.
        rewardItemLabel.gameObject.SetActive(false);
        rewardSoulLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_ReawrdSoul");
        rewardSoulLabel.gameObject.SetActive(false);
        rewardStoneLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_RewardStone");
        rewardStoneLabel.gameObject.SetActive(false);
        rewardPieceLabel = AssetObject.FindComponent<UILabel>(gameObject, "txt_RewardPiece");
        rewardPieceLabel.gameObject.SetActive(false);
        rewardItemSprite = AssetObject.FindComponent<UISprite>(gameObject, "AcquireInfoNew ( Item )");
        rewardItemSprite.gameObject.SetActive(false);
        rewardSoulSprite = AssetObject.FindComponent<UISprite>(gameObject, "AcquireInfoNew ( Soul )");
        rewardSoulSprite.gameObject.SetActive(false);
        rewardStoneSprite = AssetObject.FindComponent<UISprite>(gameObject, "AcquireInfoNew ( Stone )");
        rewardStoneSprite.gameObject.SetActive(false);
        rewardPieceSprite = AssetObject.FindComponent<UISprite>(gameObject, "AcquireInfoNew ( Piece )");
        rewardPieceSprite.gameObject.SetActive(false);

        nextButton = AssetObject.FindComponent<UIImageButton>(gameObject, "ibtn_NextStage");
        // All three navigation buttons start disabled with OnDisableColor(false), and ShowMenu
        // enables them after the last pick.
        nextButton.isEnabled = false;
        nextButton.GetComponent<UIButtonLabelColor>().OnDisableColor(false);
        replayButton = AssetObject.FindComponent<UIImageButton>(gameObject, "ibtn_Replay");
        replayButton.isEnabled = false;
        replayButton.GetComponent<UIButtonLabelColor>().OnDisableColor(false);
        worldMapButton = AssetObject.FindComponent<UIImageButton>(gameObject, "ibtn_WorldMap");
        worldMapButton.isEnabled = false;
        worldMapButton.GetComponent<UIButtonLabelColor>().OnDisableColor(false);

        // The card board gets this board as its manager, which is how card picks reach SelectCard.
        CardBoard = AssetObject.InsertComponent<GuiBattleCardBoard>(gameObject);
        CardBoard.SetManager(this);
        iTweenTrigger.AttachObject(gameObject);

        // Paired with PlayEnd in OnDestroy.
        GuiCardDirectionSpot.PlayStart();
    }

    private void OnDestroy()
    {
        GuiCardDirectionSpot.PlayEnd();

        // Unregistering happens only when the GuiFrame singleton passes Verify, the same guard
        // used for registering in Start.
        if(MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.RemoveEventReceiver(this);
        }
    }

    private void Start()
    {
        if(MonoSingleton<GuiFrame>.Verify())
        {
            MonoSingleton<GuiFrame>.Instant.InsertEventReceiver(this);
        }

        // The board hides itself right after registering, and Show or ReceiveNavigation(false)
        // activates it again.
        gameObject.SetActive(false);
        Ready();
    }


    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void StartRewardAction(int rewardCount)
    {
        this.rewardCount = rewardCount;
        StartCoroutine(RewardActionStart());
    }

    public void SetRewardNumber(int value)
    {
        rewardNumberLabel.text = value.ToString();
    }

    public void SetGold(long value)
    {
        rewardGoldLabel.text = GlobalUtility.Add2Comma(value.ToString());
    }

    /// <summary>
    /// Each reward type is shown only with a positive count, as the localized name plus " x " and
    /// the count, so three soul cards give the soul text followed by " x 3". Rows shown here are
    /// not hidden again by this method.
    /// </summary>
    public void UpdateResult(CardCounter cardCounter)
    {
        if (cardCounter.GetCount(CardCounter.CardTypes.Item) > 0)
        {
            if (cardCounter.IsNewCard(CardCounter.CardTypes.Item))
            {
                rewardItemSprite.gameObject.SetActive(true);
            }
            rewardItemLabel.gameObject.SetActive(true);
            rewardItemLabel.text = Localization.instance.Get("10229") + " x " + cardCounter.GetCount(CardCounter.CardTypes.Item);
        }
        

        if (cardCounter.GetCount(CardCounter.CardTypes.Soul) > 0)
        {
            if(cardCounter.IsNewCard(CardCounter.CardTypes.Soul))
            {
                rewardSoulSprite.gameObject.SetActive(true);
            }
            rewardSoulLabel.gameObject.SetActive(true);
            rewardSoulLabel.text = Localization.instance.Get("10231") + " x " + cardCounter.GetCount(CardCounter.CardTypes.Soul);
        }

        if (cardCounter.GetCount(CardCounter.CardTypes.Piece) > 0)
        {
            if (cardCounter.IsNewCard(CardCounter.CardTypes.Piece))
            {
                rewardPieceSprite.gameObject.SetActive(true);
            }
            rewardPieceLabel.gameObject.SetActive(true);
            rewardPieceLabel.text = Localization.instance.Get("10447") + " x " + cardCounter.GetCount(CardCounter.CardTypes.Piece);
        }

        if (cardCounter.GetCount(CardCounter.CardTypes.Stone) > 0)
        {
            if (cardCounter.IsNewCard(CardCounter.CardTypes.Stone))
            {
                rewardStoneSprite.gameObject.SetActive(true);
            }
            rewardStoneLabel.gameObject.SetActive(true);
            rewardStoneLabel.text = Localization.instance.Get("10069") + " x " + cardCounter.GetCount(CardCounter.CardTypes.Stone);
        }
    }

    public void SetManager(GuiBattleRewardBoardManager manager)
    {
        this.manager = manager;
    }

    private void GuiAnimationEnd(string groupName)
    {
        if(groupName.Equals("DropCard_Show"))
        {
            // Once the DropCard_Show group ends, the board's rotation is set back to zero.
            transform.localEulerAngles = Vector3.zero;
        }
    }

    // GuiFrameEventReceiver
    public void ReceiveNavigation(bool show)
    {
        // Showing the navigation hides this board, and hiding it shows the board again.
        gameObject.SetActive(!show);
    }

    // GuiBattleCardBoardManager
    public void SelectCard(int id, int tableIndex, int count)
    {
        // rewardCount is the number of picks left. With 2, the first pick leaves 1 and the second
        // reaches 0, which plays the finish direction and starts ShowMenu. The manager receives
        // the count left after this pick.
        rewardCount--;
        if (rewardCount <= 0)
        {
            CardBoard.PlayCardSpotDirection(CardSpotState.CS_STATE_FINISH);
            StartCoroutine(ShowMenu());
        }

        if (manager != null)
        {
            manager.SelectReward(id, tableIndex, count, rewardCount);
        }
    }

    private IEnumerator ShowMenu()
    {
        // After a one-second pause, Next is enabled only when the world map has a next spot, while
        // Replay and World Map are enabled in every case. The card board is then locked.
        yield return new WaitForSeconds(1.0f);

        if (MonoSingleton<NetworkSession>.Instant.Data.WorldMapData.CheckNextSpotData())
        {
            nextButton.isEnabled = true;
            nextButton.GetComponent<UIButtonLabelColor>().OnDisableColor(true);
        }

        replayButton.isEnabled = true;
        replayButton.GetComponent<UIButtonLabelColor>().OnDisableColor(true);
        worldMapButton.isEnabled = true;
        worldMapButton.GetComponent<UIButtonLabelColor>().OnDisableColor(true);

        MonoSingleton<GuiFrame>.Instant.ShowNavigationButton(true);

        CardBoard.Lock();
    }

    /// <summary>
    /// Each of these handlers forwards to the manager only when one has been set.
    /// </summary>
    private void PushedNextButton()
    {
        if (manager != null)
        {
            manager.PushedNextButton();
        }
    }

    private void PushedReplyButton()
    {
        if (manager != null)
        {
            manager.PushedReplayButton();
        }
    }

    private void PushedWorldMapButton()
    {
        if (manager != null)
        {
            manager.PushedWorldMapButton();
        }
    }

    private IEnumerator RewardActionStart()
    {
        // Polls once per frame until the card board reports every card shown, then steps through
        // open, gather and spread with fixed waits totalling 3.45 seconds (2.5 + 0.05 + 0.3 + 0.5
        // + 0.1).
        while (!CardBoard.IsShowAllCard())
        {
            yield return null;
        }

        CardBoard.PlayCardSpotDirection(CardSpotState.CS_STATE_OPEN);
        yield return new WaitForSeconds(2.5f);
        CardBoard.PlayCardSpotDirection(CardSpotState.CS_STATE_GATHER);
        yield return new WaitForSeconds(0.05f);
        CardBoard.ShowBack();

        yield return new WaitForSeconds(0.3f);
        CardBoard.PlayCardSpotDirection(CardSpotState.CS_STATE_SPREAD);

        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.1f);
        // Colliders are added only after the spread step and its waits have finished.
        CardBoard.AddCollider();
    }
}
