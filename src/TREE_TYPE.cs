using UnityEngine;


/// <summary>
/// 스킬 트리의 종류
/// </summary>
enum TREE_TYPE
{//NOTE:미리 정의된 ID와 일치되도록 설정
	/// <summary>
	/// The values must match the predefined tree IDs (see NOTE), so don't renumber them.
	/// </summary>
	COMMON_SKILL_TREE = 1,
	FIRST_SKILL_TREE = 2,
	SECOND_SKILL_TREE = 3
}
