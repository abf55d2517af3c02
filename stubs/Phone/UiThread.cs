// Phone stand-in: the phone's main (UI) thread, its dispatcher and timers, as the platform would give them.
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Maui.Dispatching;

namespace Phone;

/// <summary>
/// One thread that runs queued work in order. Async continuations of the app come back to it through
/// its SynchronizationContext, like on a phone. It counts what is still going on (queued work,
/// delayed work, HTTP requests) so that a command can wait until the app has settled.
/// </summary>
sealed class UiThread : SynchronizationContext
{
    public static readonly UiThread Instance = new();

    readonly BlockingCollection<Action> _queue = new();
    readonly Thread _thread;
    int _running;
    int _httpInFlight;
    long _lastActivity;

    UiThread()
    {
        _thread = new Thread(Loop) { IsBackground = true, Name = "phone-ui" };
        _thread.Start();
        DiagnosticListener.AllListeners.Subscribe(new HttpWatcher(this));
    }

    public bool IsCurrent => Thread.CurrentThread == _thread;

    void Loop()
    {
        SetSynchronizationContext(this);
        foreach (var action in _queue.GetConsumingEnumerable())
        {
            Interlocked.Exchange(ref _running, 1);
            try { action(); }
            catch (Exception e) { Console.WriteLine($"[crash] {Describe(e)}"); }
            finally
            {
                Interlocked.Exchange(ref _running, 0);
                Touch();
            }
        }
    }

    internal static string Describe(Exception e)
    {
        while (e is TargetInvocationException { InnerException: { } inner }) e = inner;
        var frames = e.StackTrace?.Split('\n').Select(f => f.Trim()).ToList() ?? [];
        var frame = frames.FirstOrDefault(f => !f.StartsWith("at System.")) ?? frames.FirstOrDefault();
        return $"{e.GetType().Name}: {e.Message}{(frame == null ? "" : " " + frame)}";
    }

    void Touch() => Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);

    public void Enqueue(Action action)
    {
        Touch();
        _queue.Add(action);
    }

    public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));

    public override void Send(SendOrPostCallback d, object state) => Invoke(() => { d(state); return 0; });

    public override SynchronizationContext CreateCopy() => this;

    /// <summary>Runs the function on the UI thread and waits for its result.</summary>
    public T Invoke<T>(Func<T> func)
    {
        if (IsCurrent) return func();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        Enqueue(() =>
        {
            try { done.SetResult(func()); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task.GetAwaiter().GetResult();
    }

    public void Invoke(Action action) => Invoke(() => { action(); return 0; });

    /// <summary>
    /// Waits until no work is queued or running and no HTTP request is open for a short quiet
    /// time, or until the timeout.
    /// </summary>
    public void WaitUntilSettled(TimeSpan timeout)
    {
        var stop = Environment.TickCount64 + (long)timeout.TotalMilliseconds;
        while (Environment.TickCount64 < stop)
        {
            bool idle = _queue.Count == 0 && Volatile.Read(ref _running) == 0 && Volatile.Read(ref _httpInFlight) == 0;
            if (idle && Environment.TickCount64 - Interlocked.Read(ref _lastActivity) > 150) return;
            Thread.Sleep(20);
        }
    }

    /// <summary>Counts the HttpClient requests in flight through the framework's diagnostic events.</summary>
    sealed class HttpWatcher(UiThread ui) : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
    {
        public void OnNext(DiagnosticListener listener)
        {
            if (listener.Name == "HttpHandlerDiagnosticListener")
                listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
        }

        public void OnNext(KeyValuePair<string, object> e)
        {
            if (e.Key == "System.Net.Http.HttpRequestOut.Start") Interlocked.Increment(ref ui._httpInFlight);
            else if (e.Key == "System.Net.Http.HttpRequestOut.Stop") { Interlocked.Decrement(ref ui._httpInFlight); ui.Touch(); }
        }

        public void OnCompleted() { }
        public void OnError(Exception error) { }
    }
}

/// <summary>The dispatcher of the phone's UI thread; every thread gets it, as BindableObjects expect one.</summary>
sealed class PhoneDispatcher : IDispatcher, IDispatcherProvider
{
    public static readonly PhoneDispatcher Instance = new();

    public bool IsDispatchRequired => !UiThread.Instance.IsCurrent;

    public bool Dispatch(Action action)
    {
        UiThread.Instance.Enqueue(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        var timer = new PhoneTimer { Interval = delay, IsRepeating = false };
        timer.Tick += (_, _) => action();
        timer.Start();
        return true;
    }

    public IDispatcherTimer CreateTimer() => new PhoneTimer();

    public IDispatcher GetForCurrentThread() => this;
}

/// <summary>A dispatcher timer: a thread-pool timer whose ticks run on the UI thread.</summary>
sealed class PhoneTimer : IDispatcherTimer
{
    // Started timers are kept here so that the garbage collector does not stop them.
    static readonly HashSet<PhoneTimer> Running = new();
    Timer _timer;

    public TimeSpan Interval { get; set; }
    public bool IsRepeating { get; set; } = true;
    public bool IsRunning => _timer != null;
    public event EventHandler Tick;

    public void Start()
    {
        Stop();
        lock (Running) Running.Add(this);
        var period = IsRepeating ? Interval : Timeout.InfiniteTimeSpan;
        _timer = new Timer(_ => UiThread.Instance.Enqueue(OnTick), null, Interval, period);
    }

    void OnTick()
    {
        if (_timer == null) return;
        if (!IsRepeating) Stop();
        Tick?.Invoke(this, EventArgs.Empty);
    }

    public void Stop()
    {
        _timer?.Dispose();
        _timer = null;
        lock (Running) Running.Remove(this);
    }
}
