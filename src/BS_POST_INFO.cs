/// <summary>
/// A kind of mail (PostInfo.bytes; a post's type names its row): sender, texts and the item it
/// carries. Attendance and tower rewards name their post rows too.
/// </summary>
public sealed class BS_POST_INFO : BS_BASE_DATA
{
	public static class AttributeValues
	{
		public static readonly long SenderUser				= (1 << 1);		// 유저가 보낸 우편
		public static readonly long SenderSystem			= (1 << 2);		// 시스템
		public static readonly long SenderGM				= (1 << 3);		// 운영자
		public static readonly long SenderEvent				= (1 << 4);		// 이벤트
		public static readonly long PostGacha				= (1 << 5);		// 뽑기 상자
	};

	public long					attr						{ get ; private set ; }
	public int					postSenderLoc				{ get ; private set ; }	// sender name, 0 = the sender's nickname
	public int					postDescLoc					{ get ; private set ; }	// "{0}" amount, "{1}" item name; 0 = the sender's message
	public int					memoLoc						{ get ; private set ; }	// amount text of a gacha post
	public int					attachmentItemIndex			{ get ; private set ; }
	public int					expireTime					{ get ; private set ; }	// 0 = never expires
	public string				gachaIconPath				{ get ; private set ; }
	public string				gachaIconName				{ get ; private set ; }

	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		attr						= ReadInt64(reader) ;
		postSenderLoc				= ReadInt(reader) ;
		postDescLoc					= ReadInt(reader) ;
		memoLoc						= ReadInt(reader) ;
		attachmentItemIndex			= ReadInt(reader) ;
		expireTime					= ReadInt(reader) ;
		gachaIconPath				= ReadString(reader) ;
		gachaIconName				= ReadString(reader) ;
		return true ;
	}

	public bool CheckAttribute(long value)
	{
		return (attr & value) != 0;
	}
}
