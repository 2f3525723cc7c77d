/*
 * Defines network messages, each a subclass of XProtocol that pairs a numeric code with a fixed
 * set of fields. Each constructor stores the code in the inherited m_Protocol, and each Sync
 * override calls SyncBegin, then the inherited Sync once per field by ref, then SyncEnd. The calls
 * run in sequence, so the order of the Sync calls fixes the order in which fields are handled;
 * declaration order plays no part. Adding, removing or moving a call changes that sequence for
 * every user of the class. Every field is a signed or unsigned integer, a string, or a List<> of
 * those, in line with the header's ban on Dictionary<> and Queue<> members.
 */
using System.Collections;
using System.Collections.Generic;

/* DO NOT WRITE CODES IN THIS FILE */
/*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*
Don't put Dictionary<>, Queue<> in Class Member
Server is memory allocator, and Client is memory releaser
LIST<byte> supports for Binary
-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*-*/
public class rs_create_buff : XProtocol
{
    public long buffSerial;         // 바프의 ID
    public int index;               // 해당 바프 Template index
    public int rate;                // 바프 수치
    /// <summary>
    /// Held as a long, unlike index and rate, so a maintainer changing its type must change the
    /// matching Sync overload choice too, since the ref argument's type selects the overload.
    /// </summary>
    public long remainTime;         // 남은 시간

    public rs_create_buff()
    {
        // Every class here sets m_Protocol in its constructor and nowhere else, so the code is
        // fixed once an instance exists.
        m_Protocol = -9138;
    }

	public override void Sync()
	{
		// SyncBegin opens and SyncEnd closes the field sequence in every override here; field Sync
		// calls placed outside the bracket would fall outside the message.
		SyncBegin();
        Sync(ref buffSerial);
        Sync(ref index);
        Sync(ref rate);
        Sync(ref remainTime);
		SyncEnd();
	}

}
/// <summary>
/// Has no fields, so its Sync runs only the SyncBegin/SyncEnd bracket; the other empty classes
/// below work the same way.
/// </summary>
public class rq_buff_list : XProtocol
{
    public rq_buff_list()
    {
        m_Protocol = -9137;
    }

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}

}
/// <summary>
/// Holds the same four values as rs_create_buff, each as its own list. Nothing here checks that the
/// four lists are non-null or of equal length; each is handed to Sync separately.
/// </summary>
public class rs_buff_list : XProtocol
{
    public List<long> buffSerial;
    public List<int> index;         // 해당 바프 Template index
    public List<int> rate;          // 버프 수치
    public List<long> remainTime;

    public rs_buff_list()
    {
        m_Protocol = -9136;
    }

	public override void Sync()
	{
		SyncBegin();
        // Lists go through Sync in the same order as the scalar fields of rs_create_buff: serial,
        // index, rate, remaining time.
        Sync(ref buffSerial);
        Sync(ref index);
        Sync(ref rate);
        Sync(ref remainTime);
		SyncEnd();
	}

}
/// <summary>
/// Empty payload with its own code, -9135, between the buff and broadcast codes.
/// </summary>
public class rs_pvp_result : XProtocol
{
    public rs_pvp_result()
    {
        m_Protocol = -9135;
    }

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}

}
/// <summary>
/// Shares chatType, chatIndex, intArgs and strArgs with rq_chat_send_group in the same relative
/// order, but puts broadAllCh in front and carries no recipient list.
/// </summary>
public class rq_broadcast : XProtocol
{
    /// <summary>
    /// As an sbyte it holds -128 to 127; only the value 1 is given a meaning by its comment.
    /// </summary>
    public sbyte broadAllCh;    // 모든 채널 전파 여부, 1이면 모든 채널로 브로드캐스팅
    public int chatType;
    public int chatIndex;
    public List<int> intArgs;
    public List<string> strArgs;

    public rq_broadcast()
    {
        m_Protocol = -9134;
    }

	public override void Sync()
	{
		SyncBegin();

        // broadAllCh is synced before the shared chat block, so it comes first in the sequence
        // even though the block matches rq_chat_send_group.
        Sync(ref broadAllCh);
        Sync(ref chatType);
        Sync(ref chatIndex);
        Sync(ref intArgs);
        Sync(ref strArgs);

		SyncEnd();
	}

}
public class rq_leave_channel : XProtocol
{
    /// <summary>
    /// A single int whose meaning depends on where the sender is, per the comment; the field itself
    /// does not record which case applies.
    /// </summary>
    public int uid; // 채널에 들어갔으면 자기 uid로 설정, 지르고 캐릭터 로비로 왔으면 테이블 ID로 설정

    public rq_leave_channel()
    {
        m_Protocol = -9133;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref uid);
		SyncEnd();
	}

}
public class rq_friend_list_tower : XProtocol
{
    public rq_friend_list_tower()
    {
        m_Protocol = -9132;
    }

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}

}
/// <summary>
/// Carries one page of entries: the scalar pageIndex followed by six lists. No length check ties
/// the six lists together here.
/// </summary>
public class rs_friend_list_tower : XProtocol
{
    public int pageIndex;          
    
    public List<long> userSerial;   
    public List<long> charSerial;   
    public List<string> nickName;
    /// <summary>
    /// Class types are sbyte entries, while levels and tower floors are int entries, so each list
    /// uses a different Sync overload.
    /// </summary>
    public List<sbyte> classType;
    public List<int> charLv;
    public List<int> towerFloor;   

    public rs_friend_list_tower()
    {
        m_Protocol = -9131;
    }

	public override void Sync()
	{
		SyncBegin();
        // pageIndex is synced before any list, so it precedes all entries in the sequence.
        Sync(ref pageIndex);
        Sync(ref userSerial);
        Sync(ref charSerial);
        Sync(ref nickName);
        Sync(ref classType);
        Sync(ref charLv);
        Sync(ref towerFloor);
		SyncEnd();
	}

}
/// <summary>
/// Empty payload whose code, -9130, directly follows that of rs_friend_list_tower.
/// </summary>
public class rs_friend_list_tower_end : XProtocol
{
    public rs_friend_list_tower_end()
    {
        m_Protocol = -9130;
    }

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}

}
/// <summary>
/// Carries the chat block of rq_broadcast followed by a list of long user serials.
/// </summary>
public class rq_chat_send_group : XProtocol
{
    public int chatType;
    public int chatIndex;
    public List<int> intArgs;
    public List<string> strArgs;
    public List<long> userSerial;

    public rq_chat_send_group()
    {
        m_Protocol = -9129;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref chatType);
        Sync(ref chatIndex);
        Sync(ref intArgs);
        Sync(ref strArgs);
        // userSerial is synced last, after both argument lists.
        Sync(ref userSerial);
		SyncEnd();
	}

}
/// <summary>
/// Code -8959 starts a second consecutive run down to -8953, with requests and responses on
/// adjacent codes such as -8959 and -8958.
/// </summary>
public class rq_rb_mystatus : XProtocol
{
    public rq_rb_mystatus()
    {
        m_Protocol = -8959;
    }

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}

}
public class rs_rb_mystatus : XProtocol
{
    public int roundid;
    public int snapshotid;
    public int rank;
    public int totalcount;
    /// <summary>
    /// playcount and wincount are short here, holding at most 32767, while rs_rb_weekresult carries
    /// fields of the same names as int.
    /// </summary>
    public short playcount;
    public short wincount;

    public rs_rb_mystatus()
    {
        m_Protocol = -8958;
    }

	public override void Sync()
	{
		SyncBegin();
        // Four int values are synced before the two short counters, matching declaration order.
        Sync(ref roundid);
        Sync(ref snapshotid);
        Sync(ref rank);
        Sync(ref totalcount);
        Sync(ref playcount);
        Sync(ref wincount);
		SyncEnd();
	}

}
public class rq_rb_ranklist : XProtocol
{
    /// <summary>
    /// As a ushort, start ranges from 0 to 65535; rs_rb_ranklist carries its own start as an int.
    /// </summary>
    public ushort start;        // 몇 등부터 받아 올지
    /// <summary>
    /// The limit of 10 is not enforced here; an sbyte holds up to 127, and an unchecked cast such
    /// as (sbyte)200 yields -56.
    /// </summary>
    public sbyte count;         // 최대 10 개 까지

    public rq_rb_ranklist()
    {
        m_Protocol = -8957;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref start);
        Sync(ref count);
		SyncEnd();
	}

}
public class rq_rb_friend_ranks : XProtocol
{
    /// <summary>
    /// A single list of long values; it may be empty or null as far as this class checks.
    /// </summary>
    public List<long> users;

    public rq_rb_friend_ranks()
    {
        m_Protocol = -8956;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref users);
		SyncEnd();
	}

}
/// <summary>
/// Empty payload; its code, -8955, sits between the friend-rank request and the rank list response.
/// </summary>
public class rq_rb_revenge_list : XProtocol
{
    public rq_rb_revenge_list()
    {
        m_Protocol = -8955;
    }

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}
}
/// <summary>
/// The richest rank message: two scalars followed by ten lists, all synced in declaration order.
/// Nothing here checks that the lists are the same length.
/// </summary>
public class rs_rb_ranklist : XProtocol
{
    /// <summary>
    /// listtype is a byte (0 to 255), while revenged uses sbyte entries; the two are synced with
    /// different overloads.
    /// </summary>
    public byte listtype;
    public int start;
    public List<long> charids;
    public List<int> ranks;
    public List<int> playtimes;
    public List<string> nicknames;
    public List<sbyte> classtypes;
    public List<sbyte> levels;
    public List<int> revengeids;
    public List<sbyte> revenged;
    public List<long> userSerial;

    /// <summary>
    /// countries is both declared and synced last, after userSerial.
    /// </summary>
    public List<string> countries;

    public rs_rb_ranklist()
    {
        m_Protocol = -8954;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref listtype);
        Sync(ref start);
        Sync(ref charids);
        Sync(ref ranks);
        Sync(ref playtimes);
        Sync(ref nicknames);
        Sync(ref classtypes);
        Sync(ref levels);
        Sync(ref revengeids);
        Sync(ref revenged);
        Sync(ref userSerial);
        Sync(ref countries);
		SyncEnd();
	}
}
/// <summary>
/// Empty payload; code -8953.
/// </summary>
public class rq_rb_startmatch : XProtocol
{
    public rq_rb_startmatch()
    {
        m_Protocol = -8953;
    }

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}

}
public class rs_rb_startmatch : XProtocol
{
    /// <summary>
    /// result is an unsigned byte here, while several other result fields in this file are sbyte or
    /// int.
    /// </summary>
    public byte result;
    public long oppUserSerial;
    public int rank;

    public rs_rb_startmatch()
    {
        m_Protocol = -8952;
    }

	public override void Sync()
	{
		SyncBegin();
        // result is synced ahead of the opponent serial and rank.
        Sync(ref result);
        Sync(ref oppUserSerial);
        Sync(ref rank);
		SyncEnd();
	}

}
/// <summary>
/// Code -8950; no class here uses -8951, so the codes jump from -8952 on rs_rb_startmatch.
/// </summary>
public class rq_send_teasemsg : XProtocol
{
    public long battleID;
    public long receiver;
    public int msgid;
    public string message;
    public rq_send_teasemsg()
    {
        m_Protocol = -8950;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref battleID);
        Sync(ref receiver);
        Sync(ref msgid);
        // The free-text message is synced last, after the numeric msgid.
        Sync(ref message);
		SyncEnd();
	}
}
public class rs_send_teasemsg : XProtocol
{
    /// <summary>
    /// A single sbyte result.
    /// </summary>
    public sbyte result;
    public rs_send_teasemsg()
    {
        m_Protocol = -8949;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref result);
		SyncEnd();
	}
}
/// <summary>
/// Empty payload on code -8948, which is paired by number with rs_rb_weekresult at -8947.
/// </summary>
public class rq_rb_weekresult : XProtocol
{
    public rq_rb_weekresult()
    {
        m_Protocol = -8948;
    }

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}
}
public class rs_rb_weekresult : XProtocol
{
    /// <summary>
    /// All five values are int; playcount and wincount are wider here than in rs_rb_mystatus, where
    /// they are short.
    /// </summary>
    public int roundid;
    public int playcount;
    public int wincount;
    public int rank;
    public int rankrate;
    public rs_rb_weekresult()
    {
        m_Protocol = -8947;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref roundid);
        Sync(ref playcount);
        Sync(ref wincount);
        Sync(ref rank);
        Sync(ref rankrate);
		SyncEnd();
	}
}
public class rq_rb_confirm_weekresult : XProtocol
{
    /// <summary>
    /// A single int roundid, matching the type of the roundid in both week-result responses.
    /// </summary>
    public int roundid;
    public rq_rb_confirm_weekresult()
    {
        m_Protocol = -8946;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref roundid);
		SyncEnd();
	}
}
public class rs_rb_confirm_weekresult : XProtocol
{
    /// <summary>
    /// result is an sbyte synced before roundid and the rewards list.
    /// </summary>
    public sbyte result;
    public int roundid;
    public List<int> rewards;
    public rs_rb_confirm_weekresult()
    {
        m_Protocol = -8945;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref result);
        Sync(ref roundid);
        // rewards is an int list synced last; nothing here bounds its length.
        Sync(ref rewards);
		SyncEnd();
	}
}
public class rq_pvp_userinfo : XProtocol
{
    /// <summary>
    /// The only request field is a long charSerial, which rs_pvp_userinfo also carries as its first
    /// field.
    /// </summary>
    public long charSerial;
    public rq_pvp_userinfo()
    {
        m_Protocol = -8940;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref charSerial);
		SyncEnd();
	}
}
/// <summary>
/// Sends a character's profile as scalars followed by three groups of three int lists: equipment,
/// skills and pets.
/// </summary>
public class rs_pvp_userinfo : XProtocol
{
    public long charSerial;
    public string charNickname;
    public int charLevel;
    public int charClass;
    public int charGender;
    public int addAtk;
    public int addDef;
    public int addHp;
    public int addMp;
    public List<int> equipIndex;
    public List<int> equipLevel;
    public List<int> equipElementType;
    public List<int> skillIndex;
    public List<int> skillLevel;
    public List<int> skillEquipSlot;
    public List<int> petIndex;
    public List<int> petLevel;
    public List<int> petElementType;

    public rs_pvp_userinfo()
    {
        m_Protocol = -8939;
    }

	public override void Sync()
	{
		SyncBegin();
        // Synced in declaration order: serial, nickname string, five int values, four add values,
        // then the nine lists.
        Sync(ref charSerial);
        Sync(ref charNickname);
        Sync(ref charLevel);
        Sync(ref charClass);
        Sync(ref charGender);
        Sync(ref addAtk);
        Sync(ref addDef);
        Sync(ref addHp);
        Sync(ref addMp);
        // Each group of three lists is synced back to back; their lengths are not checked against
        // each other here.
        Sync(ref equipIndex);
        Sync(ref equipLevel);
        Sync(ref equipElementType);
        Sync(ref skillIndex);
        Sync(ref skillLevel);
        Sync(ref skillEquipSlot);
        Sync(ref petIndex);
        Sync(ref petLevel);
        Sync(ref petElementType);
		SyncEnd();
	}
}
/// <summary>
/// Carries a long battleID, an int revengeid and an sbyte iswin flag, in that order.
/// </summary>
public class rq_rb_revenge_result : XProtocol
{
    public long battleID;
    public int revengeid;
    public sbyte iswin;
    public rq_rb_revenge_result()
    {
        m_Protocol = -8938;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref battleID);
        Sync(ref revengeid);
        Sync(ref iswin);
		SyncEnd();
	}
}
public class rs_rb_revenge_result : XProtocol
{
    /// <summary>
    /// Returns an sbyte result followed by the revengeid int, the same type as in the request.
    /// </summary>
    public sbyte result;
    public int revengeid;
    public rs_rb_revenge_result()
    {
        m_Protocol = -8937;
    }

	public override void Sync()
	{
		SyncBegin();
        Sync(ref result);
        Sync(ref revengeid);
		SyncEnd();
	}
}
/// <summary>
/// Empty payload on code -1279; this group of six classes uses -1279 to -1274 and -1020, with -1276
/// unused.
/// </summary>
public class db_load_item_sale_data : XProtocol
{
	public db_load_item_sale_data()
	{
		m_Protocol = -1279;
	}

	public override void Sync()
	{
		SyncBegin();

		SyncEnd();
	}

}
/// <summary>
/// Empty payload on code -1278.
/// </summary>
public class db_update_item_sale_data : XProtocol
{
	public db_update_item_sale_data()
	{
		m_Protocol = -1278;
	}

	public override void Sync()
	{
		SyncBegin();

		SyncEnd();
	}

}
/// <summary>
/// Empty payload on code -1277.
/// </summary>
public class db_load_notice_data : XProtocol
{
	public db_load_notice_data()
	{
		m_Protocol = -1277;
	}

	public override void Sync()
	{
		SyncBegin();

		SyncEnd();
	}

}
/// <summary>
/// Empty payload on code -1275.
/// </summary>
public class rq_load_version_data : XProtocol
{
	public rq_load_version_data()
	{
		m_Protocol = -1275;
	}

	public override void Sync()
	{
		SyncBegin();

		SyncEnd();
	}

}
/// <summary>
/// Empty payload on code -1274.
/// </summary>
public class rq_update_version_data : XProtocol
{
	public rq_update_version_data()
	{
		m_Protocol = -1274;
	}

	public override void Sync()
	{
		SyncBegin();

		SyncEnd();
	}

}
/// <summary>
/// Empty payload on code -1020, apart from the other five.
/// </summary>
public class db_update_notice_data : XProtocol
{
	public db_update_notice_data()
	{
		m_Protocol = -1020;
	}

	public override void Sync()
	{
		SyncBegin();

		SyncEnd();
	}

}
/// <summary>
/// Has the same fields, in the same sync order, as rq_regist_account on code -254, plus a long
/// installTrackId appended at the end.
/// </summary>
public class rq_regist_account2 : XProtocol
{
	public int OSType;          //! (0:IOS OS) (1:ANDROID OS) (2:WINDOWS OS) (3:MAC OS)

	public string country;      //! 유저가 등록한 국가

	public int clientMajorVer;  //! MAJOR 버전
	public int clientMinorVer;  //! MINOR 버전
	public int clientBuildVer;  //! BUILD 버전
	public int clientRevision;  //! REVISION 버전

	public string deviceModel;  //! 유저의 디바이스 모델

    public long installTrackId; //! 설치 추적 ID

	public rq_regist_account2()
		: base()
	{
		m_Protocol = -510;	
	}

	public override void Sync()
	{
		SyncBegin();

		Sync(ref OSType);
		Sync(ref country);

		Sync(ref clientMajorVer);
		Sync(ref clientMinorVer);
		Sync(ref clientBuildVer);
		Sync(ref clientRevision);

		Sync(ref deviceModel);
        // installTrackId is synced after deviceModel, so everything before it lines up with
        // rq_regist_account.
        Sync(ref installTrackId);

		SyncEnd();
	}
}

// UID 로그인 요청
public class rq_uid_login : XProtocol
{
	/// <summary>
	/// The 16-entry length stated in the comment is not checked here; the list is synced as given.
	/// </summary>
	public List<sbyte> publicId;    //! 퍼블릭 아이디 GUID 16Byte (byte[16])
	public List<sbyte> privateId;   //! 프라이빗 아이디 GUID 16Byte (byte[16])

	public sbyte reLogin;       //! 플레이 중 재로그인 요청일 경우:1 : 접속 초기 요청일 경우:0

	public string country;      //! 유저가 등록한 국가
	public string deviceModel;  //! 유저의 디바이스 모델

	/// <summary>
	/// OSType is an sbyte here but an int in rq_regist_account and rq_start_install, so the same
	/// value goes through a different Sync overload.
	/// </summary>
	public sbyte OSType;        //! (0:IOS OS) (1:ANDROID OS) (2:WINDOWS OS) (3:MAC OS)

	public int clientMajorVer;  //! MAJOR 버전
	public int clientMinorVer;  //! MINOR 버전
	public int clientBuildVer;  //! BUILD 버전
	public int clientRevision;  //! REVISION 버전

	public string language;     //! 언어

	public rq_uid_login()
		: base()
	{
		m_Protocol = -255;
	}

	public override void Sync()
	{
		SyncBegin();

		// The sequence is ids, reLogin, country, deviceModel, OSType, four version parts, then
		// language; this differs from rq_regist_account, where OSType comes first and deviceModel
		// last.
		Sync(ref publicId);
		Sync(ref privateId);
		Sync(ref reLogin);

		Sync(ref country);
		Sync(ref deviceModel);

		Sync(ref OSType);

		Sync(ref clientMajorVer);
		Sync(ref clientMinorVer);
		Sync(ref clientBuildVer);
		Sync(ref clientRevision);

		// language is the final string in the sequence, after the four int version parts.
		Sync(ref language);

		SyncEnd();
	}
}

/// <summary>
/// Code -254, paired by number with rs_regist_account at -253.
/// </summary>
public class rq_regist_account : XProtocol
{
	public int OSType;          //! (0:IOS OS) (1:ANDROID OS) (2:WINDOWS OS) (3:MAC OS)

	public string country;      //! 유저가 등록한 국가

	public int clientMajorVer;  //! MAJOR 버전
	public int clientMinorVer;  //! MINOR 버전
	public int clientBuildVer;  //! BUILD 버전
	public int clientRevision;  //! REVISION 버전

	public string deviceModel;  //! 유저의 디바이스 모델

	public rq_regist_account()
		: base()
	{
		m_Protocol = -254;
	}

	public override void Sync()
	{
        SyncBegin();
		
		// Sequence: OSType, country, four version parts, deviceModel.
		Sync(ref OSType);
		Sync(ref country);

		Sync(ref clientMajorVer);
		Sync(ref clientMinorVer);
		Sync(ref clientBuildVer);
		Sync(ref clientRevision);

		Sync(ref deviceModel);

		SyncEnd();
	}
}

// UID 로그인 실패시 신규 UID 발급 응답
public class rs_regist_account : XProtocol
{
	/// <summary>
	/// An int result followed by two sbyte lists, in that order.
	/// </summary>
	public int result;   //! 0이면 성공

	/// <summary>
	/// Holds the same kind of values as the id lists in rq_uid_login, so a login request can carry
	/// what this response returns.
	/// </summary>
	public List<sbyte> publicId;     //! 퍼블릭 아이디 GUID 16Byte (byte[16])
	public List<sbyte> privateId;    //! 프라이빗 아이디 GUID 16Byte (byte[16])

	public rs_regist_account()
		: base()
	{
		m_Protocol = -253;
		
	}

	public override void Sync()
	{
		SyncBegin();
		Sync(ref result);

		Sync(ref publicId);
		Sync(ref privateId);
		SyncEnd();
	}
}

public class rs_latest_appversion : XProtocol
{
	/// <summary>
	/// Each version part is an sbyte, so values above 127 do not fit; an unchecked (sbyte)130 gives
	/// -126. The request classes carry their version parts as int.
	/// </summary>
	public sbyte major;
	public sbyte minor;
	public sbyte buildno;
	public sbyte revision;

	public rs_latest_appversion()
		: base()
	{
		m_Protocol = -252;
	}

	public override void Sync()
	{
		SyncBegin();

		// The four parts are synced from major down to revision.
		Sync(ref major);
		Sync(ref minor);
		Sync(ref buildno);
		Sync(ref revision);

		SyncEnd();
	}
}

/// <summary>
/// Matches rq_regist_account field for field and in the same order, then appends an email string.
/// </summary>
public class rq_start_install : XProtocol
{
	public int OSType;          //! (0:IOS OS) (1:ANDROID OS) (2:WINDOWS OS) (3:MAC OS)

	public string country;      //! 유저가 등록한 국가

	public int clientMajorVer;  //! MAJOR 버전
	public int clientMinorVer;  //! MINOR 버전
	public int clientBuildVer;  //! BUILD 버전
	public int clientRevision;  //! REVISION 버전

	public string deviceModel;  //! 유저의 디바이스 모델
    public string email;

	public rq_start_install()
		: base()
	{
		m_Protocol = -246;
	}

	public override void Sync()
	{
		SyncBegin();

		Sync(ref OSType);
		Sync(ref country);

		Sync(ref clientMajorVer);
		Sync(ref clientMinorVer);
		Sync(ref clientBuildVer);
		Sync(ref clientRevision);

		Sync(ref deviceModel);
        // email is synced last, after deviceModel.
        Sync(ref email);

		SyncEnd();
	}
}

public class rs_start_install : XProtocol
{
	/// <summary>
	/// A long; the comment marks -1 as the failure value, and any other value as the assigned ID.
	/// </summary>
	public long trackId;   //! 성공 (받은 ID), 실패 (-1)

	public rs_start_install()
		: base()
	{
		m_Protocol = -245;
	}

	public override void Sync()
	{
		SyncBegin();
		Sync(ref trackId);
		SyncEnd();
	}
}

public class rq_update_install_progress : XProtocol
{
	/// <summary>
	/// Declared as a long, the same type as rs_start_install.trackId and
	/// rq_regist_account2.installTrackId.
	/// </summary>
	public long trackId;        //! 클라에서 받아온 ID

	public int state;

	public long userSerial;

	public rq_update_install_progress()
		: base()
	{
		m_Protocol = -244;
	}

	public override void Sync()
	{
		SyncBegin();

		Sync(ref trackId);

		// state is an int synced between the two long fields.
		Sync(ref state);

		Sync(ref userSerial);
		SyncEnd();
	}
}
/// <summary>
/// Has the same fields and sync order as rq_purchase_buy; only the code (15361 versus 15363) tells
/// them apart.
/// </summary>
public class rq_shop_item_buy : XProtocol
{
    public int shopIndex;
    /// <summary>
    /// paymentType and buyItemCount are separate int lists; nothing here requires them to have the
    /// same length.
    /// </summary>
    public List<int> paymentType;
    public List<int> buyItemCount;

    public rq_shop_item_buy()
        : base()
    {
        m_Protocol = 15361;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref shopIndex);
        Sync(ref paymentType);
        Sync(ref buyItemCount);

        SyncEnd();
    }
}
/// <summary>
/// Carries four currency values, shopIndex, and an int list; gold is the only long among the
/// scalars.
/// </summary>
public class rs_shop_item_buy : XProtocol
{
    public int dia;
    public long gold;
    public int ruby;
    public int friendPoint;
    public int shopIndex;
    public List<int> buyItemList;

    public rs_shop_item_buy()
        : base()
    {
        m_Protocol = 15362;
    }

    public override void Sync()
    {
        SyncBegin();

        // Currency values are synced first, then shopIndex, then the list.
        Sync(ref dia);
        Sync(ref gold);
        Sync(ref ruby);
        Sync(ref friendPoint);
        Sync(ref shopIndex);
        Sync(ref buyItemList);

        SyncEnd();
    }
}

/// <summary>
/// Code 15363; fields and order match rq_shop_item_buy.
/// </summary>
public class rq_purchase_buy : XProtocol
{
    public int shopIndex;
    public List<int> paymentType;
    public List<int> buyItemCount;

    public rq_purchase_buy()
        : base()
    {
        m_Protocol = 15363;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref shopIndex);
        Sync(ref paymentType);
        Sync(ref buyItemCount);

        SyncEnd();
    }
}
/// <summary>
/// Same leading fields as rs_shop_item_buy, but the trailing value is a single int buyItemCount
/// rather than a list.
/// </summary>
public class rs_purchase_buy : XProtocol
{
    public int dia;
    public long gold;
    public int ruby;
    public int friendPoint;
    public int shopIndex;
    public int buyItemCount;

    public rs_purchase_buy()
        : base()
    {
        m_Protocol = 15364;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref dia);
        Sync(ref gold);
        Sync(ref ruby);
        Sync(ref friendPoint);
        Sync(ref shopIndex);
        // buyItemCount is synced last as a scalar, where rs_shop_item_buy syncs a list in that
        // position.
        Sync(ref buyItemCount);

        SyncEnd();
    }
}

/// <summary>
/// Like rq_shop_item_buy without the count list: shopIndex then paymentType.
/// </summary>
public class rq_direct_buy : XProtocol
{
    public int shopIndex;
    public List<int> paymentType;

    public rq_direct_buy()
        : base()
    {
        m_Protocol = 15365;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref shopIndex);
        Sync(ref paymentType);

        SyncEnd();
    }
}

/// <summary>
/// Carries only the currency block and shopIndex shared with the other buy responses.
/// </summary>
public class rs_direct_buy : XProtocol
{
    public int dia;
    public long gold;
    public int ruby;
    public int friendPoint;
    public int shopIndex;

    public rs_direct_buy()
        : base()
    {
        m_Protocol = 15366;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref dia);
        Sync(ref gold);
        Sync(ref ruby);
        Sync(ref friendPoint);
        Sync(ref shopIndex);

        SyncEnd();
    }
}
/// <summary>
/// Five scalars: three int values, saleIndex, and a long itemCost synced last.
/// </summary>
public class rq_purchase_item : XProtocol
{
    public int index; // 구매 서버 값
    public int paymentType;
    public int choiceGachaIndex;	// 선택형 가챠인 경우 GACHA_IDX
    public int saleIndex;	// 판매 서버 값
    /// <summary>
    /// itemCost is a long, so it follows the same overload as the long gold fields.
    /// </summary>
    public long itemCost;

    public rq_purchase_item()
        : base()
    {
        m_Protocol = 15367;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref index);
        Sync(ref paymentType);
        Sync(ref choiceGachaIndex);
        Sync(ref saleIndex);
        Sync(ref itemCost);

        SyncEnd();
    }
}
/// <summary>
/// shopIndex followed by five lists; four are int lists and autoSellGold holds long entries.
/// </summary>
public class rs_purchase_item : XProtocol
{
    public int shopIndex;
    public List<int> purchaseItemView;
    public List<int> purchaseItemID;
    public List<int> purchaseItemIndex;
    public List<int> purchaseItemAmount;
    public List<long> autoSellGold;

    public rs_purchase_item()
        : base()
    {
        m_Protocol = 15368;
    }

    public override void Sync()
    {
        SyncBegin();
        Sync(ref shopIndex);
        Sync(ref purchaseItemView);
        Sync(ref purchaseItemID);
        Sync(ref purchaseItemIndex);
        Sync(ref purchaseItemAmount);
        // autoSellGold is synced last; its entries use the long overload, unlike the four int
        // lists before it.
        Sync(ref autoSellGold);
        SyncEnd();
    }
}
/// <summary>
/// Six lists with dates held as long entries; its code 15369 is one below the request
/// rq_item_sale_data at 15370, the reverse of the request-then-response order used by the buy
/// pairs.
/// </summary>
public class rs_item_sale_data : XProtocol
{
    public List<int> index;
    public List<long> beginDate;
    public List<long> endDate;
    public List<int> salePrice0;
    public List<int> displaySaleRate;
    public List<int> salePrice1;

    public rs_item_sale_data()
        : base()
    {
        m_Protocol = 15369;
    }

    public override void Sync()
    {
        SyncBegin();

        // Order: index, beginDate, endDate, salePrice0, displaySaleRate, salePrice1.
        Sync(ref index);
        Sync(ref beginDate);
        Sync(ref endDate);
        Sync(ref salePrice0);
        Sync(ref displaySaleRate);
        Sync(ref salePrice1);

        SyncEnd();
    }
}
/// <summary>
/// Empty payload on code 15370.
/// </summary>
public class rq_item_sale_data : XProtocol
{
    public rq_item_sale_data()
        : base()
    {
        m_Protocol = 15370;
    }

    public override void Sync()
    {
        SyncBegin();

        SyncEnd();
    }
}
/// <summary>
/// Code 23297 starts the run 23297 to 23314, where 23301 is unused; rq_memory_hack sits apart at
/// 23326.
/// </summary>
public class rq_register_push : XProtocol
{
    public string registeredId;
    /// <summary>
    /// osType is an sbyte synced after the registeredId string.
    /// </summary>
    public sbyte osType;

    public rq_register_push()
        : base()
    {
        m_Protocol = 23297;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref registeredId);
        Sync(ref osType);

        SyncEnd();
    }
}
public class rs_register_push : XProtocol
{
    /// <summary>
    /// A single sbyte result on code 23298.
    /// </summary>
    public sbyte result;

    public rs_register_push()
        : base()
    {
        m_Protocol = 23298;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref result);

        SyncEnd();
    }
}
/// <summary>
/// Empty payload on code 23299.
/// </summary>
public class rq_unregister_push : XProtocol
{
    public rq_unregister_push()
        : base()
    {
        m_Protocol = 23299;
    }

    public override void Sync()
    {
        SyncBegin();

        SyncEnd();
    }
}
public class rs_unregister_push : XProtocol
{
    /// <summary>
    /// A single sbyte result on code 23300.
    /// </summary>
    public sbyte result;

    public rs_unregister_push()
        : base()
    {
        m_Protocol = 23300;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref result);

        SyncEnd();
    }
}
public class rq_send_push : XProtocol
{
	/// <summary>
	/// Six fields: long userid, int groupid, byte badge (0 to 255), string sound, int timeafter and
	/// string message.
	/// </summary>
	public long userid; 
	public int groupid;		
	public byte badge;		
	public string sound;		
	public int timeafter;
	public string message;		

    public rq_send_push()
        : base()
    {
        m_Protocol = 23302;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref userid);
	    Sync(ref groupid);
	    Sync(ref badge);
	    Sync(ref sound);
		// timeafter is synced between the two strings, sound and message.
		Sync(ref timeafter);
	    Sync(ref message);

        SyncEnd();
    }
}
public class rq_register_push_group : XProtocol
{
    /// <summary>
    /// Same fields and order as rq_unregister_push_group; only the code differs (23303 versus
    /// 23304).
    /// </summary>
    public long userid;
    public int groupid;

    public rq_register_push_group()
        : base()
    {
        m_Protocol = 23303;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref userid);
        Sync(ref groupid);

        SyncEnd();
    }
}
public class rq_unregister_push_group : XProtocol
{
    /// <summary>
    /// Code 23304; fields mirror rq_register_push_group.
    /// </summary>
    public long userid;
    public int groupid;

    public rq_unregister_push_group()
        : base()
    {
        m_Protocol = 23304;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref userid);
        Sync(ref groupid);

        SyncEnd();
    }
}
public class rq_enter_background : XProtocol
{
	/// <summary>
	/// A single int param on code 23305.
	/// </summary>
	public int param;       //> 채팅 서버로 올라가는 푸시 message

    public rq_enter_background()
        : base()
    {
        m_Protocol = 23305;
    }

    public override void Sync()
    {
        SyncBegin();

	    Sync(ref param);

        SyncEnd();
    }
}
/// <summary>
/// Empty payload on code 23306.
/// </summary>
public class rq_enter_foreground : XProtocol
{
    public rq_enter_foreground()
        : base()
    {
        m_Protocol = 23306;
    }

    public override void Sync()
    {
        SyncBegin();

        SyncEnd();
    }
}
public class rq_create_backupkey : XProtocol
{
    /// <summary>
    /// A single string password; the string is synced as given.
    /// </summary>
    public string password;

    public rq_create_backupkey()
        : base()
    {
        m_Protocol = 23307;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref password);

        SyncEnd();
    }
}
public class rs_create_backupkey : XProtocol
{
    /// <summary>
    /// The backupkey string is the only field returned.
    /// </summary>
    public string backupkey;

    public rs_create_backupkey()
        : base()
    {
        m_Protocol = 23308;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref backupkey);

        SyncEnd();
    }
}
/// <summary>
/// Empty payload on code 23309.
/// </summary>
public class rq_get_backupkey : XProtocol
{
    public rq_get_backupkey()
        : base()
    {
        m_Protocol = 23309;
    }

    public override void Sync()
    {
        SyncBegin();

        SyncEnd();
    }
}
public class rs_get_backupkey : XProtocol
{
    /// <summary>
    /// Returns the backupkey string, then an int expiresec.
    /// </summary>
    public string backupkey;
    public int expiresec;

    public rs_get_backupkey()
        : base()
    {
        m_Protocol = 23310;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref backupkey);
        Sync(ref expiresec);

        SyncEnd();
    }
}
/// <summary>
/// Same two strings in the same order as rq_move_account_info; only the code differs (23311 versus
/// 23313).
/// </summary>
public class rq_move_account : XProtocol
{
    public string backupkey;
    public string password;

    public rq_move_account()
        : base()
    {
        m_Protocol = 23311;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref backupkey);
        Sync(ref password);

        SyncEnd();
    }
}
public class rs_move_account : XProtocol
{
    /// <summary>
    /// A single byte result.
    /// </summary>
    public byte result;

    public rs_move_account()
        : base()
    {
        m_Protocol = 23312;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref result);

        SyncEnd();
    }
}
/// <summary>
/// Code 23313; fields mirror rq_move_account.
/// </summary>
public class rq_move_account_info : XProtocol
{
    public string backupkey;
    public string password;

    public rq_move_account_info()
        : base()
    {
        m_Protocol = 23313;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref backupkey);
        Sync(ref password);

        SyncEnd();
    }
}
public class rs_move_account_info : XProtocol
{
    /// <summary>
    /// result is a byte synced first, before the account details.
    /// </summary>
    public byte result;
    public long userserial;
    public string nickname;
    /// <summary>
    /// gold is an int here, whereas rs_login and the buy responses carry gold as a long.
    /// </summary>
    public int gold;
    public int dia;
    public int ruby;
    public List<sbyte> classTypes;
    public List<sbyte> levels;

    public rs_move_account_info()
        : base()
    {
        m_Protocol = 23314;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref result);
        Sync(ref userserial);
        Sync(ref nickname);
        Sync(ref gold);
        Sync(ref dia);
        Sync(ref ruby);
        // Two sbyte lists are synced last, classTypes then levels; their lengths are not checked
        // against each other here.
        Sync(ref classTypes);
        Sync(ref levels);

        SyncEnd();
    }
}
public class rq_memory_hack : XProtocol
{
    /// <summary>
    /// A single short hackidx, on code 23326.
    /// </summary>
    public short hackidx;

    public rq_memory_hack()
        :base()
    {
        m_Protocol = 23326;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref hackidx);

        SyncEnd();
    }
}
public class rq_version : XProtocol
{
	/// <summary>
	/// OSType is an int here with two values named in the comment, while other classes give it four
	/// values.
	/// </summary>
	public int OSType;    // iOS 이면 0 AOS 이면 1

	public rq_version()
		: base()
	{
		m_Protocol = 25601;
	}

	public override void Sync()
	{
		SyncBegin();
        Sync(ref OSType);
        SyncEnd();
	}
}

public class rs_version : XProtocol
{
	/// <summary>
	/// Each part is an int list indexed as the comments describe; the four lists are synced
	/// separately, with no length check.
	/// </summary>
	public List<int> clientMajorVer;   //! 최신 버전 (0) 구버전 (1)..
	public List<int> clientMinorVer;   //! 최신 버전 (0) 구버전 (1)..
	public List<int> clientBuildVer;   //! 최신 버전 (0) 구버전 (1)..
	public List<int> clientRevision;   //! 최신 버전 (0) 구버전 (1)..

	public rs_version()
		: base()
	{
		m_Protocol = 25602;
	}

	public override void Sync()
	{
		SyncBegin();
		Sync(ref clientMajorVer);
		Sync(ref clientMinorVer);
		Sync(ref clientBuildVer);
		Sync(ref clientRevision);
		SyncEnd();
	}
}

public class rs_force_disconnect : XProtocol
{
	/// <summary>
	/// A single byte reason; the comment assigns a meaning to the value 1 only.
	/// </summary>
	public byte reason; // 1 : 같은 아이디 접속

	public rs_force_disconnect()
		: base()
	{
		m_Protocol = 25603;
	}

	public override void Sync()
	{
		SyncBegin();
		Sync(ref reason);
		SyncEnd();
	}
}

/// <summary>
/// Adds account and pw strings in front of the same fields rq_regist_account carries, in the same
/// order.
/// </summary>
public class rq_account_create : XProtocol
{
	public string account;
	public string pw;

	public int OSType;          //! (0:IOS OS) (1:ANDROID OS) (2:WINDOWS OS) (3:MAC OS)

	public string country;      //! 유저가 등록한 국가

	public int clientMajorVer;  //! MAJOR 버전
	public int clientMinorVer;  //! MINOR 버전
	public int clientBuildVer;  //! BUILD 버전
	public int clientRevision;  //! REVISION 버전

	public string deviceModel;  //! 유저의 디바이스 모델

	public rq_account_create()
		: base()
	{
		m_Protocol = 25604;
	}

	public override void Sync()
	{
		SyncBegin();
		
        // The credential strings are synced before OSType, so they come first in the sequence.
        Sync(ref account);
        Sync(ref pw);

		Sync(ref OSType);
		Sync(ref country);

		Sync(ref clientMajorVer);
		Sync(ref clientMinorVer);
		Sync(ref clientBuildVer);
		Sync(ref clientRevision);

		Sync(ref deviceModel);

		SyncEnd();
	}
}

public class rs_account_create : XProtocol
{
	//! 0: 실패
	public int result;	// 1: 성공

	/// <summary>
	/// Code 25605; the int result field uses 0 and 1 as described in its comments.
	/// </summary>
	public rs_account_create()
		: base()
	{
		m_Protocol = 25605;
		
	}

	public override void Sync()
	{
		SyncBegin();
        Sync(ref result);
		SyncEnd();
	}
}

/// <summary>
/// Carries credentials, reLogin, country and deviceModel; unlike rq_uid_login it has no OSType,
/// version or language fields.
/// </summary>
public class rq_login : XProtocol
{
    public string account;
    public string pw;

    public sbyte reLogin;       //! 플레이 중 재로그인 요청일 경우:1 : 접속 초기 요청일 경우:0

    public string country;      //! 유저가 등록한 국가
    public string deviceModel;  //! 유저의 디바이스 모델

    public rq_login()
        : base()
    {
        m_Protocol = 25606;
    }

    public override void Sync()
    {
        SyncBegin();

        Sync(ref account);
        Sync(ref pw);

        // reLogin is synced between the credentials and the location strings.
        Sync(ref reLogin);

        Sync(ref country);
        Sync(ref deviceModel);

        SyncEnd();
    }
}

public class rs_login : XProtocol
{
	/// <summary>
	/// result is an int; the other fields are filled in the same pass whatever its value.
	/// </summary>
	public int result;   //! 0: 실패, 1: 성공

	public int adminLevel;

	/// <summary>
	/// gold is a long while dia, ruby and friendPoint are int, so the four currency values use two
	/// overloads.
	/// </summary>
	public long gold;
	public int dia;
	public int ruby;
	public int friendPoint;

	public int maxInvenItemCount;	// 최대 보관 가능 용사의 증표 갯수
	public int maxPetCardCount;		// 최대 보관 가능한 고유 장비(펫) 갯수
	public int maxCharCount;		// 최대 소유 가능한 용사의 증표 갯수

	public string nickName;
	public int eventMask;
	public int hungryAppAuth;
	
	public long userSerial;

	public rs_login()
		: base()
	{
		m_Protocol = 25607;
	}

	public override void Sync()
	{
		SyncBegin();

		Sync(ref result);

		Sync(ref adminLevel);

		// Currencies, then three capacity limits, then nickName, eventMask, hungryAppAuth and
		// finally userSerial.
		Sync(ref gold);
		Sync(ref dia);
		Sync(ref ruby);
		Sync(ref friendPoint);

		Sync(ref maxInvenItemCount);
		Sync(ref maxPetCardCount);
		Sync(ref maxCharCount);

		Sync(ref nickName);
		Sync(ref eventMask);
		
	    Sync(ref hungryAppAuth);
	    // userSerial is synced last, after hungryAppAuth.
	    Sync(ref userSerial);
       
        SyncEnd();
	}
}

public class rq_logout : XProtocol
{
	public rq_logout()
		: base()
	{
		m_Protocol = 25608;
	}

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}
}

public class rs_logout : XProtocol
{
	public rs_logout()
		: base()
	{
		m_Protocol = 25609;
	}

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}
}


/// <summary>
/// Empty payload on code 25610, one below rs_handshake.
/// </summary>
public class rq_handshake : XProtocol
{
	public rq_handshake()
		: base()
	{
		m_Protocol = 25610;
	}

	public override void Sync()
	{
		SyncBegin();
		SyncEnd();
	}
}

public class rs_handshake : XProtocol
{
	/// <summary>
	/// A list of 16-bit unsigned entries; nothing here fixes its length.
	/// </summary>
	public List<ushort> key;

	public rs_handshake()
		: base()
	{
		m_Protocol = 25611;
	}

	public override void Sync()
	{
		SyncBegin();
		Sync(ref key);
		SyncEnd();
	}
}
/// <summary>
/// Two lists, int type and string text, on code 25612, the last code in this run.
/// </summary>
public class rs_notice_data : XProtocol
{
    public List<int> type;
    public List<string> text;

    public rs_notice_data()
        : base()
    {
        m_Protocol = 25612;
    }

    public override void Sync()
    {
        SyncBegin();

        // type is synced before text; their lengths are not checked against each other.
        Sync(ref type);
        Sync(ref text);

        SyncEnd();
    }
}
