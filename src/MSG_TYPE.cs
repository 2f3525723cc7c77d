/// <summary>
/// rs_error codes that ask for a bigger inventory; NetworkSession leaves them to the scene.
/// </summary>
public enum MSG_TYPE
{
	CMSG_TYPE_ITEM_EXTEND = (int)ERROR_CMD.ERROR_ITEM_OVER_COUNT,
	CMSG_TYPE_SOUL_CARD_EXTEND = (int)ERROR_CMD.ERROR_PET_OVER_COUNT,
}
