/// <summary>
/// Device and client version details, sent after a login; it has no reply.
/// </summary>
public class rq_device_info : XProtocol
{
	public int OSType;
	public string country;
	public int clientMajorVer;
	public int clientMinorVer;
	public int clientBuildVer;
	public string deviceModel;
	public string email;
	public string phoneNumber;
	public string OSVersion;

	public rq_device_info() { m_Protocol = (int)EProtocol.RQ_DEVICE_INFO; }

	public override void Sync() 
	{
		SyncBegin(true);
		Sync(ref OSType);
		Sync(ref country);
		Sync(ref clientMajorVer);
		Sync(ref clientMinorVer);
		Sync(ref clientBuildVer);
		Sync(ref deviceModel);
		Sync(ref email);
		Sync(ref phoneNumber);
		Sync(ref OSVersion);
		SyncEnd(true);
	}
}
