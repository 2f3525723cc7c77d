/// <summary>
/// Result codes. ERROR_NONE is 0, so default(ERROR_CMD) and any unset field read as no error.
/// Positive values 1 to 71 are server codes, and ERROR_UNKNOWN_ERROR at 71 is the last of them.
/// Negative values -1 to -7 are raised locally by the client, so they can never collide with a
/// server code. Every member has an explicit value, which means reordering members keeps the codes,
/// but changing a number changes what an existing code means. Add new server codes above 71 and new
/// local codes below -7. Casting an int to this enum does not check it, so a number outside this
/// list still converts. Code that switches on the result needs a default branch for such values.
/// </summary>
public enum ERROR_CMD
{
    /// <summary>
    ///  에러 없음
    /// </summary>
    ERROR_NONE = 0,
    /// <summary>
    ///  레벨이 낮음
    /// </summary>
    ERROR_LEVEL_NOT_ENOUGH = 1,
    /// <summary>
    ///  골드가 부족함
    /// </summary>
    ERROR_GOLD_NOT_ENOUGH = 2,
    /// <summary>
    ///  루비가 부족함
    /// </summary>
    ERROR_RUBY_NOT_ENOUGH = 3,
    /// <summary>
    ///  다이아가 부족함
    /// </summary>
    ERROR_DIA_NOT_ENOUGH = 4,
    /// <summary>
    /// 에너지가 부족함
    /// </summary>
    ERROR_ENERGY_NOT_ENOUGH = 5,
    /// <summary>
    /// 우정포인트가 부족함
    /// </summary>
    ERROR_FRIENDPOINT_NOT_ENOUGH = 6,
    /// <summary>
    /// 스킬포인트가 부족함
    /// </summary>
    ERROR_SKILLPOINT_NOT_ENOUGH = 7,
    /// <summary>
    /// 최대레벨 도달
    /// </summary>
    ERROR_MAXIMUM_LEVEL = 8,
    /// <summary>
    /// 여유슬롯이 없음
    /// </summary>
    ERROR_CHAR_LACK_SLOT = 9,
    /// <summary>
    /// 캐릭터 생성 실패
    /// </summary>
    ERROR_CHAR_CREATE_FAIL = 10,
    /// <summary>
    /// 캐릭터 제거 실패
    /// </summary>
    ERROR_CHAR_DELETE_FAIL = 11,
    /// <summary>
    /// 해당 캐릭터 없음
    /// </summary>
    ERROR_CHAR_NOT_EXIST = 12,
    /// <summary>
    /// 운영자 아님
    /// </summary>
    ERROR_NOT_ADMIN = 13,
    /// <summary>
    /// 테이블에 없는 미션
    /// </summary>
    ERROR_SPOT_NOT_EXIST = 14,
    /// <summary>
    /// 테이블에 없는 상대
    /// </summary>
    ERROR_MOB_NOT_EXIST = 15,
    /// <summary>
    /// 개발되지 않은 아이템입니다.
    /// </summary>
    ERROR_ITEM_NOT_DEVELOPMENT = 16,
    /// <summary>
    /// 업그레이드 되지 않은 아이템입니다.
    /// </summary>
    ERROR_ITEM_NOT_UPGRADE = 17,
    /// <summary>
    /// 존재하지 않는 스킬
    /// </summary>
    ERROR_SKILL_NOT_EXIST = 18,
    /// <summary>
    /// 직업 구분과 충돌
    /// </summary>
    ERROR_CLASS_DIFFERENCE = 19,
    /// <summary>
    /// 존재하지 않는 아이템
    /// </summary>
    ERROR_ITEM_NOT_EXIST = 20,
    /// <summary>
    /// 요구하는 스킬(연계)가 필요합니다.
    /// </summary>
    ERROR_SKILL_NOT_REQ_SKILL = 21,
    /// <summary>
    /// 연계되는 스킬레벨이 충분합니다.
    /// </summary>
    ERROR_SKILL_REQ_SKILL_LEVEL_ENOUGH = 22,
    /// <summary>
    /// 캐릭터 레벨이 충분합니다.
    /// </summary>
    ERROR_CHAR_LEVEL_ENOUGH = 23,
    /// <summary>
    /// 스팟에 참가하지 않았봅니다.
    /// </summary>
    ERROR_SPOT_NOT_JOIN = 24,
    /// <summary>
    ///캐릭터 닉네임 오류 
    /// </summary>
    ERROR_CHAR_NICKNAME_CREATE_FAIL = 25,
    /// <summary>
    ///캐릭터 클래스타입 오류 
    /// </summary>
    ERROR_CHAR_CLASSTYPE_CREATE_FAIL = 26,
    /// <summary>
    /// 장착하지 않는 스킬은 업그레이드 할 수 없습니다.
    /// </summary>
    ERROR_NOT_EQUIP_SKILL = 27,
    /// <summary>
    /// 아이템 클래스 구분 오류
    /// </summary>
    ERROR_ITEM_CLASS_DIFFERENCE = 28,
    /// <summary>
    /// 아이템 구입에 실패했습니다.
    /// </summary>
    ERROR_ITEM_BUY_FAIL = 29,
    /// <summary>
    /// 아이템 회수에 실패했습니다.
    /// </summary>
    ERROR_ITEM_RES_EEROR = 30,
    /// <summary>
    /// 펫 회수에 실패했습니다. 
    /// </summary>
    ERROR_PET_RES_EEROR = 31,
    /// <summary>
    /// 아이템 제한 개수 초과하였습니다.
    /// </summary>
    ERROR_ITEM_OVER_COUNT = 32,
    /// <summary>
    /// 펫 제한 개수 초과하였습니다.
    /// </summary>
    ERROR_PET_OVER_COUNT = 33,
    /// <summary>
    /// 기본 장비는 판매할 수 없습니다.
    /// </summary>
    ERROR_ITEM_NOT_SELL = 34,
    /// <summary>
    /// 선택한 장비가 판매하고자 하는 장비의 최대 제한 개수 이상 합성할 수 없습니다. 
    /// </summary>
    ERROR_ITEM_MATERIAL_OVER_COUNT = 35,
    /// <summary>
    /// 이미 장착한 상태입니다.
    /// </summary>
    ERROR_ITEM_EQUIP_ALREADY = 36,
    /// <summary>
    /// Pvp대전후 5분간 대기해야 합니다.
    /// </summary>
    ERROR_PVP_NEED_WAITING = 37,
    /// <summary>
    /// friend_serial 해당 유저가 존재하지 않는 경우
    /// </summary>
    ERROR_INVALID_FRIEND_SERIAL = 38,
    /// <summary>
    /// nickname 해당 유저가 존재하지 않는 경우
    /// </summary>
    ERROR_INVALID_FRIEND_NICKNAME = 39,
    /// <summary>
    /// 유저 데이터가 잘못된 경우
    /// </summary>
    ERROR_INVALID_USER_SERIAL = 40,
    /// <summary>
    /// 유저의 최대 친구수 초과하는 경우
    /// </summary>
    ERROR_MAX_FRIEND_LIST_USER = 41,
    /// <summary>
    /// 상대방의 최대 친구수가 초과하는 경우
    /// </summary>
    ERROR_MAX_FRIEND_LIST_FRIEND = 42,
    /// <summary>
    /// 이미 친구 리스트에 존재하는 경우
    /// </summary>
    ERROR_ALREADY_FRIEND = 43,
    /// <summary>
    /// 이미 친구신청을 요청을 한 유저인 경우
    /// </summary>
    ERROR_ALREADY_APPLY_FRIEND = 44,
    /// <summary>
    /// 내자신을 초대한 경우
    /// </summary>
    ERROR_CANT_INVITE_MYSELF = 45,
    /// <summary>
    /// 유저가 1일 삭제 이상을 초과 했을 경우
    /// </summary>
    ERROR_MAX_DELETE_FRIEND = 46,
    /// <summary>
    /// 헬프 타임을 대기 중일 경우
    /// </summary>
    ERROR_WAITING_HELP_TIME = 47,
    /// <summary>
    /// helper_serial 해당 유저가 존재하지 않는 경우
    /// </summary>
    ERROR_INVALID_HELPER_SERIAL = 48,
    /// <summary>
    /// 시장과 경매장에 최대 이용자를 초과했을때
    /// </summary>
    ERROR_MAX_CHANNEL_USER = 49,
    /// <summary>
    /// post_serial 해당 POST가 존재하지 않는 경우
    /// </summary>
    ERROR_INVALID_POST_SERIAL = 50,
    /// <summary>
    /// 잘못된 Spot Clear Reward 
    /// </summary>
    ERROR_WRONG_SPOT_CLEAR_REWARD = 51,
    /// <summary>
    /// 잘못된 페이스북 아이디 요청 
    /// </summary>
    ERROR_INVALID_FACEBOOK_ID = 52,
    /// <summary>
    /// 잘못된 타입 COLLECTION
    /// </summary>
    ERROR_INVALID_COLLECTION_TYPE = 53,
    /// <summary>
    /// 우정포인트가 소유량보다 많이 지급하려 한 경우
    /// </summary>
    ERROR_NOT_ENOUGH_FRIENDSHIP_POINT = 54,
    /// <summary>
    /// 잘못된 BattleID
    /// </summary>
    ERROR_INVALID_BATTLE_ID = 55,
    /// <summary>
    /// 잘못된 충전 GAME_DB
    /// </summary>
    ERROR_INVALID_GAME_DB = 56,
    /// <summary>
    /// 우정포인트 선물 대기 상태
    /// </summary>
    ERROR_FRIENDSHIP_POINT_PRESENT_WAITING = 57,
    /// <summary>
    /// 판매중 상태가 아닐경우
    /// </summary>
    ERROR_ITEM_NOT_SELLING = 58,
    /// <summary>
    /// 일일 우저포인트 제한 량이 꽉찬 경우
    /// </summary>
    ERROR_FULL_DAILY_FRIENDSHIP_POINT = 59,
    /// <summary>
    /// 우정포인트 최대 수량이 꽉찬 경우
    /// </summary>
    ERROR_FULL_FRIENDSHIP_POINT = 60,
    /// <summary>
    /// 잘못된 상품
    /// </summary>
    ERROR_INVALID_PAYMENT_TYPE = 61,
    /// <summary>
    /// 금지 단어가 포함된 닉네임
    /// </summary>
    ERROR_INVALID_NICKNAME = 62,
    /// <summary>
    /// 판매 가격이 틀린 경우
    /// </summary>
    ERROR_DIFFRENT_SALE_PRICE = 63,
    /// <summary>
    /// 경매장에 판매만 되는 아이템임
    /// </summary>
    ERROR_NOT_A_SALE_ITEM = 64,
    /// <summary>
    /// 선물 보내는 이벤트 기간이 아님
    /// </summary>
    ERROR_NOT_IN_SALE_PERIOD = 65,
    /// <summary>
    /// 유효기간이 지난 POST
    /// </summary>
    ERROR_EXPIRED_POST = 66,
    /// <summary>
    /// 에너지 충전할 공간이 한칸도 없음
    /// </summary>
    ERROR_ENERGY_SPACE_NOT_ENOUGH = 67,
    /// <summary>
    /// 빠른대결에 필요한 에너지가 부족함
    /// </summary>
    ERROR_PVP_SHORT_RANKBATTLE_ENERGY = 68,
    /// <summary>
    /// 대전상대가 자기자신인 경우에'동일한 타 유저ID를 기입하였습니다.'
    /// </summary>
    ERROR_PVP_SAME_USER_CHARACTER = 69,
    /// <summary>
    /// 장비 착용 슬롯 8개 이내가 아니면 
    /// </summary>
    ERROR_INVALID_ITEM_EQUIP_SLOT = 70,
    /// <summary>
    /// 에러코드의 여유, '알수없는 에러'
    /// </summary>
    ERROR_UNKNOWN_ERROR = 71,


    // LOCAL 오류
    //--------------------------------------
    /// <summary>
    /// local: 마력이 부족합니다.(스킬 사용을 위한 마력이 부족함)
    /// </summary>
    ERROR_MANA_NOT_ENOUGH = -1,
    /// <summary>
    /// local: 마력이 가득 찼습니다.(마법서 착용으로 최대 소모마력 이하로 하락 시도)
    /// </summary>
    ERROR_MANA_FULL = -2,
    /// <summary>
    /// local: 체력이 가득 찼습니다.(장비 착용으로 에너지(정밀도+장비착용량) 하락 시도 )
    /// </summary>
    ERROR_HEALTH_FULL = -3,
    /// <summary>
    /// local: 등장 할 때 이 메세지가 뜨면서 진행을 못함(11레벨 이하의 캐릭터는 해당 스팟을 진행할 수 없습니다)
    /// </summary>
    ERROR_WIN_MESSAGE_NOT_ENOUGH_LEVEL = -4,
    /// <summary>
    /// local: 팝업에서 선택 불가한 상황일 때.(더이상 아이템 착용을 할 수 없다던지)
    /// </summary>
    ERROR_MIX_SELL_POPUP_NO_MORE_SELECT = -5,
    /// <summary>
    /// local: 전투중 사망 후에 체력포션을 아이템칸에 넣어놓고 물약 사용 클릭시에 안할때.(체력포션이 부족합니다.)
    /// </summary>
    ERROR_HEALTH_POTION_NOT_ENOUGH = -6,
    /// <summary>
    /// local: 전투중 사망 후에 마력포션을 아이템칸에 넣어놓고 물약 사용 클릭시에 안할때.(마력포션이 부족합니다.)
    /// </summary>
    ERROR_MANA_POTION_NOT_ENOUGH = -7

}
