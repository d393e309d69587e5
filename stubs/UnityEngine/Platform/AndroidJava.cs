// Stand-in for UnityEngine.AndroidJavaObject, AndroidJavaClass and AndroidJavaProxy (not Unity's
// code): the Java side is not here. Each call prints "java: <class or object> <member> <args>" and
// returns the type's default, or the answer a test set in AndroidJavaObject.Answers; getInstance
// and GetStatic of an object give a new AndroidJavaObject named after the member.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        // Tests: answers of the Java side by member name (e.g. "videoIsReady" -> true).
        public static readonly Dictionary<string, object> Answers = new Dictionary<string, object>();
        // Tests: every proxy handed to Java, so a test can call back through it.
        public static readonly List<AndroidJavaProxy> Proxies = new List<AndroidJavaProxy>();

        static AndroidJavaObject()
        {
            Engine.Resetting += () =>
            {
                Answers.Clear();
                Proxies.Clear();
            };
        }

        readonly string javaName;

        public AndroidJavaObject(string className, params object[] args) { javaName = className; }

        public override string ToString() { return javaName; }

        public void Dispose() { }

        public void Call(string methodName, params object[] args) { Send(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
        public void CallStatic(string methodName, params object[] args) { Send(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Result<T>(fieldName, new object[0]); }

        void Send(string member, object[] args)
        {
            List<string> parts = new List<string> { "java:", javaName, member };
            foreach (object arg in args ?? new object[0])
            {
                if (arg is AndroidJavaProxy proxy) Proxies.Add(proxy);
                parts.Add(Describe(arg));
            }
            Engine.Print(string.Join(" ", parts));
        }

        static string Describe(object arg)
        {
            switch (arg)
            {
                case null: return "null";
                case bool b: return b ? "true" : "false";
                case IFormattable f: return f.ToString(null, CultureInfo.InvariantCulture);
                default: return arg.ToString();
            }
        }

        T Result<T>(string member, object[] args)
        {
            Send(member, args);
            if (Answers.TryGetValue(member, out object answer) && answer is T value) return value;
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(member);
            return default(T);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface) { this.javaInterface = javaInterface; }

        public override string ToString() { return javaInterface; }

        // As Java calls an interface method: the proxy's method of that name, found by reflection.
        public virtual AndroidJavaObject Invoke(string methodName, object[] args)
        {
            args = args ?? new object[0];
            for (Type t = GetType(); t != null && t != typeof(AndroidJavaProxy); t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != methodName || method.GetParameters().Length != args.Length) continue;
                    try
                    {
                        return method.Invoke(this, args) as AndroidJavaObject;
                    }
                    catch (TargetInvocationException e)
                    {
                        ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                    }
                }
            }
            Debug.LogError("No such proxy method: " + GetType().Name + "." + methodName);
            return null;
        }
    }
}
