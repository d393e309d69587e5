// Stand-in for UnityEngine.ScriptableObject (not Unity's code): an asset script; Awake and
// OnEnable run when it is created, after its fields are in place when it is built as an asset.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        [NonSerialized] bool awoken;

        public static T CreateInstance<T>() where T : ScriptableObject { return (T)CreateInstance(typeof(T)); }

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            if (Engine.Deferring) Engine.Defer(so);
            else so.Wake();
            return so;
        }

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Send("Awake");
            Send("OnEnable");
        }

        void Send(string message)
        {
            System.Reflection.MethodInfo method = null;
            for (Type t = GetType(); t != null && method == null && t != typeof(ScriptableObject); t = t.BaseType)
            {
                method = t.GetMethod(message, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            method?.Invoke(this, null);
        }
    }
}
