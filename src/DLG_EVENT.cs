/// <summary>
/// Two dialog results, OK and cancel, with MESSAGE_OK as zero.
/// </summary>
public enum DLG_EVENT
{
	MESSAGE_OK,
	MESSAGE_CANCEL
}
