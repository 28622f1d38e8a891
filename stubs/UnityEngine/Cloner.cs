// Stand-in for Unity's object cloning behind Object.Instantiate (internal helper): copies a GameObject
// hierarchy with its components. Component fields are copied as Unity serializes them (public or
// [SerializeField], plain values, strings, Object references remapped into the copy, arrays and Lists);
// values a stand-in prefab file set on a template are applied again to its copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        private static readonly Dictionary<Type, List<FieldInfo>> sFields = new Dictionary<Type, List<FieldInfo>>();

        internal static GameObject CloneGameObject(GameObject source, Dictionary<Object, Object> map, bool asTemplate)
        {
            if (map == null) map = new Dictionary<Object, Object>();
            bool fromTemplate = !source.mInScene;
            GameObject root = CloneTree(source, map, !asTemplate);
            root.mName = source.mName + "(Clone)";
            root.transform.mLocalPosition = source.transform.position;
            root.transform.mLocalRotation = source.transform.rotation;

            foreach (KeyValuePair<Object, Object> pair in map)
            {
                Component from = pair.Key as Component;
                if (from == null || from is Transform) continue;
                Component to = (Component)pair.Value;
                CopyFields(from, to, map);
            }
            if (fromTemplate)
            {
                foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
                {
                    Component from = pair.Key as Component;
                    if (from == null || from.mPrefabValues == null) continue;
                    Component to = (Component)pair.Value;
                    to.mPrefabValues = from.mPrefabValues;
                    foreach (KeyValuePair<MemberInfo, object> value in from.mPrefabValues) PrefabFile.SetMember(to, value.Key, value.Value);
                }
            }

            if (!asTemplate)
            {
                foreach (Object o in map.Values)
                {
                    MonoBehaviour mb = o as MonoBehaviour;
                    if (mb != null) FrameLoop.Register(mb);
                }
                root.SyncHierarchy();
            }
            return root;
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map, bool inScene)
        {
            GameObject copy = new GameObject(source.mName, inScene, source.transform is RectTransform);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.mActiveSelf = source.mActiveSelf;
            map[source] = copy;
            Transform t = copy.transform;
            t.CopyFrom(source.transform);
            t.mParent = null;
            t.mChildren.Clear();
            map[source.transform] = t;
            foreach (Component c in source.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.mGameObject = copy;
                copy.mComponents.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.mChildren)
            {
                GameObject childCopy = CloneTree(child.gameObject, map, inScene);
                childCopy.transform.mParent = t;
                t.mChildren.Add(childCopy.transform);
            }
            return copy;
        }

        private static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> list;
            if (sFields.TryGetValue(type, out list)) return list;
            list = new List<FieldInfo>();
            Assembly engine = typeof(Object).Assembly;
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField), true) || t.Assembly == engine;
                    if (serialized) list.Add(f);
                }
            }
            sFields[type] = list;
            return list;
        }

        private static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                object value = f.GetValue(from);
                object copied;
                if (TryCopyValue(f.FieldType, value, map, out copied)) f.SetValue(to, copied);
            }
        }

        private static object MapObject(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            Object mapped;
            if (o != null && map.TryGetValue(o, out mapped)) return mapped;
            return value;
        }

        private static bool TryCopyValue(Type type, object value, Dictionary<Object, Object> map, out object copied)
        {
            copied = value;
            // Any struct is copied whole here, while Unity copies a custom struct only if it is
            // marked [Serializable], and then only its serialized fields.
            if (type.IsValueType || type == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(type))
            {
                copied = MapObject(value, map);
                return true;
            }
            if (value == null) return false;
            if (type.IsArray)
            {
                Type element = type.GetElementType();
                // An array whose elements are not plain is left as the new component's constructor
                // set it, while Unity copies arrays of [Serializable] classes element by element.
                if (!IsPlain(element)) return false;
                Array src = (Array)value;
                Array dst = Array.CreateInstance(element, src.Length);
                for (int i = 0; i < src.Length; i++) dst.SetValue(MapObject(src.GetValue(i), map), i);
                copied = dst;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                if (!IsPlain(type.GetGenericArguments()[0])) return false;
                IList dst = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) dst.Add(MapObject(item, map));
                copied = dst;
                return true;
            }
            // Other reference types, such as [Serializable] classes that Unity copies field by
            // field, are not copied, so the copy keeps what its constructor set.
            return false;
        }

        private static bool IsPlain(Type type)
        {
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type);
        }
    }
}
