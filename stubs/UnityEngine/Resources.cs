// Stand-in for Unity's Resources (UnityEngine); plain C#, no engine. Load(name) builds the prefab asset
// from the data file <AppContext.BaseDirectory>/Resources/<name>.json (src/Resources, copied to the
// output) and keeps it by name; a name with no file gives null. An asset is not in the scene (no
// messages, not found by Find) until Object.Instantiate copies it.
//
// The data file (System.Text.Json; comments and trailing commas allowed):
// {
//   "name": "MSPickupFirstAid",                         optional, default the file name
//   "tag": "Untagged", "layer": 0, "active": true,      optional
//   "position": [0,0,0], "rotation": [0,0,0], "scale": [1,1,1],   local, optional; rotation in euler degrees
//   "components": [ { "type": "BoxCollider2D", "isTrigger": true, "size": [1,1] }, ... ],
//   "children": [ { "name": "Weapon", "components": [ ... ], "children": [ ... ] }, ... ]
// }
// "type" is a component class name, simple (e.g. "SpriteRenderer") or full ("BetterTags.Tag"), looked up
// in all loaded assemblies. Every other key sets the public or [SerializeField] field, or the public
// settable property, of that name: numbers, bools and strings as they are; an enum by member name;
// Vector2 / Vector3 / Color / Color32 as arrays ([x,y], [x,y,z], [r,g,b(,a)]), Quaternion as euler
// degrees [x,y,z]; an asset type (Sprite, AudioClip, Material, Texture2D, Mesh) from a string: the blank
// placeholder of that name (one per type and name); a GameObject, Transform or other component type from
// "#" (the prefab's root), "#Child/Grandchild" (the object at that path of child names) or "@Name" (the
// prefab Resources.Load("Name")), a component meaning that object's component of the field's type;
// arrays and List<T> as JSON arrays of those; null for null.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        private static readonly Dictionary<(Type, string), Object> placeholders = new Dictionary<(Type, string), Object>();
        private static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

        public static Object Load(string path)
        {
            GameObject prefab;
            if (prefabs.TryGetValue(path, out prefab)) return prefab;
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file)) return null;
            JsonDocumentOptions options = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(file), options))
            {
                Builder builder = new Builder(file);
                prefab = builder.Build(document.RootElement, null, Path.GetFileName(path));
                prefabs[path] = prefab; // before the fields, so a prefab may name itself
                builder.SetFields();
            }
            return prefab;
        }

        internal static void Reset()
        {
            prefabs.Clear();
            placeholders.Clear();
        }

        // The blank asset of that type and name (Texture means Texture2D).
        internal static Object Placeholder(Type type, string name)
        {
            if (type == typeof(Texture)) type = typeof(Texture2D);
            Object asset;
            if (!placeholders.TryGetValue((type, name), out asset))
            {
                asset = (Object)Activator.CreateInstance(type, true);
                asset.name = name;
                placeholders[(type, name)] = asset;
            }
            return asset;
        }

        // A component class by full or simple name, in any loaded assembly (or, failing that, in the
        // program's folder: the game's assembly may not be loaded yet).
        internal static Type ComponentType(string name)
        {
            Type found;
            if (types.TryGetValue(name, out found)) return found;
            found = Search(name);
            if (found == null)
            {
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                    try { Assembly.Load(AssemblyName.GetAssemblyName(dll)); } catch (Exception) { }
                found = Search(name);
            }
            if (found != null) types[name] = found;
            return found;
        }

        private static Type Search(string name)
        {
            Type bySimpleName = null;
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] all;
                try { all = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { all = e.Types; }
                foreach (Type t in all)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t) || t.IsAbstract) continue;
                    if (t.FullName == name) return t;
                    if (t.Name == name && bySimpleName == null) bySimpleName = t;
                }
            }
            return bySimpleName;
        }

        private sealed class Builder
        {
            private readonly string file;
            private GameObject root;
            private readonly List<KeyValuePair<Component, JsonElement>> pending = new List<KeyValuePair<Component, JsonElement>>();

            public Builder(string file) { this.file = file; }

            public GameObject Build(JsonElement data, Transform parent, string defaultName)
            {
                JsonElement value;
                string name = data.TryGetProperty("name", out value) ? value.GetString() : defaultName;
                GameObject go = new GameObject(name, false);
                if (root == null) root = go;
                if (data.TryGetProperty("tag", out value)) go.tag = value.GetString();
                if (data.TryGetProperty("layer", out value)) go.layer = value.GetInt32();
                if (data.TryGetProperty("active", out value)) go.active = value.GetBoolean();
                if (data.TryGetProperty("position", out value)) go.transform.localPosition = (Vector3)Convert(value, typeof(Vector3));
                if (data.TryGetProperty("rotation", out value)) go.transform.localRotation = (Quaternion)Convert(value, typeof(Quaternion));
                if (data.TryGetProperty("scale", out value)) go.transform.localScale = (Vector3)Convert(value, typeof(Vector3));
                if (parent != null)
                {
                    go.transform.parentTransform = parent;
                    parent.children.Add(go.transform);
                }
                if (data.TryGetProperty("components", out value))
                {
                    foreach (JsonElement entry in value.EnumerateArray())
                    {
                        string typeName = entry.GetProperty("type").GetString();
                        Type type = ComponentType(typeName);
                        if (type == null) throw Fail("no component class named " + typeName);
                        Component component = type == typeof(Transform) ? go.transform : go.AddComponent(type);
                        pending.Add(new KeyValuePair<Component, JsonElement>(component, entry));
                    }
                }
                if (data.TryGetProperty("children", out value))
                    foreach (JsonElement child in value.EnumerateArray()) Build(child, go.transform, "GameObject");
                return go;
            }

            public void SetFields()
            {
                foreach (KeyValuePair<Component, JsonElement> entry in pending)
                    foreach (JsonProperty property in entry.Value.EnumerateObject())
                        if (property.Name != "type") Set(entry.Key, property.Name, property.Value);
            }

            private void Set(Component component, string name, JsonElement value)
            {
                foreach (FieldInfo field in Copier.SerializedFields(component.GetType()))
                {
                    if (field.Name != name || !(field.IsPublic || field.IsDefined(typeof(SerializeField)))) continue;
                    field.SetValue(component, Convert(value, field.FieldType));
                    return;
                }
                PropertyInfo property = component.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public);
                if (property != null && property.SetMethod != null && property.SetMethod.IsPublic)
                {
                    property.SetValue(component, Convert(value, property.PropertyType));
                    return;
                }
                if (component is Behaviour && name == "enabled")
                {
                    ((Behaviour)component).enabled = value.GetBoolean();
                    return;
                }
                throw Fail(component.GetType().Name + " has no field or settable property " + name);
            }

            private object Convert(JsonElement value, Type type)
            {
                if (value.ValueKind == JsonValueKind.Null) return type.IsValueType ? Activator.CreateInstance(type) : null;
                if (type == typeof(string)) return value.GetString();
                if (type == typeof(bool)) return value.GetBoolean();
                if (type == typeof(int)) return value.GetInt32();
                if (type == typeof(float)) return value.GetSingle();
                if (type == typeof(double)) return value.GetDouble();
                if (type == typeof(long)) return value.GetInt64();
                if (type == typeof(byte)) return value.GetByte();
                if (type.IsEnum)
                    return value.ValueKind == JsonValueKind.String ? Enum.Parse(type, value.GetString()) : Enum.ToObject(type, value.GetInt32());
                if (type == typeof(Vector2)) return new Vector2(Number(value, 0, 0f), Number(value, 1, 0f));
                if (type == typeof(Vector3)) return new Vector3(Number(value, 0, 0f), Number(value, 1, 0f), Number(value, 2, 0f));
                if (type == typeof(Quaternion)) return Quaternion.Euler(Number(value, 0, 0f), Number(value, 1, 0f), Number(value, 2, 0f));
                if (type == typeof(Color)) return new Color(Number(value, 0, 0f), Number(value, 1, 0f), Number(value, 2, 0f), Number(value, 3, 1f));
                if (type == typeof(Color32))
                    return new Color32((byte)Number(value, 0, 0f), (byte)Number(value, 1, 0f), (byte)Number(value, 2, 0f), (byte)Number(value, 3, 255f));
                if (type.IsArray)
                {
                    Type element = type.GetElementType();
                    Array array = Array.CreateInstance(element, value.GetArrayLength());
                    int i = 0;
                    foreach (JsonElement item in value.EnumerateArray()) array.SetValue(Convert(item, element), i++);
                    return array;
                }
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                {
                    Type element = type.GetGenericArguments()[0];
                    IList list = (IList)Activator.CreateInstance(type);
                    foreach (JsonElement item in value.EnumerateArray()) list.Add(Convert(item, element));
                    return list;
                }
                if (typeof(Object).IsAssignableFrom(type) && value.ValueKind == JsonValueKind.String)
                    return Reference(value.GetString(), type);
                throw Fail("cannot read " + value.GetRawText() + " as " + type.Name);
            }

            private Object Reference(string text, Type type)
            {
                bool isObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
                if (!isObject) return Placeholder(type, text);
                GameObject go;
                if (text.StartsWith("#"))
                {
                    go = root;
                    if (text.Length > 1)
                    {
                        foreach (string part in text.Substring(1).Split('/'))
                        {
                            Transform next = null;
                            foreach (Transform child in go.transform.children)
                                if (child.go.name == part) { next = child; break; }
                            if (next == null) throw Fail("no child " + text);
                            go = next.go;
                        }
                    }
                }
                else if (text.StartsWith("@"))
                {
                    go = Load(text.Substring(1)) as GameObject;
                    if (go == null) throw Fail("no prefab " + text);
                }
                else throw Fail("a GameObject or component is written \"#path\" or \"@Prefab\", not " + text);
                if (type == typeof(GameObject)) return go;
                Component component = go.GetComponent(type);
                if (component == null) throw Fail(text + " has no " + type.Name);
                return component;
            }

            private static float Number(JsonElement array, int index, float otherwise)
            {
                return index < array.GetArrayLength() ? array[index].GetSingle() : otherwise;
            }

            private Exception Fail(string what) { return new InvalidDataException(file + ": " + what); }
        }
    }
}
