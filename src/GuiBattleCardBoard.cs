/*
 * Keeps a row of reward cards on a battle board and handles picking one by touch. Start queues the
 * two card frame prefabs with the asset loader, polls until loading ends and then calls Ready.
 * Each Insert method builds a frame, wraps it as an item, soul or soul piece card, appends it to
 * cardList and lays the whole row out again. A touch pops the pending item selection from the
 * battle data, finds the card holding that data, swaps it with the touched card and locks it, and,
 * when a manager is set, queues its index and reports the choice. ChangeCard later consumes those
 * queued indices oldest first, while the Set methods pass upgrade, new, auto-sell and combine
 * marks to the first card that accepts them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class GuiBattleCardBoard : AsyncMonoBehaviour
{
	// member
	private GuiBattleCardBoardManager manager = null;
	/// <summary>
	/// Set by ShowCard and cleared by ClearCard. While it is false, IsCardDirectionEnd reports true
	/// without asking the cards.
	/// </summary>
	private bool isShow = false;
	
	private readonly string cardFramePath = "GUI/ItemCardUI(New).prefab";
	private readonly string spotClearCardFramePath = "GUI/ItemCardUIForSpotClear.prefab";

	// card
	private List<GuiBattleCard> cardList = new List<GuiBattleCard>();

	/// <summary>
	/// Indices into cardList of touched cards, oldest first. PopSelectedCardIndex removes from the
	/// front, so ChangeCard calls are matched to touches in the order the touches happened.
	/// </summary>
	private List<int> selectedCardIndexList = new List<int>();
	
	/// <summary>
	/// Cleared when a touch is taken and set again by UnlockTouch, so only one touch is handled
	/// until the chosen card reports it is locked.
	/// </summary>
	private bool isTouchActive = true;


	public void SetManager(GuiBattleCardBoardManager manager)
	{
		this.manager = manager;
	}

	public void Lock()
	{
		foreach (GuiBattleCard card in cardList)
		{
			card.Lock();
		}
	}

	public bool IsShow()
	{
		return isShow;
	}
	
	/// <summary>
	/// True as soon as any card reports a direction; an empty board gives false.
	/// </summary>
	public bool IsCardDirection()
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.IsCardDirection())
			{
				return true;
			}
		}

		return false;
	}
	
	/// <summary>
	/// A hidden board counts as finished. A shown board is finished only when every card is, which
	/// also holds for a shown board with no cards.
	/// </summary>
	public bool IsCardDirectionEnd()
	{
		if (false == isShow)
		{
			return true;
		}

		foreach (GuiBattleCard card in cardList)
		{
			if (false == card.IsCardDirectionEnd())
			{
				return false;
			}
		}

		return true;
	}

	public void ShowCard(bool show, bool status)
	{
		// Resets the static sequence counter shared by the card directions before any card is
		// shown, so each showing starts counting from zero.
		GuiCardDirection.visualSequence = 0;

		foreach (GuiBattleCard card in cardList)
		{
			card.Show(show, status);
		}

		isShow = show;
		
		// The sound plays on every call, whether the cards are being shown or hidden.
		MonoSingleton<JukeBox>.Instant.Play("Card", false);
	}

	public void ClearCard()
	{
		foreach (GuiBattleCard card in cardList)
		{
			card.Clear();
		}

		cardList.Clear();

		isShow = false;
	}

	public void ShowBack()
	{
		foreach (GuiBattleCard card in cardList)
		{
			card.ShowBack();
		}
	}

	public void AddCollider()
	{
		foreach (GuiBattleCard card in cardList)
		{
			// Passes this board's object and the name of the TouchCard handler below to each card.
			card.AddCollider(gameObject, "TouchCard");
		}
	}

	public int GetCardCount()
	{
		return cardList.Count;
	}

	void Awake()
	{
		iTweenTrigger.AttachObject(gameObject);
	}

	/// <summary>
	/// Runs as a coroutine: both frame prefabs must finish loading before Ready is called, checked
	/// once per frame.
	/// </summary>
	IEnumerator Start()
	{
		MonoSingleton<AssetLoader>.Instant.AddLoadList(cardFramePath);
		MonoSingleton<AssetLoader>.Instant.AddLoadList(spotClearCardFramePath);
		MonoSingleton<AssetLoader>.Instant.StartLoading();

		while (MonoSingleton<AssetLoader>.Instant.IsLoading ())
			yield return null;

		Ready();
	}

	// Card Frame에 카드 종류에 맞는 카드를 생성한다

	private GameObject CreateObject()
	{
		return CreateObject(cardFramePath);
	}

	private GameObject CreateObject(string cardPath)
	{
		// Returns null when the prefab could not be created; every caller checks for that and then
		// adds no card.
		GameObject card = AssetObject.CreateGameObject(cardPath, gameObject.transform, Vector3.one);

		if (null != card )
		{
			// 초기 animation이 실행되는 것을 막는다
			card.transform.localPosition = new Vector3 (0, 0, -11.0f);

			// The depth component is added to each new card and adjusted by 38.
			UIAccumulatedDepth uiAccumulatedDepth = card.AddComponent<UIAccumulatedDepth>();
			uiAccumulatedDepth.AdjustDepth(38);
		}

		return card;
	}

	/// <summary>
	/// Each Insert method adds at most one card and then always re-runs the layout, even if no card
	/// was added.
	/// </summary>
	public void InsertCard(ItemData itemCard)
	{
		CreateCard(itemCard);

		UpdatePosition();
	}

	public void InsertClearRewardCard(ItemData itemCard)
	{
		CreateClearRewardCard(itemCard);

		UpdatePosition();
	}

	public void InsertCard(SoulCardData monsterCard)
	{
		CreateCard(monsterCard);

		UpdatePosition();
	}

	public void InsertCard(SoulCardData soulCard, SoulPieceData soulPiece)
	{
		CreateCard(soulCard, soulPiece);

		UpdatePosition();
	}

	private void CreateCard(ItemData itemData)
	{
		GameObject cardObject = CreateObject();

		if (null != cardObject)
		{
			GuiBattleCard card = new GuiBattleItemCard(itemData, cardObject);
			cardList.Add(card);
		}
	}

	/// <summary>
	/// Uses the spot-clear frame instead of the standard one, but the card is still wrapped as an
	/// item card.
	/// </summary>
	private void CreateClearRewardCard(ItemData itemData)
	{
		GameObject cardObject = CreateObject(spotClearCardFramePath);

		if (null != cardObject)
		{
			GuiBattleCard card = new GuiBattleItemCard(itemData, cardObject);
			cardList.Add(card);
		}
	}

	private void CreateCard(SoulCardData monsterCard)
	{
		GameObject cardObject = CreateObject();

		if (null != cardObject)
		{
			GuiBattleCard card = new GuiBattleSoulCard(monsterCard, cardObject);
			cardList.Add(card);
		}
	}

	private void CreateCard(SoulCardData soulCard, SoulPieceData soulPiece)
	{
		GameObject cardObject = CreateObject();

		if (null != cardObject)
		{
			GuiBattleCard card = new GuiBattleSoulPiece(soulCard, soulPiece, cardObject);
			cardList.Add(card);
		}
	}

	/// <summary>
	/// Consumes the oldest queued index even when the card there is not an item card; in that case
	/// the index is gone and nothing changes. Unlike the ChangeCard overloads below, this one takes
	/// only item cards.
	/// </summary>
	public void ChangeCard(ItemData itemCard)
	{
		int index = PopSelectedCardIndex();

		if (index >= 0)
		{
			GuiBattleItemCard card = cardList[index] as GuiBattleItemCard;
		
			if (null != card)
			{
				card.Change(itemCard);
			}
		}
	}

	public void ChangeCard(SoulCardData soulCard)
	{
		int index = PopSelectedCardIndex();
		
		if (index >= 0)
		{
			GuiBattleSoulCard card = cardList[index] as GuiBattleSoulCard;
			
			if (null != card)
			{
				card.Change(soulCard);
			}
		}
	}

	public void ChangeCard(SoulCardData soulCard, SoulPieceData soulPiece)
	{
		int index = PopSelectedCardIndex();
		
		if (index >= 0)
		{
			GuiBattleSoulPiece card = cardList[index] as GuiBattleSoulPiece;
			
			if (null != card)
			{
				card.Change(soulCard, soulPiece);
			}
		}
	}

	/// <summary>
	/// Sets scale and x position by card count; only the five-card case also sets a y position.
	/// </summary>
	private void UpdatePosition()
	{
		// 갯수에 맞춰 카드 간 간격과 크기를 조절한다
		float size = 1.0f;

		// Size is 0.8 for one or two cards, otherwise 1.0 minus 0.1 per card, e.g. 0.7 for three
		// and 0.6 for four. Five cards override it to 0.4, and four cards to 0.56 on 3:2 and 4:3
		// screens.
		if (cardList.Count <= 2)
		{
			size = 0.8f;
		}
		else
		{
			size = 1.0f - cardList.Count * 0.1f;
		}

		float width = 404.0f * size;

		// Five cards: width 161.6, half plus space 82.82, so x positions are 0, ±165.64 and
		// ±331.28, and y is 225.6 × 0.35 = 78.96.
		if (cardList.Count == 5)
		{
			size = 0.4f;

			width = 404.0f * size;

			float height = 564.0f * size;

			float space = width * 0.0125f;
			float half = width * 0.5f;
			float position = height * 0.35f;
				
			cardList[0].SetPosition(-(half + space) * 4, position);
			cardList[1].SetPosition(-(half + space) * 2, position);
			cardList[2].SetPosition(0, position);
			cardList[3].SetPosition((half + space) * 2, position);
			cardList[4].SetPosition((half + space) * 4, position);
		}
		else if (cardList.Count == 4)
		{
			if (ScreenDevice.RatioType == ScreenDevice.RatioTypes.r3x2 || ScreenDevice.RatioType == ScreenDevice.RatioTypes.r4x3 )
			{
				// 원본은 0.4	400	557이다. 3x3에서는 너무 작아 보인다. 특정 Ratio에 대해서는 크기를 조정해야 한다.
				size = 0.56f;
				width = 404.0f * size;
			}

			float space = width * 0.0125f;
			float half = width * 0.5f;

			cardList[0].SetPosition(-(half + space) * 3);
			cardList[1].SetPosition(-(half + space) * 1);
			cardList[2].SetPosition((half + space) * 1);
			cardList[3].SetPosition((half + space) * 3);
		}
		else if (cardList.Count == 3)
		{
			float space = width * 0.08f;
			float half = width * 0.5f;

			cardList[0].SetPosition(-(half + space) * 2);
			cardList[1].SetPosition(0);
			cardList[2].SetPosition((half + space) * 2);
		}
		else if (cardList.Count == 2)
		{
			float space = width * 0.2f;
			float half = width * 0.5f;
			
			cardList[0].SetPosition(-(half + space));
			cardList[1].SetPosition(half + space);
		}
		
		// Scale is applied for every count, including six or more, which get no new position and a
		// size of 1.0 minus 0.1 per card, e.g. 0.4 for six.
		for (int index = 0; index < cardList.Count; index++)
		{
			cardList[index].SetScale(size);
		}
	}
	
	/// <summary>
	/// Receives the name of a finished animation group; only DropCard_Show resets the board's
	/// rotation, and other names are ignored.
	/// </summary>
	private void GuiAnimationEnd(string groupName)
	{
		if (groupName.Equals("DropCard_Show"))
		{
			transform.localEulerAngles = Vector3.zero;
		}
	}

	/// <summary>
	/// Ignored while a previous touch is still waiting on its card's lock.
	/// </summary>
	private void TouchCard(GameObject touchObject)
	{
		if (isTouchActive)
		{
			isTouchActive = false;

			ItemData cardData = null;

			// When no selection is pending, touch is re-enabled at once and nothing else happens.
			if (MonoSingleton<NetworkSession>.Instant.Data.BattleData.PopSelectItemCardData(ref cardData))
			{ 
				int cardIndex = -1;
				GuiBattleCard card = null;

				// A card matches only when table index, count and local ID all equal the popped
				// data; the first match in board order is taken.
				for (int index = 0; index < cardList.Count; index++)
				{
					if (cardList[index].GetIndex() == cardData.TableIndex && cardList[index].GetCount() == cardData.Count && 
			    	    cardList[index].GetLocalID() == cardData.LocalID)
					{
						cardIndex = index;
						card = cardList[index];
						break;
					}
				}

				if (null != card)
				{
					// The card that owns the touched object swaps places with the matched card. If
					// no card owns it, no swap happens, but the matched card is still locked.
					for (int i = 0; i < cardList.Count; i++)
					{
						if (cardList[i].Contain(touchObject))
						{
							cardList[i].ChangePosition(card);
							break;
						}
					}
					
					card.Lock();
					
					if (null != manager)
					{
						selectedCardIndexList.Add(cardIndex);
						card.PlayCardSpotDirection(CardSpotState.CS_STATE_REWARD);
						manager.SelectCard(cardData.ID, card.GetIndex(), card.GetCount());
					}
				}

				// Also started when no card matched; with a null card UnlockTouch re-enables touch
				// on its first step.
				StartCoroutine(UnlockTouch (card));
			}
			else
			{
				isTouchActive = true;
			}
		}
	}

	/// <summary>
	/// Checks once per frame until the card reports it is locked, then accepts touches again.
	/// </summary>
	IEnumerator UnlockTouch(GuiBattleCard card)
	{
		while (null != card && false == card.IsLock())
		{
			yield return null;
		}
		
		isTouchActive = true;
	}

	/// <summary>
	/// Returns the oldest queued index without removing it, or -1 when the queue is empty.
	/// </summary>
	private int GetSelectedCardIndex()
	{
		if (selectedCardIndexList.Count > 0)
		{
			return selectedCardIndexList[0];
		}
		else
		{
			return -1;
		}
	}

	private int PopSelectedCardIndex()
	{
		int cardIndex = GetSelectedCardIndex();
		
		if (cardIndex >= 0)
		{
			selectedCardIndexList.RemoveAt(0);
		}
		
		return cardIndex;
	}

	/// <summary>
	/// Returns the oldest selection's item data without consuming it. Returns null when nothing is
	/// queued, when the card is not an item card, or when its data is null.
	/// </summary>
	public ItemData GetSelectedCard()
	{
		int cardIndex = GetSelectedCardIndex();

		if (cardIndex >= 0)
		{
			GuiBattleItemCard card = cardList[cardIndex] as GuiBattleItemCard;

			if (null != card)
			{
				ItemData itemData = card.GetCard();

				if (null != itemData)
				{
					return itemData;
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Each Set method checks only cards of the matching type, in board order, and stops after the
	/// first one whose call returns true. If no card accepts the data, nothing is marked.
	/// </summary>
	public void SetUpgrade(ItemData itemCard)
	{
		// 이미 만들어진 카드중에 같은 TableID가 있으면 업그레이드 표시한다 - 때문에 중복은 없어야 한다
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.Item)
			{
				GuiBattleItemCard itemCardControl = card as GuiBattleItemCard;

				if (null != itemCardControl)
				{
					if (itemCardControl.Upgrade(itemCard))
					{
						break;
					}
				}
			}
		}
	}

	public void SetUpgrade(SoulCardData soulCard)
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.Soul)
			{
				GuiBattleSoulCard soulCardControl = card as GuiBattleSoulCard;
				
				if (null != soulCardControl)
				{
					if (soulCardControl.Upgrade(soulCard))
					{
						break;
					}
				}
			}
		}
	}

	public void SetNewCard(ItemData itemCard)
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.Item)
			{
				GuiBattleItemCard itemCardControl = card as GuiBattleItemCard;
				
				if (null != itemCardControl)
				{
					if (itemCardControl.NewCard(itemCard))
					{
						break;
					}
				}
			}
		}
	}

	public void SetNewCard(SoulCardData soulCard)
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.Soul)
			{
				GuiBattleSoulCard soulCardControl = card as GuiBattleSoulCard;
				
				if (null != soulCardControl)
				{
					if (soulCardControl.NewCard(soulCard))
					{
						break;
					}
				}
			}
		}
	}

	public void SetNewCard(SoulCardData soulCard, SoulPieceData soulPiece)
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.SoulPiece)
			{
				GuiBattleSoulPiece soulCardControl = card as GuiBattleSoulPiece;
				
				if (null != soulCardControl)
				{
					if (soulCardControl.NewCard(soulCard, soulPiece))
					{
						break;
					}
				}
			}
		}
	}

	public void SetAutoSell(ItemData itemCard)
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.Item)
			{
				GuiBattleItemCard itemCardControl = card as GuiBattleItemCard;
				
				if (null != itemCardControl)
				{
					if (itemCardControl.AutoSell(itemCard))
					{
						break;
					}
				}
			}
		}
	}

	public void SetAutoSell(SoulCardData soulCard)
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.Soul)
			{
				GuiBattleSoulCard soulCardControl = card as GuiBattleSoulCard;
				
				if (null != soulCardControl)
				{
					if (soulCardControl.AutoSell(soulCard))
					{
						break;
					}
				}
			}
		}
	}

	public void SetAutoSell(SoulCardData soulCard, SoulPieceData soulPiece)
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.SoulPiece)
			{
				GuiBattleSoulPiece soulPieceControl = card as GuiBattleSoulPiece;
				
				if (null != soulPieceControl)
				{
					if (soulPieceControl.AutoSell(soulCard, soulPiece))
					{
						break;
					}
				}
			}
		}
	}

	public void SetCombine(SoulCardData soulCard)
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.CardType == GuiBattleCard.CardTypes.Soul)
			{
				GuiBattleSoulCard soulCardControl = card as GuiBattleSoulCard;
				
				if (null != soulCardControl)
				{
					if (soulCardControl.Combine(soulCard))
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Also true for an empty board.
	/// </summary>
	public bool IsShowAllCard()
	{
		foreach (GuiBattleCard card in cardList)
		{
			if (card.IsShow() == false)
			{
				return false;
			}
		}
		return true;
	}

	public void PlayCardSpotDirection(CardSpotState state)
	{
		foreach (GuiBattleCard card in cardList)
		{
			card.PlayCardSpotDirection(state);
		}
	}
}
