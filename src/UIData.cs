/*
 * Keeps the element rules and tallies, the worn-equipment state of one avatar, and the data of one
 * friend entry. ElementData loads element indices, icon names, matchups and resistance steps from
 * the data tables once, in a static constructor. Each ElementData instance also counts how many
 * equipped items carry each element. EquipmentSystem keeps worn items in three slot maps and sets
 * each item's equip flag as items go on and off. Underwear and costume items are also expanded
 * into the body-part group pieces they are built from. It uses a short-lived ElementData to work
 * out the defence element.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 속성
/// </summary>
public sealed class ElementData
{
    /// <summary>
    /// Matches the five entries registered in the static constructor, with None counted as one of
    /// them.
    /// </summary>
    public static readonly int ElementCount = 5;

    /// <summary>
    /// Resistance rows are kept in table order. Both resistance lookups return on the first row
    /// whose key matches, so the earlier row wins when two rows share a count or step.
    /// </summary>
    private static List<Resistance> resistances = new List<Resistance>();
    /// <summary>
    /// Keyed by the attacking element. Each list holds exactly three entries in the order ToWeak,
    /// ToStrong, Unconnect, and GetElementConnection returns the first entry whose element equals
    /// the defender.
    /// </summary>
    private static Dictionary<ElementTypes, List<Connection>> elementConnections = new Dictionary<ElementTypes, List<Connection>>();
    private static Dictionary<ElementTypes, string> elementNames = new Dictionary<ElementTypes, string>();
    /// <summary>
    /// Maps each element to the numeric index the data tables use. GetElementType(int) reverses the
    /// map by linear search.
    /// </summary>
    private static Dictionary<ElementTypes, int> elementTypes = new Dictionary<ElementTypes, int>();

    /// <summary>
    /// A static constructor runs once, before the first static access or the first `new
    /// ElementData()`, so the table data must already be loaded by then. elementTypes has to be
    /// filled before the loops below, because they convert table indices with GetElementType(int).
    /// </summary>
    static ElementData()
    {
        elementTypes.Add(ElementTypes.None, 0);
        elementTypes.Add(ElementTypes.Water, 1);
        elementTypes.Add(ElementTypes.Fire, 2);
        elementTypes.Add(ElementTypes.Earth, 3);
        elementTypes.Add(ElementTypes.Wind, 4);

        elementNames.Add(ElementTypes.None, "AttributeIcon_Nothing");
        elementNames.Add(ElementTypes.Water, "AttributeIcon_Water");
        elementNames.Add(ElementTypes.Fire, "AttributeIcon_Fire");
        elementNames.Add(ElementTypes.Earth, "AttributeIcon_Land");
        elementNames.Add(ElementTypes.Wind, "AttributeIcon_Wind");

        // Every index in a row is converted, and an unrecognised index becomes None.
        // Dictionary.Add throws if two rows resolve to the same element, and that includes two
        // rows whose index is unknown.
        for (int i = 0; i < Document.Instant.Table.GetDataCount<BS_ELEMENT_CONNECT>(); ++i)
        {
            BS_ELEMENT_CONNECT data = Document.Instant.Table.GetData<BS_ELEMENT_CONNECT>(i);
            if (data != null)
            {
                ElementTypes elementType = GetElementType(data.index);
                ElementTypes weakElementType = GetElementType(data.toWeak);
                ElementTypes strongElementType = GetElementType(data.toStrong);
                ElementTypes unconnectElementType = GetElementType(data.unconnect);

                List<Connection> connectList = new List<Connection>();
                // The order of insertion matters. If a row names the same element as both weak and
                // strong, GetElementConnection stops at the ToWeak entry.
                connectList.Add(new Connection(weakElementType, ElementConnection.ToWeak));
                connectList.Add(new Connection(strongElementType, ElementConnection.ToStrong));
                connectList.Add(new Connection(unconnectElementType, ElementConnection.Unconnect));

                elementConnections.Add(elementType, connectList);
            }
        }

        for (int i = 0; i < Document.Instant.Table.GetDataCount<BS_ELEMENT_RESIST_STEP>(); ++i)
        {
            BS_ELEMENT_RESIST_STEP data = Document.Instant.Table.GetData<BS_ELEMENT_RESIST_STEP>(i);
            if (data != null)
            {
                // The table's count, connect and unconnect values are cast to int. Each row can be
                // found either by its step or by its equipped-element count.
                resistances.Add(new Resistance(data.resistStep, (int)data.equipElementCount, (int)data.connect, (int)data.unconnect));
            }
        }
    }

    /// <summary>
    /// One matchup from an attacking element against the element stored here.
    /// </summary>
    private class Connection
    {
        public ElementTypes elementType;
        public ElementConnection connectionType;

        public Connection(ElementTypes elementType, ElementConnection connectionType)
        {
            this.elementType = elementType;
            this.connectionType = connectionType;
        }
    }

    /// <summary>
    /// The connect value is the magnitude for strong and weak matchups, and the unconnect value is
    /// the magnitude for unrelated ones. The step and count fields are two separate keys for the
    /// same row.
    /// </summary>
    private class Resistance
    {
        public int step = 0;
        public int count = 0;
        public int connect = 0;
        public int unconnect = 0;

        public Resistance(int step, int count, int connect, int unconnect)
        {
            this.step = step;
            this.count = count;
            this.connect = connect;
            this.unconnect = unconnect;
        }
    }

    /// <summary>
    /// Return random element type.
    /// </summary>
    /// <returns></returns>
    public static ElementTypes GetElementType()
    {
        // Random.Range with int arguments excludes the upper bound, so the draw is 0 to Count-1.
        // Each draw then selects one entry in dictionary enumeration order. None is in the map, so
        // it can be returned as a real pick.
        int count = 0;
        int random = UnityEngine.Random.Range(0, elementTypes.Count);
        foreach (KeyValuePair<ElementTypes, int> keyValuePair in elementTypes)
        {
            if (random == count++)
            {
                return keyValuePair.Key;
            }
        }

        // Only reached when elementTypes is empty, because Random.Range(0, 0) returns 0 and the
        // loop then has nothing to match.
        return ElementTypes.None;
    }

    /// <summary>
    /// Return random element type exclude current element type.
    /// </summary>
    /// <param name="elementType"></param>
    /// <returns></returns>
    public static ElementTypes GetElementType(ElementTypes elementType)
    {
        // The map is copied so the shared static map stays intact. If the type passed in is not in
        // the map, nothing is removed and all five types stay eligible.
        Dictionary<ElementTypes, int> excludeElementTypes = new Dictionary<ElementTypes, int>(elementTypes);
        excludeElementTypes.Remove(elementType);

        int count = 0;
        int random = UnityEngine.Random.Range(0, excludeElementTypes.Count);
        foreach (KeyValuePair<ElementTypes, int> keyValuePair in excludeElementTypes)
        {
            if (random == count++)
            {
                return keyValuePair.Key;
            }
        }

        return ElementTypes.None;
    }

    /// <summary>
    /// Return element type by element index.
    /// </summary>
    /// <param name="elementIndex"></param>
    /// <returns></returns>
    public static ElementTypes GetElementType(int elementIndex)
    {
        // An unknown index falls through to None, which callers cannot tell apart from a real
        // index of 0.
        foreach (KeyValuePair<ElementTypes, int> keyValuePair in elementTypes)
        {
            if (keyValuePair.Value == elementIndex)
            {
                return keyValuePair.Key;
            }
        }

        return ElementTypes.None;
    }

    /// <summary>
    /// Get element index by element type.
    /// </summary>
    /// <param name="elementType"></param>
    /// <returns></returns>
    public static int GetElementIndex(ElementTypes elementType)
    {
        // An unregistered type returns 0, the same value None maps to.
        if (elementTypes.ContainsKey(elementType) == true)
        {
            return elementTypes[elementType];
        }

        return 0;
    }
    
    /// <summary>
    /// Check element type and index
    /// </summary>
    /// <param name="elementType"></param>
    /// <param name="elementIndex"></param>
    /// <returns></returns>
    public static bool CheckElementType(ElementTypes elementType, int elementIndex)
    {
        // Returns false for a type that is not in the map, whatever the index.
        if (elementTypes.ContainsKey(elementType) == true)
        {
            return elementTypes[elementType] == elementIndex;
        }

        return false;
    }

    /// <summary>
    /// Get attribute icon file name by element type.
    /// </summary>
    /// <param name="elementType"></param>
    /// <returns></returns>
    public static string GetAttributeIconName(ElementTypes elementType)
    {
        // An unmapped type returns an empty name, not null.
        if (elementNames.ContainsKey(elementType) == true)
        {
            return elementNames[elementType];
        }

        return string.Empty;
    }

    /// <summary>
    /// Get element connection.
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="defence"></param>
    /// <returns></returns>
    public static ElementConnection GetElementConnection(ElementTypes attack, ElementTypes defence)
    {
        // Find element connection info.
        if (elementConnections.ContainsKey(attack) == true)
        {
            // Returns None when the attacker has no row or the defender is not among its three
            // entries.
            foreach (Connection connection in elementConnections[attack])
            {
                if (connection.elementType == defence)
                {
                    return connection.connectionType;
                }
            }
        }
        
        return ElementConnection.None;
    }

    /// <summary>
    /// Calculate element resistance by element count.
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="defence"></param>
    /// <param name="elementCount"></param>
    /// <returns></returns>
    public static int GetElementResistance(ElementTypes attack, ElementTypes defence, int elementCount)
    {
        // The matchup picks the sign and the magnitude. For example, with a row of count 3 and
        // connect 20, a ToWeak matchup at count 3 gives -20, ToStrong gives 20, and Unconnect
        // gives minus that row's unconnect value.
        ElementConnection connection = GetElementConnection(attack, defence);
        // If the matchup is None, no branch returns, so the loop goes on through every row and the
        // method ends with 0. It also returns 0 when no row has this count.
        foreach (Resistance resistance in resistances)
        {
            if (resistance.count == elementCount)
            {
                if (connection == ElementConnection.ToWeak)
                {
                    return resistance.connect * -1;
                }
                else if (connection == ElementConnection.ToStrong)
                {
                    return resistance.connect;
                }
                else if (connection == ElementConnection.Unconnect)
                {
                    return resistance.unconnect * -1;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Calculate element resistance by step count.
    /// </summary>
    /// <param name="attack"></param>
    /// <param name="defence"></param>
    /// <param name="stepCount"></param>
    /// <returns></returns>
    public static int GetElementResistanceStep(ElementTypes attack, ElementTypes defence, int stepCount)
    {
        // Same mapping as GetElementResistance, but the row is chosen by its step value instead of
        // the equipped-element count.
        ElementConnection connection = GetElementConnection(attack, defence);
        foreach (Resistance resistance in resistances)
        {
            if (resistance.step == stepCount)
            {
                if (connection == ElementConnection.ToWeak)
                {
                    return resistance.connect * -1;
                }
                else if (connection == ElementConnection.ToStrong)
                {
                    return resistance.connect;
                }
                else if (connection == ElementConnection.Unconnect)
                {
                    return resistance.unconnect * -1;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// A per-instance tally, separate from the static tables. The constructor adds the entries in
    /// the order None, Fire, Earth, Water, Wind, and each Sort in the two GetFirst methods reorders
    /// the list in place, and the new order stays.
    /// </summary>
    private List<ElementInfo> elementInfoList = new List<ElementInfo>();

    private class ElementInfo
    {
        public int Count = 0;
        public ElementTypes ElementType;
        public ElementInfo(ElementTypes ElementType)
        {
            this.ElementType = ElementType;
        }
    }

    /// <summary>
    /// Each element appears exactly once, so AddElementType increases at most one count per call.
    /// </summary>
    public ElementData()
    {
        elementInfoList.Add(new ElementInfo(ElementTypes.None));
        elementInfoList.Add(new ElementInfo(ElementTypes.Fire));
        elementInfoList.Add(new ElementInfo(ElementTypes.Earth));
        elementInfoList.Add(new ElementInfo(ElementTypes.Water));
        elementInfoList.Add(new ElementInfo(ElementTypes.Wind));
    }

    /// <summary>
    /// Finds the entry by its type, not by its position, so earlier sorting has no effect here. A
    /// type outside the five has no entry and is ignored.
    /// </summary>
    public void AddElementType(ElementTypes ElementType)
    {
        for (int i = 0; i < elementInfoList.Count; i++)
        {
            if (elementInfoList[i].ElementType == ElementType)
            {
                elementInfoList[i].Count++;
            }
        }
    }

    /// <summary>
    /// Resets only the counts. The entries and their current sorted order stay as they are.
    /// </summary>
    public void ClearElementType()
    {
        for (int i = 0; i < elementInfoList.Count; i++)
        {
            elementInfoList[i].Count = 0;
        }
    }

    /// <summary>
    /// Sorts by descending Count. The branches below handle equal counts by element type, and only
    /// the counts of the first two entries matter to GetFirstElementType.
    /// </summary>
    private class CompareByElementType : IComparer<ElementInfo>
    {
        public int Compare(ElementInfo A, ElementInfo B)
        {
            int result = 0;
            if (A.Count == B.Count)
            {
                if (A.ElementType == ElementTypes.Water)
                {
                    result = -1;
                }
                else if (A.ElementType == ElementTypes.Wind)
                {
                    if (B.ElementType == ElementTypes.Water)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1; 
                    }
                }
                else if (A.ElementType == ElementTypes.Earth)
                {
                    if (B.ElementType == ElementTypes.Water || B.ElementType == ElementTypes.Wind)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (A.ElementType == ElementTypes.Fire)
                {
                    if (B.ElementType == ElementTypes.Water || B.ElementType == ElementTypes.Wind || B.ElementType == ElementTypes.Earth)
                    {
                        result = -1;
                    }
                    else
                    {
                        result = 1;
                    }
                }
                else if (A.ElementType == ElementTypes.None)
                {
                    result = 1;
                }
            }
            else
            {
                // For example, A with 3 and B with 1 gives -1, so A sorts ahead of B.
                result = A.Count > B.Count ? -1 : 1;
            }
            return result;
        }
    }

    public ElementTypes GetFirstElementType()
    {
        ElementTypes firstElementType = ElementTypes.None;

        // The list is reordered here, and the new order remains for later calls on this instance.
        elementInfoList.Sort(new CompareByElementType());

        // A winner needs a count of at least two that is strictly higher than the runner-up. Fire
        // 3 and Water 1 gives Fire. Fire 2 and Water 2 gives None, whichever of the two sorts
        // first. A lone Fire 1 also gives None.
        if (elementInfoList[0].Count < 2 || elementInfoList[0].Count == elementInfoList[1].Count)
        {
            firstElementType = ElementTypes.None;
        }
        else
        {
            firstElementType = elementInfoList[0].ElementType;
        }

        return firstElementType;
    }

    // 속성 차지 갯수가 가장 많은 갯수를 리턴한다.
    public int GetFirstElementTypeCount()
    {
        // Always true for an instance built by the constructor, since it adds five entries. The
        // top count is returned even when GetFirstElementType would give None: a 2–2 tie returns
        // 2.
        if (elementInfoList.Count > 0)
        {
            elementInfoList.Sort(new CompareByElementType());
            return elementInfoList[0].Count;
        }

        return 0;
    }
}

/// <summary>
/// 착용 시스템
/// </summary>
public sealed class EquipmentSystem
{
    /// <summary>
    /// account supplies the inventory that UpdateParts rebuilds from. avatarData supplies the Sex
    /// used for group pieces and hair, and the Job checked by CheckUserType.
    /// </summary>
    private Account account;
    private AvatarData avatarData;

    // 장비하고 있는 [속옷] 장비 리스트.
    // 레이어1부터 레이어3까지의 연결해서 캐릭터모델을 구성한다.
    private Dictionary<ItemEquipmentGroupPartsData.GroupPartsTypes, ItemEquipmentGroupPartsData> layer1
        = new Dictionary<ItemEquipmentGroupPartsData.GroupPartsTypes, ItemEquipmentGroupPartsData>();

    // 장비하고 있는 [일반] 장비 리스트.
    // 레이어1부터 레이어3까지의 연결해서 캐릭터모델을 구성한다.
    private Dictionary<ItemEquipmentData.PartsTypes, ItemEquipmentData> layer2
        = new Dictionary<ItemEquipmentData.PartsTypes, ItemEquipmentData>();

    // 장비하고 있는 [코스튬] 장비 리스트.
    // 레이어1부터 레이어3까지의 연결해서 캐릭터모델을 구성한다.
    private Dictionary<ItemEquipmentGroupPartsData.GroupPartsTypes, ItemEquipmentGroupPartsData> layer3
        = new Dictionary<ItemEquipmentGroupPartsData.GroupPartsTypes, ItemEquipmentGroupPartsData>();

    public EquipmentSystem(AvatarData avatarData, Account account)
    {
        this.account = account;
        this.avatarData = avatarData;
    }

    /// <summary>
    /// avatarData is copied here because Assign copies the layers and the account but never
    /// avatarData.
    /// </summary>
    public EquipmentSystem(EquipmentSystem rhs)
    {
        account = rhs.account;
        avatarData = rhs.avatarData;

        Assign(rhs);
    }

    /// <summary>
    /// 아바타가 착용중인 장비 중에 parts 를 찾아서 삭제한다.
    /// </summary>    
    /// <param name="parts"></param>
    public void RemoveParts(ItemEquipmentData.PartsTypes parts)
    {	
		// Removes only the layer2 slot. Unlike RemoveParts(ItemEquipmentData), it neither clears
		// the item's equip flag nor empties a group layer.
		layer2.Remove(parts);
    }

    /// <summary>
    /// 장비 시스템의 모든 목록을 clear 한다.
    /// </summary>
    public void Clear()
    {
        layer1.Clear();
        layer2.Clear();
        layer3.Clear();
    }

    /// <summary>
    /// 공격 속성을 리턴한다. (공속)
    /// </summary>
    /// <returns></returns>
    public ElementTypes GetAttackElementType()
    {
        // Only the RightHand slot sets the attack element. With no right-hand item, the result is
        // None.
        foreach (var item in layer2)
        {
            if (item.Key == ItemEquipmentData.PartsTypes.RightHand)
            {
                return item.Value.ElementType;
            }
        }

        return ElementTypes.None;
    }

    /// <summary>
    /// 방어 속성을 리턴한다. (방속)
    /// </summary>
    /// <returns></returns>
    public ElementTypes GetDefenceElementType()
    {

        // A fresh tally is built on every call, so this method keeps no state between calls.
        ElementData elementData = new ElementData();
        elementData.ClearElementType();

        foreach (var item in layer2)
        {
            // Only armour slots count; the weapon, underwear and costume slots are left out. Head
            // Fire, body Fire and foot Water gives Fire, because 2 beats 1.
            if (item.Key != ItemEquipmentData.PartsTypes.RightHand && item.Key != ItemEquipmentData.PartsTypes.Underwear && item.Key != ItemEquipmentData.PartsTypes.Costume)
            {
                elementData.AddElementType(item.Value.ElementType);
            }
        }

        ElementTypes returnElementType = elementData.GetFirstElementType();

        return returnElementType;
    }

    public int GetDefenceElementTypeCount()
    {

        // Same filter as GetDefenceElementType. For two Fire and two Water this returns 2, while
        // GetDefenceElementType returns None.
        ElementData elementData = new ElementData();
        elementData.ClearElementType();

        foreach (var item in layer2)
        {
            if (item.Key != ItemEquipmentData.PartsTypes.RightHand && item.Key != ItemEquipmentData.PartsTypes.Underwear && item.Key != ItemEquipmentData.PartsTypes.Costume)
            {
                elementData.AddElementType(item.Value.ElementType);
            }
        }
        return elementData.GetFirstElementTypeCount();
    }

    /// <summary>
    /// [장비의 착용상태]를 이용해서 
    /// [장비가 가지는 능력치의 총합] 리턴.
    /// </summary>
    /// <returns></returns>
    public Ability GetAbility()
    {
        // Sums four stats over all three layers. An underwear or costume item counts through its
        // layer2 slot, and the group pieces made from it add their own Spec values as well.
        Ability resultAbility = new Ability();
        foreach (var item in layer1)
        {
            resultAbility.attack += item.Value.Spec.attackPoint;
            resultAbility.defence += item.Value.Spec.defencePoint;
            resultAbility.health += item.Value.Spec.healthPoint;
            resultAbility.mana += item.Value.Spec.manaPoint;
        }
        foreach (var item in layer2)
        {
            resultAbility.attack += item.Value.Spec.attackPoint;
            resultAbility.defence += item.Value.Spec.defencePoint;
            resultAbility.health += item.Value.Spec.healthPoint;
            resultAbility.mana += item.Value.Spec.manaPoint;
        }
        foreach (var item in layer3)
        {
            resultAbility.attack += item.Value.Spec.attackPoint;
            resultAbility.defence += item.Value.Spec.defencePoint;
            resultAbility.health += item.Value.Spec.healthPoint;
            resultAbility.mana += item.Value.Spec.manaPoint;
        }

        return resultAbility;
    }

    /// <summary>
    /// data(invenotry) 를 이용해서 ItemEquipmentData ItemEquipmentGroupPartsData 를 validate 한다.
    /// </summary>
    public void UpdateParts()
    {
        // Rebuilds from scratch, so any item no longer flagged as equipped drops out. Items are
        // replayed in inventory order. If two flagged items share a slot, the later one replaces
        // the earlier, and the earlier gets SetEquip(false). An item that fails CheckUserType is
        // skipped, and its flag is not changed.
        layer1.Clear();
        layer2.Clear();
        layer3.Clear();

        for (int i = 0; i < account.ItemInventory.DataCount; ++i)
        {
            ItemData itemData = account.ItemInventory.GetData(i);
            if (itemData != null)
            {
                if (itemData.ItemType == ItemData.ItemTypes.Equipment)
                {
                    ItemEquipmentData equipment = itemData as ItemEquipmentData;
                    if (equipment.IsEquip == true)
                    {
                        ChangeParts(equipment);
                    }
                }
            }
        }
    }

    /// <summary>
    /// parts를 리턴한다. 없으면 null.
    /// </summary>
    /// <param name="partsType"></param>
    /// <returns></returns>
    public ItemEquipmentData GetParts(ItemEquipmentData.PartsTypes partsType)
    {
        if (layer2.ContainsKey(partsType) == true)
        {
            return layer2[partsType];
        }

        return null;
    }

    /// <summary>
    /// GroupParts를 리턴한다. 없으면 null.
    /// </summary>
    /// <param name="partsType"></param>
    /// <param name="groupPartsType"></param>
    /// <returns></returns>
    public ItemEquipmentGroupPartsData GetGroupParts(ItemEquipmentData.PartsTypes partsType, ItemEquipmentGroupPartsData.GroupPartsTypes groupPartsType)
    {
        // Only the Underwear and Costume part types have group layers. Any other part type returns
        // null.
        if (partsType == ItemEquipmentData.PartsTypes.Underwear)
        {
            if (layer1.ContainsKey(groupPartsType) == true)
            {
                return layer1[groupPartsType];
            }
        }
        else if (partsType == ItemEquipmentData.PartsTypes.Costume)
        {
            if (layer3.ContainsKey(groupPartsType) == true)
            {
                return layer3[groupPartsType];
            }
        }

        return null;
    }

    /// <summary>
    /// parts를 가지고 있는지 확인한다.
    /// </summary>
    /// <param name="partsType"></param>
    /// <returns>있으면 true, 없으면 false</returns>
    public bool ContainsParts(ItemEquipmentData.PartsTypes partsType)
    {
        return layer2.ContainsKey(partsType);
    }

    /// <summary>
    /// GroupParts를 가지고 있는지 확인한다.
    /// </summary>
    /// <param name="partsType"></param>
    /// <param name="groupPartsType"></param>
    /// <returns>있으면 true, 없으면 false</returns>
    public bool ContainsGroupParts(ItemEquipmentData.PartsTypes partsType, ItemEquipmentGroupPartsData.GroupPartsTypes groupPartsType)
    {
        // Any other part type has no group layer, so this returns false.
        if (partsType == ItemEquipmentData.PartsTypes.Underwear)
        {
            return layer1.ContainsKey(groupPartsType);
        }
        else if (partsType == ItemEquipmentData.PartsTypes.Costume)
        {
            return layer3.ContainsKey(groupPartsType);
        }

        return false;
    }

    /// <summary>
    /// 부품의 탈착.
    /// </summary>
    /// <param name="item">[In] 탈착할 아이템</param>
    /// <returns>
    /// true == 탈착 성공<paramref name="item"/>에 해당하는 부품이 존재해 탈착에 성공했을 때,  
    /// false == 탈착 실패 (해당 부품이 존재하지 않을 때 발생)
    /// </returns>
    public bool RemoveParts(ItemData item)
    {
        // A null item, or one that is not equipment, returns false without changing anything.
        ItemEquipmentData equipment = item as ItemEquipmentData;
        if (equipment != null)
        {
            return RemoveParts(equipment);
        }

        return false;
    }

    public bool RemoveParts(ItemEquipmentData parts)
    {
        if (parts != null)
        {
            if (parts.PartsType == ItemEquipmentData.PartsTypes.Underwear)
            {
                // Removing underwear or a costume succeeds only if the slot is occupied, and
                // the matching group parts layer is then emptied.
                if (RemovePartsEx(parts) == true)
                {
                    ClearGroupParts(layer1);   // 속옷을 비운다.
                    
                    return true;
                }
            }
            else if (parts.PartsType == ItemEquipmentData.PartsTypes.Costume)
            {
                if (RemovePartsEx(parts) == true)
                {
                    ClearGroupParts(layer3);   // 코스튬을 비운다.

                    return true;
                }
            }
            else
            {
                // Other part types have no group layer, so only the layer2 slot and the equip flag
                // change.
                if (RemovePartsEx(parts) == true)
                {
                    return true;
                }
            }
        }

        return false;
    }

    // GroupPartsInfo 부분은 이 안에서 처리해준다.   
    public bool ChangeParts(ItemData item)
    {
        ItemEquipmentData equipment = item as ItemEquipmentData;
        if (equipment != null)
        {
            return ChangeParts(equipment);
        }

        return false;
    }

    /// <summary>
    /// 아바타가 착용중인 장비 중에 parts 로 바꾸어준다.
    /// </summary>
    /// <param name="parts"></param>
    public bool ChangeParts(ItemEquipmentData parts)
    {
		// Items whose UserType is unlisted fail CheckUserType, so this path never equips
		// them.
		if (parts != null && CheckUserType(parts))
		{
			if (parts.PartsType == ItemEquipmentData.PartsTypes.Underwear)
			{
				// The group layer is rebuilt only when the slot actually changed. Equipping the
				// underwear already worn makes ChangePartsEx return false, and layer1 is then left
				// untouched.
				if (ChangePartsEx(parts) == true)
				{
					ClearGroupParts(layer1);   // 속옷을 비운다.
					// The layer is cleared first because InsertGroupPartsEx uses Dictionary.Add,
					// which throws if a group slot is already taken.
					InsertGroupParts(this.avatarData.Sex, layer1, parts);   // 속옷을 채운다.
					
					return true;
				}
			}
			else if(parts.PartsType == ItemEquipmentData.PartsTypes.Costume)
			{
				if (ChangePartsEx(parts) == true)
				{
					ClearGroupParts(layer3);   // 코스튬을 비운다.
					InsertGroupParts(this.avatarData.Sex, layer3, parts);   // 코스튬을 채운다.
					
					return true;
				}
			}
			else 
			{
				if (ChangePartsEx(parts) == true)
				{
					return true;
				}
			}
		}

        return false;
    }

    /// <summary>
    /// 머리카락을 보여줄지 판단한다.
    /// true == 보여준다.
    /// false == 보여주지 않는다.
    /// </summary>
    /// <param name="isShowUnderwear"></param>
    /// <param name="isShowCostume"></param>
    /// <returns></returns>
    public bool IsShowHair(bool isShowUnderwear, bool isShowCostume)
    {
        bool isShowHair = true;

        ItemEquipmentData.PartsTypes hairPartsType = ItemEquipmentData.PartsTypes.Head;
        ItemEquipmentGroupPartsData.GroupPartsTypes hairGroupPartsType = ItemEquipmentGroupPartsData.GroupPartsTypes.Head;

        // 코스튬에 데이터가 존재할때 처리해준다.
        if (isShowCostume == true && layer3.ContainsKey(hairGroupPartsType) == true)
        {
            // When a costume is shown and has a head piece, that piece decides. A Man avatar reads
            // manWithHair, and every other sex reads womanWithHair.
            isShowHair = this.avatarData.Sex == AvatarData.SexType.Man ? layer3[hairGroupPartsType].Resource.manWithHair : layer3[hairGroupPartsType].Resource.womanWithHair;
        }
        else if (isShowUnderwear == false && layer2.ContainsKey(hairPartsType) == true)// 속옷에 데이터가 존재할때 처리해준다.
        {
            // Falls back to the head item in layer2, and only when isShowUnderwear is false.
            // Otherwise, or when there is no head item, hair is shown.
            isShowHair = this.avatarData.Sex == AvatarData.SexType.Man ? layer2[hairPartsType].Resource.manWithHair : layer2[hairPartsType].Resource.womanWithHair;
        }
        else
        {
            isShowHair = true;
        }

        return isShowHair;
    }

    public void Assign(EquipmentSystem rhs)
    {
        // Copies the entries, so both systems then refer to the same item objects, and SetEquip
        // through either one changes the shared items. Later changes to the layers themselves stay
        // separate.
        this.layer1.Clear();
        foreach (var item in rhs.layer1)
        {
            this.layer1.Add(item.Key, item.Value);
        }

        this.layer2.Clear();
        foreach (var item in rhs.layer2)
        {
            this.layer2.Add(item.Key, item.Value);
        }

        this.layer3.Clear();
        foreach (var item in rhs.layer3)
        {
            this.layer3.Add(item.Key, item.Value);
        }

        this.account = rhs.account;
    }

    
    private bool RemovePartsEx(ItemEquipmentData parts)
    {
        // Acts only on an occupied slot. It clears the flag on the argument, and Remove takes out
        // whatever item holds that slot type.
        if (layer2.ContainsKey(parts.PartsType) == true)
        {
            parts.SetEquip( false /* false == 착용 해제 */);
            return layer2.Remove(parts.PartsType);
        }

        return false;
    }

    
    private bool ChangePartsEx(ItemEquipmentData parts)
    {
        // There are three outcomes. An empty slot equips the item and returns true. A slot with a
        // different item (Compare false) unequips the old item, equips the new one and returns
        // true. A slot with the same item changes nothing and returns false.
        if (layer2.ContainsKey(parts.PartsType) == true)
        {
            if (layer2[parts.PartsType].Compare(parts) == false)
            {
                layer2[parts.PartsType].SetEquip(false /* false == 착용 해제 */);
                if (layer2.Remove(parts.PartsType) == true)
                {
                    parts.SetEquip(true /* true == 착용 */);
                    layer2.Add(parts.PartsType, parts);
                    return true;
                }
            }
        }
        else    
        {
            parts.SetEquip(true /* true == 착용 */);
            layer2.Add(parts.PartsType, parts);
            return true;
        }

        return false;
    }

    /// <summary>
    /// 해당 레이어의 GroupPartsData 를 초기화한다.
    /// </summary>
    /// <param name="layer"></param>
    private void ClearGroupParts(Dictionary<ItemEquipmentGroupPartsData.GroupPartsTypes, ItemEquipmentGroupPartsData> layer)
    {
        layer.Clear();
    }

    // GroupPartsInfo를 찾아서 Layer에 장비테이블에 index를 추가한다.
    private bool InsertGroupParts(AvatarData.SexType sex, Dictionary<ItemEquipmentGroupPartsData.GroupPartsTypes, ItemEquipmentGroupPartsData> layer, ItemEquipmentData parts)
    {
        // Follows the item's TableIndex to BS_ITEM_INFO, then to BS_RES_ITEM, then to the prefab
        // string for the avatar's sex. A missing row at any step stops quietly, and the layer
        // stays empty.
        BS_ITEM_INFO itemInfo = Document.Instant.Table.FindData<BS_ITEM_INFO>(parts.TableIndex);
        if (itemInfo != null)
        {
            BS_RES_ITEM resItem = Document.Instant.Table.FindData<BS_RES_ITEM>(itemInfo.resItemIndex);
            if (resItem != null)
            {
                string replaceToken = "#";
                string modelInfoNumber = sex == AvatarData.SexType.Man ? resItem.modelPerfabMan : resItem.modelPerfabWoman;
                // Only a string with '#' points to a costume row. Substring(1) drops the first
                // character, so "#12" gives row 12. Convert.ToInt32 throws FormatException if the
                // rest is not an integer.
                if (modelInfoNumber.Contains(replaceToken) == true)
                {
                    int serialNumber = Convert.ToInt32(modelInfoNumber.Substring(1));
                    BS_RES_CHAR_COSTUME bsResCharacter = Document.Instant.Table.FindData<BS_RES_CHAR_COSTUME>(serialNumber);
                    if (bsResCharacter != null)
                    {
                        // Each of the eight body-part item indices becomes one group piece. An
                        // index with no BS_ITEM_INFO or BS_RES_ITEM row is skipped.
                        InsertGroupPartsEx(layer, parts, bsResCharacter.face);                        
                        InsertGroupPartsEx(layer, parts, bsResCharacter.hair);
                        InsertGroupPartsEx(layer, parts, bsResCharacter.shoulder);
                        InsertGroupPartsEx(layer, parts, bsResCharacter.body);
                        InsertGroupPartsEx(layer, parts, bsResCharacter.hand);
                        InsertGroupPartsEx(layer, parts, bsResCharacter.leg);
                        InsertGroupPartsEx(layer, parts, bsResCharacter.foot);
                        InsertGroupPartsEx(layer, parts, bsResCharacter.head);
                    }
                }
            }
        }

        return false;
    }

    private bool InsertGroupPartsEx(Dictionary<ItemEquipmentGroupPartsData.GroupPartsTypes, ItemEquipmentGroupPartsData> layer, ItemEquipmentData parts, int index)
    {
        BS_ITEM_INFO itemInfo = Document.Instant.Table.FindData<BS_ITEM_INFO>(index);
        if (itemInfo != null)
        {
            BS_RES_ITEM resItem = Document.Instant.Table.FindData<BS_RES_ITEM>(itemInfo.resItemIndex);
            if (resItem != null)
            {
                // A group piece takes the owning item's creation time, count, level and
                // experience, and the other factor arguments are fixed at 0 or false. Its slot
                // comes from equipSlotNumber, so two indices with the same slot make layer.Add
                // throw.
                ItemEquipmentFactor factor = new ItemEquipmentFactor(parts.CreatedTime, parts.Count, 0, parts.Spec.level, parts.Spec.expPoint, 0, false);
                ItemEquipmentGroupPartsData temp = new ItemEquipmentGroupPartsData(parts.ID, index, factor, parts.PartsType, itemInfo.equipSlotNumber);
                if (temp != null)
                {
                    layer.Add(temp.GroupPartsType, temp);
                    return true;
                }
            }
        }

        return false;
    }

    private bool IsWeapon(ItemEquipmentData parts)
    {
        // Only the two hand slots count as weapons.
        return parts.PartsType == ItemEquipmentData.PartsTypes.LeftHand || parts.PartsType == ItemEquipmentData.PartsTypes.RightHand;
    }

    // 왼손 전용부터 없으면 오른손 전용에 장착시킨다.
    // 오른손 전용부터 없으면 왼손 전용에 장착시킨다.
    private ItemEquipmentData ChangeWeapon(ItemEquipmentData parts)
    {
        // RightHand is the preferred slot unless the item is LeftHand, in which case the
        // preference is reversed.
        ItemEquipmentData.PartsTypes firstPartsType = ItemEquipmentData.PartsTypes.RightHand;
        ItemEquipmentData.PartsTypes secondPartsType = ItemEquipmentData.PartsTypes.LeftHand;

        if (parts.PartsType == ItemEquipmentData.PartsTypes.LeftHand)
        {
            firstPartsType = ItemEquipmentData.PartsTypes.LeftHand;
            secondPartsType = ItemEquipmentData.PartsTypes.RightHand;
        }

        ItemEquipmentData preParts = null;

        // Returns the item taken off, or null, and never calls SetEquip. If the preferred slot
        // holds the same item, it is removed, like a toggle. Otherwise the other slot is checked.
        // The same item there is removed. A different item there means the preferred slot is
        // replaced and its old item is returned. An empty other slot receives the new item, and
        // null is returned.
        if (layer2.ContainsKey(firstPartsType) == true)
        {
            preParts = layer2[firstPartsType];
            if (preParts.Compare(parts) == true)
            {
                layer2.Remove(firstPartsType);
            }
            else
            {
                if (layer2.ContainsKey(secondPartsType) == true)
                {
                    preParts = layer2[secondPartsType];
                    if (preParts.Compare(parts) == true)
                    {
                        layer2.Remove(secondPartsType);
                    }
                    else
                    {
                        preParts = layer2[firstPartsType];
                        layer2.Remove(firstPartsType);
                        layer2.Add(firstPartsType, parts);
                    }
                }
                else
                {
                    preParts = null;
                    layer2.Add(secondPartsType, parts);
                }
            }
        }
        else if (layer2.ContainsKey(secondPartsType) == true)
        {
            preParts = layer2[secondPartsType];
            if (preParts.Compare(parts) == true)
            {
                layer2.Remove(secondPartsType);
            }
            else
            {
                preParts = null;
                layer2.Add(firstPartsType, parts);
            }
        }
        else
        {
            // Both hands are empty, so the item goes into the preferred slot.
            preParts = null;
            layer2.Add(firstPartsType, parts);
        }

        return preParts;
    }

    public bool CheckUserType(ItemEquipmentData parts)
    {
        // A Common item suits any job. A class item needs a matching Job, and any other user type
        // is rejected.
        switch (parts.UserType)
        {
            case ItemData.UserTypes.Common:
                return true;
            case ItemData.UserTypes.Knight:
                    return this.avatarData.Job == AvatarData.JobType.Knight;
            case ItemData.UserTypes.Assassin:
                    return this.avatarData.Job == AvatarData.JobType.Assassin;
            case ItemData.UserTypes.Wizard:
                    return this.avatarData.Job == AvatarData.JobType.Wizard;
            default:
                return false;
        }
    }
}

public sealed class FriendData
{
    /// <summary>
    /// Never stored. FriendType works it out from FBSerial.
    /// </summary>
    public enum Types
    {
        Game,
        Facebook,
    }

    public enum Relations
    {
        Refuse,     //관계 거절
        Request,    //관계 요청
        Accept,     //관계 설정
    }
  
    /// <summary>
    /// Copies the game and Facebook fields only. CharacterSerial, CharacterLevel, ClassType and
    /// TowerFloor keep their default of 0 in the copy.
    /// </summary>
    public FriendData(FriendData rhs)
    {
        Serial = rhs.Serial;
        NickName = rhs.NickName;
        LastLoginTime = rhs.LastLoginTime;
        MonsterIndex = rhs.MonsterIndex;
        MonsterLevel = rhs.MonsterLevel;
        MonsterElementType = rhs.MonsterElementType;
        RemainHelperTime = rhs.RemainHelperTime;
        LastPresentTime = rhs.LastPresentTime;

        FBSerial = rhs.FBSerial;
        FBName = rhs.FBName;
        FBPictureURL = rhs.FBPictureURL;
        FBInstaled = rhs.FBInstaled;
    }

    /// <summary>
    ///  생성자.
    /// </summary>
    /// <param name="serial"></param>
    /// <param name="nickname"></param>
    /// <param name="lastloginTime"></param>
    /// <param name="monsterIndex"></param>
    /// <param name="monsterLevel"></param>
    /// <param name="monsterelementtype"></param>
    /// <param name="remainHelperTime"></param>
    /// <param name="lastPresentTime"></param>
    /// <param name="fbSerial"></param>
    /// <param name="fbName"></param>
    /// <param name="fbPictureURL"></param>
    /// <param name="fbInstaled"></param>
    public FriendData(long serial, string nickname, long lastloginTime, int monsterIndex, int monsterLevel, int monsterelementtype, long remainHelperTime, long lastPresentTime, string fbSerial, string fbName, string fbPictureURL, bool fbInstaled)
    {
        Serial = serial;
        NickName = nickname;
        LastLoginTime = lastloginTime;
        MonsterIndex = monsterIndex;
        MonsterLevel = monsterLevel;
        MonsterElementType = monsterelementtype;
        RemainHelperTime = remainHelperTime;
        // The base is 09:00 on the epoch day, and the input seconds plus 28800 are added to it. An
        // input of 0 gives 17:00 that day, and 3600 gives 18:00. The DateTime Kind is Unspecified.
        LastPresentTime = new DateTime(1970, 1, 1, 9, 0, 0);
        LastPresentTime = LastPresentTime.AddSeconds(lastPresentTime + 28800 /*60 * 60 * 8  utc 한국시 8시간차*/);
        FBSerial = fbSerial;
        FBName = fbName;
        FBPictureURL = fbPictureURL;
        FBInstaled = fbInstaled;
    }

    /// <summary>
    /// Tower-ranking constructor. FBSerial stays null, so FriendType is Game, and LastPresentTime
    /// keeps its default DateTime value.
    /// </summary>
    public FriendData(long userSerial, long characterSeriral, string nickName, int level, int classType,int towerFloor)
    {
        Serial = userSerial;
        CharacterSerial = characterSeriral;
        NickName = nickName;
        CharacterLevel = level;
        ClassType = classType;
        TowerFloor = towerFloor;
    }

    public Types FriendType
    {
        // A null or empty FBSerial means a game-only friend.
        get { return string.IsNullOrEmpty(this.FBSerial) ? Types.Game : Types.Facebook; }
    }    

    /// <summary>
    /// Friend의 Serial Number
    /// </summary>
    public long Serial { get; private set; }

    /// <summary>
    /// Friend의 Nick Name
    /// </summary>
    public string NickName { get; private set; }

    /// <summary>
    /// Friend의 마지막 로그인 시간
    /// </summary>
    public long LastLoginTime { get; private set; }

    /// <summary>
    /// Friend의 메모리얼 몬스터 인덱스 정보 
    /// </summary>
    public int MonsterIndex { get; private set; }

    /// <summary>
    /// Friend의 메모리얼 몬스터 레벨 정보
    /// </summary>
    public int MonsterLevel { get; private set; }

    /// <summary>
    /// Friend의 메모리얼 몬스터 속성 타입 정보
    /// </summary>
    public int MonsterElementType { get; private set; }

    /// <summary>
    /// Friend의 도우미 남은시간.
    /// </summary>
    public long RemainHelperTime { get; private set; }

    /// <summary>
    /// Friend의 마지막 전송시간.
    /// </summary>
    public DateTime LastPresentTime { get; private set; }

    /// <summary>
    /// Facebook Friend Serial
    /// </summary>
    public string FBSerial { get; private set; }

    /// <summary>
    /// FB Friend Name
    /// </summary>
    public string FBName { get; private set; }

    /// <summary>
    /// FB Friend Picture URL
    /// </summary>
    public string FBPictureURL { get; private set; }

    /// <summary>
    /// 앱 설치 여부 true == 설치, false == 미설치.
    /// </summary>
    public bool FBInstaled { get; private set; }

    public long CharacterSerial { get; private set; }

    /// <summary>
    /// 직업.
    /// </summary>
    public int ClassType { get; private set; }

    /// <summary>
    /// 기록된 최고 타워 층.
    /// </summary>
    public int TowerFloor { get; private set; }

    /// <summary>
    /// 캐릭터 레벨.
    /// </summary>
    public int CharacterLevel { get; private set; }

    /// <summary>
    /// Overwrites only the four tower fields. Serial and NickName stay as they were.
    /// </summary>
    public void SetTowerFriendData(long characterSerial, int level, int classType, int towerFloor)
    {
        CharacterSerial = characterSerial;
        CharacterLevel = level;
        ClassType = classType;
        TowerFloor = towerFloor;
    }



    /// <summary>
    /// Overwrites the game fields and leaves the Facebook and tower fields as they are. The time
    /// conversion matches the full constructor.
    /// </summary>
    public void AssignGameData(long serial, string nickname, long lastloginTime, int monsterIndex, int monsterLevel, int monsterelementtype, long remainHelperTime, long lastPresentTime)
    {
        Serial = serial;
        NickName = nickname;
        LastLoginTime = lastloginTime;
        MonsterIndex = monsterIndex;
        MonsterLevel = monsterLevel;
        MonsterElementType = monsterelementtype;
        RemainHelperTime = remainHelperTime;
        LastPresentTime = new DateTime(1970, 1, 1, 9, 0, 0);
        LastPresentTime = LastPresentTime.AddSeconds(lastPresentTime + 28800 /*60 * 60 * 8  utc 한국시 8시간차*/);
    }

    public void SetLastSendTime(long lastPresentTime)
    {
        // Uses the same conversion as the constructor, so the same input seconds always give the
        // same LastPresentTime.
        LastPresentTime = new DateTime(1970, 1, 1, 9, 0, 0);
        LastPresentTime = LastPresentTime.AddSeconds(lastPresentTime + 28800 /*60 * 60 * 8  utc 한국시 8시간차*/);
    }

}
