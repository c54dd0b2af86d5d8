// Stand-in for UnityEngine.Object: name, Unity's fake-null (a destroyed object compares equal to null),
// Instantiate (deep clone of a GameObject hierarchy with reference remapping), Destroy, DontDestroyOnLoad, FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name;
        internal bool m_Destroyed;

        public string name
        {
            get => this is Component c ? c.gameObject.m_Name : m_Name;
            set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
        }

        static bool IsNull(Object o) => (object)o == null || o.m_Destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && IsNull(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public static void Destroy(Object obj, float t = 0f) { if (!IsNull(obj)) Engine.ScheduleDestroy(obj, t); }
        public static void DestroyImmediate(Object obj) { if (!IsNull(obj)) Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object is marked here, even one that has a parent, while Unity keeps only root
            // objects across scene loads and just logs a warning for a child.
            if (go != null) go.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject root in Engine.s_Roots.ToArray())
            {
                T found = Find<T>(root);
                if (found != null) return found;
            }
            return null;
        }

        static T Find<T>(GameObject go) where T : Object
        {
            if (!go.m_Active || go.m_Destroyed) return null;
            foreach (Component c in go.m_Components) if (c is T t) return t;
            foreach (Transform child in go.transform.m_Children)
            {
                T found = Find<T>(child.gameObject);
                if (found != null) return found;
            }
            return null;
        }

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, true, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, null);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Clone(original, parent, worldPositionStays, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, true, (position, rotation));

        static T Clone<T>(T original, Transform parent, bool worldStays, (Vector3 pos, Quaternion rot)? place) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                // An object that is neither a GameObject nor a component is copied by
                // MemberwiseClone here, so its lists and class fields stay shared with the
                // original, while Unity's Instantiate gives the copy its own copies of the
                // serialized data.
                var copy = (Object)original.MemberwiseClone();
                copy.m_Name = original.m_Name + "(Clone)";
                return (T)copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            GameObject go = CloneTree(srcGo, map, pairs);
            go.m_Name = srcGo.m_Name + "(Clone)";
            foreach (var (from, to) in pairs)
            {
                if (from is Behaviour fb) ((Behaviour)to).m_Enabled = fb.m_Enabled;
                CopyFields(from, to, map, 0);
            }
            Transform st = srcGo.transform, t = go.transform;
            Vector3 worldPos = st.position, worldScale = st.lossyScale;
            Quaternion worldRot = st.rotation;
            t.AttachTo(parent);
            if (place != null) { t.position = place.Value.pos; t.rotation = place.Value.rot; }
            else if (worldStays) t.SetWorld(worldPos, worldRot, worldScale);
            if (go.activeInHierarchy) Engine.Activate(go);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.m_Name, false) { m_Active = src.m_Active };
            map[src] = go;
            RectTransform s = (RectTransform)src.transform, d = (RectTransform)go.transform;
            map[s] = d;
            d.m_LocalPosition = s.m_LocalPosition; d.m_LocalRotation = s.m_LocalRotation; d.m_LocalScale = s.m_LocalScale;
            d.m_SizeDelta = s.m_SizeDelta; d.m_OffsetMin = s.m_OffsetMin; d.m_OffsetMax = s.m_OffsetMax;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform) continue;
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform child in s.m_Children)
            {
                GameObject cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.m_Parent = d;
                d.m_Children.Add(cc.transform);
            }
            return go;
        }

        // Unity's serialization rules for the game's own types (public or [SerializeField], serializable field types);
        // the engine stand-ins (types with a namespace) copy all their state, as Unity's native objects do.
        static readonly object Skip = new object();

        static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
        {
            for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
                 && t != typeof(Component) && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                bool engine = t.Namespace != null;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && (f.IsInitOnly || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !Serializable(f.FieldType))) continue;
                    object v = CopyValue(f.GetValue(from), map, depth);
                    if (v != Skip) f.SetValue(to, v);
                }
            }
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.Assembly != typeof(Object).Assembly) return false;
            return t.Namespace != null || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<object, object> map, int depth)
        {
            // A null field stays null in the copy here, while Unity's Instantiate gives a null
            // string, list or serializable class field a new empty value.
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Delegate d)
            {
                Delegate r = null;
                foreach (Delegate x in d.GetInvocationList())
                    r = Delegate.Combine(r, x.Target != null && map.TryGetValue(x.Target, out object nt) ? Delegate.CreateDelegate(x.GetType(), nt, x.Method) : x);
                return r;
            }
            if (depth > 10) return Skip;
            if (v is Array a)
            {
                if (a.Rank != 1) return a.Clone();
                Array n = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) { object e = CopyValue(a.GetValue(i), map, depth + 1); if (e != Skip) n.SetValue(e, i); }
                return n;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var n = (IList)Activator.CreateInstance(t);
                foreach (object e in (IList)v) { object c = CopyValue(e, map, depth + 1); n.Add(c == Skip ? null : c); }
                return n;
            }
            if (t.Assembly != typeof(Object).Assembly) return t.IsValueType ? v : Skip;
            if (t.IsValueType && t.Namespace != null) return v;
            object copy = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes) == null
                ? RuntimeHelpers.GetUninitializedObject(t) : Activator.CreateInstance(t, true);
            CopyFields(v, copy, map, depth + 1);
            return copy;
        }
    }
}
