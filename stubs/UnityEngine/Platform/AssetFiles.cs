// Stand-in for the Unity engine: reads an asset file as the player would find it imported. A .prefab is a
// GameObject built from JSON, .txt .json .xml .bytes .csv .lua a TextAsset, .png .jpg a blank Texture2D, .anim a
// blank AnimationClip, .ogg an AudioClip of a second's silence.
// The prefab JSON (every key optional):
// { "name": "X", "active": true, "layer": 0, "tag": "Untagged",
//   "position": [0,0,0], "rotation": [0,0,0] (Euler degrees), "scale": [1,1,1],
//   "components": [ { "type": "TypeName or Namespace.TypeName", "enabled": true, "fields": { "fieldName": value } } ],
//   "children": [ { same shape } ] }
// A serialized auto-property ([field: SerializeField]) is named as the property.
// A field value is a JSON number, bool or string for a primitive; a name or number for an enum; an array for T[]
// or List<T>; numbers [x,y,(z,w)] for Vector2/3/4, [r,g,b,(a)] for Color, Euler degrees for Quaternion; an object
// for a [Serializable] class or struct; "@res:Some/Path" for Resources.Load("Some/Path", field type); and
// "@path:child/grand" for that object of the same prefab or its component of the field type ("@path:" = root);
// "@path:child/grand#TypeName" for its component of that type. A UIButton's onClick list holds EventDelegates
// written as { "mTarget": "@path:...#TypeName", "mMethodName": "Handler" }, as the inspector saves them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    static class AssetFiles
    {
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Object Load(string file)
        {
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".prefab": return Prefab(File.ReadAllText(file), name);
                case ".ogg": return AudioClip.Create(name, 44100, 1, 44100, false);
                case ".txt": case ".json": case ".xml": case ".bytes": case ".csv": case ".lua":
                    return new TextAsset(File.ReadAllBytes(file)) { name = name };
                case ".png": case ".jpg": return new Texture2D(2, 2) { name = name };
                case ".anim": return new AnimationClip { name = name };
                default: return null;
            }
        }

        // UTF-8 text, without a byte order mark
        internal static string Text(byte[] bytes)
        {
            using (var reader = new StreamReader(new MemoryStream(bytes), Encoding.UTF8, true)) return reader.ReadToEnd();
        }

        internal static GameObject Prefab(string json, string name)
        {
            var options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument doc = JsonDocument.Parse(json, options))
            {
                var objects = new List<KeyValuePair<GameObject, JsonElement>>();
                var components = new List<KeyValuePair<Component, JsonElement>>();
                GameObject root = Build(doc.RootElement, null, name, objects, components);
                JsonElement v;
                foreach (var c in components)
                    if (c.Value.TryGetProperty("fields", out v)) Fill(c.Key, v, root);
                foreach (var c in components)
                    if (c.Key is Behaviour b && c.Value.TryGetProperty("enabled", out v)) b.enabled = v.GetBoolean();
                foreach (var o in objects)
                    if (o.Value.TryGetProperty("active", out v)) o.Key.SetActive(v.GetBoolean());
                return root;
            }
        }

        static GameObject Build(JsonElement node, GameObject parent, string name,
            List<KeyValuePair<GameObject, JsonElement>> objects, List<KeyValuePair<Component, JsonElement>> components)
        {
            JsonElement v;
            var go = new GameObject(node.TryGetProperty("name", out v) ? v.GetString() : name, true);
            if (parent != null) go.transform.SetParent(parent.transform, false);
            if (node.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
            if (node.TryGetProperty("tag", out v)) go.tag = v.GetString();
            Transform t = go.transform;
            if (node.TryGetProperty("position", out v)) t.localPosition = (Vector3)Convert(v, typeof(Vector3), null);
            if (node.TryGetProperty("rotation", out v)) t.localRotation = (Quaternion)Convert(v, typeof(Quaternion), null);
            if (node.TryGetProperty("scale", out v)) t.localScale = (Vector3)Convert(v, typeof(Vector3), null);
            objects.Add(new KeyValuePair<GameObject, JsonElement>(go, node));
            if (node.TryGetProperty("components", out v))
                foreach (JsonElement c in v.EnumerateArray())
                {
                    string typeName = c.GetProperty("type").GetString();
                    Type type = ComponentType(typeName);
                    if (type == null) { Debug.LogWarning("The component " + typeName + " of " + go.name + " is missing!"); continue; }
                    // a component that a RequireComponent already added, or the Transform, is taken as it is
                    Component component = go.m_Components.FirstOrDefault(x => x.GetType() == type && !components.Any(l => l.Key == x)) ?? go.AddComponent(type);
                    components.Add(new KeyValuePair<Component, JsonElement>(component, c));
                }
            if (node.TryGetProperty("children", out v))
                foreach (JsonElement child in v.EnumerateArray()) Build(child, go, "GameObject", objects, components);
            return go;
        }

        static Type ComponentType(string name)
        {
            Type type;
            if (s_Types.TryGetValue(name, out type)) return type;
            IEnumerable<Type> all = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
            {
                try { return a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null).ToArray(); }
            }).Where(x => typeof(Component).IsAssignableFrom(x)).ToList();
            type = all.FirstOrDefault(x => x.FullName == name) ?? all.FirstOrDefault(x => x.Name == name);
            return s_Types[name] = type;
        }

        static FieldInfo Field(Type type, string name)
        {
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    ?? t.GetField("<" + name + ">k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            return null;
        }

        // sets the fields of target named in the JSON object
        static void Fill(object target, JsonElement fields, GameObject root)
        {
            foreach (JsonProperty p in fields.EnumerateObject())
            {
                FieldInfo f = Field(target.GetType(), p.Name);
                try
                {
                    if (f == null) throw new MissingFieldException(target.GetType().Name, p.Name);
                    f.SetValue(target, Convert(p.Value, f.FieldType, root));
                }
                catch (Exception e) { Debug.LogError("Prefab field " + target.GetType().Name + "." + p.Name + ": " + e.Message); }
            }
        }

        static object Convert(JsonElement v, Type t, GameObject root)
        {
            if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@res:", StringComparison.Ordinal))
                return Resources.Load(v.GetString().Substring(5), t);
            if (v.ValueKind == JsonValueKind.String && v.GetString().StartsWith("@path:", StringComparison.Ordinal))
            {
                string[] link = v.GetString().Substring(6).Split('#');
                Transform found = root.transform.Find(link[0]);
                if (found == null) return null;
                if (link.Length > 1) return found.GetComponent(ComponentType(link[1]));
                return t.IsAssignableFrom(typeof(GameObject)) ? (object)found.gameObject : found.GetComponent(t);
            }
            if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
            if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
            if (t == typeof(bool)) return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
            if (t.IsPrimitive || t == typeof(decimal))
            {
                object raw = v.ValueKind == JsonValueKind.String ? v.GetString() : t == typeof(float) || t == typeof(double) ? v.GetDouble() : (object)v.GetDecimal();
                return System.Convert.ChangeType(raw, t, CultureInfo.InvariantCulture);
            }
            if (v.ValueKind == JsonValueKind.Array)
            {
                if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color) || t == typeof(Quaternion))
                {
                    float[] n = v.EnumerateArray().Select(x => x.GetSingle()).ToArray();
                    Func<int, float, float> at = (i, d) => i < n.Length ? n[i] : d;
                    if (t == typeof(Vector2)) return new Vector2(at(0, 0f), at(1, 0f));
                    if (t == typeof(Vector3)) return new Vector3(at(0, 0f), at(1, 0f), at(2, 0f));
                    if (t == typeof(Vector4)) return new Vector4(at(0, 0f), at(1, 0f), at(2, 0f), at(3, 0f));
                    if (t == typeof(Color)) return new Color(at(0, 0f), at(1, 0f), at(2, 0f), at(3, 1f));
                    return Quaternion.Euler(at(0, 0f), at(1, 0f), at(2, 0f));
                }
                if (t.IsArray)
                {
                    JsonElement[] items = v.EnumerateArray().ToArray();
                    Array array = Array.CreateInstance(t.GetElementType(), items.Length);
                    for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], t.GetElementType(), root), i);
                    return array;
                }
                if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                {
                    var list = (IList)Activator.CreateInstance(t);
                    foreach (JsonElement item in v.EnumerateArray()) list.Add(Convert(item, t.GetGenericArguments()[0], root));
                    return list;
                }
            }
            if (v.ValueKind == JsonValueKind.Object && !typeof(Object).IsAssignableFrom(t))
            {
                object value = Activator.CreateInstance(t, true);
                Fill(value, v, root);
                return value;
            }
            throw new FormatException("cannot make a " + t.Name + " of " + v.GetRawText());
        }
    }
}
