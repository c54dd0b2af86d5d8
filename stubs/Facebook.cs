// Stand-in for the Facebook SDK (Facebook.Unity), only what FacebookController and UIFacebookLoginButton use.
// A local sign-in with one test user (id FB.TestUserId, name FB.TestUserName). The "me/friends" graph query
// answers from facebook_friends.json in Application.persistentDataPath (a JSON array of {"id","name"};
// absent = no friends). Host switch: env FB_CANCEL=1 makes every login come back cancelled.
// Answers arrive through Engine.Post, i.e. on a later frame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;
    public enum HttpMethod { GET, POST, DELETE }

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class StandInResult : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }
        public string TokenString { get; internal set; }
        public string UserId { get; internal set; }
    }

    public static class FB
    {
        internal const string TestUserId = "100000000000001", TestUserName = "Test User";
        static FB() { Engine.OnReset += () => { IsInitialized = false; AccessToken.CurrentAccessToken = null; }; }

        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

        public static void Init(InitDelegate onInitComplete = null) =>
            Engine.Post(() => { IsInitialized = true; onInitComplete?.Invoke(); });

        /// <summary>
        /// The body is empty in this stub. The SDK's ActivateApp logs an app activation event.
        /// </summary>
        public static void ActivateApp() { }

        /// <summary>
        /// The permissions are ignored here and no login dialog appears. The SDK asks the user to
        /// grant them.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null) =>
            Engine.Post(() =>
            {
                var result = new StandInResult();
                if (Environment.GetEnvironmentVariable("FB_CANCEL") == "1") result.Cancelled = true;
                else AccessToken.CurrentAccessToken = new AccessToken { TokenString = "standin-fb-token-" + TestUserId, UserId = TestUserId };
                callback?.Invoke(result);
            });

        /// <summary>
        /// Only me/friends queries get an answer here, and any other query gets an error. The SDK
        /// sends any Graph API query.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null) =>
            Engine.Post(() =>
            {
                var result = new StandInResult();
                if (!IsLoggedIn) result.Error = "Not logged in";
                else if (query.StartsWith("me/friends") || query.StartsWith("/me/friends"))
                {
                    string path = Path.Combine(Application.persistentDataPath, "facebook_friends.json");
                    var friends = File.Exists(path) ? JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(File.ReadAllText(path)) : null;
                    result.ResultDictionary["data"] = (friends ?? new List<Dictionary<string, object>>()).Cast<object>().ToList();
                }
                else result.Error = "Unsupported query " + query;
                callback?.Invoke(result);
            });
    }
}
