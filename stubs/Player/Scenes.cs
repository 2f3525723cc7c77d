// The Player's scene list: every BattleSword.Scene value and the name of the game class that is the scene's root
// script (the scene's own name unless renamed below), resolved in the game's assembly at run time; a scene whose
// class is missing is left out with a warning.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Scenes
{
	static readonly Dictionary<string, string> Renamed = new Dictionary<string, string>
	{
		{ "BattleMissionScene", "BattlePVEMissionScene" },
		{ "BattleBossScene", "BattlePVEBossScene" },
		{ "BattleTowerScene", "BattlePVETowerScene" },
		{ "BattleHuntingScene", "BattlePVPHuntingScene" },
		{ "BattleRankingScene", "BattlePVPRankingScene" },
		{ "BattleRevengeScene", "BattlePVPRevengeScene" },
	};

	public static string ScriptOf(string scene) { string s; return Renamed.TryGetValue(scene, out s) ? s : scene; }

	// Fills EngineHost.SceneScripts.
	public static void Register()
	{
		foreach (string scene in Enum.GetNames(typeof(BattleSword.Scene)))
		{
			Type t = typeof(BattleSword).Assembly.GetType(ScriptOf(scene));
			if (t != null) EngineHost.SceneScripts[scene] = t;
			else Debug.LogWarning("Scene " + scene + ": no class " + ScriptOf(scene));
		}
	}
}
