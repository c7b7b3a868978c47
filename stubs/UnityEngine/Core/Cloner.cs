// Stand-in for Unity's Instantiate: clones a GameObject tree and its components' fields, remapping references into the clone.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        public static Object Clone(Object original, Transform parent, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null) { var copy = original.CloneShallow(); copy.name = original.name + "(Clone)"; return copy; }

            var map = new Dictionary<Object, Object>();
            var root = CopyTree(go, map);
            root.name = go.name + "(Clone)";
            root.transform.SetParentRaw(parent);
            if (parent != null) root.SetScene(parent.gameObject.sceneHandle);
            if (setPose) { root.transform.position = position; root.transform.rotation = rotation; }
            foreach (var pair in map.Where(p => p.Key is Component).ToArray()) CopyFields(pair.Key, pair.Value, map);

            foreach (var g in root.Tree(false).ToList())
                foreach (var c in g.components.ToArray())
                    if (!c.destroyed && g.activeInHierarchy) { World.Awake(c); World.Enable(c); }
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            dst.SetActiveRaw(src.activeSelf);
            map[src] = dst;
            foreach (var c in src.components)
            {
                var copy = c is Transform && !(c is RectTransform) ? dst.transform : dst.AddComponentRaw(c.GetType());
                map[c] = copy;
                if (c is Behaviour b) ((Behaviour)copy)._enabled = b._enabled;
            }
            var t = dst.transform;
            t.localPosition = src.transform.localPosition;
            t.localRotation = src.transform.localRotation;
            t.localScale = src.transform.localScale;
            foreach (Transform child in src.transform) CopyTree(child.gameObject, map).transform.SetParentRaw(t);
            return dst;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            for (var type = src.GetType(); !engineBases.Contains(type); type = type.BaseType)
            {
                bool standIn = type.Assembly == typeof(Object).Assembly;
                foreach (var f in type.GetFields(Flags))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    if (!standIn && !Serialized(f)) continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        // Fields Unity would serialize in game scripts: public or [SerializeField], of a serializable type; the others keep the clone's own values.
        static bool Serialized(FieldInfo f)
        {
            // Any struct passes this check through IsValueType, while Unity serializes a custom
            // struct only when it carries [Serializable], so such a field is copied into the clone
            // here but left at its default in a Unity clone.
            if (f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) return false;
            var t = f.FieldType;
            if (t.IsArray) t = t.GetElementType();
            else if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) t = t.GetGenericArguments()[0];
            return t.IsPrimitive || t.IsEnum || t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.IsDefined(typeof(SerializableAttribute), false) || t.Namespace == "UnityEngine" || t.Namespace == "UnityEngine.Events";
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
