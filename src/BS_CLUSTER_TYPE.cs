/// <summary>
/// The view number of a message: which inventory an item id belongs to (1 items, 2 skills, 3 soul
/// cards).
/// </summary>
public enum BS_CLUSTER_TYPE
{
	Skill = 2,
	Monster = 3,
}
