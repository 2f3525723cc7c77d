/// <summary>
/// Input whose maxChars counts a character outside ASCII (Hangul, kana, kanji) as two. Its own
/// validator runs before that limit.
/// </summary>
public class UIInputCustomMaxChar : UIInput
{
	public new Validator validator;

	void Awake()
	{
		base.validator = CustomValidate;
	}

	public static int GetCustomLength(string text)
	{
		int length = 0;
		foreach (char ch in text)
		{
			length += (ch < 0x80) ? 1 : 2;
		}
		return length;
	}

	private char CustomValidate(string currentText, char nextChar)
	{
		char ch = (validator != null) ? validator(currentText, nextChar) : nextChar;
		if (ch != 0 && maxChars > 0 && GetCustomLength(currentText + ch) > maxChars)
		{
			return '\0';
		}
		return ch;
	}
}
