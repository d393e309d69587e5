// Stand-in for Unity's coroutines and yield instructions (not Unity's code).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float waitUntil = -1f;
        public float waitTime;
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (waitUntil < 0f) waitUntil = Time.realtimeSinceStartup + waitTime;
                bool waiting = Time.realtimeSinceStartup < waitUntil - 1e-5f;
                if (!waiting) waitUntil = -1f;
                return waiting;
            }
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Unlike Unity's, this operation has no progress, no completed event and no
        /// allowSceneActivation.
        /// </summary>
        public bool isDone { get; private set; }

        internal void Complete() { isDone = true; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object waitFor;
        float resumeTime;
        int yieldFrame;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop()
        {
            done = true;
            stack.Clear();
        }

        internal bool Ready(bool endOfFrame)
        {
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Stop();
                return false;
            }
            if (waitFor is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Time.frameCount <= yieldFrame) return false;
            switch (waitFor)
            {
                case WaitForSeconds _: return Time.time >= resumeTime - 1e-5f;
                case Coroutine co: return co.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal void Step()
        {
            waitFor = null;
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (done) return;
                if (!more)
                {
                    stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait) resumeTime = Time.time + wait.m_Seconds;
                waitFor = current;
                yieldFrame = Time.frameCount;
                return;
            }
            done = true;
        }
    }
}
