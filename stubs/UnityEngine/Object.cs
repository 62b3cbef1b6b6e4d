// Stand-in for the Unity engine (UnityEngine.Object): names, destroyed-is-null equality, deferred
// Destroy, DontDestroyOnLoad and Instantiate cloning a whole hierarchy.
using System;

namespace UnityEngine
{
    public class Object
    {
        string objectName = string.Empty;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] internal bool destroyQueued;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        }

        public static void Destroy(Object obj, float t = 0f)
        {
            if (IsNull(obj)) return;
            Engine.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // For an object below the root, this stub keeps its whole root hierarchy without
            // complaint, where Unity logs a warning that DontDestroyOnLoad only works on root
            // objects.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        /// <summary>The active components of that type in the loaded scenes, in creation order.</summary>
        public static T[] FindObjectsOfType<T>() where T : Object
        {
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
            // Only what GetComponents finds is collected here, while Unity's FindObjectsOfType
            // also returns GameObjects when asked for that type.
            foreach (GameObject go in Engine.AllGameObjects())
                if (go.activeInHierarchy)
                    foreach (T c in go.GetComponents<T>())
                        if (!(c is Behaviour b) || b.enabled) list.Add(c);
            return list.ToArray();
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Cloner.Clone(original, null, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Cloner.Clone(original, position, rotation, null);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }
}
