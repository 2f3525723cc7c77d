/*
 * Collects changed asset paths from an svn log text file and writes them, one per line, to another
 * file. The constructor parses the log and then saves the list under the filename from
 * AutoBuildConfig. ParseLine runs a two-state machine. It skips lines until one contains "Changed
 * paths:", then reads each later line as a change entry, until a line with no A, M or D token ends
 * that block.
 */
using System;
using System.Collections.Generic;
using System.IO;

class SVNLog
{
	private enum ParseStep
	{
		Parse_Uninterestedness, // 관심 없는 로그에 대해서 분석

		Parse_ChangeAsset // 변경된 에셋 리스트에 대해서 분석
	}

	// 변경된 에셋 리스트내의 세부 단계
	// ValidItem_UpdateKey 에서 A,M,D 를 읽으면 ValidItem_UpdateFile로 바뀌며, 이후 경로를 읽음
	private enum ValidItemStep
	{
		ValidItem_UpdateKey,
		ValidItem_UpdateFile,
	}

	SVNLog.ParseStep currParse;
	/// <summary>
	/// Holds paths already prefixed with the resource root, without duplicates.
	/// </summary>
	List< string > patchList = new List< string >();

	public SVNLog( string filePath )
	{
		Parse( filePath );
		AutoBuildConfig.Instance.GetABMakeFilename();
		SavePatchMakeList( AutoBuildConfig.Instance.GetABMakeFilename() );
	}

	public void Parse( string filePath )
	{
		string[] lines = File.ReadAllLines( filePath );
		if( lines != null )
		{
			foreach( string line in lines )
			{
				ParseLine( line );
			}
			
		}
		else
		{
			string err = "not exist text contents : " + filePath;
			ErrorLog.Instance.LogError( err );
		}
	}
	
	void ParseLine( string line )
	{
		switch( currParse )
		{
		case SVNLog.ParseStep.Parse_Uninterestedness:
		{
			if( line.Contains( "Changed paths:" ) == true )
			{
				currParse = SVNLog.ParseStep.Parse_ChangeAsset;
			}
		}
		break;
		case SVNLog.ParseStep.Parse_ChangeAsset:
		{
			// "   M /trunk/a.prefab" gives three empty tokens, then M, then the path; the empty
			// tokens are passed over until M.
			string[] tokens = line.Split( new char[ ] { '\t', ' ' } );
			SVNLog.ValidItemStep itemStep = SVNLog.ValidItemStep.ValidItem_UpdateKey;

			foreach( string token in tokens )
			{
				switch( itemStep )
				{
				case SVNLog.ValidItemStep.ValidItem_UpdateKey:
					{
						// 추가, 수정, 삭제 중 하나여야만 오브젝트에 대한 수정이다.
						if( token == "A" ||
							token == "M" ||
							token == "D" )
						{
							itemStep = SVNLog.ValidItemStep.ValidItem_UpdateFile;
						}
					}
					break;
					
				case SVNLog.ValidItemStep.ValidItem_UpdateFile:
					{
						if( IsValidFileFilter( token ) == false )
						{
							// A filtered path ends the line early and skips the reset check below,
							// so the parser stays inside the changed-paths block.
							return;
						}
						
						// resRootDirectory is prepended as is, with no separator added.
						string filename = AutoBuildConfig.Instance.resRootDirectory + token;
						if( patchList.Contains( filename ) == false )
						{
							patchList.Add( filename );
						}
					}
					break;
				}
			}
			
			// A line without an action letter, such as the blank line after the list, ends the
			// block.
			if( itemStep == SVNLog.ValidItemStep.ValidItem_UpdateKey )
			{
				currParse = SVNLog.ParseStep.Parse_Uninterestedness;
			}
		}
		break;
		}
	}
	
	// 빌드될수 없는 파일은 'false'로 결과
	// 기본 False
	bool IsValidFileFilter( string token )
	{
		foreach( string key in AutoBuildConfig.Instance.buildExceptKey )
		{
			// Exclusion suffixes are checked before inclusion substrings, so an excluded suffix
			// wins even when the path also contains an included key.
			if( token.EndsWith( key ) == true )
			{
				return false;
			}
		}
		
		foreach( string key in AutoBuildConfig.Instance.buildContainKey )
		{
			if( token.Contains( key ) == true )
			{
				return true;
			}
		}
		
		return false;
	}

	bool SavePatchMakeList( string filename )
	{
		string[] lines = patchList.ToArray();
		// Overwrites the target file with the collected paths in the order they were first seen.
		File.WriteAllLines( filename, lines );

		return true;
	}
}
