/*
 * Holds one item art row read column by column: file paths and names per sex, model attachment and
 * scale, five element tints per sex and the level background indexes. Read fills the fields in
 * file order into arrays sized by the constructor, and GetColor turns a stored 0xRRGGBB integer
 * into a Unity Color for the chosen sex and element.
 */
using UnityEngine;

/// <summary>
/// Item art record (ResItem.bytes): icon, card and model files per sex, a tint per element and
/// sex, and background indexes by level.
/// </summary>
public sealed class BS_RES_ITEM : BS_BASE_DATA
{
	//------------------------------------------------------------------------------
	// variable & property
	//------------------------------------------------------------------------------
	public string		iconManPath					{ get ; private set ; }
	public string		iconMan						{ get ; private set ; }
	public string		iconWomanPath				{ get ; private set ; }
	public string		iconWoman					{ get ; private set ; }
	public string		cardManPath					{ get ; private set ; }
	public string		cardMan						{ get ; private set ; }
	public string		cardWomanPath				{ get ; private set ; }
	public string		cardWoman					{ get ; private set ; }
	public string		modelPerfabManPath			{ get ; private set ; }
	public string		modelPerfabMan				{ get ; private set ; }	// "#serial" names a costume row
	public string		modelPerfabWomanPath		{ get ; private set ; }
	public string		modelPerfabWoman			{ get ; private set ; }
	public int			modelAttachMan				{ get ; private set ; }
	public int			modelAttachWoman			{ get ; private set ; }
	public int			scaleMan					{ get ; private set ; }
	public int			scaleWoman					{ get ; private set ; }
	public int[]		colorMan					{ get ; private set ; }	// 0xRRGGBB per element index
	public int[]		colorWoman					{ get ; private set ; }
	public int[]		itemLevelInnerBG			{ get ; private set ; }

	//------------------------------------------------------------------------------
	// constructor
	//------------------------------------------------------------------------------
	public BS_RES_ITEM()
	{
		// Five tints per sex, one per element index, which GetColor indexes directly.
		colorMan					= new int[5];
		colorWoman					= new int[5];
		// Sized by BS_DATA.MAX_ITEM_LEVEL_INNER_BG, the same constant that bounds its read loop.
		itemLevelInnerBG			= new int[BS_DATA.MAX_ITEM_LEVEL_INNER_BG];
	}

	//------------------------------------------------------------------------------
	// method
	//------------------------------------------------------------------------------
	public override bool Read(TextAssetReader reader)
	{
		// Load runs first, then the strings and ints in column order.
		Load(reader) ;

		iconManPath					= ReadString(reader) ;
		iconMan						= ReadString(reader) ;
		iconWomanPath				= ReadString(reader) ;
		iconWoman					= ReadString(reader) ;
		cardManPath					= ReadString(reader) ;
		cardMan						= ReadString(reader) ;
		cardWomanPath				= ReadString(reader) ;
		cardWoman					= ReadString(reader) ;
		modelPerfabManPath			= ReadString(reader) ;
		modelPerfabMan				= ReadString(reader) ;
		modelPerfabWomanPath		= ReadString(reader) ;
		modelPerfabWoman			= ReadString(reader) ;
		modelAttachMan				= ReadInt(reader) ;
		modelAttachWoman			= ReadInt(reader) ;
		scaleMan					= ReadInt(reader) ;
		scaleWoman					= ReadInt(reader) ;
		// All five man tints come before the five woman tints in the file.
		for (int i = 0; i < colorMan.Length; ++i)
			colorMan[i]				= ReadInt(reader) ;
		for (int i = 0; i < colorWoman.Length; ++i)
			colorWoman[i]			= ReadInt(reader) ;
		for (int i = 0; i < BS_DATA.MAX_ITEM_LEVEL_INNER_BG; ++i)
			itemLevelInnerBG[i]		= ReadInt(reader) ;

		return true ;
	}

	/// <summary>
	/// The tint of the element for the man's (true) or the woman's model, opaque.
	/// </summary>
	public Color GetColor(ElementTypes elementType, bool man)
	{
		// The element's int value is the array index; a value outside 0 to 4 throws
		// IndexOutOfRangeException.
		int rgb = (man ? colorMan : colorWoman)[(int)elementType];
		// Each byte is scaled to 0..1: 0xFF8000 gives red 1, green 128/255 ≈ 0.502 and blue 0,
		// with alpha fixed at 1; bits above the low 24 are masked off.
		return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
	}
}
