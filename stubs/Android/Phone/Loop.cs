// Stand-in for the device's main thread: "the phone" runs one UI thread with a message loop and a
// SynchronizationContext, and prints what the device would show or do.
using System.Runtime.ExceptionServices;

namespace Phone;

/// <summary>A piece of work queued on the UI loop; Cancel drops it if it has not run yet.</summary>
public sealed class Posted
{
    internal Posted(Action action, DateTime due, long seq) { Action = action; Due = due; Seq = seq; }
    internal readonly Action Action;
    internal readonly DateTime Due;
    internal readonly long Seq;
    internal volatile bool Cancelled;
    public void Cancel() => Cancelled = true;
}

sealed class UiSynchronizationContext : SynchronizationContext
{
    public override void Post(SendOrPostCallback d, object? state) => Device.Post(() => d(state));
    public override void Send(SendOrPostCallback d, object? state) => Device.Invoke(() => d(state));
    public override void OperationStarted() => Interlocked.Increment(ref Device.AsyncVoidRunning);
    public override void OperationCompleted() => Interlocked.Decrement(ref Device.AsyncVoidRunning);
    public override SynchronizationContext CreateCopy() => this;
}

public static partial class Device
{
    private static readonly object Gate = new();
    private static readonly Queue<Posted> Queue = new();
    private static readonly List<Posted> Delayed = new();
    private static readonly Thread UiThread;
    private static long _seq;
    private static bool _running;
    private static bool _layoutPosted;
    internal static int AsyncVoidRunning;
    private static readonly HashSet<string> Warned = new();

    static Device()
    {
        UiThread = new Thread(Loop) { IsBackground = true, Name = "main (phone UI thread)" };
        UiThread.Start();
    }

    /// <summary>The UI thread's synchronization context: awaits started on the UI thread come back to it.</summary>
    public static SynchronizationContext UiContext { get; } = new UiSynchronizationContext();

    /// <summary>Where everything the phone shows outside the screen goes (toasts, opened URLs, permission prompts, crashes).</summary>
    public static Action<string>? Output { get; set; } = Console.WriteLine;

    /// <summary>Every line that went through Output, in order.</summary>
    public static List<string> Printed { get; } = new();

    /// <summary>Exceptions that escaped work on the UI loop (on a real phone: the app crashed).</summary>
    public static List<Exception> Crashes { get; } = new();

    /// <summary>Hook for other stand-ins (e.g. MAUI's MainThread): runs an action on the phone's UI thread.</summary>
    public static Action<Action> Dispatcher { get; } = a => Post(a);

    /// <summary>WaitIdle also waits for async void methods started on the UI thread (commands, handlers).</summary>
    public static bool IdleWaitsForAsyncVoid { get; set; } = true;

    public static bool IsUiThread => Thread.CurrentThread == UiThread;

    public static void Print(string line)
    {
        lock (Printed) Printed.Add(line);
        Output?.Invoke(line);
    }

    /// <summary>Prints a warning once per distinct text (missing resources and the like).</summary>
    public static void Warn(string message)
    {
        lock (Warned) if (!Warned.Add(message)) return;
        Print("! warning: " + message);
    }

    public static Posted Post(Action action) => PostDelayed(action, TimeSpan.Zero);

    public static Posted PostDelayed(Action action, TimeSpan delay)
    {
        lock (Gate)
        {
            var item = new Posted(action, DateTime.UtcNow + delay, ++_seq);
            if (delay <= TimeSpan.Zero) Queue.Enqueue(item);
            else
            {
                var i = Delayed.FindIndex(d => d.Due > item.Due);
                Delayed.Insert(i < 0 ? Delayed.Count : i, item);
            }
            Monitor.PulseAll(Gate);
            return item;
        }
    }

    public static void Invoke(Action action) => Invoke<object?>(() => { action(); return null; });

    /// <summary>Runs on the UI thread and waits; exceptions are rethrown to the caller.</summary>
    public static T Invoke<T>(Func<T> func)
    {
        if (IsUiThread) return func();
        T result = default!;
        ExceptionDispatchInfo? error = null;
        using var done = new ManualResetEventSlim();
        Post(() =>
        {
            try { result = func(); }
            catch (Exception e) { error = ExceptionDispatchInfo.Capture(e); }
            finally { done.Set(); }
        });
        done.Wait();
        error?.Throw();
        return result;
    }

    /// <summary>Returns true once the UI loop has had nothing to do for <paramref name="settle"/> (default 200 ms);
    /// false if that did not happen within <paramref name="timeout"/> (default 15 s).</summary>
    public static bool WaitIdle(TimeSpan? settle = null, TimeSpan? timeout = null)
    {
        if (IsUiThread) throw new InvalidOperationException("WaitIdle cannot run on the UI thread");
        var settleFor = settle ?? TimeSpan.FromMilliseconds(200);
        var end = DateTime.UtcNow + (timeout ?? TimeSpan.FromSeconds(15));
        var idleSince = DateTime.MaxValue;
        while (DateTime.UtcNow < end)
        {
            bool busy;
            lock (Gate)
            {
                var soon = DateTime.UtcNow + TimeSpan.FromSeconds(2);
                busy = _running || Queue.Count > 0 || Delayed.Any(d => !d.Cancelled && d.Due <= soon)
                    || (IdleWaitsForAsyncVoid && Volatile.Read(ref AsyncVoidRunning) > 0);
            }
            if (busy) idleSince = DateTime.MaxValue;
            else if (idleSince == DateTime.MaxValue) idleSince = DateTime.UtcNow;
            else if (DateTime.UtcNow - idleSince >= settleFor) return true;
            Thread.Sleep(10);
        }
        return false;
    }

    /// <summary>Polls <paramref name="condition"/> on the UI thread until it holds or the timeout passes.</summary>
    public static bool WaitFor(Func<bool> condition, TimeSpan timeout)
    {
        var end = DateTime.UtcNow + timeout;
        while (true)
        {
            if (Invoke(condition)) return true;
            if (DateTime.UtcNow >= end) return false;
            Thread.Sleep(25);
        }
    }

    // Asks for a measure/layout pass of every window, run once on the UI loop.
    internal static void RequestLayout()
    {
        if (IsUiThread && _inLayout) { _requestedInLayout = true; return; }
        lock (Gate)
        {
            if (_layoutPosted) return;
            _layoutPosted = true;
        }
        Post(() => { lock (Gate) _layoutPosted = false; LayoutAll(); });
    }

    private static void Loop()
    {
        SynchronizationContext.SetSynchronizationContext(UiContext);
        while (true)
        {
            Posted item;
            lock (Gate)
            {
                while (true)
                {
                    var now = DateTime.UtcNow;
                    while (Delayed.Count > 0 && Delayed[0].Due <= now) { Queue.Enqueue(Delayed[0]); Delayed.RemoveAt(0); }
                    if (Queue.Count > 0) { item = Queue.Dequeue(); _running = true; break; }
                    var wait = Delayed.Count > 0 ? Delayed[0].Due - now : Timeout.InfiniteTimeSpan;
                    if (wait != Timeout.InfiniteTimeSpan && wait < TimeSpan.FromMilliseconds(1)) wait = TimeSpan.FromMilliseconds(1);
                    Monitor.Wait(Gate, wait);
                }
            }
            if (!item.Cancelled)
            {
                try { item.Action(); }
                catch (Exception e) { Crash(e); }
            }
            lock (Gate) _running = false;
        }
    }

    internal static void Crash(Exception e)
    {
        lock (Crashes) Crashes.Add(e);
        Print("! crash: " + e);
    }
}
