/// <summary>
/// Keeps an ordered list of data objects and offers lookup, insert, update and removal by position,
/// ID, table index, name or equality. Equality comes from each element's Compare. InsertData uses
/// it to refuse a second match, and UpdateData uses it to pick the element to overwrite in place.
/// Lookups scan from the front and return the first match, or the type's default value when nothing
/// matches.
/// </summary>
public abstract class Inventory<TData> where TData : Data<TData>
{
	protected System.Collections.Generic.List<TData>	dataList = new System.Collections.Generic.List<TData>();

	protected Inventory() {}

	public int DataCount
	{
		get { return dataList.Count; }
	}

	public TData GetData(int index)
	{
		// Only the upper bound is checked, so an index equal to or past the count yields the
		// default value.
		if (index < dataList.Count)
			return dataList[index];
		return default(TData);
	}

	public TData FindDataByID(int id)
	{
		foreach (TData data in dataList)
		{
			if (data.ID == id)
				return data;
		}
		return default(TData);
	}

	public TData FindDataByTableIndex(int tableIndex)
	{
		foreach (TData data in dataList)
		{
			if (data.TableIndex == tableIndex)
				return data;
		}
		return default(TData);
	}

	public TData FindData(string name)
	{
		foreach (TData data in dataList)
		{
			// Elements whose Name is null are skipped rather than compared.
			if (null != data.Name && data.Name.Equals(name))
				return data;
		}
		return default(TData);
	}

	public TData FindData(TData target)
	{
		foreach (TData data in dataList)
		{
			if (data.Compare(target))
				return data;
		}
		return default(TData);
	}

	public bool RemoveData(int index)
	{
		if (index < dataList.Count)
		{
			dataList.RemoveAt(index);
			return true;
		}
		return false;
	}

	public bool RemoveDataByID(int id)
	{
		foreach (TData data in dataList)
		{
			if (data.ID == id)
			{
				// The removal inside the foreach is followed at once by a return, so the
				// enumerator is never advanced after the list changes.
				dataList.Remove(data);
				return true;
			}
		}
		return false;
	}

	public bool RemoveDataByTableIndex(int tableIndex)
	{
		foreach (TData data in dataList)
		{
			if (data.TableIndex == tableIndex)
			{
				dataList.Remove(data);
				return true;
			}
		}
		return false;
	}

	public bool RemoveData(string name)
	{
		for (int i = 0; i < dataList.Count; i++)
		{
			if (dataList[i].Name.Equals(name))
			{
				dataList.RemoveAt(i);
				return true;
			}
		}
		return false;
	}

	public bool RemoveData(TData data)
	{
		if (null != data)
		{
			if (dataList.Contains(data))
				return dataList.Remove(data);
		}
		return false;
	}

	public bool InsertData(TData data)
	{
		if (null != data)
		{
			// An element that Compare matches is refused, the list is left unchanged and the
			// method returns false.
			if (FindDataEx(data))
				return false;

			dataList.Add(data);
			return true;
		}
		return false;
	}

	public bool UpdateData(TData data)
	{
		if (null != data)
		{
			for (int i = 0; i < dataList.Count; i++)
			{
				if (dataList[i].Compare(data))
				{
					// The matching element is updated in place; the passed object itself is not
					// stored in the list.
					dataList[i].Update(data);
					return true;
				}
			}
		}
		return false;
	}

	public void Filtering(string name)
	{
	}

	public void Sorting(string name)
	{
	}

	private bool FindDataEx(TData data)
	{
		foreach (TData d in dataList)
		{
			if (d.Compare(data))
				return true;
		}
		return false;
	}

	public void ClearData()
	{
		dataList.Clear();
	}
}
