// Stand-in for the Unity engine: coroutines and yield instructions
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Root;
        internal string m_Method;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal float m_WaitUntil;
        internal int m_Frame;
        internal bool m_Done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitUntil(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return !m_Predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_Predicate;
        public WaitWhile(Func<bool> predicate) { m_Predicate = predicate; }
        public override bool keepWaiting { get { return m_Predicate(); } }
    }

    static class Coroutines
    {
        internal enum Phase { Fixed, Update, EndOfFrame }

        static readonly List<Coroutine> s_All = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Coroutine c = new Coroutine { m_Owner = owner, m_Root = routine, m_Method = method };
            c.m_Stack.Push(routine);
            s_All.Add(c);
            Advance(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_All)
            {
                if (c.m_Owner == (object)owner && !c.m_Done && match(c)) c.m_Done = true;
            }
        }

        internal static void StopAll(MonoBehaviour owner) { Stop(owner, c => true); }

        internal static void Clear() { s_All.Clear(); }

        static void Advance(Coroutine c)
        {
            while (!c.m_Done)
            {
                if (!Object.Alive(c.m_Owner) || !c.m_Owner.gameObject.activeInHierarchy)
                {
                    c.m_Done = true;
                    return;
                }
                IEnumerator top = c.m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    c.m_Done = true;
                    return;
                }
                if (c.m_Done) return;
                if (!moved)
                {
                    c.m_Stack.Pop();
                    if (c.m_Stack.Count == 0)
                    {
                        c.m_Done = true;
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator && !(top is CustomYieldInstruction))
                {
                    c.m_Stack.Push((IEnumerator)y);
                    continue;
                }
                c.m_Wait = y;
                c.m_Frame = Time.frameCount;
                WaitForSeconds w = y as WaitForSeconds;
                if (w != null) c.m_WaitUntil = Time.time + w.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, Phase phase)
        {
            object w = c.m_Wait;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            // This resumes in the Fixed tick, which Engine.Frame runs before FixedUpdate. Unity
            // resumes WaitForFixedUpdate only after FixedUpdate.
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed && Time.frameCount > c.m_Frame;
            if (phase != Phase.Update || Time.frameCount <= c.m_Frame) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_WaitUntil - 0.00001f;
            if (w is Coroutine) return ((Coroutine)w).m_Done;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return true;
        }

        internal static void Tick(Phase phase)
        {
            foreach (Coroutine c in s_All.ToArray())
            {
                if (c.m_Done || !Ready(c, phase)) continue;
                c.m_Wait = null;
                Advance(c);
            }
            s_All.RemoveAll(c => c.m_Done);
        }
    }
}
