/*
 * Base for a reward card in the battle UI, wrapping one card GameObject and the card components
 * found on it. Subclasses bind item or soul data and implement Show. They set the upgrade,
 * autoSell and combine flags, which ShowStatus turns into markers before it plays the upgrade
 * effect. A card is clickable while it carries a BoxCollider: AddCollider adds one with a click
 * message, and Lock removes it.
 */
using UnityEngine;

public abstract class GuiBattleCard
{
	public enum CardTypes
	{
		Item,
		Soul,
		SoulPiece
	};

	/// <summary>
	/// Shared by all cards for the life of the process. Each constructor pre-increments it, so the
	/// first card gets index 1 and the next gets 2. The spot effect receives this index.
	/// </summary>
	private static int	uniqueIndex		= 0;
	private	int			index;

	protected GameObject		   cardObject		= null;
	protected GuiCardControl	   cardControl		= null;
	protected GuiCardDataSet	   cardDataSet		= null;
	protected GuiCardControlAux    cardAux			= null;
	protected GuiCardDirection	   cardDireciton	= null;
	protected GuiCardDirectionSpot cardSpot			= null;

	protected bool	upgrade;
	protected bool	autoSell;
	protected bool	combine;
	protected bool	combineNewItem;

	#region Property

	public abstract CardTypes CardType
	{
		get;
	}

	#endregion

	#region Constructor

	/// <summary>
	/// Looks up each component on the object, and any of them may be null. The spot and direction
	/// queries check for null, but ShowFront, ShowBack and ShowStatus use their components without
	/// a check.
	/// </summary>
	protected GuiBattleCard(GameObject cardObject)
	{
		this.cardControl = null;
		this.cardDataSet = null;
		this.cardAux = null;
		this.cardDireciton = null;
		this.cardSpot = null;

		this.upgrade = false;
		this.autoSell = false;

		this.combine = false;
		this.combineNewItem = false;

		//카드 데이터
		cardDataSet = AssetObject.FindComponent<GuiCardDataSet>(cardObject);
		if (cardDataSet != null)
		{

		}

		//카드 컨트롤
		cardControl = AssetObject.FindComponent<GuiCardControl>(cardObject);
		if(cardControl != null)
		{
			// The card starts out showing nothing until Show, ShowFront or ShowBack runs.
			cardControl.ShowNothing();
		}

		//카드 연출 컨트롤
		cardAux = AssetObject.FindComponent<GuiCardControlAux>(cardObject);
		if (cardAux != null)
		{

		}

		//카드 연출
		cardDireciton = AssetObject.FindComponent<GuiCardDirection>(cardObject);
		if (cardDireciton != null)
		{

		}

		//카드 연출(스팟연출)
		cardSpot = AssetObject.FindComponent<GuiCardDirectionSpot>(cardObject);
		if (cardSpot != null)
		{

		}

		this.cardObject = cardObject;
		index = ++uniqueIndex;
	}

	#endregion

	#region Method

	public void Clear()
	{
		GameObject.Destroy(cardObject);
	}

	public abstract void Show(bool show, bool status);

	/// <summary>
	/// Subclasses call this only after assigning data. An upgrade always adds the reinforce title,
	/// while a combine adds it only when no new item resulted. The upgrade effect plays whatever
	/// flags are set.
	/// </summary>
	protected void ShowStatus()
	{
		if (upgrade == true)
		{
            cardAux.SetActiveAutoReinforceTitle(true);
		}

		if (autoSell == true)
		{
			cardAux.SetActiveAutoSell(true);
		}

		if (combine == true)
		{
			if (combineNewItem == false)
			{
				cardAux.SetActiveAutoReinforceTitle(true);
			}
		}
		
		cardDireciton.PlayCardUpgraeDirection();
	}

	public void ShowFront()
	{
        cardControl.ShowCard(true);
    }

	public void ShowBack()
	{
        cardControl.ShowCard(false);
        cardControl.ShowFrontPoint(false);
        cardControl.ShowBackPoint(false);
    }

	public void SetScale(float ratio)
	{
		cardObject.transform.localScale = new Vector3(ratio, ratio, 1.0f);
	}

	public void SetPosition(float x)
	{
		Vector3 pos = cardObject.transform.localPosition;
		cardObject.transform.localPosition = new Vector3(x, pos.y, pos.z);
	}

	/// <summary>
	/// Unlike the one-argument overload, y is added to the current height. A card at y 10 moved
	/// with SetPosition(50, 5) ends at (50, 15).
	/// </summary>
	public void SetPosition(float x, float y)
	{
		Vector3 pos = cardObject.transform.localPosition;
		cardObject.transform.localPosition = new Vector3(x, pos.y + y, pos.z);
	}

	public void Lock()
	{
		if(cardObject != null)
		{
			AssetObject.RemoveComponent<BoxCollider>(cardObject);
		}
	}

	public bool IsLock()
	{
		if(cardObject != null)
		{
			// A card counts as locked when its object has no BoxCollider, so a card never given
			// AddCollider also reports locked. With no object, it reports unlocked.
			return cardObject.GetComponent<BoxCollider>() == null;
		}

		return false;
	}

	/// <summary>
	/// The collider takes its size from the background texture's local scale. If the texture is
	/// missing, the size, target and function name stay unset.
	/// </summary>
	public void AddCollider(GameObject target, string functionName)
	{
		BoxCollider boxCollider = AssetObject.InsertComponent<BoxCollider>(cardObject);
		if (boxCollider != null)
		{
			UIButtonMessage buttonMessage = AssetObject.InsertComponent<UIButtonMessage>(cardObject);
			if(buttonMessage != null)
			{
				UITexture uiBackground = AssetObject.FindComponent<UITexture>(cardObject, "0.ItemCard_Background ( Sprite )");

				if (uiBackground != null)
				{
					boxCollider.size = uiBackground.transform.localScale;
					buttonMessage.target = target;
					buttonMessage.functionName = functionName;
				}
			}
		}
	}

	/// <summary>
	/// Swaps local positions with the other card. If either object is missing, nothing moves.
	/// </summary>
	public void ChangePosition(GuiBattleCard rhs)
	{
		if (cardObject != null && rhs != null && rhs.cardObject != null)
		{
			Vector3 temp = cardObject.transform.localPosition;

			cardObject.transform.localPosition = rhs.cardObject.transform.localPosition;
			rhs.cardObject.transform.localPosition = temp;
		}
	}

	public bool Contain(GameObject touchObject)
	{
		return (cardObject == touchObject);
	}

    public void PlayCardSpotDirection(CardSpotState state)
    {
        if (cardSpot == null)
        {
            return;
        }

        cardSpot.PlaySpotOpen(state, index);
    }

    public bool IsCardDirection()
    {
        if (cardDireciton != null)
        {
            return cardDireciton.IsDirection();
        }

        return false;
    }

    /// <summary>
    /// With no direction component, the effect counts as finished while IsCardDirection reports
    /// false, so waits on these end at once.
    /// </summary>
    public bool IsCardDirectionEnd()
    {
        if (cardDireciton == null)
        {
            return true;
        }

        return cardDireciton.IsDirectionEnd();
    }

    public bool IsShow()
    {
        if (cardObject != null)
        {
            return cardObject.activeSelf;
        }

        return false;
    }

	/// <summary>
	/// Subclasses map these to their data. Item cards return the item's count, and soul cards
	/// always return 1.
	/// </summary>
	public abstract int GetIndex();
	public abstract int GetCount();
	public abstract int GetLocalID();

	#endregion
}
