using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// One shop item record. Read consumes columns strictly in declaration order, so a new column in
/// the table needs its read added at the same position, or every later field is shifted.
/// </summary>
public sealed class BS_SHOP_ITEM : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	public enum SHOP_ITEM_TYPE
	{
		/// <summary>
		/// Values stored in itemType. They are compared as plain ints, not as bit flags.
		/// </summary>
		SHOP_ITEM_INVENTORY = 1,
		SHOP_ITEM_SOUL_CARD = 2,
	}
	
	public static class AttributeValues 
	{
		/// <summary>
		/// Attribute flags are single bits tested with CheckAttribute. 1 &lt;&lt; 1 is 2, so bit 0
		/// is never used here. The shift is done in int and then widened to long, which stays exact
		/// for shifts below 31.
		/// </summary>
		public static readonly long BuyInventoryItem		= (1 << 1);				// 인벤토리 아이템 사기
		public static readonly long GachaTypeItem			= (1 << 2);				// 가챠 타입 아이템
	};
	
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string 				itemName					{ get ; private set ; }	// 아이템이름
	public int 					itemLoc						{ get ; private set ; }	// 아이템이름에 대한 로컬라이징키
	public long 				attr						{ get ; private set ; }	// 아이템 속성
	public int 					itemType					{ get ; private set ; }	// 아이템 타입(SHOP_ITEM_TYPE({장비(1), 소울상점(2))
	public int 					tapIndex					{ get ; private set ; }	// 상점에서 소속된 탭
	public int 					tapOrder					{ get ; private set ; }	// 같은 탭에서의 정렬 순서 (작은 순으로 정렬합니다)
	public int[]				paymentType					{ get ; private set ; }	// 0:Gold / 1:CASH (사용가능한 화폐 갯수 - MAX_SHOP_PAYMENT_TYPE)
	public int[]				useCost						{ get ; private set ; }	// 사용 비용 유무 (갯수 - MAX_SHOP_PAYMENT_TYPE)
	public string 				iconPath					{ get ; private set ; }	// Slice된 아이콘 이미지
	public string 				iconFile					{ get ; private set ; }	// Slice된 아이콘 이미지
	public string 				bgFile						{ get ; private set ; }	// Slice된 아이콘 배경 이미지 (일단 여유)	
	public int 					itemStackCount				{ get ; private set ; }	// 상점에서 한칸을 차지하는 개수
	public int 					itemTotalCount				{ get ; private set ; }	// 상점에서 한번에 구매하는 총 아이템의 개수			
	public string[] 			itemIndexGroup				{ get ; private set ; }	// 확률에 대응되는 아이템 인덱스
	public string[] 			itemProbGroup				{ get ; private set ; }	// 확률 값

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_SHOP_ITEM()
	{
		// The array sizes set here must equal the loop bounds in Read, because Read writes each
		// index and never resizes.
		paymentType					= new int[BS_DATA.MAX_SHOP_PAYMENT_TYPE] ;
		useCost						= new int[BS_DATA.MAX_SHOP_PAYMENT_TYPE] ;
		itemIndexGroup				= new string[BS_DATA.MAX_SHOP_ITEM_GROUP];
		itemProbGroup				= new string[BS_DATA.MAX_SHOP_ITEM_GROUP];
	}

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		// Load runs before this record's own columns, so whatever it reads comes first in the row.
		Load(reader) ;

		itemName					= ReadString(reader) ;				// String 기본값은 ""이 된다.
		itemLoc						= ReadInt(reader) ;
		attr						= ReadInt64(reader) ;
		itemType					= ReadInt(reader) ;
		tapIndex					= ReadInt(reader) ;
		tapOrder					= ReadInt(reader) ;

		// All payment types are read before any cost. With MAX_SHOP_PAYMENT_TYPE = 2 the row holds
		// type0, type1, cost0, cost1, not interleaved pairs.
		for (int i = 0 ; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE ; i++ )
		{
			paymentType[i]			= ReadInt(reader) ;
		}

		for (int i = 0 ; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE ; i++ )
		{
			useCost[i]				= ReadInt(reader) ;
		}

		iconPath					= ReadString(reader) ;				// String 기본값은 ""이 된다.
		iconFile					= ReadString(reader) ;				// String 기본값은 ""이 된다.
		bgFile						= ReadString(reader) ;				// String 기본값은 ""이 된다.
		
		itemStackCount				= ReadInt(reader);
		itemTotalCount				= ReadInt(reader);
		
		// Index strings and probability strings are two separate blocks of MAX_SHOP_ITEM_GROUP
		// columns. Entry i of one pairs with entry i of the other.
		for (int i = 0; i < BS_DATA.MAX_SHOP_ITEM_GROUP; ++i)
			itemIndexGroup[i] 		= ReadString(reader);

		for (int i = 0; i < BS_DATA.MAX_SHOP_ITEM_GROUP; ++i)
			itemProbGroup[i] 		= ReadString(reader);
		
		// Always true. A malformed row is not reported through this return value.
		return true ;
	}
	
	/// <summary>
	/// Returns true when any bit of value is set in attr. For a mask with several bits this means
	/// "any of", not "all of". For example, attr = 6 and value = 2|8 gives true. The "&amp;&amp;
	/// true || false" leaves the result unchanged.
	/// </summary>
	public bool CheckAttribute(long value)
	{
		return ((attr & value) != 0) && true || false;
	}
}
/// <summary>
/// Shop product record. The column order is fixed by Read, and the isoList column must stay last,
/// after isoCount.
/// </summary>
public sealed class BS_SHOP_ITEM_NEW : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	public static class AttributeValues 
	{
		/// <summary>
		/// Product attribute bits, tested with CheckAttribute against shopAttr. They run from bit 1
		/// through bit 16, all within int range before widening.
		/// </summary>
		public static readonly long Oridinary					= (1 << 1);				// 일반구매
		public static readonly long Period						= (1 << 2);				// 기간구매
		public static readonly long DirectGacha					= (1 << 3);				// 럭키머신
		public static readonly long ChoiceGacha					= (1 << 4);				// 초이스 가챠
		public static readonly long EquipmentGacha				= (1 << 5);				// 장비보물상자
		public static readonly long SoulCardGacha				= (1 << 6);				// 소울보물상자
		public static readonly long ItemTableSale				= (1 << 7);				// 레벨매칭
		public static readonly long SexChange					= (1 << 8);				// 캐릭터성별변경
		public static readonly long FirstPlace					= (1 << 9);				// 최초구매(깨우기)
		public static readonly long BuffItem					= (1 << 10);			// 버프물약
		/// <summary>
		/// Android and iOS are separate bits, so a product can carry both, one, or neither.
		/// </summary>
		public static readonly long Android						= (1 << 11);			// 안드로이드
		public static readonly long iOS							= (1 << 12);			// iOS
		public static readonly long GrowthStone					= (1 << 13);			// 성장상품
		public static readonly long NotCreateBuffTimer			= (1 << 14);			// buff 타이머 생성방지
		public static readonly long ARPUItem					= (1 << 15);			// ARPU
		public static readonly long InAppGoods					= (1 << 16);			// 단순지급
	};
	
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string 				shopNote					{ get ; private set ; }	// 판매할 상품의 이름
	public int 					shopLoc						{ get ; private set ; }	// 상품 이름에 대한 로컬라이징키
	public string 				shopDescNote				{ get ; private set ; }	// 판매할 상품 설명 노트
	public int 					shopDescLoc					{ get ; private set ; }	// 상품 설명에 대한 로컬라이징키
	public string 				shopAmountDescNote			{ get ; private set ; }	// 판매할 상품 수량 설명 노트
	public int 					shopAmountDescLoc			{ get ; private set ; }	// 상품 수량 설명에 대한 로컬라이징키
	public int 					shopUseDescLoc				{ get ; private set ; }	// 구매 유의사항 로컬라이징키
	public long 				shopAttr					{ get ; private set ; }	// 상점 상품 속성
	public int 					tabIndex					{ get ; private set ; }	// 상점에서 소속된 탭
	public int 					tabOrder					{ get ; private set ; }	// 같은 탭에서의 정렬 순서 (작은 순으로 정렬합니다)
	public int[]				paymentType					{ get ; private set ; }	// 0:Gold / 1:CASH (사용가능한 화폐 갯수 - MAX_SHOP_PAYMENT_TYPE)
	public int[]				useCost						{ get ; private set ; }	// 사용 비용 유무 (갯수 - MAX_SHOP_PAYMENT_TYPE)
	public int					eventSalePercent			{ get ; private set ; }	// 최대 할인율
	public int[]				eventSalePaymentType		{ get ; private set ; }	// 0:Gold / 1:CASH (사용가능한 화폐 갯수 - MAX_SHOP_PAYMENT_TYPE)
	public int[]				eventSaleUseCost			{ get ; private set ; }	// 사용 비용 유무 (갯수 - MAX_SHOP_PAYMENT_TYPE)
	public int 					itemCountCheck				{ get ; private set ; }	// 아이템 확인할 개수 (걍 큰수 잡아놓으면 됨)
	public string 				buyItemIndex				{ get ; private set ; }	// 구매할 아이템 인덱스
	public string 				amountCharge				{ get ; private set ; }	// 구매할 아이템 개수
	public string 				choiceGachaCase				{ get ; private set ; }	// 초이스 가챠로 구매가능한 아이템 인덱스
	public int 					gachaDropIndex				{ get ; private set ; }	// 드랍 아이템 인덱스
	public string 				buyBuffType					{ get ; private set ; }	// 구매시 발생하는 버프 타입
	public string 				buyBuffValue				{ get ; private set ; }	// 구매시 발생하는 버프 수치
	public string 				buyBuffTime					{ get ; private set ; }	// 구매시 발생하는 버프 지속시간
	public int 					directBuyType				{ get ; private set ; }	// 얘는 추가된 null임. =0 최초구매 - 상점아이템 배송
	public int 					directBuyParam1				{ get ; private set ; }	// 최초구매거면, 보물상자, 초보자보상초 index
	public int 					directBuyParam2				{ get ; private set ; }	// 최초구매거면, 보물상자, 초보자보상초 index
	public string 				iconPath					{ get ; private set ; }	// Slice된 아이콘 이미지
	public string 				iconFile					{ get ; private set ; }	// Slice된 아이콘 이미지
	public string 				bgFile						{ get ; private set ; }	// Slice된 아이콘 배경 이미지 (일단 여유)
	public int 					isoCount					{ get ; private set ; }	// Iso List count
	public string[]				isoList						{ get ; private set ; }	// ios1/and1/ios2/and2의 식으로 펼쳐진 리스트
	
	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_SHOP_ITEM_NEW()
	{
		// These four arrays are all sized by MAX_SHOP_PAYMENT_TYPE. They must match the four loops
		// in Read.
		paymentType					= new int[BS_DATA.MAX_SHOP_PAYMENT_TYPE] ;
		useCost						= new int[BS_DATA.MAX_SHOP_PAYMENT_TYPE] ;
		eventSalePaymentType		= new int[BS_DATA.MAX_SHOP_PAYMENT_TYPE] ;
		eventSaleUseCost			= new int[BS_DATA.MAX_SHOP_PAYMENT_TYPE] ;
	}
	
	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		shopNote					= ReadString(reader) ;				// String 기본값은 ""이 된다.
		shopLoc						= ReadInt(reader) ;
		shopDescNote				= ReadString(reader) ;				// String 기본값은 ""이 된다.
		shopDescLoc					= ReadInt(reader) ;
		shopAmountDescNote			= ReadString(reader) ;				// String 기본값은 ""이 된다.
		shopAmountDescLoc			= ReadInt(reader) ;
		shopUseDescLoc				= ReadInt(reader) ;
		shopAttr					= ReadInt64(reader) ;
		tabIndex					= ReadInt(reader) ;
		tabOrder					= ReadInt(reader) ;
		
		// The regular price is read as a block of types followed by a block of costs. The event
		// price follows the same layout after eventSalePercent.
		for (int i = 0 ; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE ; i++ )
		{
			paymentType[i]			= ReadInt(reader) ;
		}

		for (int i = 0 ; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE ; i++ )
		{
			useCost[i]				= ReadInt(reader) ;
		}

		// Read between the regular cost block and the event type block. Moving it shifts both
		// event arrays.
		eventSalePercent			= ReadInt(reader) ;
		
		for (int i = 0 ; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE ; i++ )
		{
			eventSalePaymentType[i]	= ReadInt(reader) ;
		}

		for (int i = 0 ; i < BS_DATA.MAX_SHOP_PAYMENT_TYPE ; i++ )
		{
			eventSaleUseCost[i]		= ReadInt(reader) ;
		}
	
		itemCountCheck				= ReadInt(reader);
		buyItemIndex				= ReadString(reader);				// String 기본값은 ""이 된다.
		amountCharge				= ReadString(reader);				// String 기본값은 ""이 된다.
		choiceGachaCase				= ReadString(reader);				// String 기본값은 ""이 된다.
		gachaDropIndex				= ReadInt(reader);
		buyBuffType					= ReadString(reader);				// String 기본값은 ""이 된다.
		buyBuffValue				= ReadString(reader);				// String 기본값은 ""이 된다.
		buyBuffTime					= ReadString(reader);				// String 기본값은 ""이 된다.
		directBuyType				= ReadInt(reader) ;
		directBuyParam1				= ReadInt(reader) ;
		directBuyParam2				= ReadInt(reader) ;
		iconPath					= ReadString(reader) ;				// String 기본값은 ""이 된다.
		iconFile					= ReadString(reader) ;				// String 기본값은 ""이 된다.
		bgFile						= ReadString(reader) ;				// String 기본값은 ""이 된다.

		// 리스트 반영
		isoCount					= ReadInt(reader);
		// A negative count from the table is clamped to 0, so the array allocation below cannot
		// throw.
		isoCount 					= (isoCount < 0) ? 0 : isoCount;

		// ios1//and2 에서 빈공간을 없애고 SPLIT
		string  strIso				= ReadString(reader).Replace("//", "/");
		// When isoCount is 0, isoList stays an empty array even if the string has content. When
		// isoCount is above 0, the length comes from the split, not from isoCount.
		isoList						= new string[isoCount];
		if (isoCount > 0)
			isoList					= strIso.Split('/');
		
		return true ;
	}
	
	/// <summary>
	/// True when any bit of value is present in shopAttr. Combined masks therefore test "any of".
	/// </summary>
	public bool CheckAttribute(long value)
	{
		return ((shopAttr & value) != 0) && true || false;
	}
}
/// <summary>
/// Skill tree node. skillType is matched against AttributeValues and selects whether skillIndex
/// refers to an active or a passive skill.
/// </summary>
public sealed class BS_SKILLTREE_INFO : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	public static class AttributeValues
	{
		/// <summary>
		/// These flags start at bit 0, unlike the other tables here, which start at bit 1. They are
		/// int, not long.
		/// </summary>
		public static readonly int ActiveSkill					= (1 << 0); // 액티브 스킬
		public static readonly int PassiveSkill					= (1 << 1); // 패시브 스킬
	};
	
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string	skillNoteName							{ get; private set; }	// 노트 : 연계 스킬 액티브/패시브 이름
	public int		skillType								{ get; private set; }	// 스킬 타입 (SKILLTREE_INFO.AttributeValues 참고)
	public int		skillIndex								{ get; private set; }	// 스킬인덱스(액티브, 패시브 스킬 인덱스)
	public int		charClassType							{ get; private set; }	// 스킬을 습득할 수 있는 캐릭터 직업
	public int		treeType								{ get; private set; }	// 스킬 계열
	public int		reqCharLv								{ get; private set; }	// 스킬을 배울려면 최소 필요한 캐릭터 레벨
	public int[,]	reqSkillInfo							{ get; private set; }	// 2차원 배열이며 첫번째 배열의 2번째 요소가 0이면 패시브 아니면 액티브, 2번째 배열의 첫 번째 요소 스킬 인덱스, 두 번째 요소가 스킬 레벨
	public int		position								{ get; private set; }	// 스킬 포지션
	public	string	skillScreenshot							{ get; private set; }
	public	int[]	skillDescLoc							{ get; private set; }	// Static Description Localize
	

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_SKILLTREE_INFO()
	{
		// Each row is a requirement pair. The second dimension is fixed at 2 and must match the
		// inner loop count in Read.
		reqSkillInfo						= new int[BS_DATA.MAX_REQ_SKILL_INFO, 2];
		skillDescLoc						= new int[BS_DATA.MAX_SKILL_LEVEL];
	}
	
	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		skillNoteName						= ReadString(reader);
		skillType							= ReadInt(reader);
		skillIndex							= ReadInt(reader);
		charClassType						= ReadInt(reader);
		treeType							= ReadInt(reader);
		reqCharLv							= ReadInt(reader);
		// Read row by row. For MAX_REQ_SKILL_INFO = 3 the columns fill [0,0], [0,1], [1,0], [1,1],
		// [2,0], [2,1].
		for (int i = 0; i < BS_DATA.MAX_REQ_SKILL_INFO; ++i)
		{
			for (int j = 0, count = 2; j < count; ++j)
			{
				reqSkillInfo[i, j]			= ReadInt(reader);
			}
		}
		position							= ReadInt(reader);
		skillScreenshot						= ReadString(reader);
		
		// One localize key per skill level, stored at index 0 through MAX_SKILL_LEVEL - 1.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i )
		{
			skillDescLoc[i]					= ReadInt(reader) ;
		}
		
		return true ;
	}
};
/// <summary>
/// Active skill record. Most balance values are per-level arrays read as whole blocks, one field at
/// a time, each MAX_SKILL_LEVEL columns wide.
/// </summary>
public sealed class BS_SKILL_ACTIVE : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	public static class SkillAttributeValues
	{
		/// <summary>
		/// skillAttr bits, tested with CheckAttributeSkill. Bits 8 and 9 are not assigned in this
		/// list.
		/// </summary>
		public static readonly long StrongAttack				= (1 << 1);
		public static readonly long Heal						= (1 << 2);
		public static readonly long Stand						= (1 << 3);
		public static readonly long ComboAttack					= (1 << 4);
		public static readonly long ComboGauge					= (1 << 5);
		public static readonly long Rebirth						= (1 << 6);
		public static readonly long StandAndLook				= (1 << 7);
		public static readonly long EffectType1					= (1 << 10);
	};
	
	public static class StateAttributeValues
	{
		/// <summary>
		/// stageClearAttr bits, tested with CheckAttributeState. These are a different bit space
		/// from SkillAttributeValues, so the two sets must not be mixed.
		/// </summary>
		public static readonly long AllBuff						= (1 << 1);
		public static readonly long AllDebuff					= (1 << 2);
		public static readonly long Stun_Sleep_Silence			= (1 << 3);
		public static readonly long Toxication_Deathblow_Bleeding = (1 << 4);
		public static readonly long AttDown_DefDown				= (1 << 5);
		public static readonly long AttUp_DefUp_DotHeal			= (1 << 6);
		public static readonly long AllState					= (1 << 10);
	};
	
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public int		skillNameLoc							{ get; private set; }	// 노트 : 스킬레벨에 상관없이 이름 고정
	public string	skillNoteName							{ get; private set; }	// 노트 : "Warrior_Active_Sword",
	public string	iconPath								{ get; private set; }	// 아이콘이 있는 폴더명 - 데이터테이블일때 이걸로 분류/기타가 다를 수 있으니
	public string	iconFile								{ get; private set; }	// "Csd_271.png"
	public int		resSkillIndex							{ get; private set; }	// 스킬 이펙트 인덱스 (스킬마다 다 다름, SkillBasicEffect.xlsx 참조) - 왠만하면 안씀
	public int		charClassType							{ get; private set; }	// 캐릭터 직업 단계 -1:공통직업
	public long		skillAttr								{ get; private set; }	// 스킬 속성( // StrongAttack.cs, Heal.cs, Stand.cs, ComboAttack.cs 참조)
	public int		targetType								{ get; private set; }	// 타겟팅(0-targetlist/1-self/2-front)
	public int		randomTarget							{ get; private set; }	// 타겟리스트 중에 몇 명에게 쏠 것인가
	public int[]	useMpProp								{ get; private set; }	// 해당 스킬을 사용하려 할때 미나의 사용 성공 확률 (1~10,000 - 0%~100%)
	public int[]	useMpValue								{ get; private set; }	// 해당 스킬을 사용하려 할때 미나의 사용한 MP 수치 (1~10,000 - 0%~100%)
	public int[]	cooltime								{ get; private set; }	// 발동주기(5~10000)
	public int[]	damageProp								{ get; private set; }	// 미나의 데미지 확률 (1~10,000 - 0%~100%)
	public int[]	damageValue								{ get; private set; }	// Damage Value(1~500,000, maxRate :1500%) (스킬이펙트 스케일과 상하 컨텐츠 시온 확인 필요)
	public int[]	statusTargetType						{ get; private set; }	// 주기를 부여할 타겟 0목표물/1self/2front에 0진영/1적
	public int		statusControllType						{ get; private set; }	// 버프/디버프 부여 조정(Control 4비트는 아군번호 0~4, Control 8비트는 적번호 0~7) - 버프/디버프 부여 위치
	public int[]	linkedStatus							{ get; private set; }	// 연결된 버프/디버프 아이템 ID
	public int		conditionType							{ get; private set; }	// 조건 Type (1: 몹 소환)
	public int[]	conditionParam1							{ get; private set; }	// 조건 Param1
	public int[]	conditionParam2							{ get; private set; }	// 조건 Param2
	public int		skillPowerBy							{ get; private set; }	// 스킬파워 기반 (1~10: STR/DEX/INT/CON/WIS에 최대레벨일때 10% 추가데미지, 10: 리더의 스킬 파워 적용)
	public int		skillPowerByParam						{ get; private set; }	// 스킬파워 기반(조건일 때만 스킬 파워 적용할 특수 스킬의 체력비율, 0~50). 이 값을 넘는 경우는 스킬파워 INSTEADTO일 경우 0.
	public int		revivalHpPercentage						{ get; private set; }	// 부활 HP
	public int		drainType								{ get; private set; }	// 흡수 Type (0: 데미지 보정 없음, 1: MAX HP의 수치, 2: 입힌 데미지의 수치)
	public int		drainProb								{ get; private set; }	// 흡수 수치 (0~10,000, 0% ~ 100%)
	public long		stageClearAttr							{ get; private set; }	// 상태이상 처리 방법(AllBuff.cs, AllDebuff.cs, StunSleepSilence.cs, Toxication.cs, AttackDefenceDown.cs, AttackDefenceUp.cs 참조)
	public int		skillAITypeIndex						{ get; private set; }	// 사용 AI 넘버

	
	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_SKILL_ACTIVE()
	{
		// Two arrays here use sizes other than MAX_SKILL_LEVEL: statusTargetType and linkedStatus.
		// Each loop in Read uses the same constant as its allocation.
		useMpProp							= new int[BS_DATA.MAX_SKILL_LEVEL];
		useMpValue							= new int[BS_DATA.MAX_SKILL_LEVEL];
		cooltime							= new int[BS_DATA.MAX_SKILL_LEVEL];
		damageProp							= new int[BS_DATA.MAX_SKILL_LEVEL];
		damageValue							= new int[BS_DATA.MAX_SKILL_LEVEL];
		statusTargetType					= new int[BS_DATA.MAX_STATUS_TARGET_TYPE];
		linkedStatus						= new int[BS_DATA.MAX_LINKED_STATUS];
		conditionParam1						= new int[BS_DATA.MAX_SKILL_LEVEL];
		conditionParam2						= new int[BS_DATA.MAX_SKILL_LEVEL];
	}
	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		skillNameLoc						= ReadInt(reader);
		skillNoteName						= ReadString(reader);
		iconPath							= ReadString(reader);
		iconFile							= ReadString(reader);
		resSkillIndex						= ReadInt(reader);
		charClassType						= ReadInt(reader);
		skillAttr							= ReadInt64(reader);
		targetType							= ReadInt(reader);
		randomTarget						= ReadInt(reader);
		
		// Level blocks run in this order: useMpProp, useMpValue, cooltime, damageProp,
		// damageValue. Swapping two loops silently swaps their data.
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i )
		{
			useMpProp[i]					= ReadInt(reader) ;
		}

		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i )
		{
			useMpValue[i]					= ReadInt(reader) ;
		}

		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i )
		{
			cooltime[i]						= ReadInt(reader) ;
		}
		
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i )
		{
			damageProp[i]					= ReadInt(reader) ;
		}
		
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i )
		{
			damageValue[i]					= ReadInt(reader) ;
		}
		
		for (int i = 0; i < BS_DATA.MAX_STATUS_TARGET_TYPE; ++i )
		{
			statusTargetType[i]				= ReadInt(reader) ;
		}
		
		// A single value between the two fixed-size arrays. It is not per level.
		statusControllType					= ReadInt(reader);
		
		for (int i = 0; i < BS_DATA.MAX_LINKED_STATUS; ++i)
		{
			linkedStatus[i]					= ReadInt(reader);
		}
		
		// conditionType is read once, then two per-level parameter blocks follow it.
		conditionType						= ReadInt(reader);
		
		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
		{
			conditionParam1[i]				= ReadInt(reader) ;
		}

		for (int i = 0; i < BS_DATA.MAX_SKILL_LEVEL; ++i)
		{
			conditionParam2[i]				= ReadInt(reader) ;
		}

		skillPowerBy						= ReadInt(reader);
		skillPowerByParam					= ReadInt(reader);
		revivalHpPercentage					= ReadInt(reader);
		drainType							= ReadInt(reader);
		drainProb							= ReadInt(reader);
		// Read with ReadInt64 because it is held as a long bit mask like skillAttr.
		stageClearAttr						= ReadInt64(reader);
		skillAITypeIndex					= ReadInt(reader) ;
		
		return true ;
	}
	
	/// <summary>
	/// Checks skillAttr against SkillAttributeValues bits. True if any bit of value is set.
	/// </summary>
	public bool CheckAttributeSkill(long value)
	{
		return ((skillAttr & value) != 0) && true || false;
	}

	/// <summary>
	/// Checks stageClearAttr against StateAttributeValues bits. True if any bit of value is set.
	/// </summary>
	public bool CheckAttributeState(long value)
	{
		return ((stageClearAttr & value) != 0) && true || false;
	}
};
/// <summary>
/// Skill AI rule. All four rule fields are kept as raw strings, and nothing here parses or
/// validates them.
/// </summary>
public sealed class BS_SKILL_AI_INFO : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string	aiNote									{ get; private set; }	// 노트 : AI 설명
	public string	condition								{ get; private set; }	// 조건
	public string	compareType								{ get; private set; }	// 비교 Type
	public string	value									{ get; private set; }	// 수치값
	public string	weight									{ get; private set; }	// 가중치

	
	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		// Five string columns after the base fields, in this order.
		Load(reader) ;
		aiNote								= ReadString(reader);
		condition							= ReadString(reader);
		compareType							= ReadString(reader);
		value								= ReadString(reader);
		weight								= ReadString(reader);
		return true ;
	}
};
/// <summary>
/// Passive skill record. It carries 34 per-level arrays and one single value,
/// resistElementalSingle, placed between resistElemental and resistElementProb.
/// </summary>
public sealed class BS_SKILL_PASSIVE : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	public static class AttributeValues
	{
		/// <summary>
		/// skillAttr bits for passives, tested with CheckAttribute.
		/// </summary>
		public static readonly long LeadOff							= (1 << 1);	// 리더 전용 패시브
		public static readonly long DeBuffRate						= (1 << 2);	// 디버프 상태이상 부여율
	};
	
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public int						skillNameLoc				{ get; private set; }	// 노트 : 스킬레벨에 상관없이 이름 고정
	public string					skillNoteName				{ get; private set; }	// 노트 : 스킬 명(단순 출력용 + 엑셀 정렬 확인)
	public string					iconPath					{ get; private set; }	// 아이콘이 있는 폴더명
	public string					iconFile					{ get; private set; }	// "Csd_271_1.png"
	public int						charClassType				{ get; private set; }	// 캐릭터 직업 단계: -1:공통직업
	public long						skillAttr					{ get; private set; }	// 스킬 속성(LeadOff.cs, FrontAllAttack.cs 등 참조)
	public int						passiveType					{ get; private set; }	// 일반 / 전투시 / 필드상 (A/B/C)
	public int						linkedIndex					{ get; private set; }	// 액티브 스킬과 연계. 4,15.
	public	int[]					useMpProp					{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					useMpValue					{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					cooltime					{ get; private set; }	// 미사용
	public int[]					damageProp					{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					damageValue					{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					successProp					{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효. 쓸일 없으실것같긴한데, 발동확률임.
	public int[]					duration					{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					count						{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					maxHpProp					{ get; private set; }	// ValueType이 percentage인 경우 1(on), 0(off)
	public int[]					maxHpValue					{ get; private set; }	// valueType에 따른 값
	public int[]					maxMpProp					{ get; private set; }	// ValueType이 percentage인 경우 1(on), 0(off)
	public int[]					maxMpValue					{ get; private set; }	// valueType에 따른 값
	public int[]					atkProp						{ get; private set; }	// valueType이 percentage인 경우 1(on), 0(off)
	public int[]					atkValue					{ get; private set; }	// valueType에 따른 값
	public int[]					defProp						{ get; private set; }	// ValueType이 percentage인 경우 1(on), 0(off)
	public int[]					defValue					{ get; private set; }	// valueType에 따른 값
	public int[]					hitProp						{ get; private set; }	// ValueType이 percentage인 경우 1(on), 0(off)
	public int[]					avoidProp					{ get; private set; }	// ValueType이 percentage인 경우 1(on), 0(off)
	public int[]					dotDamageProp				{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					dotDamageValue				{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					damageReduceProp			{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					damageReduceValue			{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					reflectionSuccessProp		{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					reflectionDamageProp		{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					reflectionDamageValue		{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					reflectionType				{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					hyperGageValue				{ get; private set; }	// 미사용..?
	public int[]					hyperGageGetProp			{ get; private set; }	// 미사용..?
	public int[]					hyperDamageProp				{ get; private set; }	// ValueType이 percentage인 경우 1(on), 0(off)
	public int[]					hyperDamageValue			{ get; private set; }	// valueType에 따른 값
	public int[]					manaShieldProp				{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					resistElemental				{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int						resistElementalSingle		{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					resistElementProb			{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int[]					durationDecline				{ get; private set; }	// 해당 스킬만 쓰는 경우에만 유효.
	public int						battleCheck					{ get; private set; }

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_SKILL_PASSIVE()
	{
		// Every array here is MAX_SKILL_LEVEL long, and each Read loop writes exactly that many
		// columns.
		useMpProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		useMpValue						= new int[BS_DATA.MAX_SKILL_LEVEL];
		cooltime						= new int[BS_DATA.MAX_SKILL_LEVEL];
		damageProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		damageValue						= new int[BS_DATA.MAX_SKILL_LEVEL];
		successProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		duration						= new int[BS_DATA.MAX_SKILL_LEVEL];
		count							= new int[BS_DATA.MAX_SKILL_LEVEL];
		maxHpProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		maxHpValue						= new int[BS_DATA.MAX_SKILL_LEVEL];
		maxMpProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		maxMpValue						= new int[BS_DATA.MAX_SKILL_LEVEL];
		atkProp							= new int[BS_DATA.MAX_SKILL_LEVEL];
		atkValue						= new int[BS_DATA.MAX_SKILL_LEVEL];
		defProp							= new int[BS_DATA.MAX_SKILL_LEVEL];
		defValue						= new int[BS_DATA.MAX_SKILL_LEVEL];
		hitProp							= new int[BS_DATA.MAX_SKILL_LEVEL];
		avoidProp						= new int[BS_DATA.MAX_SKILL_LEVEL];
		dotDamageProp					= new int[BS_DATA.MAX_SKILL_LEVEL];
		dotDamageValue					= new int[BS_DATA.MAX_SKILL_LEVEL];
		damageReduceProp				= new int[BS_DATA.MAX_SKILL_LEVEL];
		damageReduceValue				= new int[BS_DATA.MAX_SKILL_LEVEL];
		reflectionSuccessProp			= new int[BS_DATA.MAX_SKILL_LEVEL];
		reflectionDamageProp			= new int[BS_DATA.MAX_SKILL_LEVEL];
		reflectionDamageValue			= new int[BS_DATA.MAX_SKILL_LEVEL];
		reflectionType					= new int[BS_DATA.MAX_SKILL_LEVEL];
		hyperGageValue					= new int[BS_DATA.MAX_SKILL_LEVEL];
		hyperGageGetProp				= new int[BS_DATA.MAX_SKILL_LEVEL];
		hyperDamageProp					= new int[BS_DATA.MAX_SKILL_LEVEL];
		hyperDamageValue				= new int[BS_DATA.MAX_SKILL_LEVEL];
		manaShieldProp					= new int[BS_DATA.MAX_SKILL_LEVEL];
		resistElemental					= new int[BS_DATA.MAX_SKILL_LEVEL];
		resistElementProb				= new int[BS_DATA.MAX_SKILL_LEVEL];
		durationDecline					= new int[BS_DATA.MAX_SKILL_LEVEL];
	}

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;
		skillNameLoc					= ReadInt(reader);
		skillNoteName					= ReadString(reader);
		iconPath						= ReadString(reader);
		iconFile						= ReadString(reader);
		charClassType					= ReadInt(reader);
		skillAttr						= ReadInt64(reader);
		passiveType						= ReadInt(reader);
		linkedIndex						= ReadInt(reader);
		// Each field is a full block of level columns, in the declaration order of the arrays.
		// Reordering loops here changes which column feeds which stat.
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			useMpProp[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			useMpValue[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			cooltime[i]					= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			damageProp[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			damageValue[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			successProp[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			duration[i]					= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			count[i]					= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			maxHpProp[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			maxHpValue[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			maxMpProp[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			maxMpValue[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			atkProp[i]					= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			atkValue[i]					= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			defProp[i]					= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			defValue[i]					= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			hitProp[i]					= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			avoidProp[i]				= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			dotDamageProp[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			dotDamageValue[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			damageReduceProp[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			damageReduceValue[i]		= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			reflectionSuccessProp[i]	= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			reflectionDamageProp[i]		= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			reflectionDamageValue[i]	= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			reflectionType[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			hyperGageValue[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			hyperGageGetProp[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			hyperDamageProp[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			hyperDamageValue[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			manaShieldProp[i]			= ReadInt(reader);
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			resistElemental[i]			= ReadInt(reader);
		}
		// A single column between two level blocks. Turning it into a per-level array would shift
		// every later column.
		resistElementalSingle			= ReadInt(reader);
		
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			resistElementProb[i]		= ReadInt(reader);		
		}
		for(int i=0; i<BS_DATA.MAX_SKILL_LEVEL; i++)
		{
			durationDecline[i]			= ReadInt(reader);
		}
		// The last column of the row.
		battleCheck 					= ReadInt(reader);
		
		return true ;
	}
	
	/// <summary>
	/// True when any bit of value is set in skillAttr.
	/// </summary>
	public bool CheckAttribute(long value)
	{
		return ((skillAttr & value) != 0) && true || false;
	}
};
/// <summary>
/// Map spot record. Fixed-size groups here use literal lengths of 2 and 5, not BS_DATA constants.
/// </summary>
public sealed class BS_SPOT_INFO : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// enum & const
	//------------------------------------------------------------------------------
	public static class AttributeValues 
	{
		/// <summary>
		/// spotAttr bits from 1 to 7, tested with CheckAttribute.
		/// </summary>
		public static readonly long Open					= (1 << 1);		// 바로 오픈
		public static readonly long Mission					= (1 << 2);		// 사냥 - 미션 배치 사용
		public static readonly long Boss					= (1 << 3);		// 보스
		public static readonly long Tower					= (1 << 4);		// 타워
		public static readonly long EventNormal				= (1 << 5);		// 이벤트 일반
		public static readonly long EventBoss				= (1 << 6);		// 이벤트 보스
		public static readonly long Tutorial				= (1 << 7);		// 튜토리얼
	};
	
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string				spotNameNote				{ get ; private set ; }	// Note : [Stage]Forest.1  :: Asterisk 기분탓으로만들어짐
	public int					spotNameLoc					{ get ; private set ; }	// Spot 이름에 대한 로컬라이징키
	public long					spotAttr					{ get ; private set ; }	// Spot 속성(Open, Mission, Boss, Tower, EventNormal, EventBoss)
	public string				spotUIResFile				{ get ; private set ; }	// 데이터의 이미지 경로 및 파일명
	public int					spotViewStep				{ get ; private set ; }	// 맵 단계(1단계(일반 필드) / 2단계(보스 등 HUD 출력 X) / 3단계(HUD 출력 X, 튜토리얼))
	public int[]				openSpotIndex				{ get ; private set ; }	// 이 Spot을 오픈할 수 있게 해주는 이전 Spot의 grp_index(보스의 경우 0~1 둘 중 하나 열릴 때 오픈)
	public int					openAreaIndex				{ get ; private set ; }	// 이 Spot을 오픈할 수 있게 해주는 사냥터 index
	public int					openWorldIndex				{ get ; private set ; }	// 이 Spot을 오픈할 수 있게 해주는 월드 index
	public int					resSpotIndex				{ get ; private set ; }	// 배경 이미지 인덱스(미사용)
	public int					needCharLevel				{ get ; private set ; }	// 해당 스팟에 진입 가능한 최소 캐릭터 레벨
	public int[]				needConsumeItem 			{ get ; private set ; }	// 시작 때 소모할 아이템 테이블 Index (0:실제 입장시, 1:인벤에 있는거에서 빼도 문제없음)
	public int					useEnegy					{ get ; private set ; }	// 해당 스팟 진입 시 소모되는 에너지 값
	public int[]				batchMobLevel				{ get ; private set ; }	// group을 구성하는 몬스터의 최소/최대 레벨
	public int[]				battleCount					{ get ; private set ; }	// 배틀 랜덤횟수(최소/최대)
	public int					batchNormalMobGroup			{ get ; private set ; }	// 몬스터 source의 group index(최소 100), 실제 몬스터 로드도중여기서 오류찾기를 권장함
	public int					batchClearMob				{ get ; private set ; }	// 클리어 시 히든배틀서클이 출몰하도록(passive)함 - 기획에 없는 무언가임
	public int					clearRewardIndex			{ get ; private set ; }	// 보상 처리수 보상 table index source
	public int					clearRewardCount			{ get ; private set ; }	// 클러어 보상 갯수
	public int[]				spotElementSet				{ get ; private set ; }	// 속성 효율성(화107, 수108, 목109, 금110, 토111)
	public int					cineSpotStart				{ get ; private set ; }	// 시작시 시네마틱 출력(시네마틱 리스트 인덱스)
	public int					cineClearmobMeet			{ get ; private set ; }	// 히든몹 조우시 시네마틱(시네마틱 리스트 인덱스)
	public int					cineClearmobDead			{ get ; private set ; }	// 히든몹 사살시 시네마틱(시네마틱 리스트 인덱스)
	

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_SPOT_INFO()
	{
		// Literal sizes 2, 2, 2 and 5 must equal the literal counts of the matching loops in Read.
		openSpotIndex				= new int[BS_DATA.MAX_OPEN_SPOT_INDEX];
		needConsumeItem				= new int[2];
		batchMobLevel				= new int[2];
		battleCount					= new int[2];
		spotElementSet				= new int[5];
	}
	
	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		Load(reader) ;

		spotNameNote				= ReadString(reader) ;				// String 기본값은 ""이 된다.
		spotNameLoc					= ReadInt(reader) ;
		spotAttr					= ReadInt64(reader) ;
		spotUIResFile				= ReadString(reader) ;				// String 기본값은 ""이 된다.
		spotViewStep				= ReadInt(reader) ;


		// MAX_OPEN_SPOT_INDEX columns of previous spot indices, read before the area and world
		// indices.
		for (int i = 0 ; i < BS_DATA.MAX_OPEN_SPOT_INDEX ; i++ )
		{
			openSpotIndex[i]		= ReadInt(reader) ;
		}
		openAreaIndex				= ReadInt(reader);
		openWorldIndex				= ReadInt(reader);
		resSpotIndex				= ReadInt(reader) ;
		needCharLevel				= ReadInt(reader) ;
		// Two consume item columns are read before useEnegy, then two level columns and two battle
		// count columns follow it.
		for (int i = 0, count = 2; i < count; ++i )
		{
			needConsumeItem[i]		= ReadInt(reader);
		}
		useEnegy					= ReadInt(reader) ;
		for (int i = 0, count = 2; i < count; ++i )
		{
			batchMobLevel[i]		= ReadInt(reader) ;
		}
		for (int i = 0, count = 2; i < count; ++i )
		{
			battleCount[i]			= ReadInt(reader) ;
		}
		batchNormalMobGroup			= ReadInt(reader) ;
		batchClearMob				= ReadInt(reader) ;
		clearRewardIndex			= ReadInt(reader) ;
		clearRewardCount			= ReadInt(reader) ;
		// Five element columns, one for each entry of spotElementSet.
		for (int i = 0, count = 5; i < count; ++i )
		{
			spotElementSet[i]		= ReadInt(reader) ;
		}
		cineSpotStart				= ReadInt(reader) ;
		cineClearmobMeet			= ReadInt(reader) ;
		cineClearmobDead			= ReadInt(reader) ;

		return true ;
	}
	
	/// <summary>
	/// True when any bit of value is set in spotAttr. For example, spotAttr = 10 (Open | Boss) with
	/// value = Boss gives true.
	/// </summary>
	public bool CheckAttribute(long value)
	{
		return ((spotAttr & value) != 0) && true || false;
	}
}
