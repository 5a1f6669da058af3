// Plain stand-ins for the services the game uses on a phone: Unity Ads (every ad is ready and is
// watched to the end), Unity Analytics (events are printed) and Unity's Social API, which the Google
// Play Games plug-in fills on a phone (a local player signs in; the best score per board is kept).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        public static bool IsReady(string placementId) { return true; }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Console.WriteLine("Ad shown: " + placementId);
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData)
        {
            Console.WriteLine("Analytics: " + customEventName + " " + string.Join(", ", eventData.Select(e => e.Key + "=" + e.Value)));
        }
    }
}

namespace UnityEngine
{
    public class LocalUser
    {
        public bool authenticated { get; internal set; }

        public void Authenticate(Action<bool> callback)
        {
            authenticated = true;
            callback(true);
        }
    }

    public static class Social
    {
        internal static readonly Dictionary<string, long> scores = new Dictionary<string, long>();

        public static LocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!scores.TryGetValue(board, out long best) || score > best) scores[board] = score;
            callback(true);
        }

        public static void ShowLeaderboardUI()
        {
            Console.WriteLine("Leaderboard: " + (scores.Count == 0 ? "no scores yet" : string.Join(", ", scores.Select(s => s.Key + " " + s.Value))));
        }
    }
}
