/*
 * Tracks a count and a "new" flag for each CardTypes value. Both maps start empty, so Clear must
 * run first: until then Increase and SetNewCard do nothing, and the getters return 0 and false.
 */
using System;
using System.Collections.Generic;

public class CardCounter
{
    public enum CardTypes : int
    {
        Item,
        Soul,
        Stone,
        Piece,
        Potion,
    }

    private Dictionary<CardTypes, int> cardCounts = new Dictionary<CardTypes, int>();
    private Dictionary<CardTypes, bool> newFlags = new Dictionary<CardTypes, bool>();
    
    public CardCounter()
    { }

    /// <summary>
    /// Resets every card type to count 0 and flag false, so each enum member has a key afterwards.
    /// </summary>
    public void Clear()
    {
        cardCounts.Clear();
        foreach (var item in Enum.GetValues(typeof(CardTypes)))
            cardCounts.Add((CardTypes)item, 0);

        newFlags.Clear();
        foreach (var item in Enum.GetValues(typeof(CardTypes)))
            newFlags.Add((CardTypes)item, false);
    }

    public bool IsNewCard(CardTypes cardType)
    {
        if (newFlags.ContainsKey(cardType))
            return newFlags[cardType];
        else
            return false;
    }

    public void SetNewCard(CardTypes cardType, bool flag)
    {
        if (newFlags.ContainsKey(cardType))
            newFlags[cardType] = flag;
    }

    public int GetCount(CardTypes cardType)
    {
        if (cardCounts.ContainsKey(cardType))
            return cardCounts[cardType];
        else 
            return 0;
    }

    /// <summary>
    /// Types without a key, as before Clear, are ignored rather than added.
    /// </summary>
    public void Increase(CardTypes cardType)
    {
        if (cardCounts.ContainsKey(cardType))
            cardCounts[cardType]++;
    }
}
