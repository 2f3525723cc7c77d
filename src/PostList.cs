using System.Collections.Generic;

/// <summary>
/// The mailbox. "Read all" takes the mails in batches: SyncPostReadList queues every mail, then
/// each GetReadPostList hands out the next batch until ReadAllListCount is 0.
/// </summary>
public sealed class PostList
{
	private const int ReadBatchCount = 10;

	private List<PostData> postList = new List<PostData>();
	private List<long> readList = new List<long>();

	public int Count { get { return postList.Count; } }
	public int ReadAllListCount { get { return readList.Count; } }

	public void Add(PostData data)
	{
		if (!postList.Exists(post => post.PostSerial == data.PostSerial))
			postList.Add(data);
	}

	public void Remove(long postSerial)
	{
		postList.RemoveAll(post => post.PostSerial == postSerial);
	}

	public void Clear()
	{
		postList.Clear();
		readList.Clear();
	}

	public PostData GetDataByIndex(int index)
	{
		return (index >= 0 && index < postList.Count) ? postList[index] : null;
	}

	/// <summary>
	/// Queues every mail for reading; false when the mailbox is empty.
	/// </summary>
	public bool SyncPostReadList()
	{
		readList.Clear();
		foreach (var post in postList)
			readList.Add(post.PostSerial);
		return readList.Count > 0;
	}

	public List<long> GetReadPostList()
	{
		int count = System.Math.Min(ReadBatchCount, readList.Count);
		List<long> batch = readList.GetRange(0, count);
		readList.RemoveRange(0, count);
		return batch;
	}
}
