// Stands in for the Facebook SDK for Unity (the FB static API with FBResult and its delegates, Facebook.HttpMethod).
// No network: Login signs in a local stand-in user, the Graph API answers from what the stand-in holds (its friends),
// app requests succeed. Callbacks come in the next frame, from the SDK's plugin object, as the real SDK's do.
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
	const string StandInUserId = "100000000000001", StandInName = "Stand-in User";
	static int requestCount;

	public static bool isInitCalled;
	public static bool IsLoggedIn { get; private set; }
	public static string UserId { get { return IsLoggedIn ? StandInUserId : ""; } }
	public static string AccessToken { get { return IsLoggedIn ? "standin-token" : ""; } }
	// The stand-in user's friends: id, name, and whether they installed the game.
	public static readonly List<(string id, string name, bool installed)> Friends = new List<(string, string, bool)>
		{ ("100000000000002", "Ann Stand-in", true), ("100000000000003", "Ben Stand-in", false) };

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
		IsLoggedIn = true;
		Answer(callback, "{\"is_logged_in\":true,\"user_id\":\"" + StandInUserId + "\",\"access_token\":\"" + AccessToken + "\"}");
	}

	public static void Logout() { IsLoggedIn = false; }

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
		if (path == "/me") { Answer(callback, "{\"id\":\"" + StandInUserId + "\",\"name\":\"" + StandInName + "\"}"); return; }
		if (path != "/me/friends") { Answer(callback, "{\"error\":{\"message\":\"Unknown path " + path + "\"}}", "unknown path"); return; }
		StringBuilder sb = new StringBuilder("{\"data\":[");
		foreach (var f in Friends)
			sb.Append(sb.Length > 9 ? "," : "").Append("{\"id\":\"" + f.id + "\",\"name\":\"" + f.name + "\",\"picture\":{\"data\":{\"url\":\"\"}}")
				.Append(f.installed ? ",\"installed\":true}" : "}");
		Answer(callback, sb.Append("]}").ToString());
	}
}
