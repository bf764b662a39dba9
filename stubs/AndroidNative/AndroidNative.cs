// Stand-in for the Android plugin that serves AdMob ads and Google Play Games sign-in and
// leaderboards to Highscore. No ad network, Play service or device is reached: ads load and open
// at once, connect() signs in the device's one player, and the leaderboards are kept in memory.
// Only the members that Highscore calls. Not the plugin's code: written from Highscore's calls.
using System;
using System.Collections.Generic;
using UnityEngine;

public class CEvent
{
	public string name;
	public object data;
}

// Handlers by event name, with or without the event.
public class SA_EventDispatcher
{
	List<KeyValuePair<string, Delegate>> listeners = new List<KeyValuePair<string, Delegate>>();
	public void addEventListener(string eventName, Action handler) { listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void addEventListener(string eventName, Action<CEvent> handler) { listeners.Add(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void removeEventListener(string eventName, Action handler) { listeners.Remove(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void removeEventListener(string eventName, Action<CEvent> handler) { listeners.Remove(new KeyValuePair<string, Delegate>(eventName, handler)); }
	public void dispatch(string eventName, object data = null)
	{
		CEvent e = new CEvent { name = eventName, data = data };
		foreach (var l in listeners.ToArray())
		{
			if (l.Key != eventName) continue;
			if (l.Value is Action) ((Action)l.Value)(); else ((Action<CEvent>)l.Value)(e);
		}
	}
}

public static class SA_Singleton<T> where T : new()
{
	static T _instance;
	public static T instance { get { if (_instance == null) _instance = new T(); return _instance; } }
	public static bool IsDestroyed { get { return false; } }
}

public enum GADBannerSize { BANNER, SMART_BANNER }
public enum GADInAppResolution { RESOLUTION_SUCCESS, RESOLUTION_FAILURE }

public class GoogleMobileAdBanner
{
	public int id;
	public bool visible = true;
	public TextAnchor anchor;
	public void Hide() { visible = false; }
	public void Show() { visible = true; }
	public void Refresh() { }
	public void SetBannerPosition(TextAnchor anchor) { this.anchor = anchor; }
}

public class AndroidAdMobController : SA_EventDispatcher
{
	public string bannersUnitId, interstitialsUnitId;
	public GADInAppResolution lastResolution;
	public Dictionary<int, GoogleMobileAdBanner> banners = new Dictionary<int, GoogleMobileAdBanner>();
	int nextId = 1;
	public void Init(string adUnitId) { bannersUnitId = adUnitId; }
	public void SetInterstisialsUnitID(string adUnitId) { interstitialsUnitId = adUnitId; }
	public void LoadInterstitialAd() { dispatch("on_interstitial_ad_loaded"); }
	public void ShowInterstitialAd() { dispatch("on_interstitial_ad_opened"); }
	public void StartInterstitialAd() { LoadInterstitialAd(); ShowInterstitialAd(); }
	public void RecordInAppResolution(GADInAppResolution resolution) { lastResolution = resolution; }
	public GoogleMobileAdBanner CreateAdBanner(int x, int y, GADBannerSize size) { return AddBanner(TextAnchor.UpperLeft); }
	public GoogleMobileAdBanner CreateAdBanner(TextAnchor anchor, GADBannerSize size) { return AddBanner(anchor); }
	GoogleMobileAdBanner AddBanner(TextAnchor anchor)
	{
		GoogleMobileAdBanner b = new GoogleMobileAdBanner { id = nextId++, anchor = anchor };
		banners[b.id] = b;
		return b;
	}
	public void DestroyBanner(int id) { banners.Remove(id); }
}

public enum GPConnectionState { STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }
public enum GPBoardTimeSpan { ALL_TIME, TIME_SPAN_WEEKLY, TIME_SPAN_DAILY }
public enum GPCollectionType { GLOBAL, FRIENDS }

public class GooglePlayResult { public string message; }
public class GooglePlayConnectionResult { public int code; }

public class GooglePlayerTemplate
{
	public string playerId, name;
	public bool hasIconImage;
	public Texture2D icon;
}

public class GPScore
{
	public string playerId;
	public long score;
}

public class GPLeaderBoard
{
	public string id;
	public List<GPScore> scores = new List<GPScore>();
	/// <summary>
	/// This stub ignores span and collection and returns one list for all of them; the service
	/// keeps a separate list for each time span and collection.
	/// </summary>
	public List<GPScore> GetScoresList(GPBoardTimeSpan span, GPCollectionType collection) { return scores; }
}

public class GooglePlayConnection : SA_EventDispatcher
{
	public static GPConnectionState state = GPConnectionState.STATE_DISCONNECTED;
	// Signs in the device's player at once.
	public void connect()
	{
		state = GPConnectionState.STATE_CONNECTED;
		dispatch("player_connected");
	}
}

public class GooglePlayManager : SA_EventDispatcher
{
	public static event Action<GooglePlayResult> ActionScoreRequestReceived;
	public GooglePlayerTemplate player = new GooglePlayerTemplate { playerId = "player", name = "Player" };
	public int leaderBoardsShown;
	// The service's record: the best score of each player on each board.
	public Dictionary<string, Dictionary<string, long>> best = new Dictionary<string, Dictionary<string, long>>();
	Dictionary<string, GPLeaderBoard> loaded = new Dictionary<string, GPLeaderBoard>();

	public void SubmitScoreById(string leaderboardId, int score)
	{
		if (!best.ContainsKey(leaderboardId)) best[leaderboardId] = new Dictionary<string, long>();
		Dictionary<string, long> b = best[leaderboardId];
		long old;
		if (!b.TryGetValue(player.playerId, out old) || score > old) b[player.playerId] = score;
		dispatch("score_submited", new GooglePlayResult { message = "SUCCESS" });
	}

	// Loads the board's top scores, best first, then tells the listeners.
	public void LoadTopScores(string leaderboardId, GPBoardTimeSpan span, GPCollectionType collection, int maxResults)
	{
		GPLeaderBoard board = new GPLeaderBoard { id = leaderboardId };
		Dictionary<string, long> b;
		if (best.TryGetValue(leaderboardId, out b))
			foreach (var s in b) board.scores.Add(new GPScore { playerId = s.Key, score = s.Value });
		board.scores.Sort((p, q) => q.score.CompareTo(p.score));
		if (board.scores.Count > maxResults) board.scores.RemoveRange(maxResults, board.scores.Count - maxResults);
		loaded[leaderboardId] = board;
		// This stub fires the event before LoadTopScores returns, whereas the real service answers
		// the request later, so code that runs after the call here already sees the loaded board.
		if (ActionScoreRequestReceived != null) ActionScoreRequestReceived(new GooglePlayResult { message = "SUCCESS" });
	}

	public GPLeaderBoard GetLeaderBoard(string leaderboardId)
	{
		GPLeaderBoard board;
		return loaded.TryGetValue(leaderboardId, out board) ? board : null;
	}

	public GooglePlayerTemplate GetPlayerById(string playerId) { return playerId == player.playerId ? player : null; }

	// Stands for the device's leaderboard screen.
	public void showLeaderBoardsUI() { leaderBoardsShown++; }
}

public static class AN_PoupsProxy
{
	public static void showMessage(string title, string message) { Debug.Log(title + ": " + message); }
}

public static class SA_StatusBar
{
	public static string text;
}

public class AndroidNativeSettings
{
	public static AndroidNativeSettings Instance = new AndroidNativeSettings();
	public bool EnableGamesAPI;
}
