/*
 * Keeps a patch list in memory and moves it to and from a line-based text format. The list is a
 * dictionary of per-file entries keyed by lowercased name, plus one set of build version fields.
 * Parse and ParseText clear the entries and pass each line to ParseLine. ParseLine splits a line
 * into alternating key and value tokens and drives ParseTokenKey, ParseTokenValue and
 * ParseTokenBuildInfoValue through shared cursor fields that hold the entry being assembled. Add,
 * ChangeVersion and UpdatePatchList edit entries, and SavePatchList writes the build line followed
 * by one tab-separated line per entry.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// One patch entry; crc and size stay as the text read or written, while ver is the parsed integer.
/// </summary>
public struct PatchListAtomic
{
	public int ver;
	public string filename;
	public string revision;
	public string crc;
	public string size;

	public PatchListAtomic(int patchVer, string patchFilename, string revision, string crc, string size)
	{
		this.ver = patchVer;
		this.filename = patchFilename;
		this.revision = revision;
		this.crc = crc;
		this.size = size;
	}
}

/// <summary>
/// The five values of the BUILD_INFO line, written semicolon-separated in field order.
/// </summary>
public struct PatchBuildInfo
{
	public string majorVer;
	public string minorVer;
	public string appVer;
	public string buildVer;
	public string revision;

	public PatchBuildInfo(string majorVer, string minorVer, string appVer, string buildVer, string revision)
	{
		this.majorVer = majorVer;
		this.minorVer = minorVer;
		this.appVer = appVer;
		this.buildVer = buildVer;
		this.revision = revision;
	}
}

public class PatchListBase
{
	protected string fileFullPath = string.Empty;
	/// <summary>
	/// Add lowercases both key and filename, so lookups through this class ignore case, and the
	/// first entry stored for a key wins.
	/// </summary>
	private Dictionary<string, PatchListAtomic> patchDic = new Dictionary<string, PatchListAtomic>();
	/// <summary>
	/// Stays all "0" until a BUILD_INFO line or SetBuildInfo fills it; Clear does not reset it.
	/// </summary>
	private PatchBuildInfo buildInfo = new PatchBuildInfo( "0", "0", "0", "0", "0" );

	protected void Add( string key, int ver, string filename, string revision, string crc, string size )
	{
		PatchListAtomic atomic = new PatchListAtomic( ver, filename.ToLower(), revision, crc, size );

		string atomicKey = key.ToLower();
		// Duplicates are dropped silently; ChangeVersion or UpdatePatchList must be used to
		// replace an entry's values.
		if( patchDic.ContainsKey( atomicKey ) )
		{
			return;
		}

		patchDic.Add( atomicKey, atomic );
	}

	protected void ChangeVersion( string key, int ver, string revision, string crc, string size )
	{
		string atomicKey = key.ToLower();
		if( !patchDic.ContainsKey( atomicKey ) )
		{
			return;
		}

		// Keeps the stored filename and replaces the other four fields; a missing key is ignored
		// above.
		PatchListAtomic atomic = new PatchListAtomic( ver, patchDic[atomicKey].filename, revision, crc, size );
		patchDic[atomicKey] = atomic;
	}

	protected bool IsExistPatchList( string key )
	{
		string atomicKey = key.ToLower();
		return patchDic.ContainsKey( atomicKey ) ? true : false;
	}

	/// <summary>
	/// Cursor fields for the entry built from one line's tokens; fields not reset by a VER key keep
	/// what the previous line left.
	/// </summary>
	private int currVer;
	private string currFilename;
	private string currRevision;
	private string currCrc;
	private string currSize;

	private enum PatchItem
	{
		PatchItem_Ver,
		PatchItem_Filename,
		PatchItem_Revision,
		PatchItem_Crc,
		PatchItem_Size,
	}
	private enum LineParseStep
	{
		LineParse_Key,
		LineParse_PatchItemValue,
		LineParse_BuildInfoValue,
	}
	
	private PatchListBase.PatchItem currPatchItem;
	private PatchListBase.LineParseStep currParseStep;

	protected void ParseTokenKey( string key )
	{
		if( key == "VER" )
		{
			currPatchItem = PatchListBase.PatchItem.PatchItem_Ver;
			currParseStep = PatchListBase.LineParseStep.LineParse_PatchItemValue;
			// A VER key starts a new entry, so CRC and size default to "0" when the line omits
			// them.
			currCrc = "0";
			currSize = "0";
		}
		else if( key == "FILENAME" )
		{
			currPatchItem = PatchListBase.PatchItem.PatchItem_Filename;
			currParseStep = PatchListBase.LineParseStep.LineParse_PatchItemValue;
		}
		else if( key == "REVISION" )
		{
			currPatchItem = PatchListBase.PatchItem.PatchItem_Revision;
			currParseStep = PatchListBase.LineParseStep.LineParse_PatchItemValue;
		}
		else if( key == "CRC" )
		{
			currPatchItem = PatchListBase.PatchItem.PatchItem_Crc;
			currParseStep = PatchListBase.LineParseStep.LineParse_PatchItemValue;
		}
		else if( key == "SIZE" )
		{
			currPatchItem = PatchListBase.PatchItem.PatchItem_Size;
			currParseStep = PatchListBase.LineParseStep.LineParse_PatchItemValue;
		}
		else if( key == "BUILD_INFO" )
		{
			// From here ParseLine sends every remaining token on the line to
			// ParseTokenBuildInfoValue, so that line takes no further keys.
			currParseStep = PatchListBase.LineParseStep.LineParse_BuildInfoValue;
			buildInfoStep = BuildInfoStep.BuildInfo_MajorVer;
		}
	}

	protected void ParseTokenValue( string value, bool endValue )
	{
		if( currPatchItem == PatchListBase.PatchItem.PatchItem_Ver )
		{
			// int.Parse throws on a non-numeric value, which aborts the whole Parse call.
			currVer = int.Parse( value );
		}
		else if( currPatchItem == PatchListBase.PatchItem.PatchItem_Filename )
		{
			currFilename = value;
            currFilename = ABUtil.ConvertPatchFileKey(currFilename);
		}
		else if( currPatchItem == PatchListBase.PatchItem.PatchItem_Revision )
		{
			currRevision = value;
		}
		else if( currPatchItem == PatchListBase.PatchItem.PatchItem_Crc )
		{
			currCrc = value;
		}
		else if( currPatchItem == PatchListBase.PatchItem.PatchItem_Size )
		{
			currSize = value;
		}

		// An entry is committed only when this value is the line's last token; for
		// VER,3,FILENAME,a,REVISION,120,CRC,77,SIZE,900 the length is 10 and the SIZE value at
		// index 9 triggers Add. If the line ends with a tab, the last token is an empty key, and
		// nothing is added.
		if( endValue )
		{
			// The converted filename serves as the key, so repeated lines for the same file keep
			// only the first.
			Add( currFilename, currVer, currFilename, currRevision, currCrc, currSize );
		}

		// Keys and values alternate, so the next token is read as a key.
		currParseStep = PatchListBase.LineParseStep.LineParse_Key;
	}

	private enum BuildInfoStep
	{
		BuildInfo_MajorVer,
		BuildInfo_MinorVer,
		BuildInfo_AppVer,
		BuildInfo_BuildVer,
		BuildInfo_Revision,
	}

	private BuildInfoStep buildInfoStep;

	protected void ParseTokenBuildInfoValue( string value )
	{
		switch( buildInfoStep )
		{
			case BuildInfoStep.BuildInfo_MajorVer:
				{
					buildInfo.majorVer = value;
				}
				break;

			case BuildInfoStep.BuildInfo_MinorVer:
				{
					buildInfo.minorVer = value;
				}
				break;

			case BuildInfoStep.BuildInfo_AppVer:
				{
					buildInfo.appVer = value;
				}
				break;

			case BuildInfoStep.BuildInfo_BuildVer:
				{
					buildInfo.buildVer = value;
				}
				break;

			case BuildInfoStep.BuildInfo_Revision:
				{
					buildInfo.revision = value;
				}
				break;
		}

		// Moves on one field per value; any token after the fifth pushes the step past
		// BuildInfo_Revision, where no case matches and it is ignored.
		buildInfoStep = (PatchListBase.BuildInfoStep)((int)buildInfoStep + 1);
	}

	protected void ParseLine( string line )
	{
		// BUILD_INFO=1;2;3;4;5 yields BUILD_INFO,1,2,3,4,5, filling majorVer through revision in
		// order; an empty line yields one empty token that matches no key.
		string[] tokens = line.Split( new char[] { '\t', '=' , ';' } );
		// Each line starts by expecting a key, whatever step the previous line ended in.
		currParseStep = PatchListBase.LineParseStep.LineParse_Key;
		int len = tokens.Length;

		for( int i = 0; i < len; i++ )
		{
			string token = tokens[i];

			switch( currParseStep )
			{
				case PatchListBase.LineParseStep.LineParse_Key:
					{
						ParseTokenKey( token );
					}
					break;

				case PatchListBase.LineParseStep.LineParse_PatchItemValue:
					{
						bool endValue = (i == len - 1) ? true : false;
						ParseTokenValue( token, endValue );
					}
					break;

				case PatchListBase.LineParseStep.LineParse_BuildInfoValue:
					{
						ParseTokenBuildInfoValue( token );
					}

					break;
			}
		}
	}

	protected void SavePatchList( string filename )
	{
		List<string> strList = new List< string >();

		// Uses the same delimiters ParseLine splits on, so Parse can read the saved file back.
		string buildLine = "BUILD_INFO="+ buildInfo.majorVer + ";" + buildInfo.minorVer + ";" + buildInfo.appVer + ";" + buildInfo.buildVer + ";" + buildInfo.revision;
		strList.Add( buildLine );
		
		foreach( KeyValuePair<string, PatchListAtomic> item in patchDic )
		{
			string writeLine = "VER=" + item.Value.ver.ToString()
							 + "\tFILENAME=" + item.Value.filename
							 + "\tREVISION=" + item.Value.revision
							 + "\tCRC=" + item.Value.crc
							 + "\tSIZE=" + item.Value.size;
			strList.Add( writeLine );
		}
		
		string[] lines = strList.ToArray();
		File.WriteAllLines( filename, lines );
	}

	/// <summary>
	/// Virtual so subclasses can reset their own state; buildInfo and the parse cursors are left
	/// untouched.
	/// </summary>
	public virtual void Clear()
	{
		fileFullPath = string.Empty;
		patchDic.Clear();
	}

	public bool Parse( string filePath )
	{
		Clear();

		string[] lines = File.ReadAllLines(filePath);
		if( lines != null )
		{
			foreach( string line in lines )
			{
				ParseLine( line );
			}

			// The path is recorded only after every line is parsed, which gives SavePatchList()
			// somewhere to write back to.
			fileFullPath = filePath;

			return true;
		}
		else
		{
			string err = "not exist text contents : " + filePath;
			ErrorLog.Instance.LogError(err);
		}

		return false;
	}

	public bool ParseText(string text)
	{
		Clear();

		// Only CRLF separates lines here; a text using bare LF is parsed as a single line.
		string[] lines = Regex.Split(text, "\r\n");
		if (lines != null)
		{
			foreach (string line in lines)
			{
				ParseLine(line);
			}

			// Unlike Parse, this leaves fileFullPath empty, so SavePatchList() does nothing until
			// SetFullFilePath is called.
			return true;
		}

		return false;
	}

	public void SavePatchList()
	{
		if( fileFullPath == string.Empty )
		{
			return;
		}

		SavePatchList( fileFullPath );
	}

	public void SetFullFilePath( string fullFilepath )
	{
		fileFullPath = fullFilepath;
	}

	public string GetFullFilePath()
	{
		return fileFullPath;
	}

	public void AddForcePatchList( string key, int ver, string filename, string revision, string crc, string size )
	{
		Add( key, ver, filename, revision, crc, size );
	}

	/// <summary>
	/// Inserts a new key, or for an existing one replaces version, revision, CRC and size while
	/// keeping the stored filename.
	/// </summary>
	public void UpdatePatchList( string key, int ver, string filename, string revision, string crc, string size )
	{
		string atomicKey = key.ToLower();

		if( !patchDic.ContainsKey( atomicKey ) )
		{
			Add( atomicKey, ver, filename, revision, crc, size );
		}
		else
		{
			ChangeVersion( atomicKey, ver, revision, crc, size );
		}
	}

	public int GetPatchAtomicVersion( string atomicKey )
	{
		string key = atomicKey.ToLower();

		if( !IsExistPatchList( key ) )
		{
			// -1 marks an absent key, so callers can tell it apart from a stored version.
			return -1;
		}

		return patchDic[key].ver;
	}

	public Dictionary<string, PatchListAtomic> GetPatchAtomicDic()
	{
		// Returns the live dictionary, not a copy, so changes made through it alter this list.
		return patchDic;
	}

	public void SetBuildInfo( string majorVer, string minorVer, string appVer, string buildVer, string revision )
	{
		buildInfo.majorVer = majorVer;
		buildInfo.minorVer = minorVer;
		buildInfo.appVer = appVer;
		buildInfo.buildVer = buildVer;
		buildInfo.revision = revision;
	}

	public PatchBuildInfo GetPatchBuildInfo()
	{
		// PatchBuildInfo is a struct, so callers get a copy and must use SetBuildInfo to change
		// the stored values.
		return buildInfo;
	}
}
