// Stand-in for the Unity engine's Android bridge: there is no Java here, so each call (class,
// method, arguments) is recorded where the host and tests can read it, and calls that return an
// object return a new recorded one.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        public struct Record
        {
            public string ClassName;
            public string Method;
            public object[] Args;

            public override string ToString() { return ClassName + "." + Method + "(" + string.Join(", ", Args) + ")"; }
        }

        static readonly List<Record> calls = new List<Record>();

        /// <summary>Every call made through the bridge, in order.</summary>
        public static List<Record> Calls { get { return calls; } }

        public string ClassName { get; private set; }

        public AndroidJavaObject(string className, params object[] args)
        {
            ClassName = className;
            calls.Add(new Record { ClassName = className, Method = "<init>", Args = args });
        }

        /// <summary>An object a call returned: its own calls are recorded, not its making.</summary>
        AndroidJavaObject(string className, bool returned)
        {
            ClassName = className;
        }

        public override string ToString() { return ClassName; }

        protected T Result<T>(string method, object[] args)
        {
            calls.Add(new Record { ClassName = ClassName, Method = method, Args = args });
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject(ClassName + "." + method, true);
            if (typeof(T) == typeof(string)) return (T)(object)(ClassName + "." + method);
            return default(T);
        }

        public void Call(string methodName, params object[] args) { Result<object>(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Result<T>(methodName, args); }
        public T GetStatic<T>(string fieldName) { return Result<T>(fieldName, new object[0]); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    /// <summary>A Java interface implemented in C#; the plugin would call its methods by name.</summary>
    public class AndroidJavaProxy
    {
        public readonly string javaInterface;

        public AndroidJavaProxy(string javaInterface)
        {
            this.javaInterface = javaInterface;
        }

        public override string ToString() { return javaInterface; }
    }
}
