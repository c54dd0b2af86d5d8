// Stand-in for the Firebase Realtime Database (Firebase.Database): the whole tree is a Newtonsoft JObject in
// memory, written to <Application.persistentDataPath>/firebase_db.json after every change; when that file is
// absent it starts from data/seed.json beside the program. Reads and writes run, and their tasks complete, on the
// next frame (Firebase.Later). As in the real service: arrays are kept as objects keyed "0","1",.. and read back
// as arrays; nulls and empty objects are not kept; children come in key order (index keys first); Push keys are
// "-P" + an 18-digit counter kept in the store under "__push" (ordered, unique). Engine.OnReset drops the memory
// copy, so the next use reads the file again. LocalStore is shared with the Auth and Functions stand-ins.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Firebase.Database
{
    public sealed class FirebaseDatabase
    {
        public static FirebaseDatabase DefaultInstance { get; } = new FirebaseDatabase();
        public DatabaseReference RootReference => new DatabaseReference("");
    }

    public class Query
    {
        internal readonly string m_Path;
        readonly string m_OrderByChild, m_EqualTo;

        internal Query(string path, string orderByChild = null, string equalTo = null)
        {
            m_Path = path; m_OrderByChild = orderByChild; m_EqualTo = equalTo;
        }

        public Query OrderByChild(string path) => new Query(m_Path, path, m_EqualTo);
        public Query OrderByKey() => new Query(m_Path, null, m_EqualTo);
        public Query EqualTo(string value) => new Query(m_Path, m_OrderByChild, value);

        public Task<DataSnapshot> GetValueAsync() => Later.Answer(() => new DataSnapshot(Select()?.DeepClone()));

        JToken Select()
        {
            JToken node = LocalStore.Get(m_Path);
            if (m_EqualTo == null || !(node is JObject all)) return node;
            var found = new JObject();
            foreach (JProperty p in all.Properties())
            {
                JToken value = m_OrderByChild == null ? p.Name : LocalStore.Find(p.Value, m_OrderByChild);
                if (value is JValue v && v.Type == JTokenType.String && (string)v == m_EqualTo) found[p.Name] = p.Value;
            }
            return found.Count > 0 ? found : null;
        }
    }

    public class DatabaseReference : Query
    {
        internal DatabaseReference(string path) : base(path) { }

        public string Key => m_Path.Length == 0 ? null : m_Path.Substring(m_Path.LastIndexOf('/') + 1);
        public DatabaseReference Child(string path) => new DatabaseReference(LocalStore.Join(m_Path, path));
        public DatabaseReference Push() => Child(LocalStore.NextPushKey());

        public Task SetRawJsonValueAsync(string json) => Later.Do(() => { LocalStore.Put(m_Path, LocalStore.Parse(json)); LocalStore.Commit(); });

        public Task UpdateChildrenAsync(IDictionary<string, object> update) => Later.Do(() =>
        {
            foreach (var entry in update) LocalStore.Put(LocalStore.Join(m_Path, entry.Key), entry.Value == null ? null : JToken.FromObject(entry.Value));
            LocalStore.Commit();
        });
    }

    public class DataSnapshot
    {
        readonly JToken m_Value;
        internal DataSnapshot(JToken value) { m_Value = value; }

        public bool HasChildren => m_Value is JObject o && o.Count > 0;
        public IEnumerable<DataSnapshot> Children =>
            m_Value is JObject o ? LocalStore.Ordered(o).Select(p => new DataSnapshot(p.Value)).ToList() : new List<DataSnapshot>();
        public bool HasChild(string path) => LocalStore.Find(m_Value, path) != null;
        public DataSnapshot Child(string path) => new DataSnapshot(LocalStore.Find(m_Value, path));
        public string GetRawJsonValue() => m_Value == null ? null : LocalStore.Export(m_Value).ToString(Formatting.None);
    }

    internal static class LocalStore
    {
        static JObject s_Root;
        static LocalStore() { Engine.OnReset += () => s_Root = null; }

        static string FilePath => Path.Combine(Application.persistentDataPath, "firebase_db.json");

        static JObject Root
        {
            get
            {
                if (s_Root != null) return s_Root;
                string path = File.Exists(FilePath) ? FilePath : Path.Combine(AppContext.BaseDirectory, "data", "seed.json");
                return s_Root = (File.Exists(path) ? Import(Parse(File.ReadAllText(path))) as JObject : null) ?? new JObject();
            }
        }

        internal static JToken Parse(string json)
        {
            using var reader = new JsonTextReader(new StringReader(json)) { DateParseHandling = DateParseHandling.None };
            return JToken.ReadFrom(reader);
        }

        internal static string Join(string path, string child) => string.Join("/", Split(path).Concat(Split(child)));
        static string[] Split(string path) => path.Split('/', StringSplitOptions.RemoveEmptyEntries);

        internal static JToken Get(string path) => Find(Root, path);

        internal static JToken Find(JToken node, string path)
        {
            foreach (string key in Split(path)) node = (node as JObject)?[key];
            return node;
        }

        // Puts a value (null = remove) at a path; Commit then tidies the tree and writes the file.
        internal static void Put(string path, JToken value)
        {
            string[] keys = Split(path);
            if (keys.Length == 0) { s_Root = value as JObject ?? new JObject(); return; }
            JObject parent = Root;
            foreach (string key in keys.Take(keys.Length - 1))
            {
                if (!(parent[key] is JObject next)) parent[key] = next = new JObject();
                parent = next;
            }
            if (value == null) parent.Remove(keys[^1]); else parent[keys[^1]] = value;
        }

        internal static void Commit()
        {
            s_Root = Import(Root) as JObject ?? new JObject();
            File.WriteAllText(FilePath, s_Root.ToString(Formatting.Indented));
        }

        internal static string NextPushKey()
        {
            long next = (Root["__push"]?.Value<long>() ?? 0) + 1;
            Root["__push"] = next;
            return "-P" + next.ToString("D18");
        }

        static bool IsIndex(string key) => int.TryParse(key, out int i) && i >= 0 && i.ToString() == key;

        internal static IEnumerable<JProperty> Ordered(JObject o) => o.Properties()
            .OrderBy(p => IsIndex(p.Name) ? 0 : 1).ThenBy(p => IsIndex(p.Name) ? int.Parse(p.Name) : 0).ThenBy(p => p.Name, StringComparer.Ordinal);

        // Stored form: arrays become objects keyed by index; nulls and empty objects/arrays are dropped (null if nothing is left).
        static JToken Import(JToken token)
        {
            if (token == null || token.Type == JTokenType.Null) return null;
            if (token is JValue) return token.DeepClone();
            var items = token is JArray array ? array.Select((v, i) => (i.ToString(), v)) : ((JObject)token).Properties().Select(p => (p.Name, p.Value));
            var result = new JObject();
            foreach (var (key, value) in items)
                if (Import(value) is JToken kept) result[key] = kept;
            return result.Count > 0 ? result : null;
        }

        // Read form: an object whose keys are indexes (no more than half missing) is given back as an array.
        internal static JToken Export(JToken token)
        {
            if (!(token is JObject o)) return token.DeepClone();
            List<JProperty> props = Ordered(o).ToList();
            if (props.Count > 0 && props.All(p => IsIndex(p.Name)) && int.Parse(props[^1].Name) < 2 * props.Count)
            {
                var array = new JArray();
                foreach (JProperty p in props)
                {
                    while (array.Count < int.Parse(p.Name)) array.Add(JValue.CreateNull());
                    array.Add(Export(p.Value));
                }
                return array;
            }
            var result = new JObject();
            foreach (JProperty p in props) result[p.Name] = Export(p.Value);
            return result;
        }
    }
}
