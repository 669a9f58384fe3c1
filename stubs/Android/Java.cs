// Stand-in for the Java side of Mono.Android (Java.Lang, Java.Interop): managed objects with a
// fake handle instead of a JNI reference. Not a JVM.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Runtime;

namespace Java.Lang
{
    public interface ICharSequence
    {
        int Length();
        char CharAt(int index);
        string ToString();
    }

    public class Class
    {
        readonly Type _type;
        public Class(Type type) { _type = type; }
        public string SimpleName => _type.Name;
        public string Name => _type.FullName;
    }

    public class Object : IJavaObject, IDisposable
    {
        static long _next;
        static readonly ConcurrentDictionary<IntPtr, Object> _live = new ConcurrentDictionary<IntPtr, Object>();
        IntPtr _handle;

        public Object()
        {
            _handle = new IntPtr(Interlocked.Increment(ref _next));
            _live[_handle] = this;
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            _handle = handle == IntPtr.Zero ? new IntPtr(Interlocked.Increment(ref _next)) : handle;
            _live[_handle] = this;
        }

        public IntPtr Handle => _handle;
        public Class Class => new Class(GetType());
        protected virtual Type ThresholdType => GetType();
        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        public static Object GetObject(IntPtr handle) => handle != IntPtr.Zero && _live.TryGetValue(handle, out var o) ? o : null;

        internal static IntPtr NewHandle() => new IntPtr(Interlocked.Increment(ref _next));

        /// <summary>The managed peer of a Java object; one is made if it has none yet, as Xamarin's runtime does.</summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            if (GetObject(handle) is T peer)
            {
                return peer;
            }
            var type = typeof(T).IsAbstract ? InvokerType(typeof(T)) : typeof(T);
            return (T)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, transfer }, null);
        }

        // A Java object of an abstract binding type is wrapped by the binding's <Type>Invoker. Xamarin's type
        // maps know every assembly of the app, so the app's folder is searched if the Invoker isn't loaded yet.
        static Type InvokerType(Type type)
        {
            var name = type.FullName + "Invoker";
            return AppDomain.CurrentDomain.GetAssemblies()
                .Concat(Directory.GetFiles(AppContext.BaseDirectory, "*.dll").Select(LoadAssembly))
                .Select(a => a?.GetType(name))
                .FirstOrDefault(t => t != null) ?? throw new InvalidOperationException("no " + name);
        }

        static Assembly LoadAssembly(string path)
        {
            try
            {
                return Assembly.Load(AssemblyName.GetAssemblyName(path));
            }
            catch (BadImageFormatException)
            {
                return null;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public T JavaCast<T>() where T : class => this as T;

        public static implicit operator Object(string value) => value == null ? null : new String(value);
    }

    public class String : Object, ICharSequence
    {
        readonly string _value;
        public String(string value) { _value = value ?? string.Empty; }
        public int Length() => _value.Length;
        public char CharAt(int index) => _value[index];
        public override string ToString() => _value;
        public static implicit operator String(string s) => new String(s);
    }

    public static class CharSequenceExtensions
    {
        public static string ToString(this ICharSequence s) => s?.ToString();
    }

    public class Thread : Object
    {
        public const int NormPriority = 5;
        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
    }

    public class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
    }

    public class UnsupportedOperationException : Exception
    {
        public UnsupportedOperationException(string message) : base(message) { }
    }
}

namespace Java.Interop
{
    [AttributeUsage(AttributeTargets.Method)]
    public class ExportAttribute : Attribute
    {
        public ExportAttribute() { }
        public ExportAttribute(string name) { Name = name; }
        public string Name { get; set; }
    }

    public static class JavaObjectExtensions
    {
        public static T JavaCast<T>(this Android.Runtime.IJavaObject o) where T : class => o as T;
    }
}
