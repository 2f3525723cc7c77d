/*
 * Wraps a soul card together with one of its pieces: the card drives the drawing, while index,
 * count and local id all come from the piece. Change swaps both, and NewCard and AutoSell compare
 * against a given pair through IsSame.
 */
using UnityEngine;

/// <summary>
/// Reward card for a soul piece: drawn as the soul card the piece belongs to, counted by the piece.
/// </summary>
internal sealed class GuiBattleSoulPiece : GuiBattleCard
{
	#region Property

	public override CardTypes CardType
	{
		get
		{
			return CardTypes.SoulPiece;
		}
	}

	#endregion

	#region Field
	private SoulCardData soulCardData;
	private SoulPieceData soulPieceData;

	#endregion

	#region Constructor

	public GuiBattleSoulPiece(SoulCardData soulCardData, SoulPieceData soulPieceData, GameObject cardObject)
		: base(cardObject)
	{
		this.soulCardData = soulCardData;
		this.soulPieceData = soulPieceData;
	}

	#endregion

	#region Method

	public override void Show(bool show, bool status)
	{
		// The card object is switched even when hiding; drawing needs the base cardDataSet, and
		// the status only shows when show is true.
		cardObject.SetActive(show);

		if (show == true)
		{
			if (cardDataSet != null)
			{
				cardDataSet.AssignMonsterCard(soulCardData, true);

				if (status == true)
				{
					ShowStatus();
				}
			}
		}
	}

	public override int GetIndex()
	{
		return soulPieceData.TableIndex;
	}

	public override int GetCount()
	{
		return soulPieceData.Amount;
	}

	public override int GetLocalID()
	{
		return soulPieceData.ID;
	}

	public bool Change(SoulCardData changeCardData, SoulPieceData changePieceData)
	{
		this.soulCardData = changeCardData;
		this.soulPieceData = changePieceData;

		// Both fields are replaced even without a cardDataSet, so false means only that nothing
		// was redrawn.
		if (cardDataSet != null)
		{
			cardDataSet.AssignMonsterCard(changeCardData, true);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Both the card and the piece must match.
	/// </summary>
	public bool NewCard(SoulCardData newCardData, SoulPieceData newPieceData)
	{
		return IsSame(newCardData, newPieceData);
	}

	public bool AutoSell(SoulCardData sellCardData, SoulPieceData sellPieceData)
	{
		if (IsSame(sellCardData, sellPieceData))
		{
			// This class only sets the base autoSell flag and never clears it.
			autoSell = true;
			return true;
		}

		return false;
	}

	private bool IsSame(SoulCardData cardData, SoulPieceData pieceData)
	{
		// Pieces match by TableIndex, not ID, so two stacks of the same piece count as the same; a
		// null piece never matches.
		return soulCardData.Compare(cardData) && pieceData != null && soulPieceData.TableIndex == pieceData.TableIndex;
	}

	#endregion
}
