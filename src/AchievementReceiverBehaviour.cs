/// <summary>
/// Connects AchievementManager's EventReceiveAchievement to this behaviour's manager while
/// registered. Unsubscribing with a new delegate instance still works, because C# delegate equality
/// compares target and method. Events that arrive with no manager set are dropped.
/// </summary>
public sealed class AchievementReceiverBehaviour : DelegateBehaviour<AchievementReceiverBehaviour, AchievementReceiverManager>
{
    protected override void RegisterDelegate() {
        ScriptSingleton<AchievementManager>.Instant.EventReceiveAchievement += new AchievementManager.ReceiveAchievement(HandleEventReceiveAchievement);
    }

    protected override void UnregisterDelegate() {
        ScriptSingleton<AchievementManager>.Instant.EventReceiveAchievement -= new AchievementManager.ReceiveAchievement(HandleEventReceiveAchievement);
    }

    private void HandleEventReceiveAchievement(AchievementData achievementData) {
        if (manager != null) { manager.ReceiveAchievement(achievementData); }
    }
}
