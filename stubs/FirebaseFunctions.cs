// Stand-in for Firebase Cloud Functions (Firebase.Functions). The game's server is not rebuilt: each function the
// game calls is a small local answer, computed from and stored in the local database (Firebase.Database.LocalStore),
// for the signed-in user (FirebaseAuth.CurrentUser; none = FunctionsException Unauthenticated, unknown name = NotFound).
// Data comes back as the SDK gives it: a JS object as Dictionary<object, object> (numbers long/double), a returned
// JSON string as string. Standing of a score against the other players' stored best scores: rank = 1 + number
// higher, better-than = number lower, ratio (the game's "Global_Average") = better-than / other players (0 if none).
// Answers arrive on the next frame (Firebase.Later).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Firebase.Auth;
using Firebase.Database;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.Functions
{
    public enum FunctionsErrorCode { NotFound = 5, Unauthenticated = 16 }

    public sealed class FunctionsException : Exception
    {
        internal FunctionsException(FunctionsErrorCode code) : base(code.ToString()) { ErrorCode = code; }
        public FunctionsErrorCode ErrorCode { get; }
    }

    public class HttpsCallableResult
    {
        internal HttpsCallableResult(object data) { Data = data; }
        public object Data { get; }
    }

    public class HttpsCallableReference
    {
        readonly string m_Name;
        internal HttpsCallableReference(string name) { m_Name = name; }

        public Task<HttpsCallableResult> CallAsync(object data) => Later.Answer(() =>
        {
            string uid = FirebaseAuth.DefaultInstance.CurrentUser?.UserId ?? throw new FunctionsException(FunctionsErrorCode.Unauthenticated);
            if (!Server.Functions.TryGetValue(m_Name, out var function)) throw new FunctionsException(FunctionsErrorCode.NotFound);
            object result = function(JObject.FromObject(data ?? new object()), uid);
            LocalStore.Commit();
            return new HttpsCallableResult(result);
        });
    }

    public sealed class FirebaseFunctions
    {
        public static FirebaseFunctions DefaultInstance { get; } = new FirebaseFunctions();
        public HttpsCallableReference GetHttpsCallable(string name) => new HttpsCallableReference(name);
    }

    static class Server
    {
        internal static readonly Dictionary<string, Func<JObject, string, object>> Functions = new Dictionary<string, Func<JObject, string, object>>
        {
            ["GameFinished"] = GameFinished,
            ["GetLeaderboardCompare"] = GetLeaderboardCompare,
            ["TotalPlayersCounts"] = TotalPlayersCounts,
            ["WeeklyCompetitionGameResult"] = WeeklyCompetitionGameResult,
            ["GetWeeklyCompetitionBestResult"] = (data, uid) => WeeklyStanding(uid, Int(WeeklyPath + "/" + uid + "/Best_Score")),
            ["WeeklyCompetitionTopTenlayers"] = WeeklyCompetitionTopTenlayers,
            ["OnSubcriptionPurchased"] = OnSubcriptionPurchased,
            ["RecordSubscriptionInfo"] = (data, uid) => Store("Subscription_Infos/" + uid, data),
            ["FacebookFriendInfoMissing"] = (data, uid) => Store("Missing_Facebook_Friends/" + (string)data["fid"], data),
        };

        static long Int(string path) => LocalStore.Get(path)?.Value<long>() ?? 0;
        static JObject Node(string path) => LocalStore.Get(path) as JObject ?? new JObject();
        static string WeeklyPath => "WeeklyCompetitionLeaderboards/" + (string)LocalStore.Get("Static_Values/WeeklyCompetitionId");

        static object Store(string path, JObject data)
        {
            LocalStore.Put(path, data);
            return new Dictionary<object, object>();
        }

        // Best scores of the other players, keyed by their user id.
        static IEnumerable<long> OthersBest(IEnumerable<(string uid, long best)> all, string uid) => all.Where(p => p.uid != uid).Select(p => p.best);

        static (long rank, long betterThan, double ratio) Standing(IEnumerable<long> others, long score)
        {
            List<long> list = others.ToList();
            long betterThan = list.Count(s => s < score);
            return (1 + list.Count(s => s > score), betterThan, list.Count == 0 ? 0 : (double)betterThan / list.Count);
        }

        static IEnumerable<(string uid, long best)> GameBests(string type) => Node("Game_Histories").Properties()
            .Where(p => p.Value[type] != null).Select(p => (p.Name, p.Value[type]["Best_Score"]?.Value<long>() ?? 0));

        // Adds the played game under Game_Histories/<uid>/<TYPE>/Game_Info and keeps the best score and difficulty.
        static object GameFinished(JObject game, string uid)
        {
            string type = (string)game["Game_Type_string"], history = "Game_Histories/" + uid + "/" + type;
            long score = game["EndScore"].Value<long>();
            var standing = Standing(OthersBest(GameBests(type), uid), score);
            game["Player_Better_Than"] = standing.betterThan; game["Player_Global_Rank"] = standing.rank; game["Global_Average"] = standing.ratio;
            LocalStore.Put(history + "/Game_Info/" + LocalStore.NextPushKey(), game);
            LocalStore.Put(history + "/GameCode", game["Game_Type"]);
            if (score > Int(history + "/Best_Score")) LocalStore.Put(history + "/Best_Score", score);
            if (game["Game_Dificulty"].Value<long>() > Int(history + "/Max_Difficulty")) LocalStore.Put(history + "/Max_Difficulty", game["Game_Dificulty"]);
            return new Dictionary<object, object> { ["Player_Better_Than"] = standing.betterThan, ["Player_Global_Rank"] = standing.rank, ["Global_Average"] = standing.ratio };
        }

        static object GetLeaderboardCompare(JObject data, string uid)
        {
            string type = (string)data["gameId"];
            var bests = GameBests(type).ToList();
            var standing = Standing(OthersBest(bests, uid), Int("Game_Histories/" + uid + "/" + type + "/Best_Score"));
            return new Dictionary<object, object>
            {
                ["Error"] = false, ["Rank"] = standing.rank, ["TotalPlayer"] = (long)bests.Select(b => b.uid).Union(new[] { uid }).Count(), ["SuccesRatio"] = standing.ratio,
            };
        }

        // JSON string of FirebaseLeabordTotalPlayers: for every game of Game_List, how many players have played it.
        static object TotalPlayersCounts(JObject data, string uid) => JsonConvert.SerializeObject(new
        {
            LeaderboardItems = Node("Game_List").Properties().Select(p => new { ItemName = p.Name, TotalPlayedPlayer = GameBests(p.Name).Count() }),
        });

        static IEnumerable<(string uid, long best)> WeeklyBests() => Node(WeeklyPath).Properties().Select(p => (p.Name, p.Value["Best_Score"]?.Value<long>() ?? 0));

        static object WeeklyStanding(string uid, long score)
        {
            var standing = Standing(OthersBest(WeeklyBests(), uid), score);
            return new Dictionary<object, object>
            {
                ["Player_Better_Than"] = standing.betterThan, ["Player_Rank"] = standing.rank, ["Player_Score"] = score, ["Global_Average"] = standing.ratio,
            };
        }

        // Keeps the user's best total of the current competition under WeeklyCompetitionLeaderboards/<id>/<uid>/Best_Score.
        static object WeeklyCompetitionGameResult(JObject data, string uid)
        {
            long score = data["TotalScore"].Value<long>();
            object result = WeeklyStanding(uid, score);
            if (score > Int(WeeklyPath + "/" + uid + "/Best_Score")) LocalStore.Put(WeeklyPath + "/" + uid + "/Best_Score", score);
            return result;
        }

        // JSON string of FirebaseCompetitiontTopTenList: the ten best totals of the current competition.
        static object WeeklyCompetitionTopTenlayers(JObject data, string uid) => JsonConvert.SerializeObject(new
        {
            TopTenPlayers = WeeklyBests().OrderByDescending(p => p.best).ThenBy(p => p.uid, StringComparer.Ordinal).Take(10).Select((p, i) => new
            {
                photoUrl = (string)LocalStore.Get("users/" + p.uid + "/facebook_photo_string") ?? "",
                playerId = p.uid,
                score = p.best,
                order = i + 1,
                username = (string)LocalStore.Get("users/" + p.uid + "/username") ?? "",
            }),
        });

        // Records the purchase and marks the user premium, as the client then reads from users/<uid>/premiumInfo.
        static object OnSubcriptionPurchased(JObject purchase, string uid)
        {
            LocalStore.Put("Purchases/" + uid + "/" + LocalStore.NextPushKey(), purchase);
            LocalStore.Put("users/" + uid + "/premiumInfo/IsPremiumUser", true);
            LocalStore.Put("users/" + uid + "/premiumInfo/PremiumPreiod", purchase["purchaseType"]);
            return new Dictionary<object, object> { ["IsPremiumUser"] = true };
        }
    }
}
