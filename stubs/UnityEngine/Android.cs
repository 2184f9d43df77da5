/*
 * Stand-in for Unity's bridge to the phone's Java side (the activity, the store's ad utility, the
 * toast plugin). Nothing runs on the Java side: each call is printed, and so kept in Engine.Output.
 */
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string className;

        public AndroidJavaObject(string className) { this.className = className; }

        public T GetStatic<T>(string fieldName) => (T)(object)new AndroidJavaObject(fieldName);
        public void Call(string methodName, params object[] args) => Print(methodName, args);
        public void CallStatic(string methodName, params object[] args) => Print(methodName, args);

        void Print(string methodName, object[] args) =>
            Engine.Print("android: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => a is AndroidJavaObject o ? o.className : a)) + ")");
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
