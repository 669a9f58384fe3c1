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

    public class Class : Object
    {
        readonly Type _type;
        public Class(Type type) { _type = type; }
        public string SimpleName => _type.Name;
        /// <summary>
        /// The .NET full name (nested types joined with '+'), not the Java class name
        /// Xamarin.Android gives.
        /// </summary>
        public string Name => _type.FullName;
        public string CanonicalName => _type.FullName;
        internal Type Type => _type;
        public static Class FromType(Type type) => new Class(type);
        public bool IsInstance(Object obj) => _type.IsInstanceOfType(obj);
        public override bool Equals(object obj) => obj is Class c && c._type == _type;
        public override int GetHashCode() => _type.GetHashCode();
        public override string ToString() => "class " + _type.FullName;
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

        /// <summary>
        /// Disposing releases nothing here and the object keeps its handle and its entry in the
        /// live table, where Xamarin.Android drops the Java reference and Handle becomes
        /// IntPtr.Zero.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        /// <summary>
        /// A plain C# cast: it gives null when the managed type does not implement T, where
        /// Xamarin.Android casts on the Java side and throws InvalidCastException when it cannot.
        /// </summary>
        public T JavaCast<T>() where T : class => this as T;

        public static implicit operator Object(string value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static implicit operator Object(long value) => new Long(value);
        public static implicit operator Object(bool value) => new Boolean(value);
        public static implicit operator Object(double value) => new Double(value);
        public static implicit operator Object(float value) => new Float(value);
        public static implicit operator Object(Object[] value) => value == null ? null : new JavaArray<Object>(value);
        public static implicit operator Object(string[] value) => value == null ? null : new JavaArray<string>(value);
        public static implicit operator Object(int[] value) => value == null ? null : new JavaArray<int>(value);

        public static explicit operator string(Object value) => value?.ToString();
        public static explicit operator int(Object value) => ((Integer)value).IntValue();
        public static explicit operator long(Object value) => ((Number)value).LongValue();
        public static explicit operator bool(Object value) => ((Boolean)value).BooleanValue();
        public static explicit operator double(Object value) => ((Number)value).DoubleValue();
        public static explicit operator float(Object value) => ((Number)value).FloatValue();
        public static explicit operator Object[](Object value) => value == null ? null : ((JavaArray<Object>)value).Items;
        public static explicit operator string[](Object value) => value == null ? null : ((JavaArray<string>)value).Items;
        public static explicit operator int[](Object value) => value == null ? null : ((JavaArray<int>)value).Items;

        /// <summary>
        /// Notify, NotifyAll and Wait do nothing here; Wait returns at once instead of blocking
        /// until another thread notifies.
        /// </summary>
        public virtual void Notify() { }
        public virtual void NotifyAll() { }
        public virtual void Wait() { }
    }

    /// <summary>A Java array that a Java.Lang.Object value holds.</summary>
    public sealed class JavaArray<T> : Object
    {
        public JavaArray(T[] items) { Items = items; }
        public T[] Items { get; }
        public int Length => Items.Length;
        public T this[int index] { get => Items[index]; set => Items[index] = value; }
    }

    public abstract class Number : Object
    {
        public abstract int IntValue();
        public abstract long LongValue();
        public abstract double DoubleValue();
        public abstract float FloatValue();
    }

    public sealed class Integer : Number
    {
        readonly int _value;
        public Integer(int value) { _value = value; }
        public const int MaxValue = int.MaxValue;
        public const int MinValue = int.MinValue;
        public override int IntValue() => _value;
        public override long LongValue() => _value;
        public override double DoubleValue() => _value;
        public override float FloatValue() => _value;
        public static Integer ValueOf(int i) => new Integer(i);
        public static int ParseInt(string s) => int.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        public static string ToHexString(int i) => ((uint)i).ToString("x");
        public override bool Equals(object obj) => obj is Integer i && i._value == _value;
        public override int GetHashCode() => _value;
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        public static implicit operator int(Integer value) => value._value;
    }

    public sealed class Long : Number
    {
        readonly long _value;
        public Long(long value) { _value = value; }
        public override int IntValue() => (int)_value;
        public override long LongValue() => _value;
        public override double DoubleValue() => _value;
        public override float FloatValue() => _value;
        public static Long ValueOf(long l) => new Long(l);
        public static long ParseLong(string s) => long.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Long l && l._value == _value;
        public override int GetHashCode() => _value.GetHashCode();
        public override string ToString() => _value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class Double : Number
    {
        readonly double _value;
        public Double(double value) { _value = value; }
        public override int IntValue() => (int)_value;
        public override long LongValue() => (long)_value;
        public override double DoubleValue() => _value;
        public override float FloatValue() => (float)_value;
        public static double ParseDouble(string s) => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture);
        public override bool Equals(object obj) => obj is Double d && d._value.Equals(_value);
        public override int GetHashCode() => _value.GetHashCode();
        public override string ToString() => _value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class Float : Number
    {
        readonly float _value;
        public Float(float value) { _value = value; }
        public override int IntValue() => (int)_value;
        public override long LongValue() => (long)_value;
        public override double DoubleValue() => _value;
        public override float FloatValue() => _value;
        public override bool Equals(object obj) => obj is Float f && f._value.Equals(_value);
        public override int GetHashCode() => _value.GetHashCode();
        public override string ToString() => _value.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class Boolean : Object
    {
        readonly bool _value;
        public Boolean(bool value) { _value = value; }
        public static Boolean True { get; } = new Boolean(true);
        public static Boolean False { get; } = new Boolean(false);
        public bool BooleanValue() => _value;
        public static Boolean ValueOf(bool b) => b ? True : False;
        public override bool Equals(object obj) => obj is Boolean b && b._value == _value;
        public override int GetHashCode() => _value ? 1231 : 1237;
        public override string ToString() => _value ? "true" : "false";
        public static implicit operator bool(Boolean value) => value._value;
    }

    public interface IRunnable : IJavaObject
    {
        void Run();
    }

    /// <summary>Xamarin's Runnable: wraps a C# action as a Java runnable.</summary>
    public sealed class Runnable : Object, IRunnable
    {
        readonly Action _handler;
        public Runnable(Action handler) { _handler = handler; }
        public void Run() => _handler();
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        public static long NanoTime() => System.Diagnostics.Stopwatch.GetTimestamp() * (1000000000L / System.Diagnostics.Stopwatch.Frequency);
        /// <summary>
        /// Only line.separator is known; every other key gives null, where Java returns its system
        /// properties.
        /// </summary>
        public static string GetProperty(string key) => key == "line.separator" ? "\n" : null;
        public static string LineSeparator() => "\n";
        public static void Gc() => GC.Collect();
    }

    /// <summary>java.lang.Math: Java's rounding (half up) where it differs from .NET's.</summary>
    public static class Math
    {
        public const double E = System.Math.E;
        public const double Pi = System.Math.PI;
        static readonly Random _random = new Random();
        public static int Abs(int a) => System.Math.Abs(a);
        public static long Abs(long a) => System.Math.Abs(a);
        public static double Abs(double a) => System.Math.Abs(a);
        public static float Abs(float a) => System.Math.Abs(a);
        public static int Max(int a, int b) => System.Math.Max(a, b);
        public static long Max(long a, long b) => System.Math.Max(a, b);
        public static double Max(double a, double b) => System.Math.Max(a, b);
        public static float Max(float a, float b) => System.Math.Max(a, b);
        public static int Min(int a, int b) => System.Math.Min(a, b);
        public static long Min(long a, long b) => System.Math.Min(a, b);
        public static double Min(double a, double b) => System.Math.Min(a, b);
        public static float Min(float a, float b) => System.Math.Min(a, b);
        public static long Round(double a) => (long)System.Math.Floor(a + 0.5);
        public static int Round(float a) => (int)System.Math.Floor(a + 0.5f);
        public static double Floor(double a) => System.Math.Floor(a);
        public static double Ceil(double a) => System.Math.Ceiling(a);
        public static double Sqrt(double a) => System.Math.Sqrt(a);
        public static double Pow(double a, double b) => System.Math.Pow(a, b);
        public static double Random() => _random.NextDouble();
        public static double Sin(double a) => System.Math.Sin(a);
        public static double Cos(double a) => System.Math.Cos(a);
        public static double Atan2(double y, double x) => System.Math.Atan2(y, x);
        public static double ToRadians(double angdeg) => angdeg * System.Math.PI / 180;
        public static double ToDegrees(double angrad) => angrad * 180 / System.Math.PI;
        public static double Log(double a) => System.Math.Log(a);
        public static double Log10(double a) => System.Math.Log10(a);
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

    /// <summary>A Java thread: a background thread that runs the runnable or action it was given.</summary>
    public class Thread : Object, IRunnable
    {
        public const int NormPriority = 5;
        public const int MinPriority = 1;
        public const int MaxPriority = 10;
        readonly Action _run;
        System.Threading.Thread _thread;

        public Thread() { }
        public Thread(Action runnable) { _run = runnable; }
        public Thread(IRunnable runnable) { _run = runnable.Run; }
        public Thread(IRunnable runnable, string threadName) : this(runnable) { Name = threadName; }

        public string Name { get; set; }
        /// <summary>
        /// Priority and Daemon are kept but never applied: Start always makes a background thread
        /// at the default .NET priority.
        /// </summary>
        public int Priority { get; set; } = NormPriority;
        public bool Daemon { get; set; }
        public bool IsAlive => _thread?.IsAlive ?? false;
        public bool IsInterrupted { get; private set; }

        public static void Sleep(long ms) => System.Threading.Thread.Sleep((int)ms);
        /// <summary>
        /// Each call makes a new Thread carrying only the name, so two calls never give the same
        /// object, unlike Java.
        /// </summary>
        public static Thread CurrentThread() => new Thread { Name = System.Threading.Thread.CurrentThread.Name };

        public virtual void Run() => _run?.Invoke();

        public void Start()
        {
            // Calling Start again starts another thread, where Java throws
            // IllegalThreadStateException.
            _thread = new System.Threading.Thread(Run) { IsBackground = true, Name = Name };
            _thread.Start();
        }

        public void Join() => _thread?.Join();
        /// <summary>
        /// Interrupt only sets the flag: a sleeping or joined thread is not woken and no
        /// InterruptedException is thrown, unlike Java.
        /// </summary>
        public void Interrupt() => IsInterrupted = true;
    }

    public class Throwable : System.Exception, IJavaObject
    {
        readonly IntPtr _handle = Object.NewHandle();
        public Throwable() { }
        public Throwable(string message) : base(message) { }
        public Throwable(string message, Throwable cause) : base(message, cause) { }
        public Throwable(Throwable cause) : base(cause?.Message, cause) { }
        public IntPtr Handle => _handle;
        public Throwable Cause => InnerException as Throwable;
        public string LocalizedMessage => Message;
        public void PrintStackTrace() => Console.Error.WriteLine(ToString());
        public Class Class => new Class(GetType());
    }

    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, Throwable cause) : base(message, cause) { }
        public Exception(Throwable cause) : base(cause) { }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, Throwable cause) : base(message, cause) { }
    }

    public class UnsupportedOperationException : RuntimeException
    {
        public UnsupportedOperationException() { }
        public UnsupportedOperationException(string message) : base(message) { }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string message) : base(message) { }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }

    public class NullPointerException : RuntimeException
    {
        public NullPointerException() { }
        public NullPointerException(string message) : base(message) { }
    }

    public class IndexOutOfBoundsException : RuntimeException
    {
        public IndexOutOfBoundsException() { }
        public IndexOutOfBoundsException(string message) : base(message) { }
    }

    public class ClassCastException : RuntimeException
    {
        public ClassCastException() { }
        public ClassCastException(string message) : base(message) { }
    }

    public class InterruptedException : Exception
    {
        public InterruptedException() { }
        public InterruptedException(string message) : base(message) { }
    }

    public class SecurityException : RuntimeException
    {
        public SecurityException() { }
        public SecurityException(string message) : base(message) { }
    }

    public class OutOfMemoryError : Throwable
    {
        public OutOfMemoryError() { }
        public OutOfMemoryError(string message) : base(message) { }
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
        /// <summary>
        /// The same plain cast as Object.JavaCast, with the same null result for an unrelated type
        /// instead of Xamarin.Android's Java-side cast.
        /// </summary>
        public static T JavaCast<T>(this Android.Runtime.IJavaObject o) where T : class => o as T;
    }
}
