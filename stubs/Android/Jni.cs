// Stand-in for the JNI surface of Mono.Android (Android.Runtime.JNIEnv, JValue, and
// Java.Interop.JniEnvironment's local reference count) and for the Java side behind it. Not a JVM:
// a Java class is registered with the methods it implements, written in C#; a Java object is a handle
// to an instance of one, and a call on that handle runs its class's method. Strings and objects
// handed to Java get local references (per thread, as in JNI) that stay until DeleteLocalRef.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace Android.Runtime
{
    public struct JValue
    {
        internal readonly IntPtr l;

        public JValue(IntPtr l)
        {
            this.l = l;
        }
    }

    public static class JNIEnv
    {
        static readonly ConcurrentDictionary<string, IDictionary<string, Func<object[], object>>> _javaClasses = new ConcurrentDictionary<string, IDictionary<string, Func<object[], object>>>();
        static readonly ConcurrentDictionary<IntPtr, string> _javaObjects = new ConcurrentDictionary<IntPtr, string>();
        static readonly ConcurrentDictionary<string, IntPtr> _ids = new ConcurrentDictionary<string, IntPtr>();
        static readonly ConcurrentDictionary<IntPtr, string> _names = new ConcurrentDictionary<IntPtr, string>();
        [ThreadStatic] static Dictionary<IntPtr, object> _locals;

        /// <summary>A Java class of the Java side, with its methods by name and signature, e.g. "toString()Ljava/lang/String;".</summary>
        public static void RegisterJavaClass(string jniClassName, IDictionary<string, Func<object[], object>> methods)
        {
            _javaClasses[jniClassName] = methods;
        }

        /// <summary>A new Java object of a registered class, as Java code makes one; the handle is a global reference.</summary>
        public static IntPtr NewJavaObject(string jniClassName)
        {
            var handle = Java.Lang.Object.NewHandle();
            _javaObjects[handle] = jniClassName;
            return handle;
        }

        public static IntPtr FindClass(string classname) => Id(classname);

        public static IntPtr GetMethodID(IntPtr kls, string name, string signature) => Id(_names[kls] + "." + name + signature);

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : NewLocalRef(value);

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : NewLocalRef(text);

        public static void DeleteLocalRef(IntPtr handle)
        {
            _locals?.Remove(handle);
        }

        public static bool CallBooleanMethod(IntPtr jobject, IntPtr jmethod, JValue[] parms) => (bool)Call(jobject, jmethod, parms);

        internal static int LocalReferenceCount => _locals?.Count ?? 0;

        static IntPtr Id(string name)
        {
            var id = _ids.GetOrAdd(name, n => Java.Lang.Object.NewHandle());
            _names[id] = name;
            return id;
        }

        static IntPtr NewLocalRef(object value)
        {
            var handle = Java.Lang.Object.NewHandle();
            (_locals ??= new Dictionary<IntPtr, object>())[handle] = value;
            return handle;
        }

        // A virtual call: the method of that name and signature in the class of the Java object behind the handle.
        static object Call(IntPtr jobject, IntPtr jmethod, JValue[] parms)
        {
            var method = _names[jmethod].Substring(_names[jmethod].IndexOf('.') + 1);
            if (!_javaObjects.TryGetValue(jobject, out var javaClass) || !_javaClasses.TryGetValue(javaClass, out var methods) || !methods.TryGetValue(method, out var body))
            {
                throw new InvalidOperationException("no Java method " + method + " for handle 0x" + jobject.ToString("x"));
            }
            return body(parms.Select(p => Resolve(p.l)).ToArray());
        }

        // What Java sees for an argument: the string or object of a local reference, or the object of a handle.
        static object Resolve(IntPtr handle)
        {
            if (_locals != null && _locals.TryGetValue(handle, out var value))
            {
                return value;
            }
            return Java.Lang.Object.GetObject(handle);
        }
    }
}

namespace Java.Interop
{
    public static class JniEnvironment
    {
        public static int LocalReferenceCount => Android.Runtime.JNIEnv.LocalReferenceCount;
    }
}
