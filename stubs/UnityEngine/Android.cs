// Stand-in for Unity's Android bridge: AndroidJavaClass/AndroidJavaObject calls go to AndroidJavaBridge.Handler (the Player's activity stand-in).
using System;

namespace UnityEngine
{
    public static class AndroidJavaBridge
    {
        /// <summary>(className, method, args) -> result. Default: nothing answers (null / default(T)).</summary>
        public static Func<string, string, object[], object> Handler;

        internal static object Call(string className, string method, object[] args)
        {
            Func<string, string, object[], object> h = Handler;
            // With no Handler set, calls give null or default instead of reaching Java as in
            // Unity.
            return h == null ? null : h(className, method, args ?? new object[0]);
        }

        internal static T Convert<T>(object value) { return value is T t ? t : default(T); }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly string className;

        internal AndroidJavaObject(string className) { this.className = className; }

        public void Call(string methodName, params object[] args) { AndroidJavaBridge.Call(className, methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return AndroidJavaBridge.Convert<T>(AndroidJavaBridge.Call(className, methodName, args)); }
        public T GetStatic<T>(string fieldName)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && fieldName == "currentActivity" && className == "com.unity3d.player.UnityPlayer")
                return (T)(object)new AndroidJavaObject("currentActivity");
            return AndroidJavaBridge.Convert<T>(AndroidJavaBridge.Call(className, fieldName, new object[0]));
        }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, where Dispose releases the underlying Java
        /// object reference.
        /// </summary>
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
