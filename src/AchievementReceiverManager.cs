/// <summary>
/// Contract for an object that receives one achievement as AchievementData.
/// </summary>
public interface AchievementReceiverManager
{
	void ReceiveAchievement(AchievementData achievementData);
}
