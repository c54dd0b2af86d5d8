// Stand-in for UnityEngine.PlayerPrefs: string keys kept in <Application.persistentDataPath>/PlayerPrefs.json
// (data dir from env GAME_DATA_DIR). Every change is written at once; the file is read again after Engine.OnReset.
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        static Dictionary<string, string> data;

        static PlayerPrefs() { Engine.OnReset += () => data = null; }

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Data
        {
            get
            {
                if (data == null)
                    data = File.Exists(FilePath)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(FilePath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                return data;
            }
        }

        static void Write() => File.WriteAllText(FilePath, JsonConvert.SerializeObject(Data, Formatting.Indented));

        public static string GetString(string key, string defaultValue = "") => Data.TryGetValue(key, out var v) ? v : defaultValue;
        public static void SetString(string key, string value) { Data[key] = value; Write(); }
        public static void DeleteKey(string key) { if (Data.Remove(key)) Write(); }
        public static void DeleteAll() { Data.Clear(); Write(); }
    }
}
