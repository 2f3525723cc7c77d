// Stands in for the Facebook SDK for Unity (the FB static API with FBResult and its delegates, Facebook.HttpMethod).
// No network: each device signs in as its own stand-in user, whose id is made at its first Login and kept in the
// device's PlayerPrefs, and who is written to a list of the users signed in through the stand-in on this machine (a
// file in the temp folder). The Graph API answers from that: a user's friends are the other users of the list, who
// have the game, and one friend who has not. App requests succeed. Callbacks come in the next frame, from the SDK's
// plugin object, as the real SDK's do.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Facebook
{
	public enum HttpMethod { GET, POST, DELETE }
}

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate(FBResult result);

public class FBResult
{
	public FBResult(string text, string error = null) { Text = text; Error = error; }
	public string Text { get; private set; }
	public string Error { get; private set; }
}

public static class FB
{
	const string IdKey = "StandInFacebookId", LoggedInKey = "StandInFacebookLoggedIn";
	static readonly string UsersFile = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "facebook-stand-in-users.txt");
	static int requestCount;

	public static bool isInitCalled;
	public static bool IsLoggedIn { get { return PlayerPrefs.GetInt(LoggedInKey, 0) == 1; } }
	public static string UserId { get { return IsLoggedIn ? PlayerPrefs.GetString(IdKey, "") : ""; } }
	public static string AccessToken { get { return IsLoggedIn ? "standin-token" : ""; } }
	static string UserName { get { return Name(UserId); } }
	// A friend who has not installed the game.
	static readonly (string id, string name) Invitable = ("100000000000003", "Ben Stand-in");

	static string Name(string id) { return "Stand-in User " + id.Substring(System.Math.Max(0, id.Length - 4)); }

	// The other users signed in through the stand-in on this machine.
	static List<string> Players()
	{
		List<string> ids = new List<string>();
		if (System.IO.File.Exists(UsersFile))
			foreach (string id in System.IO.File.ReadAllLines(UsersFile))
				if (id.Length > 0 && id != UserId && !ids.Contains(id)) ids.Add(id);
		return ids;
	}

	// The SDK's plugin object, which answers in its Update.
	class Plugin : MonoBehaviour
	{
		public readonly Queue<System.Action> pending = new Queue<System.Action>();
		void Update() { while (pending.Count > 0) pending.Dequeue()(); }
	}

	static void Later(System.Action a)
	{
		GameObject go = GameObject.Find("UnityFacebookSDKPlugin");
		Plugin p = go != null ? go.GetComponent<Plugin>() : null;
		if (p == null)
		{
			go = new GameObject("UnityFacebookSDKPlugin");
			Object.DontDestroyOnLoad(go);
			p = go.AddComponent<Plugin>();
		}
		p.pending.Enqueue(a);
	}

	static void Answer(FacebookDelegate callback, string text, string error = null)
	{
		if (callback != null) Later(() => callback(new FBResult(text, error)));
	}

	public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null, string authResponse = null)
	{
		isInitCalled = true;
		if (onInitComplete != null) Later(() => onInitComplete());
	}

	public static void Login(string scope = "", FacebookDelegate callback = null)
	{
		if (PlayerPrefs.GetString(IdKey, "").Length == 0)
		{
			PlayerPrefs.SetString(IdKey, "1" + new System.Random().NextInt64(10000000000000, 100000000000000));
			System.IO.File.AppendAllText(UsersFile, PlayerPrefs.GetString(IdKey) + "\n");
		}
		PlayerPrefs.SetInt(LoggedInKey, 1);
		PlayerPrefs.Save();
		Answer(callback, "{\"is_logged_in\":true,\"user_id\":\"" + UserId + "\",\"access_token\":\"" + AccessToken + "\"}");
	}

	public static void Logout() { PlayerPrefs.SetInt(LoggedInKey, 0); PlayerPrefs.Save(); }

	public static void PublishInstall(FacebookDelegate callback = null) { Answer(callback, "true"); }

	public static void AppRequest(string message, string[] to = null, string filters = "", string[] excludeIds = null,
		int? maxRecipients = null, string data = "", string title = "", FacebookDelegate callback = null)
	{
		StringBuilder sb = new StringBuilder("{\"request\":\"" + (++requestCount) + "\",\"to\":[");
		for (int i = 0; to != null && i < to.Length; i++) sb.Append(i > 0 ? "," : "").Append('"').Append(to[i]).Append('"');
		Answer(callback, sb.Append("]}").ToString());
	}

	public static void API(string query, Facebook.HttpMethod method, FacebookDelegate callback = null, Dictionary<string, string> formData = null)
	{
		if (!IsLoggedIn) { Answer(callback, "{\"error\":{\"message\":\"An active access token must be used.\"}}", "not logged in"); return; }
		string path = query.Split('?')[0];
		if (path == "/me") { Answer(callback, "{\"id\":\"" + UserId + "\",\"name\":\"" + UserName + "\"}"); return; }
		if (path != "/me/friends") { Answer(callback, "{\"error\":{\"message\":\"Unknown path " + path + "\"}}", "unknown path"); return; }
		// A page of the friends, as the query's limit and offset ask.
		List<(string id, string name, bool installed)> friends = new List<(string, string, bool)> { (Invitable.id, Invitable.name, false) };
		foreach (string id in Players()) friends.Add((id, Name(id), true));
		System.Text.RegularExpressions.Match limit = System.Text.RegularExpressions.Regex.Match(query, "[?&]limit=(\\d+)"), offset = System.Text.RegularExpressions.Regex.Match(query, "[?&]offset=(\\d+)");
		int skip = offset.Success ? int.Parse(offset.Groups[1].Value) : 0, take = limit.Success ? int.Parse(limit.Groups[1].Value) : friends.Count;
		StringBuilder sb = new StringBuilder("{\"data\":[");
		for (int i = skip; i < friends.Count && i < skip + take; i++)
			sb.Append(i > skip ? "," : "").Append("{\"id\":\"" + friends[i].id + "\",\"name\":\"" + friends[i].name + "\",\"picture\":{\"data\":{\"url\":\"\"}}")
				.Append(friends[i].installed ? ",\"installed\":true}" : "}");
		Answer(callback, sb.Append("]}").ToString());
	}
}
