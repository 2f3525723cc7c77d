// The Player: `dotnet run --project stubs/Player [-- SCENE]` loads the scene (ApplicationStartScene by default) and
// reads commands, one a line, from standard input until quit or its end. The screen goes to stdout, logs to stderr.
using System;
using UnityEngine;

internal static class Program
{
	public static int Main(string[] args)
	{
		PlayerHost.Start(args.Length > 0 ? args[0] : null);
		for (string line; !PlayerHost.QuitRequested && !EngineHost.QuitRequested && (line = Console.ReadLine()) != null;)
		{
			string output = PlayerHost.Execute(line);
			if (output.Length > 0) Console.Out.WriteLine(output);
			Console.Out.Flush();
		}
		return 0;
	}
}
