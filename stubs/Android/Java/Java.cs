// Stand-in for Java interop (Mono.Android): Java.Lang, Java.IO and Java.Util.Concurrent as plain .NET objects.
using Android.Runtime;

namespace Java.Lang
{
    // Base of every platform object; nothing lives on a Java side.
    public class Object : IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { }
        /// <summary>
        /// The handle is always zero here, unlike Mono.Android, where it refers to the Java-side
        /// object.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
        public static implicit operator Object(string value) => new String(value);
        public static implicit operator Object(int value) => new Integer(value);
        public static explicit operator int(Object value) => ((Integer)value).Value;
    }

    public interface ICharSequence : IEnumerable<char>
    {
        int Length();
        char CharAt(int index);
        ICharSequence? SubSequenceFormatted(int start, int end);
        string ToString();
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _v;
        public String(string? value) { _v = value ?? ""; }
        public int Length() => _v.Length;
        public char CharAt(int index) => _v[index];
        public ICharSequence? SubSequenceFormatted(int start, int end) => new String(_v[start..end]);
        public override string ToString() => _v;
        public override bool Equals(object? obj) => obj is String s && s._v == _v;
        public override int GetHashCode() => _v.GetHashCode();
        public IEnumerator<char> GetEnumerator() => _v.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public sealed class Class : Object
    {
        private Class(Type type) { Type = type; }
        public Type Type { get; }
        public static Class FromType(Type type) => new(type);
        public bool IsInstance(object? o) => Type.IsInstanceOfType(o);
    }

    public sealed class Float : Object
    {
        private Float(float v) { Value = v; }
        public float Value { get; }
        public static Float ValueOf(float f) => new(f);
        public float FloatValue() => Value;
    }

    public sealed class Integer : Object
    {
        public Integer(int v) { Value = v; }
        public int Value { get; }
        public int IntValue() => Value;
        public override bool Equals(object? o) => o is Integer i && i.Value == Value;
        public override int GetHashCode() => Value;
    }

    public interface IRunnable { void Run(); }

    public class Throwable : System.Exception
    {
        public Throwable(string? message = null, System.Exception? cause = null) : base(message, cause) { }
    }

    public class Exception : Throwable { public Exception(string? message = null, System.Exception? cause = null) : base(message, cause) { } }
    public class IllegalStateException(string? message = null) : Exception(message);
    public class IllegalArgumentException(string? message = null) : Exception(message);
}

namespace Java.IO
{
    public class FileNotFoundException(string? message) : Java.Lang.Exception(message);
}

namespace Java.Util.Concurrent
{
    public interface IFuture
    {
        bool IsDone { get; }
        Java.Lang.Object? Get();
    }

    public class ExecutionException(string? message) : Java.Lang.Exception(message);

    public static class FutureExtensions
    {
        // Waits for the future off the calling thread (as Xamarin's GetAsync does).
        public static Task<Java.Lang.Object?> GetAsync(this IFuture future) => future.IsDone ? Done(future) : Task.Run(future.Get);

        private static Task<Java.Lang.Object?> Done(IFuture future)
        {
            try { return Task.FromResult(future.Get()); }
            catch (System.Exception e) { return Task.FromException<Java.Lang.Object?>(e); }
        }
    }
}
