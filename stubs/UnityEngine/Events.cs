// Stand-in for the Unity engine's events: UnityEvent and UnityEvent<T> with runtime listeners and
// persistent ones (a target object and a method name, as a scene wires them; RemoveAllListeners
// leaves those, and Instantiate points them at the clone).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
        public bool hasArgument;

        internal void Invoke(object dynamicArgument, bool dynamic)
        {
            if (target == null) return;
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (m.Name != methodName) continue;
                int n = m.GetParameters().Length;
                if (n == 0 && !hasArgument) { m.Invoke(target, null); return; }
                if (n == 1 && (hasArgument || dynamic)) { m.Invoke(target, new[] { hasArgument ? argument : dynamicArgument }); return; }
            }
            Debug.LogError("Missing method " + methodName + " on " + target);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        public List<PersistentCall> persistentCalls = new List<PersistentCall>();

        /// <summary>Wires a method of a scene object, as the inspector does (optionally with a fixed argument).</summary>
        public void AddPersistentListener(Object target, string methodName)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName });
        }

        public void AddPersistentListener(Object target, string methodName, object argument)
        {
            persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument, hasArgument = true });
        }

        protected void InvokePersistent(object arg, bool dynamic)
        {
            foreach (PersistentCall call in persistentCalls.ToArray())
            {
                try
                {
                    call.Invoke(arg, dynamic);
                }
                catch (TargetInvocationException ex)
                {
                    Debug.LogException(ex.InnerException);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized] List<UnityAction> listeners = new List<UnityAction>();

        List<UnityAction> Listeners { get { return listeners ?? (listeners = new List<UnityAction>()); } }

        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void RemoveAllListeners() { Listeners.Clear(); }

        public void Invoke()
        {
            InvokePersistent(null, false);
            foreach (UnityAction a in Listeners.ToArray())
            {
                try
                {
                    a();
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        [NonSerialized] List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        List<UnityAction<T0>> Listeners { get { return listeners ?? (listeners = new List<UnityAction<T0>>()); } }

        /// <summary>
        /// Unity's UnityEvent&lt;T0&gt; also has RemoveListener and RemoveAllListeners; this stub
        /// gives it only AddListener, and UnityEvent here has no RemoveListener.
        /// </summary>
        public void AddListener(UnityAction<T0> call) { Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            InvokePersistent(arg0, true);
            foreach (UnityAction<T0> a in Listeners.ToArray())
            {
                try
                {
                    a(arg0);
                }
                catch (Exception ex)
                {
                    Debug.LogException(ex);
                }
            }
        }
    }
}
