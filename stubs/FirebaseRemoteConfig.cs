// Stand-in for Firebase Remote Config (Firebase.RemoteConfig, the static API of the SDK the game was built with).
// The values "on the server" are data/remote_config.json beside the program (a flat JSON object, key -> value),
// each overridden by <Application.persistentDataPath>/remote_config.json when that file is present. FetchAsync
// reads them on the next frame; ActivateFetched makes them current. Before that, and for a missing key, a value is
// empty: BooleanValue false, DoubleValue 0. Engine.OnReset forgets fetched and active values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.RemoteConfig
{
    public struct ConfigValue
    {
        internal ConfigValue(string value) { StringValue = value ?? ""; }

        public string StringValue { get; }
        public bool BooleanValue => Array.IndexOf(new[] { "1", "true", "t", "yes", "y", "on" }, StringValue.ToLowerInvariant()) >= 0;
        public double DoubleValue => double.TryParse(StringValue, NumberStyles.Float, CultureInfo.InvariantCulture, out double d) ? d : 0;
    }

    public static class FirebaseRemoteConfig
    {
        static Dictionary<string, string> s_Fetched, s_Active = new Dictionary<string, string>();
        static FirebaseRemoteConfig() { Engine.OnReset += () => { s_Fetched = null; s_Active = new Dictionary<string, string>(); }; }

        public static Task FetchAsync(TimeSpan cacheExpiration) => Later.Do(() =>
        {
            var values = new Dictionary<string, string>();
            foreach (string file in new[] { Path.Combine(AppContext.BaseDirectory, "data", "remote_config.json"), Path.Combine(Application.persistentDataPath, "remote_config.json") })
                if (File.Exists(file))
                    foreach (JProperty p in JObject.Parse(File.ReadAllText(file)).Properties())
                        values[p.Name] = p.Value is JValue v ? Convert.ToString(v.Value, CultureInfo.InvariantCulture) : p.Value.ToString();
            s_Fetched = values;
        });

        public static bool ActivateFetched()
        {
            if (s_Fetched == null) return false;
            s_Active = s_Fetched;
            s_Fetched = null;
            return true;
        }

        public static ConfigValue GetValue(string key) => new ConfigValue(s_Active.TryGetValue(key, out string value) ? value : "");
    }
}
