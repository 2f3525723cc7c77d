using System.Collections.Generic;

/// <summary>
/// Drops of one tutorial battle (BS_TUTORIAL_ITEM), per job.
/// </summary>
public sealed class TutorialItem
{
	private BS_TUTORIAL_ITEM table;

	public TutorialItem(BS_TUTORIAL_ITEM table)
	{
		this.table = table;
	}

	/// <summary>
	/// The job's drops; an element missing from the list is 0.
	/// </summary>
	public List<TutorialItemData> GetItemDataList(AvatarData.JobType job)
	{
		int column = AvatarData.GetJobIndex(job) - 1;
		int[] indexes = table.GetArrayInt(table.itemIndex[column]);
		int[] elements = table.GetArrayInt(table.itemElement[column]);

		var list = new List<TutorialItemData>();
		for (int i = 0; i < indexes.Length; i++)
			list.Add(new TutorialItemData(indexes[i], (i < elements.Length) ? elements[i] : 0));
		return list;
	}
}
