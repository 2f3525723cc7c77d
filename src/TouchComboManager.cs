using UnityEngine;

public interface TouchComboManager
{
	// 조합 효과의 마지막 연출
	void ComboFinish(int sucessCount, float powerRatio);
	
	// 조합을 받는 유닛의 게임오브 젝트
	GameObject GetCallReturnGameObject();
	
	// Scene으로부터 조합 타임아웃 메시지를 받음
	void ReceiveTouchTimeOut(UITweener tween);
	
	void TouchSound(string soundName);
}
