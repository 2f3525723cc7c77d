/// <summary>
/// Kind of a world (BS_WORLD_INFO.worldType). The world map lists only TYPE_0 worlds.
/// </summary>
public enum WORLD_TYPE
{
	TYPE_0,		// 일반 월드
	TYPE_1,		// 튜토리얼
	TYPE_2,		// 시공의 탑
}
