/// <summary>
/// Two floor kinds, with Normal as the zero default and Loop as the other.
/// </summary>
public enum E_Floor_Type
{
	Normal,
	Loop
}
