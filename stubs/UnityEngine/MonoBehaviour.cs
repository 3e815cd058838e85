// Stand-in for the Unity engine: MonoBehaviour (coroutines, Invoke) and message dispatch by reflection
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_OnEnableCalled;
        internal bool m_Started;

        /// <summary>
        /// useGUILayout starts false in this stub and nothing here reads it, while in Unity it
        /// starts true and switching it off skips the GUI layout pass.
        /// </summary>
        public bool useGUILayout { get; set; }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (!Alive(this) || !gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutines.Start(this, routine, null);
        }
        public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = Messages.Find(GetType(), methodName, value != null ? 1 : 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            IEnumerator e = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { value } : null);
            if (!Alive(this) || !gameObject.activeInHierarchy) return null;
            return Coroutines.Start(this, e, methodName);
        }
        public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, c => c.m_Root == routine); }
        public void StopCoroutine(Coroutine routine) { Coroutines.Stop(this, c => c == routine); }
        public void StopCoroutine(string methodName) { Coroutines.Stop(this, c => c.m_Method == methodName); }
        public void StopAllCoroutines() { Coroutines.Stop(this, c => true); }

        public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }
        public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }
        public void CancelInvoke() { Engine.CancelInvoke(this, null); }
        public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }
        public bool IsInvoking() { return Engine.IsInvoking(this, null); }
        public bool IsInvoking(string methodName) { return Engine.IsInvoking(this, methodName); }

        public static void print(object message) { Debug.Log(message); }
    }

    static class Messages
    {
        static readonly Dictionary<(Type, string, int), MethodInfo> s_Cache = new Dictionary<(Type, string, int), MethodInfo>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // argCount: 0 prefers a parameterless method, 1 prefers a one-parameter method; either is accepted
        internal static MethodInfo Find(Type type, string name, int argCount)
        {
            var key = (type, name, argCount);
            MethodInfo found;
            lock (s_Cache)
            {
                if (s_Cache.TryGetValue(key, out found)) return found;
            }
            MethodInfo other = null;
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(Flags))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (n == argCount && found == null) found = m;
                    else if (n <= 1 && other == null) other = m;
                }
                if (found != null) break;
            }
            found = found ?? other;
            lock (s_Cache)
            {
                s_Cache[key] = found;
            }
            return found;
        }

        internal static bool Has(Component c, string name) { return Find(c.GetType(), name, 0) != null; }

        // calls the method if present; returns its result (null if absent); exceptions are logged
        internal static object Call(Component c, string name, object arg, bool hasArg, out bool found)
        {
            MethodInfo m = Find(c.GetType(), name, hasArg ? 1 : 0);
            found = m != null;
            if (m == null) return null;
            object[] args = null;
            ParameterInfo[] ps = m.GetParameters();
            if (ps.Length == 1)
            {
                object a = arg;
                if (a == null && ps[0].ParameterType.IsValueType) a = Activator.CreateInstance(ps[0].ParameterType);
                args = new object[] { a };
            }
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
            catch (ArgumentException e)
            {
                Debug.LogException(e);
            }
            return null;
        }

        internal static void Run(MonoBehaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name, 0);
            if (m == null || m.GetParameters().Length != 0) return;
            bool found;
            object r = Call(b, name, null, false, out found);
            if (r is IEnumerator && Object.Alive(b) && b.gameObject.activeInHierarchy) Coroutines.Start(b, (IEnumerator)r, name);
        }

        internal static bool SendToObject(GameObject go, string name, object arg)
        {
            bool any = false;
            if (!go.activeInHierarchy) return false;
            foreach (Component c in go.m_Components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b == null || !Object.Alive(b)) continue;
                bool found;
                object r = Call(b, name, arg, arg != null, out found);
                any |= found;
                if (r is IEnumerator && Object.Alive(b) && b.gameObject.activeInHierarchy) Coroutines.Start(b, (IEnumerator)r, name);
            }
            return any;
        }
    }
}
