/*
 * Revenge PvP scene: same finish sequence as the ranking scene, but it also reports the revenge
 * outcome on both win and loss, while only a win sends the PvP result.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public sealed class BattlePVPRevengeScene : BattlePVPRaReScene
{
	protected override PVPTypes PVPType{ get { return PVPTypes.Revenge; } }
	
	void Awake() 
	{
		if(BattleSword.Initialize(BattleSword.Scene.BattleRevengeScene) == false) return;

		// Start
		PVPSceneStart(); // <-- Awake -> Start 보다 먼저 실행되므로 직접 호출해줌
	}

	void OnDestroy() 
	{
		PVPSceneDestroy();
	}
	
	protected override System.Collections.IEnumerator BattleFinished( bool isWin)
	{
		if( isWin)
		{
			MonoSingleton<BattlePacketManager>.Instant.SendPvpResult(true);
			
			// Both packets go out before the first wait, ahead of the finishing camera and
			// caption.
			SendRevnegeResultPacket(true);
			
			PlayGameClearSound();
		}
		else
		{
			SendRevnegeResultPacket(false);
			
			PlayGameOverSound();
		}
		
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
