using System.Collections.Generic;
/// <summary>
/// Running boost events as parallel lists: type (0 exp, 1 gold), seconds left and rate.
/// </summary>
public class rs_boost_event_status : XProtocol
{
	public List<int> boosttype;
	public List<int> remainsec;
	public List<int> boostrate;

	public rs_boost_event_status() { m_Protocol = (int)EProtocol.RS_BOOST_EVENT_STATUS; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref boosttype);
		Sync(ref remainsec);
		Sync(ref boostrate);
		SyncEnd(true);
	}
}
