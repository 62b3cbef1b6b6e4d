// Stand-in for the Unity engine: MonoBehaviour with its messages (found by name, as the engine
// does), Invoke, InvokeRepeating, CancelInvoke and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal int order;

        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && m == null) m = mi;
                if (m != null) break;
            }
            messages[(type, name)] = m;
            return m;
        }

        /// <summary>Sends a message if this behaviour has a method of that name; errors are logged, as the engine does.</summary>
        internal bool Send(string message, params object[] args)
        {
            MethodInfo m = Find(GetType(), message);
            if (m == null) return false;
            try
            {
                int n = m.GetParameters().Length;
                if (n != 0 && n != args.Length) return false;
                object[] a = n == 0 ? null : args;
                object r = m.Invoke(this, a);
                if (r is IEnumerator e && m.ReturnType == typeof(IEnumerator)) StartCoroutine(e);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogException(ex.InnerException);
            }
            return true;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.AddInvoke(this, methodName, time, -1f);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.AddInvoke(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Engine.CancelInvokes(this, null);
        }

        public void CancelInvoke(string methodName)
        {
            Engine.CancelInvokes(this, methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine c = new Coroutine { owner = this, routine = routine };
            if (c.Step()) Engine.coroutines.Add(c);
            return c;
        }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object waitingFor;

        internal bool Ready()
        {
            if (waitingFor is AsyncOperation op) return op.isDone;
            // The frames run faster than real time: a request in flight is waited for (5 s at most),
            // so it is answered on the next frame, as on a fast network.
            if (waitingFor is WWW w) return w.isDone || w.WaitDone(5000);
            return true;
        }

        /// <summary>Runs the routine to its next yield; false when it has ended.</summary>
        internal bool Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return false;
            }
            if (!more) return false;
            waitingFor = routine.Current;
            return true;
        }
    }
}
