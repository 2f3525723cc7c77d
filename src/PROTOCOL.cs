/// <summary>
/// Groups the short codes that tag protocol messages as const fields of a struct with no other
/// members, so any code can read them without an instance. The file's own comments call RQ codes
/// requests and RS codes responses, and most RS codes sit exactly one above their RQ partner.
/// Values fall into separate negative and positive bands, and DB codes are marked as
/// server-internal. No two fields share a value, which keeps them usable together as case labels in
/// one switch. Any new code must keep that distinctness and fit the short range of -32768 to 32767.
/// </summary>
public struct EProtocol
{
	// ========= RS, RQ =========
	public const short RS_ERROR						= -27135;

	// 케릭터
	public const short RQ_CHAR_CREATE						= -14335;
	/// <summary>
	/// The RS code sits one above its RQ code, e.g. -14335 gives -14334; this band climbs to
	/// -14267.
	/// </summary>
	public const short RS_CHAR_CREATE						= -14334;
	public const short RQ_CHAR_LOAD							= -14333;
	public const short RS_CHAR_LOAD							= -14332;
	/// <summary>
	/// No field takes -14331, so the select pair starts two above RQ_CHAR_LOAD's partner rather
	/// than one.
	/// </summary>
	public const short RQ_CHAR_SELECT						= -14330;
	public const short RS_CHAR_SELECT						= -14329;
	public const short RQ_CHAR_ALL_DELETE					= -14328;
	public const short RS_CHAR_ALL_DELETE					= -14327;
	public const short RQ_STAT_LOAD							= -14326;
	public const short RS_STAT_LOAD							= -14325;
	public const short RQ_FORMAL_LOAD						= -14324;
	public const short RS_FORMAL_LOAD						= -14323;
	public const short RQ_VIEW_LOAD							= -14322;
	public const short RS_VIEW_LOAD							= -14321;
	/// <summary>
	/// A second RS code one above RS_VIEW_LOAD, with no RQ field of its own.
	/// </summary>
	public const short RS_VIEW_LOAD_END						= -14320;
	public const short RQ_EQUIP_UPDATE						= -14319;
	public const short RS_EQUIP_UPDATE						= -14318;
	public const short RQ_EQUIP_EXCHANGE_UPDATE				= -14317;
	public const short RS_EQUIP_EXCHANGE_UPDATE				= -14316;
	/// <summary>
	/// No field takes -14315, between the equip-exchange pair and this pair.
	/// </summary>
	public const short RQ_MONSTER_KILL						= -14314;
	public const short RS_MONSTER_KILL						= -14313;
	
	// 아이템
	public const short RQ_ITEM_CREATE						= -14312;
	public const short RS_ITEM_CREATE						= -14311;
	public const short RQ_ITEM_SELL							= -14310;
	public const short RS_ITEM_SELL							= -14309;
	public const short RQ_SPOT_JOIN							= -14308;
	public const short RS_SPOT_JOIN							= -14307;
	public const short RQ_ITEM_UPGRADE						= -14306;
	public const short RS_ITEM_UPGRADE						= -14305;
	/// <summary>
	/// RS-only; no RQ_ITEM_UPDATE is declared in this struct.
	/// </summary>
	public const short RS_ITEM_UPDATE						= -14304;
	
	public const short RQ_ITEM_LIST_SELL					= -14303;
	public const short RS_ITEM_LIST_SELL					= -14302;
	
	public const short RQ_SKILL_CLEAR						= -14301;
	public const short RS_SKILL_CLEAR						= -14300;	
	
	public const short RQ_CHAR_UPDATE						= -14299;
	public const short RS_CHAR_UPDATE						= -14298;
	
	public const short RQ_ITEM_USE							= -14297;
	public const short RS_ITEM_USE							= -14296;	

	public const short RQ_USER_UPDATE						= -14295;
	public const short RS_USER_UPDATE						= -14294;
	
	public const short RQ_ALIVE		  						= -14293;
	public const short RS_ALIVE								= -14292;	

	/// <summary>
	/// RS-only; no RQ field of this name is declared.
	/// </summary>
	public const short RS_CHAR_LEVEL_UP						= -14291;	

	public const short RQ_OPEN_CHAR_SLOT					= -14290;	
	public const short RS_OPEN_CHAR_SLOT					= -14289;	

	public const short RQ_SET_EVENT							= -14288;
	public const short RS_SET_EVENT							= -14287;
	
	public const short RQ_SPOT_REJOIN						= -14286;
	public const short RS_SPOT_REJOIN						= -14285;
	
	public const short RQ_SPOT_RESULT						= -14284;
	public const short RS_SPOT_RESULT						= -14283;
	
	/// <summary>
	/// RS-only, like RS_CHAR_LEVEL_UP above.
	/// </summary>
	public const short RS_ITEM_CHANGED						= -14282;

	/// <summary>
	/// No RS_ACHIEVEMENT_REWARD is declared, and no field takes -14280.
	/// </summary>
	public const short RQ_ACHIEVEMENT_REWARD				= -14281;	
	
	//PVE 게임도중 사망시 소모성 아이템들 정산
	public const short RQ_SPOT_DEAD							= -14279;	

	/// <summary>
	/// Declared between RQ_SPOT_DEAD (-14279) and RS_SPOT_DEAD (-14276), so that pair is three
	/// apart instead of one.
	/// </summary>
	public const short RQ_PVP_SPOT_REJOIN					= -14278;	
	public const short RS_PVP_SPOT_REJOIN					= -14277;	
	
	//PVE 게임도중 사망시 소모성 아이템들 정산
	public const short RS_SPOT_DEAD							= -14276;	
	
	
	//PVP 게임 커맨드
	public const short RQ_PVP_SPOT_CMD						= -14275;
	public const short RS_PVP_SPOT_CMD						= -14274;	
	
	//PVP 매칭
	public const short RQ_PVP_BATTLE_SEARCH					= -14273;	
	public const short RS_PVP_BATTLE_SEARCH					= -14272;	

	/// <summary>
	/// RS-only code one above the search pair, with no RQ field of its own.
	/// </summary>
	public const short RS_PVP_BATTLE_MATCHED				= -14271;	

	//타워 진행
	public const short RQ_TOWER_JOIN						= -14270;
	public const short RS_TOWER_JOIN						= -14269;
	
	//타워 결과
	public const short RQ_TOWER_RESULT						= -14268;	
	public const short RS_TOWER_RESULT						= -14267;	
	
	/// <summary>
	/// A separate band of RS-only codes from -11775 to -11772.
	/// </summary>
	public const short RS_STATISTICS_GOCHA					= -11775;
	public const short RS_STATISTICS_SPOT_DROP				= -11774;
	public const short RS_STATISTICS_COMBINE				= -11773;
	public const short RS_STATISTICS_GOLDPOT				= -11772;
	
	/// <summary>
	/// This band runs upward from -9215 to -9129, and -9180 and -9179 are its only missing values.
	/// </summary>
	public const short RQ_PIECE_HAVE_CHAR_SEARCH			= -9215;
	public const short RS_PIECE_HAVE_CHAR_SEARCH			 	= -9214;

	public const short RQ_PVP_SPOT_JOIN						= -9213;
	public const short RS_PVP_SPOT_JOIN						= -9212;

	/// <summary>
	/// RQ-only here; its RS partner, RS_PVP_RESULT, is -9135, while -9210 goes to RS_COMBINE_PIECE.
	/// </summary>
	public const short RQ_PVP_RESULT						= -9211;

	/// <summary>
	/// RS-only, one below the RQ_COMBINE_ITEM and RS_COMBINE_ITEM pair.
	/// </summary>
	public const short RS_COMBINE_PIECE						= -9210;
	public const short RQ_COMBINE_ITEM						= -9209;
	public const short RS_COMBINE_ITEM						= -9208;

	public const short RQ_UPDATE_TIMER						= -9207;
	public const short RS_UPDATE_TIMER						= -9206;
	
	// 친구
	public const short RQ_FRIEND_LIST         = -9205;
	public const short RS_FRIEND_LIST         = -9204;
	/// <summary>
	/// A list RS is followed by an _END code one higher, as with the helper, post, collection and
	/// tower lists.
	/// </summary>
	public const short RS_FRIEND_LIST_END     = -9203;

	public const short RQ_ACCEPT_FRIEND       = -9202;
	public const short RS_ACCEPT_FRIEND       = -9201;

	public const short RQ_INVITE_FRIEND_SERIAL= -9200;
	public const short RS_INVITE_FRIEND_SERIAL= -9199;
	
	public const short RQ_INVITE_FRIEND_NICKNAME= -9198;
	public const short RS_INVITE_FRIEND_NICKNAME= -9197;

	public const short RQ_REMOVE_FRIEND       = -9196;
	public const short RS_REMOVE_FRIEND       = -9195;

	public const short RQ_RECOMMENDED_FRIEND_LIST     = -9194;
	public const short RS_RECOMMENDED_FRIEND_LIST     = -9193;

	public const short RQ_DASHBOARD_INFO  = -9192;
	public const short RS_DASHBOARD_INFO  = -9191;

	public const short RQ_HELPER_LIST     = -9190;
	public const short RS_HELPER_LIST     = -9189;
	public const short RS_HELPER_LIST_END = -9188;
	
	public const short RQ_HELPER_HISTORY   = -9187;
	public const short RS_HELPER_HISTORY   = -9186;

	public const short RQ_POST_LIST		  = -9185;
	public const short RS_POST_LIST		  = -9184;
	public const short RS_POST_LIST_END	  = -9183;
	
	public const short RQ_READ_POST		  = -9182;
	public const short RS_READ_POST		  = -9181;

	/// <summary>
	/// No field takes -9180 or -9179, so the read-all pair starts at -9178.
	/// </summary>
	public const short RQ_READ_POST_ALL		  = -9178;
	public const short RS_READ_POST_ALL		  = -9177;
	
	// 채팅
	public const short RQ_CHANNEL_INFO           = -9176;
	public const short RS_CHANNEL_INFO           = -9175;
	
	public const short RQ_JOIN_CHANNEL           = -9174;
	public const short RS_JOIN_CHANNEL           = -9173;
	
	public const short RQ_SEND_CHAT              = -9172;
	public const short RS_SEND_CHAT              = -9171;
	
	public const short RQ_CHECK_NICKNAME         = -9170;
	public const short RS_CHECK_NICKNAME         = -9169;

	public const short RQ_CREATE_NICKNAME        = -9168;
	public const short RS_CREATE_NICKNAME        = -9167;

	public const short RQ_SET_USER_COUNTRY       = -9166;
	public const short RS_SET_USER_COUNTRY       = -9165;

	public const short RQ_COLLECTION_LIST		 = -9164;
	public const short RS_COLLECTION_LIST		 = -9163;
	public const short RS_COLLECTION_LIST_END	 = -9162;
	
	/// <summary>
	/// RS-only code.
	/// </summary>
	public const short RS_SEND_ALARM	 		 = -9161;

	public const short RQ_USER_INFO				 = -9160;
	public const short RS_USER_INFO				 = -9159;

	public const short RQ_FACEBOOK_FRIEND_LIST	   = -9158;
	/// <summary>
	/// Both sides get an _END code here, RQ at -9158/-9157 and RS at -9156/-9155, so each RS sits
	/// two above its RQ.
	/// </summary>
	public const short RQ_FACEBOOK_FRIEND_LIST_END = -9157;
	public const short RS_FACEBOOK_FRIEND_LIST	   = -9156;
	public const short RS_FACEBOOK_FRIEND_LIST_END = -9155;
	
	public const short RQ_UPDATE_FACEBOOK_ID	 = -9154;	
	public const short RS_UPDATE_FACEBOOK_ID	 = -9153;	
	
	/// <summary>
	/// RQ-only; no RS partner is declared.
	/// </summary>
	public const short RQ_REMOVE_FACEBOOK_ID	 = -9152;	

	/// <summary>
	/// RS-only code.
	/// </summary>
	public const short RS_AUTO_SELL				 = -9151;	

	public const short RQ_SEND_FRIENDSHIP_POINT	 		= -9150;	
	public const short RS_SEND_FRIENDSHIP_POINT	 		= -9149;	

	public const short RQ_SEND_FRIENDSHIP_POINT_FACEBOOK= -9148;	
	public const short RS_SEND_FRIENDSHIP_POINT_FACEBOOK= -9147;	

	/// <summary>
	/// RS-only in this band; RQ_UPDATE_EXTRA_STAT is 28420 in the positive band.
	/// </summary>
	public const short RS_UPDATE_EXTRA_STAT				= -9146;	
	
	public const short RQ_ATTENDANCE_LIST				= -9145;	
	public const short RS_ATTENDANCE_LIST				= -9144;	
	public const short RQ_REGISTER_ATTENDANCE			= -9143;	
	public const short RS_REGISTER_ATTENDANCE			= -9142;	
	
	public const short RQ_EVENT_AREA_LIST			 	= -9141;	
	public const short RS_EVENT_AREA_LIST			 	= -9140;	

	/// <summary>
	/// RS-only in this band; RQ_CHANGE_GENDER is 28421 in the positive band.
	/// </summary>
	public const short RS_CHANGE_GENDER			 		= -9139;	
	
	// ================ Buff ==============================
	// 버프 생성
	public const short RS_CREATE_BUFF			 		= -9138;
  	// 버프 목록 요청 
	public const short RQ_BUFF_LIST						= -9137;
    // 버프 목록 응답
	public const short RS_BUFF_LIST						= -9136;
	
	// ================ Buff ==============================
	public const short RS_PVP_RESULT					= -9135;	
	
	/// <summary>
	/// RS_PVP_RESULT above pairs with RQ_PVP_RESULT at -9211; this field and RQ_LEAVE_CHANNEL have
	/// no RS partners.
	/// </summary>
	public const short RQ_BROADCAST					= -9134;	

	public const short RQ_LEAVE_CHANNEL				= -9133;	


	/// <summary>
	/// The tower friend list uses the same list-then-_END RS pair as RS_FRIEND_LIST.
	/// </summary>
	public const short RQ_FRIEND_LIST_TOWER    			= -9132;
	public const short RS_FRIEND_LIST_TOWER   		    = -9131;
	public const short RS_FRIEND_LIST_TOWER_END    		= -9130;

	/// <summary>
	/// RQ-only, and the highest value of the -9215 band.
	/// </summary>
	public const short RQ_CHAT_SEND_GROUP             	= -9129;

	// ================ Ranking Battle ==============================
	public const short RQ_RB_MYSTATUS					= -8959; // 전체 랭킹 요청(자기 자신 정보)
	public const short RS_RB_MYSTATUS					= -8958; // 전체 랭킹 응답(자기 자신 정보)
	/// <summary>
	/// Three RQ codes, -8957 to -8955, precede one RS, RS_RB_RANKLIST at -8954; no separate RS is
	/// declared for the friend or revenge lists.
	/// </summary>
	public const short RQ_RB_RANKLIST					= -8957; // 전체 랭킹 요청
	public const short RQ_RB_FRIEND_RANKS				= -8956; // 친구 랭킹 요청
	public const short RQ_RB_REVENGE_LIST				= -8955; // 복수 대상 랭킹 요청
	public const short RS_RB_RANKLIST					= -8954; // 전체 랭킹 응답 
	public const short RQ_RB_STARTMATCH					= -8953; // 랭킹전 시작
	public const short RS_RB_STARTMATCH					= -8952; // 랭킹전 시작 확인
	/// <summary>
	/// No field takes -8951 before the tease pair, or -8944 to -8941 after the week-result pairs.
	/// </summary>
	public const short RQ_SEND_TEASEMSG					= -8950; // 도발 메세지 보내기
	public const short RS_SEND_TEASEMSG					= -8949; // 도발 메세지 보내기 (결과)
	public const short RQ_RB_WEEKRESULT					= -8948; // 주간 리포트 읽기
	public const short RS_RB_WEEKRESULT					= -8947; // 주간 리포트 응답
	public const short RQ_RB_CONFIRM_WEEKRESULT			= -8946; // 주간 리포트 확인
	public const short RS_RB_CONFIRM_WEEKRESULT			= -8945; // 주간 리포트 확인 응답
	public const short RQ_PVP_USERINFO					= -8940; // 유저 정보 요청(캐릭터 보기 도발 메세지 등을 위해)
	public const short RS_PVP_USERINFO					= -8939; // 유저 정보 응답(캐릭터 보기 도발 메세지 등을 위해)
	public const short RQ_RB_REVENGE_RESULT				= -8938; //복수전 결과
	public const short RS_RB_REVENGE_RESULT				= -8937; //복수전 결과 응답


	
	// ========= DB, *** 서버 내부 프로토콜 =========
	public const short DB_LOAD_ITEM_SALE_DATA				= -1279; // 판매 아이템 가격 갱신
	public const short DB_UPDATE_ITEM_SALE_DATA				= -1278; // 판매 아이템 가격 갱신
	
	// 공지사항
	public const short DB_LOAD_NOTICE_DATA	  				= -1277;
	/// <summary>
	/// No field takes -1276; DB_UPDATE_NOTICE_DATA sits apart from the load code at -1020.
	/// </summary>
	public const short RQ_LOAD_VERSION_DATA	  				= -1275;// 버젼정보 가져오기 RQ (버젼 정보얻기  )
	public const short RQ_UPDATE_VERSION_DATA  				= -1274;// 버젼정보 갱신요청 (Launcher에서 요청!)
	public const short DB_UPDATE_NOTICE_DATA  				= -1020; // 공지사항 업데이트
	
	// ========= RQ, RS ============
	public const short RQ_REGIST_ACCOUNT2        			= -510;
	/// <summary>
	/// RQ_REGIST_ACCOUNT2 (-510) and this RQ have no RS partner; -254 and -253 restore the
	/// one-apart pairing.
	/// </summary>
	public const short RQ_UID_LOGIN       					= -255;

	public const short RQ_REGIST_ACCOUNT					= -254;	
	public const short RS_REGIST_ACCOUNT					= -253;	

	//최신 어플 버젼요청/응답
	public const short RS_LATEST_APPVERSION                 = -252;

	/// <summary>
	/// No field takes -251 to -247; RQ_UPDATE_INSTALL_PROGRESS has no RS partner.
	/// </summary>
	public const short RQ_START_INSTALL						= -246;
	public const short RS_START_INSTALL						= -245;
	public const short RQ_UPDATE_INSTALL_PROGRESS			= -244;
	
	//아이템 판매
	public const short RQ_SHOP_ITEM_BUY						= 15361;	
	/// <summary>
	/// The positive band starts at 15361, and each RS here sits one above its RQ.
	/// </summary>
	public const short RS_SHOP_ITEM_BUY						= 15362;	
	
	public const short RQ_PURCHASE_BUY						= 15363;	
	public const short RS_PURCHASE_BUY						= 15364;	
	//다이렉트 구매(아이템)
	public const short RQ_DIRECT_BUY						= 15365;	
	public const short RS_DIRECT_BUY						= 15366;	
	
	//구매(아이템)
	public const short RQ_PURCHASE_ITEM						= 15367;	
	public const short RS_PURCHASE_ITEM						= 15368;	

	//아이템 시세
	public const short RS_ITEM_SALE_DATA					= 15369;	
	/// <summary>
	/// Unlike the other pairs, the RQ is one above its RS here, 15370 against 15369.
	/// </summary>
	public const short RQ_ITEM_SALE_DATA					= 15370;	

	//PUSH 등록 요청
	public const short RQ_REGISTER_PUSH			   			= 23297;
	/// <summary>
	/// Codes here start at 23297; no field takes 23301, and 23302 to 23306 are RQ-only.
	/// </summary>
	public const short RS_REGISTER_PUSH			  			= 23298;

	public const short RQ_UNREGISTER_PUSH   				= 23299;
	public const short RS_UNREGISTER_PUSH   				= 23300;

	public const short RQ_SEND_PUSH							= 23302;
	public const short RQ_REGISTER_PUSH_GROUP				= 23303;
	public const short RQ_UNREGISTER_PUSH_GROUP				= 23304;
	
	public const short RQ_ENTER_BACKGROUND					= 23305;
	public const short RQ_ENTER_FOREGROUND					= 23306;					

	/// <summary>
	/// From 23307 to 23314 the one-apart RQ/RS pairing holds again.
	/// </summary>
	public const short RQ_CREATE_BACKUPKEY	 				= 23307;
	public const short RS_CREATE_BACKUPKEY  				= 23308;
	public const short RQ_GET_BACKUPKEY	   	 				= 23309;
	public const short RS_GET_BACKUPKEY	   	 				= 23310;
	
	public const short RQ_MOVE_ACCOUNT	   	 				= 23311;
	public const short RS_MOVE_ACCOUNT	   	 				= 23312;
	public const short RQ_MOVE_ACCOUNT_INFO   	 			= 23313;
	public const short RS_MOVE_ACCOUNT_INFO   	 			= 23314;
	
	/// <summary>
	/// RQ-only; no field takes 23315 to 23325.
	/// </summary>
	public const short RQ_MEMORY_HACK	   	 				= 23326;
	
	//////////////////////////////////////////////////////
	public const short RQ_VERSION							= 25601;
	/// <summary>
	/// This band starts at 25601, with each RS one above its RQ.
	/// </summary>
	public const short RS_VERSION							= 25602;

	// 강제접속 종료
	public const short RS_FORCE_DISCONNECT					= 25603;

	// Account system
	public const short RQ_ACCOUNT_CREATE					= 25604;
	public const short RS_ACCOUNT_CREATE					= 25605;
	public const short RQ_LOGIN								= 25606;
	public const short RS_LOGIN								= 25607;
	// account system end
	
	// Logout system
	public const short RQ_LOGOUT                    		= 25608;
	public const short RS_LOGOUT                    		= 25609;

	public const short RQ_HANDSHAKE							= 25610;
	public const short RS_HANDSHAKE							= 25611;
	
	/// <summary>
	/// RS-only, as is RS_SERVER_FEATURES; RQ_DEVICE_INFO below is RQ-only.
	/// </summary>
	public const short RS_NOTICE_DATA						= 25612;	
	
	public const short RQ_DEVICE_INFO						= 25613;	

	public const short RQ_HUNGRYAPP_AUTH_CHECK				= 25614;	
	public const short RS_HUNGRYAPP_AUTH_CHECK				= 25615;	

	/// <summary>
	/// No field takes 25616, so the boost-event pair begins at 25617.
	/// </summary>
	public const short RQ_BOOST_EVENT_STATUS				= 25617;
	public const short RS_BOOST_EVENT_STATUS				= 25618;
	
	public const short RS_SERVER_FEATURES					= 25619;

	/// <summary>
	/// No field takes 25620 to 25629; this RS and RQ_LOG_TUTORIAL_STEP have no partners.
	/// </summary>
	public const short RS_ACCESS_TOKEN						= 25630;

	public const short RQ_LOG_TUTORIAL_STEP					= 25631;

	//인앱결제
	public const short RQ_INAPPCODE							= 28160;	
	public const short RS_INAPPCODE							= 28161;	
	public const short RQ_OPEN_TRANSACTION					= 28162;	
	public const short RS_OPEN_TRANSACTION					= 28163;	
	public const short RQ_CLOSE_TRANSACTION					= 28164;	
	/// <summary>
	/// RS_CONFIRM_INAPP_RESULT takes 28165, one above RQ_CLOSE_TRANSACTION, under a different name;
	/// no field takes 28166.
	/// </summary>
	public const short RS_CONFIRM_INAPP_RESULT				= 28165;	

	public const short RQ_CONFIRM_INAPP_GOOGLE				= 28167;	
	public const short RQ_CONFIRM_INAPP_IOS					= 28168;	
	public const short RQ_VERIFY_IAP_RECEIPT				= 28169;	
	public const short RS_VERIFY_IAP_RECEIPT				= 28170;	
	/// <summary>
	/// This RS is 28171, four above RQ_CONFIRM_INAPP_GOOGLE at 28167, not one.
	/// </summary>
	public const short RS_CONFIRM_INAPP_GOOGLE				= 28171;	
 
	/// <summary>
	/// No field takes 28172 to 28179; RQ_COUPON_ALL has no RS partner.
	/// </summary>
	public const short RQ_USE_COUPON						= 28180;	
	public const short RS_USE_COUPON						= 28181;	
	public const short RQ_COUPON_ALL						= 28182;	

	/// <summary>
	/// From 28417 most codes are RQ-only, and several have RS partners back in the negative band.
	/// </summary>
	public const short RS_RELOGIN							= 28417;
	
	public const short RQ_ITEM_DECREASE						= 28418;
	
	public const short RQ_UPDATE_RUBYTIMER					= 28419;

	public const short RQ_UPDATE_EXTRA_STAT					= 28420;

	public const short RQ_CHANGE_GENDER						= 28421;
	
	/// <summary>
	/// This field and RQ_LOAD_BUFF_LIST are positive, while RS_CREATE_BUFF, RQ_BUFF_LIST and
	/// RS_BUFF_LIST are -9138, -9137 and -9136.
	/// </summary>
	public const short RQ_CREATE_BUFF						= 28422;
	// 버프 목록 요청 
	public const short RQ_LOAD_BUFF_LIST					= 28423;
	
	public const short RQ_UPDATE_SERVER_STATE				= 28424;
	
	/// <summary>
	/// A DB code inside the positive band, unlike the other DB codes, which are negative.
	/// </summary>
	public const short DB_OPEN_CHAR_SLOT					= 28425;
	
	/// <summary>
	/// Highest values in the struct; RS_NEW_POST sits one above RQ_SEND_POST under a different
	/// name.
	/// </summary>
	public const short RQ_SEND_POST							= 30217;	
	public const short RS_NEW_POST							= 30218;	
}
