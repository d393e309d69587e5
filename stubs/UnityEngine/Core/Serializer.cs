// Stand-in for Unity's serialisation as Instantiate uses it (not Unity's code): a clone is built
// with its constructor, then the serialised fields are copied, references inside the copied
// hierarchy pointed at their copies; the clone wakes once all is in place.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Serializer
    {
        const BindingFlags InstanceFields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static Object Clone(Object original, Transform parent, bool worldSpace, Tuple<Vector3, Quaternion> pose)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (original is ScriptableObject so)
            {
                ScriptableObject copy = (ScriptableObject)Activator.CreateInstance(original.GetType(), true);
                Engine.Build(() =>
                {
                    Engine.Defer(copy);
                    CopyFields(so, copy, new Dictionary<object, object>());
                    copy.name = original.name + "(Clone)";
                });
                return copy;
            }
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject clone = null;
            Engine.Build(() =>
            {
                clone = CloneHierarchy(source, map);
                foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
                {
                    if (!(pair.Key is Component from) || from is Transform) continue;
                    if (from is ISerializationCallbackReceiver before) before.OnBeforeSerialize();
                    CopyFields(from, pair.Value, map);
                    if (pair.Value is ISerializationCallbackReceiver after) after.OnAfterDeserialize();
                }
                clone.name = source.name + "(Clone)";
                Transform t = clone.transform;
                if (pose != null)
                {
                    t.SetParent(parent, false);
                    t.position = pose.Item1;
                    t.rotation = pose.Item2;
                }
                else if (parent == null)
                {
                    t.position = source.transform.position;
                    t.rotation = source.transform.rotation;
                }
                else
                {
                    t.SetParent(parent, false);
                    if (worldSpace)
                    {
                        t.position = source.transform.position;
                        t.rotation = source.transform.rotation;
                    }
                }
            });
            return (Object)map[original];
        }

        static GameObject CloneHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = source.transform is RectTransform ? new GameObject(source.name, typeof(RectTransform)) : new GameObject(source.name);
            map[source] = copy;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_Active = source.m_Active;
            Transform from = source.transform, to = copy.transform;
            map[from] = to;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            if (from is RectTransform rect) CopyFields(rect, to, map);
            foreach (Component c in source.components)
            {
                if (c is Transform || !c) continue;
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                if (made is MonoBehaviour mb)
                {
                    Engine.behaviours.Add(mb);
                    Engine.Defer(mb);
                }
                else if (made is AudioSource) Engine.Defer(made);
                map[c] = made;
            }
            foreach (Transform child in from.children)
            {
                GameObject childCopy = CloneHierarchy(child.gameObject, map);
                Engine.roots.Remove(childCopy);
                childCopy.transform.m_Parent = to;
                to.children.Add(childCopy.transform);
            }
            return copy;
        }

        static bool IsScript(Type type)
        {
            return typeof(MonoBehaviour).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type);
        }

        // Unity's rule for scripts: public or [SerializeField], not [NonSerialized], of a type it serialises.
        // Engine components keep all their state.
        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            bool script = IsScript(type);
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                bool engineBase = t == typeof(MonoBehaviour) || t == typeof(Behaviour) || t == typeof(Component) || t == typeof(ScriptableObject) || t == typeof(Transform);
                foreach (FieldInfo f in t.GetFields(InstanceFields))
                {
                    if (f.IsNotSerialized || f.IsInitOnly || f.IsLiteral) continue;
                    if (engineBase)
                    {
                        if (f.Name == "m_Enabled") yield return f;
                        continue;
                    }
                    if (script && !IsSerializable(f)) continue;
                    // Backing fields of auto-properties are always left out for scripts here, even
                    // with [field: SerializeField], which Unity does serialise.
                    if (f.Name.Contains("k__BackingField") && script) continue;
                    yield return f;
                }
            }
        }

        static bool IsSerializable(FieldInfo f)
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
            return IsSerializableType(f.FieldType);
        }

        static bool IsSerializableType(Type type)
        {
            if (type.IsArray) return type.GetArrayRank() == 1 && IsSerializableElement(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableElement(type.GetGenericArguments()[0]);
            return IsSerializableElement(type);
        }

        static bool IsSerializableElement(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || typeof(Object).IsAssignableFrom(type)) return true;
            if (type.IsArray || (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))) return false;
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsAbstract) return false;
            if (type.Assembly == typeof(Object).Assembly && type.IsValueType) return true;
            return type.IsSerializable && !type.IsGenericTypeDefinition && type.Namespace != "System" && type.Namespace != "System.Collections.Generic";
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map, !IsScript(from.GetType())));
            }
        }

        static object CopyValue(object value, Type type, Dictionary<object, object> map, bool engine)
        {
            if (value == null) return null;
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            }
            if (value is Delegate del)
            {
                Delegate result = null;
                foreach (Delegate d in del.GetInvocationList())
                {
                    Delegate copy = d.Target != null && map.TryGetValue(d.Target, out object target) ? Delegate.CreateDelegate(d.GetType(), target, d.Method) : d;
                    result = Delegate.Combine(result, copy);
                }
                return result;
            }
            Type actual = value.GetType();
            if (actual.IsPrimitive || actual.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(actual.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), actual.GetElementType(), map, engine), i);
                return copy;
            }
            if (value is IList list && actual.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(actual);
                foreach (object item in list) copy.Add(CopyValue(item, actual.GetGenericArguments()[0], map, engine));
                return copy;
            }
            if (actual.IsSerializable || actual.Assembly == typeof(Object).Assembly)
            {
                if (actual.Assembly != typeof(Object).Assembly && actual.Namespace != null && actual.Namespace.StartsWith("System")) return value;
                // The copy keeps the runtime type of the value; Unity, without
                // [SerializeReference], rebuilds such an object as the field's declared type, so a
                // subclass instance there loses its own fields.
                object copy = actual.IsValueType ? Activator.CreateInstance(actual) : Activator.CreateInstance(actual, true);
                // Nested objects are followed with no depth limit here; Unity stops serialising
                // nested classes after ten levels.
                foreach (FieldInfo f in AllFields(actual))
                {
                    if (f.IsNotSerialized || f.IsLiteral) continue;
                    bool include = engine || actual.Assembly == typeof(Object).Assembly || f.IsPublic || f.GetCustomAttribute<SerializeField>() != null;
                    if (!include) continue;
                    f.SetValue(copy, CopyValue(f.GetValue(value), f.FieldType, map, engine || actual.Assembly == typeof(Object).Assembly));
                }
                return copy;
            }
            return value;
        }

        static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(InstanceFields)) yield return f;
            }
        }

        // As Unity deserialises a script: no serialised string, array, list or class is left null.
        public static void FillDefaults(Object obj)
        {
            if (!IsScript(obj.GetType())) return;
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                if (f.GetValue(obj) != null) continue;
                Type type = f.FieldType;
                if (type == typeof(string)) f.SetValue(obj, "");
                else if (type.IsArray) f.SetValue(obj, Array.CreateInstance(type.GetElementType(), 0));
                else if (!typeof(Object).IsAssignableFrom(type) && !type.IsValueType && type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
                {
                    f.SetValue(obj, Activator.CreateInstance(type, true));
                }
            }
        }
    }
}
