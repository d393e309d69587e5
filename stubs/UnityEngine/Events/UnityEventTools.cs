// Stand-in for UnityEditor.Events.UnityEventTools (not Unity's code): lets the host wire persistent
// listeners as the inspector would; they are copied with the object by Instantiate.
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) { unityEvent.AddPersistent(call, false, null); }
        public static void AddPersistentListener<T0>(UnityEvent<T0> unityEvent, UnityAction<T0> call) { unityEvent.AddPersistent(call, false, null); }
        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) { unityEvent.AddPersistent(call, true, argument); }
    }
}
