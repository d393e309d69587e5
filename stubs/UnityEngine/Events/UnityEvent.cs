// Stand-in for UnityEngine.Events (UnityAction, UnityEvent) (not Unity's code): persistent listeners
// (wired as in the inspector) are serialised and copied by Instantiate, runtime ones are not.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    /// <summary>
    /// Only the zero- and one-argument forms exist here; Unity also has UnityAction and UnityEvent
    /// with two to four arguments.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    internal class PersistentCall
    {
        public Delegate method;
        public bool hasArgument;
        public object argument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] List<Delegate> m_Calls = new List<Delegate>();

        // As Unity: a listener whose target object has been destroyed is skipped.
        internal static bool AllowInvoke(Delegate call)
        {
            object target = call.Target;
            if (target is Object obj) return obj;
            return true;
        }

        internal void AddPersistent(Delegate method, bool hasArgument, object argument)
        {
            m_PersistentCalls.Add(new PersistentCall { method = method, hasArgument = hasArgument, argument = argument });
        }

        internal void AddCall(Delegate call)
        {
            if (call != null) m_Calls.Add(call);
        }

        internal void RemoveCall(Delegate call)
        {
            m_Calls.RemoveAll(c => c.Equals(call));
        }

        // Persistent calls first, then runtime ones, each list as it was when the event fired.
        internal void InvokePersistent(object[] args)
        {
            foreach (PersistentCall call in m_PersistentCalls.ToArray())
            {
                if (call.method == null || !AllowInvoke(call.method)) continue;
                int count = call.method.Method.GetParameters().Length;
                object[] values = call.hasArgument ? new[] { call.argument } : count == args.Length ? args : new object[0];
                try
                {
                    call.method.DynamicInvoke(values);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException ?? e).Throw();
                }
            }
        }

        internal List<Delegate> RuntimeCalls()
        {
            return m_Calls.FindAll(AllowInvoke);
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { AddCall(call); }
        public void RemoveListener(UnityAction call) { RemoveCall(call); }

        public void Invoke()
        {
            InvokePersistent(new object[0]);
            foreach (Delegate call in RuntimeCalls()) ((UnityAction)call)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddCall(call); }
        public void RemoveListener(UnityAction<T0> call) { RemoveCall(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(new object[] { arg0 });
            foreach (Delegate call in RuntimeCalls()) ((UnityAction<T0>)call)(arg0);
        }
    }
}
