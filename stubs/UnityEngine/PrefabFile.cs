// Stand-in for Unity's prefab assets (internal helper): reads the stand-in prefab file format.
// One line per object: "PATH COMPONENT COMPONENT(field=value,field=value) ..."; PATH "." is the root;
// '#' starts a comment line. Every object gets a RectTransform. Transform(...)/RectTransform(...) set
// values on the existing transform, GameObject(active=..,tag=..,layer=..,name=..) on the object.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    internal static class PrefabFile
    {
        private static readonly Dictionary<string, Type> sTypes = new Dictionary<string, Type>();

        internal static GameObject Load(string file, string rootName)
        {
            GameObject root = new GameObject(rootName, false, true);
            int lineNo = 0;
            foreach (string rawLine in File.ReadAllLines(file))
            {
                lineNo++;
                string line = rawLine.Trim();
                if (line.Length == 0 || line.StartsWith("#")) continue;
                List<string> tokens = Tokenize(line);
                GameObject go = root;
                if (tokens[0] != ".") go = GetOrCreate(root, tokens[0]);
                for (int i = 1; i < tokens.Count; i++)
                {
                    try
                    {
                        ApplyComponent(go, tokens[i]);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(file + ":" + lineNo + ": " + e.Message);
                    }
                }
            }
            return root;
        }

        private static List<string> Tokenize(string line)
        {
            List<string> tokens = new List<string>();
            int depth = 0;
            int start = -1;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (ch == '(') depth++;
                else if (ch == ')') depth--;
                bool space = char.IsWhiteSpace(ch) && depth == 0;
                if (!space && start < 0) start = i;
                if (space && start >= 0)
                {
                    tokens.Add(line.Substring(start, i - start));
                    start = -1;
                }
            }
            if (start >= 0) tokens.Add(line.Substring(start));
            return tokens;
        }

        private static GameObject GetOrCreate(GameObject root, string path)
        {
            Transform t = root.transform;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform child = t.Find(part);
                if (child == null)
                {
                    GameObject go = new GameObject(part, false, true);
                    go.transform.mParent = t;
                    t.mChildren.Add(go.transform);
                    child = go.transform;
                }
                t = child;
            }
            return t.gameObject;
        }

        private static void ApplyComponent(GameObject go, string token)
        {
            string typeName = token;
            string args = null;
            int paren = token.IndexOf('(');
            if (paren >= 0)
            {
                typeName = token.Substring(0, paren);
                args = token.Substring(paren + 1, token.LastIndexOf(')') - paren - 1);
            }
            object target;
            if (typeName == "GameObject")
            {
                target = go;
            }
            else if (typeName == "Transform" || typeName == "RectTransform")
            {
                target = go.transform;
            }
            else
            {
                Type type = FindType(typeName);
                if (type == null) throw new Exception("unknown component type " + typeName);
                target = go.AddComponent(type);
            }
            if (args == null) return;
            foreach (string pair in args.Split(','))
            {
                if (pair.Trim().Length == 0) continue;
                int eq = pair.IndexOf('=');
                string member = pair.Substring(0, eq).Trim();
                string text = pair.Substring(eq + 1).Trim();
                if (target is GameObject)
                {
                    SetGameObjectValue(go, member, text);
                    continue;
                }
                MemberInfo info = FindMember(target.GetType(), member);
                if (info == null) throw new Exception(target.GetType().Name + " has no field or property " + member);
                Type memberType = info is FieldInfo ? ((FieldInfo)info).FieldType : ((PropertyInfo)info).PropertyType;
                object value = Parse(memberType, text);
                SetMember(target, info, value);
                Component comp = target as Component;
                if (comp != null && !(comp is Transform))
                {
                    if (comp.mPrefabValues == null) comp.mPrefabValues = new List<KeyValuePair<MemberInfo, object>>();
                    comp.mPrefabValues.Add(new KeyValuePair<MemberInfo, object>(info, value));
                }
            }
        }

        private static void SetGameObjectValue(GameObject go, string member, string text)
        {
            switch (member)
            {
                case "active":
                    go.mActiveSelf = bool.Parse(text);
                    break;
                case "tag":
                    go.tag = text;
                    break;
                case "name":
                    go.name = text;
                    break;
                case "layer":
                    int layer;
                    go.layer = int.TryParse(text, out layer) ? layer : LayerMask.NameToLayer(text);
                    break;
                default:
                    throw new Exception("GameObject has no value " + member);
            }
        }

        internal static void SetMember(object target, MemberInfo info, object value)
        {
            FieldInfo field = info as FieldInfo;
            if (field != null) field.SetValue(target, value);
            else ((PropertyInfo)info).SetValue(target, value);
        }

        private static MemberInfo FindMember(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
                PropertyInfo prop = t.GetProperty(name, flags);
                if (prop != null && prop.CanWrite) return prop;
                FieldInfo field = t.GetField(name, flags);
                if (field != null) return field;
            }
            return null;
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (sTypes.TryGetValue(name, out found) && found != null) return found;
            found = null;
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = asm.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types;
                }
                foreach (Type t in types)
                {
                    if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract)
                    {
                        found = t;
                        break;
                    }
                }
                if (found != null) break;
            }
            sTypes[name] = found;
            return found;
        }

        private static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }

        private static object Parse(Type type, string text)
        {
            if (type == typeof(string)) return text;
            if (type == typeof(bool)) return bool.Parse(text);
            if (type == typeof(int)) return int.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(uint)) return uint.Parse(text, CultureInfo.InvariantCulture);
            if (type == typeof(float)) return F(text);
            if (type == typeof(double)) return double.Parse(text, CultureInfo.InvariantCulture);
            if (type.IsEnum) return Enum.Parse(type, text);
            string[] parts = text.Split(';');
            if (type == typeof(Vector2)) return new Vector2(F(parts[0]), F(parts[1]));
            if (type == typeof(Vector3)) return new Vector3(F(parts[0]), F(parts[1]), F(parts[2]));
            if (type == typeof(Color)) return new Color(F(parts[0]), F(parts[1]), F(parts[2]), parts.Length > 3 ? F(parts[3]) : 1f);
            throw new Exception("cannot read a value of type " + type.Name);
        }
    }
}
