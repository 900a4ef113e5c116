// Stand-in for the copying behind Unity's Object.Instantiate (UnityEngine); plain C#, no engine.
// A copy of a GameObject copies its whole hierarchy: names, tags, layers, active flags, local transforms
// and every component with its serialized fields (public or [SerializeField], inherited ones included,
// not [NonSerialized], not readonly; plain values, Unity value types, references to engine objects, and
// arrays / List<T> of those, as Unity serializes them). References that point into the copied hierarchy
// are turned to the copies; all others are kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Copier
    {
        private static readonly Assembly StubAssembly = typeof(Object).Assembly;

        internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation, bool place)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject;
            if ((object)source == null && original is Component) source = ((Component)original).gameObject;
            if ((object)source == null) throw new NotSupportedException("Only GameObjects and components are copied: " + original);

            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source.transform, null, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields((Component)pair.Key, (Component)pair.Value, map);

            copy.name = source.name + "(Clone)";
            if (place)
            {
                copy.transform.localPosition = position;
                copy.transform.localRotation = rotation;
            }
            else
            {
                copy.transform.localPosition = source.transform.position;
                copy.transform.localRotation = source.transform.rotation;
            }
            Engine.EnterScene(copy.transform, true);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject original = source.gameObject;
            GameObject copy = new GameObject(original.name, false);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.active = original.active;
            copy.transform.localPosition = source.localPosition;
            copy.transform.localRotation = source.localRotation;
            copy.transform.localScale = source.localScale;
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            map[original] = copy;
            map[source] = copy.transform;
            foreach (Component c in original.components)
                if (!(c is Transform) && !c.destroyed) map[c] = copy.AddComponent(c.GetType());
            foreach (Transform child in source.children)
                if (!child.destroyed) CopyTree(child, copy.transform, map);
            return copy;
        }

        private static void CopyFields(Component source, Component copy, Dictionary<Object, Object> map)
        {
            if (source is Behaviour) ((Behaviour)copy).enabled = ((Behaviour)source).enabled;
            foreach (FieldInfo field in SerializedFields(source.GetType()))
            {
                object value;
                if (TryCopy(field.GetValue(source), field.FieldType, map, out value)) field.SetValue(copy, value);
            }
        }

        // The serialized fields of a component class, base classes included (the engine's own
        // bookkeeping in Object/Component/Behaviour/MonoBehaviour left out). In the stand-ins' own classes
        // every field not marked [NonSerialized] holds serialized state.
        internal static List<FieldInfo> SerializedFields(Type type)
        {
            List<FieldInfo> fields = new List<FieldInfo>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (t.Assembly == StubAssembly || f.IsPublic || f.IsDefined(typeof(SerializeField))) fields.Add(f);
                }
            }
            return fields;
        }

        // The copy of one serialized value; false for a type Unity does not serialize (the copy keeps
        // what its own initializer gave it).
        private static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object result)
        {
            result = value;
            if (typeof(Object).IsAssignableFrom(type))
            {
                Object reference = value as Object;
                Object mapped;
                if ((object)reference != null && map.TryGetValue(reference, out mapped)) result = mapped;
                return true;
            }
            if (value == null) return type == typeof(string);
            if (type.IsPrimitive || type.IsEnum || type == typeof(string)) return true;
            if (type.IsValueType) return type.Assembly == StubAssembly;
            if (type.IsArray && type.GetArrayRank() == 1)
            {
                Type element = type.GetElementType();
                Array source = (Array)value;
                Array array = Array.CreateInstance(element, source.Length);
                for (int i = 0; i < source.Length; i++)
                {
                    object item;
                    if (!TryCopy(source.GetValue(i), element, map, out item)) return false;
                    array.SetValue(item, i);
                }
                result = array;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type element = type.GetGenericArguments()[0];
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object entry in (IList)value)
                {
                    object item;
                    if (!TryCopy(entry, element, map, out item)) return false;
                    list.Add(item);
                }
                result = list;
                return true;
            }
            return false;
        }
    }
}
