/*
 * Routes messages to the Unity console and, when a log file path is set, appends them with a time
 * stamp to that file. Objects register under a label with their own console switch, and keyed
 * writes from unregistered objects are dropped entirely. SetConsoleFocus turns the global console
 * switch off so that only the focused object's keyed messages still reach the console, while every
 * message still goes to the file. Every public entry point is Conditional on ENABLE_LOGFILE, so
 * calls to them compile away in builds without that symbol.
 */
using UnityEngine;
using System.IO;
using System.Text;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public static class LogFile
{
	/// <summary>
	/// Built up by PushBuffer through string concatenation; a null start concatenates as empty.
	/// </summary>
	static string logMessage = null;
	/// <summary>
	/// WriteFile skips all file output while this is null.
	/// </summary>
	static string logFilePath = null;
	
	public static bool ConsoleView { get; set; }

	static object FocusedScript { get; set; }

	static object key = new object();
	
	/// <summary>
	/// Keyed by object reference; Register adds and Unregister removes entries in both dictionaries
	/// together, so any key in labelDictionary also has an option entry, which Write relies on when
	/// it indexes the option directly.
	/// </summary>
	static Dictionary<object, string> labelDictionary = new Dictionary<object, string>();
	static Dictionary<object, bool> optionDictionary = new Dictionary<object, bool>();

	static LogFile()
	{
		FocusedScript = null;
		ConsoleView = true;
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void Unregister( object script )
	{
		if (null != script)
		{
			labelDictionary.Remove( script );
			optionDictionary.Remove( script );
		}
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void Register( object script )
	{
		// A second Register for the same object is ignored and the first label is kept; new
		// objects start with their console switch on.
		if (null != script && !labelDictionary.ContainsKey( script ))
		{
			labelDictionary.Add( script, script.GetType().ToString() );
			optionDictionary.Add( script, true );
		}
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void Register( object script, string label )
	{
		if ( null != script && !labelDictionary.ContainsKey( script ) )
		{
			labelDictionary.Add( script, label );
			optionDictionary.Add( script, true );
		}
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void SetConsoleView( object script, bool consoleView )
	{
		if ( null != script && optionDictionary.ContainsKey( script ) )
		{
			optionDictionary[script] = consoleView;
		}
	}
	
	[Conditional("ENABLE_LOGFILE")]
	public static void SetConsoleFocus( object script )
	{
		if (null != script)
		{
			// Focus only matters to Write(script, message); the other Write overloads follow
			// ConsoleView and so go to the file only while focus is set.
			FocusedScript = script;
			ConsoleView = false;
		}
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void PushBuffer( object message )
	{
		logMessage += message;
	}
	
	[Conditional("ENABLE_LOGFILE")]
	public static void PushBuffer( object script, object message )
	{
		logMessage += message;
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void WriteBuffer()
	{
		if (false == string.IsNullOrEmpty(logMessage))
		{
			logMessage = null;
		}
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void WriteBuffer( object script )
	{
		if ( false == string.IsNullOrEmpty(logMessage))
		{
			logMessage = null;
		}
	}
	
	[Conditional("ENABLE_LOGFILE")]
	public static void Write( object script, object message )
	{
		// Holding the lock across both outputs keeps one message's console and file writes from
		// interleaving with another Write call.
		lock( key )
		{
			if (null != script && labelDictionary.ContainsKey( script ))
			{
				string text = labelDictionary[script] + " : " + message;
				bool consoleView = optionDictionary[script];
				// Console output needs the object's own switch on and then either the global
				// switch or focus on this object; for example after SetConsoleFocus(a), a's
				// messages reach the console while b's go only to the file.
				if (consoleView)
				{
					if (LogFile.ConsoleView || LogFile.FocusedScript == script)
					{
						WriteConsole( text );
					}
				}
				WriteFile( text );
			}
		}
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void Write( object message, bool consoleView )
	{
		lock( key )
		{
			// The caller's flag can only suppress console output; it cannot override a global
			// ConsoleView of false.
			if ( consoleView && LogFile.ConsoleView )
			{
				WriteConsole( message );
			}
			WriteFile( message );
		}
	}
	
	[Conditional("ENABLE_LOGFILE")]
	public static void Write( object message )
	{
		lock( key )
		{
			if ( LogFile.ConsoleView )
			{
				WriteConsole( message );
			}
			WriteFile( message );
		}
	}
	
	/// <summary>
	/// Warnings, errors, exceptions and Break bypass the file and all console switches and go
	/// straight to Unity's Debug.
	/// </summary>
	[Conditional("ENABLE_LOGFILE")]
	public static void Warning( object message )
	{
		Debug.LogWarning( message );
	}
	[Conditional("ENABLE_LOGFILE")]
	public static void Warning( object message, UnityEngine.Object context )
	{
		Debug.LogWarning( message, context );
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void Error( object message )
	{
		Debug.LogError( message );
	}
	[Conditional("ENABLE_LOGFILE")]
	public static void Error( object message, UnityEngine.Object context )
	{
		Debug.LogError( message, context );
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void Exception( System.Exception exception )
	{
		Debug.LogException( exception );
	}
	[Conditional("ENABLE_LOGFILE")]
	public static void Exception( System.Exception exception, UnityEngine.Object context )
	{
		Debug.LogException( exception, context );
	}

	[Conditional("ENABLE_LOGFILE")]
	public static void Break()
	{
		Debug.Break();
	}
	
	static void WriteConsole( object message )
	{
		Debug.Log( message );
	}

	static void WriteFile( object message )
	{
		// The writer is opened in append mode and closed for every message, so each line is
		// flushed before Write returns.
		if( null != logFilePath )
		{
			StreamWriter writer = null;
			try
			{
				writer = new StreamWriter( logFilePath, true, Encoding.UTF8 );
				// hh is the 12-hour clock, so 1 AM and 1 PM stamp the same; the stamp is prepended
				// to the message with no separator.
				writer.WriteLine( GetDateString("(hh:mm/ss.fff)") + message );
				writer.Flush();
			}
			catch( IOException e )
			{
				// Only IOException is caught; its text is reported on the console instead of the
				// file and logging carries on.
				writer = null;
				WriteConsole( e.Message );
			}
			finally
			{
				if (null != writer)
				{
					writer.Close();
				}
			}
		}
	}
	
	static string GetStackLineString( Type type )
	{
		StackTrace stackTrace = new StackTrace( true );
		for ( int i=stackTrace.FrameCount-1; 0<=i; --i )
		{
			StackFrame stackFrame = stackTrace.GetFrame( i );
			if ( stackFrame.GetMethod().DeclaringType == type )
			{
				int count = 0;
				StackFrame lastFrame = null;
				List<string> addMessageList = new List<string>();
				for ( int j=i+1; j<stackTrace.FrameCount; ++j )
				{
					StackFrame frame = stackTrace.GetFrame( j );
					if ( frame != lastFrame )
					{
						lastFrame = frame;
						addMessageList.Add( string.Format( "{0}({1})", lastFrame.GetMethod().DeclaringType.Name, lastFrame.GetFileLineNumber() ) );
						if ( ++count > 2 )
						{
							break;
						}
					}
				}
				string message = string.Empty;
				for ( int k=addMessageList.Count-1; 0<=k; --k )
				{
					message += addMessageList[k];
				}
				return message;
			}
		}
		return null;
	}
	
	static string GetDateString( string format )
	{
		return System.DateTime.Now.ToString( format );
	}
}
