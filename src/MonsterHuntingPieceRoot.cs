/*
 * Holds one piece group and fills child slots named CardPice1, CardPice2 and so on from it.
 * ApplyPieceData locks every slot when the boss at bossOrder is not cleared.
 */
using UnityEngine;

public class MonsterHuntingPieceRoot : MonoBehaviour
{
	#region 멤버 변수
	public SoulPieceGroup pieceGroup {get; private set;}
	#endregion
	#region 멤버 함수
	#region MonoBehaviour method

	private void Awake()
	{
		return;
	}
	
	private void Start()
	{
		return;
	}
	
	private void OnDestroy()
	{
		return;
	}
	#endregion
	public void SetPieceGroupData(SoulPieceGroup pieceGroupData)
	{
		pieceGroup = pieceGroupData;
		return;
	}
	
	public void ApplyPieceData(int bossOrder)
	{
		// delegate active check
		bool lockCheck = ! NetworkSession.Instant.Data.WorldMapData.IsBossClear(bossOrder);
		
		for (int i = 0; i < this.transform.childCount; ++i)
		{
			int pieceNum = i + 1;
			// Child index i maps to slot number i + 1; a slot with no piece data keeps its earlier
			// state.
			MonsterHuntingPieceItem monsterCard = this.transform.FindChild("CardPice" + pieceNum).GetComponent<MonsterHuntingPieceItem>();
			if (monsterCard != null)
			{
				SoulPieceData pieceData = pieceGroup.FindPieceData(pieceNum);
				if (pieceData != null)
				{
					monsterCard.SetPieceData(pieceData);
					monsterCard.ApplyData(lockCheck);
				}
			}
		}

		return;
	}
	#endregion

	#region SubClass
	#endregion
}
