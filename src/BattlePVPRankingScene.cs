/*
 * Ranking PvP scene: after shared initialization it runs the base finish sequence, sending a
 * result only on a win, then shows the win popup or, on a loss, goes straight to BattleVictory.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class BattlePVPRankingScene : BattlePVPRaReScene
{
	protected override PVPTypes PVPType { get { return PVPTypes.Ranking; } }

	void Awake() 
	{
		if(BattleSword.Initialize(BattleSword.Scene.BattleRankingScene) == false) return;

		// Start
		PVPSceneStart(); // <-- Awake -> Start 보다 먼저 실행되므로 직접 호출해줌
	}

	void OnDestroy() 
	{
		// OnDestroy
		PVPSceneDestroy();
	}
	
	protected override System.Collections.IEnumerator BattleFinished( bool isWin)
	{
		if( isWin)
		{
			MonoSingleton<BattlePacketManager>.Instant.SendPvpResult(true);

			PlayGameClearSound();
		}
		else
		{
			PlayGameOverSound();
		}
		
		// The waits of 2, 1, 3 and 2 seconds set the pacing of the camera, caption and result
		// steps.
		yield return new WaitForSeconds(2f);
		
		BattleFinishStep1( isWin);
		
		yield return new WaitForSeconds(1f);
		
		BattleFinishStep2( isWin);
		
		yield return new WaitForSeconds(3f);
		
		BattleFinishStep3( isWin);
		
		yield return new WaitForSeconds(2f);
		
		if( isWin)
		{
			ShowWinMessagePopup();
		}
		else
		{
			PushWinMessagePopupClose();
		}
	}
}
