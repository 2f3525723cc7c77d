using UnityEngine;

[RequireComponent( typeof( UIInputCustomMaxChar ) )]
public class GuiNickNameInputValidate : MonoBehaviour {
	
	/// <summary>
	/// True allows only ASCII letters and digits; false rejects the symbol list and spaces.
	/// </summary>
	public bool WorkLogicAlphanumeric = false;
	string validateString = string.Empty;
	
	void Awake ()
	{
		// Every entry is a single char, matching the per-character check in Validate.
		validateString = "\'\"`~!@#$%^&*()-_=+[{]}\\|;:,<.>/?";
		validateString += "♭♩♪♬◆☆★◐◑○●◎⊙◈◇△▲▽▼□■◁◀▷▶◇◆♤♠♡♥♧♣";
		validateString += "☏☎☜☞※¤♨†‡㈜㉿▣▒▤▥▨▧▦▩♂♀¶";
		validateString += "℃℉Å￠￡￥￦°。‰¡¿～ˇ˘⌒˚";
		validateString += "→←↑↓↔↕↗↙↖↘⇒⇔∀∃∏∂∇∫∬∮§×∴±∵÷≠≤≥≒≡√∑";
		validateString += "〔〕《〈〉《》≫「」『』【】∈∋⊆⊇⊂⊃∪∩∧∨÷∞∝∽∠⊥";
		validateString += "㎕㎖㎗ℓ㎘㏄㎣㎤㎥㎦㎛㎟㎠㎡㎢㏊㎍㏈㎧㎨㎰㎶Ω㎮㎯㏆";
		validateString += "½⅓⅔¼¾⅛⅜⅝⅞¹²³⁴ⁿ₁₂₃";
	}
	
	void Start ()
	{
		// Installed in Start, after Awake has built the symbol list.
		GetComponent<UIInputCustomMaxChar>().validator = new UIInputCustomMaxChar.Validator(Validate);
	}
	
	char Validate (string text, char ch)
	{
		//	텍스트 유효성 검사(닉네임 필터)
		if (true == this.enabled)
		{
			if( false == WorkLogicAlphanumeric )
			{
				// Returning '\0' rejects the typed character; returning ch accepts it.
				if (validateString.Contains(ch.ToString())) return '\0';
				// 공백 거부 처리 추가
				if( ch == ' ' ) return '\0';
			}
			else	//	영문과 숫자만 입력 가능하게 하기 
			{
				//	대문자 체크(입력 가능)
				if( ch >= 'A' && ch <= 'Z' )
				{
				}
				else
				{
					//	소문자 체크(입력 가능)
					if( ch >= 'a' && ch <= 'z' )
					{
					}
					else
					{
						//	숫자 체크(입력 가능)
						if( ch >= '0' && ch <= '9' )
						{
						}
						else return '\0';	//	영문과 숫자 외의 모든 문자 입력 제한
					}
				}
			}
		}
		return ch;
	}
}
