/// <summary>
/// Callbacks a helper-join flow receives: cancel, arrival of an rs_helper_list_end protocol, and a
/// scene change.
/// </summary>
public interface BattleJoinHelperManager
{
	void PushedHelperCancelButton();

	void PushedHelperNetworkEvent(rs_helper_list_end Protocol);

	void BattleJoinChangeScene(BattleSword.Scene scene);
}
