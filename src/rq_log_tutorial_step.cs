/// <summary>
/// Reports a tutorial step with the session token; it has no reply.
/// </summary>
public class rq_log_tutorial_step : XProtocol
{
	public string token;
	public int step;

	public rq_log_tutorial_step() { m_Protocol = (int)EProtocol.RQ_LOG_TUTORIAL_STEP; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref token);
		Sync(ref step);
		SyncEnd(true);
	}
}
