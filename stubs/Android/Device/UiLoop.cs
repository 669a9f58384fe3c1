// Part of the device stand-in: the phone's main (UI) thread with its message loop and
// SynchronizationContext, so posts and await continuations come back to it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Device
{
    public sealed class UiLoop : SynchronizationContext
    {
        readonly BlockingCollection<(SendOrPostCallback callback, object state)> _queue = new BlockingCollection<(SendOrPostCallback, object)>();
        readonly Action<Exception> _crash;
        int _pending;
        int _operations;
        long _lastActivity = Environment.TickCount64;
        int _threadId;

        public UiLoop(Action<Exception> crash)
        {
            _crash = crash;
            var thread = new Thread(Run) { IsBackground = true, Name = "main" };
            thread.Start();
            while (Volatile.Read(ref _threadId) == 0)
            {
                Thread.Yield();
            }
        }

        public bool IsUiThread => Environment.CurrentManagedThreadId == _threadId;

        void Run()
        {
            SetSynchronizationContext(this);
            Volatile.Write(ref _threadId, Environment.CurrentManagedThreadId);
            foreach (var (callback, state) in _queue.GetConsumingEnumerable())
            {
                try
                {
                    callback(state);
                }
                catch (Exception ex)
                {
                    _crash(ex);
                }
                finally
                {
                    Interlocked.Exchange(ref _lastActivity, Environment.TickCount64);
                    Interlocked.Decrement(ref _pending);
                }
            }
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            Interlocked.Increment(ref _pending);
            _queue.Add((d, state));
        }

        public void Post(Action action) => Post(_ => action(), null);

        /// <summary>Runs later; a short delay counts as pending work, so the device waits for it.</summary>
        public void PostDelayed(Action action, long delayMillis) => PostDelayed(action, delayMillis, delayMillis <= 3000);

        /// <summary>
        /// Runs later; counted work makes the device wait for it before the next command. Things
        /// that happen in real time on a phone (a clip playing to its end) are not counted.
        /// </summary>
        public void PostDelayed(Action action, long delayMillis, bool counted)
        {
            if (counted)
            {
                Interlocked.Increment(ref _pending);
            }
            var timer = new Timer(_ =>
            {
                Post(action);
                if (counted)
                {
                    Interlocked.Decrement(ref _pending);
                }
            });
            timer.Change(Math.Max(0, delayMillis), Timeout.Infinite);
            GC.KeepAlive(timer);
            _timers.Add(timer);
        }

        readonly ConcurrentBag<Timer> _timers = new ConcurrentBag<Timer>();

        public override void Send(SendOrPostCallback d, object state)
        {
            if (IsUiThread)
            {
                d(state);
                return;
            }
            using var done = new ManualResetEventSlim();
            ExceptionDispatchInfo error = null;
            Post(s =>
            {
                try
                {
                    d(s);
                }
                catch (Exception ex)
                {
                    error = ExceptionDispatchInfo.Capture(ex);
                }
                finally
                {
                    done.Set();
                }
            }, state);
            done.Wait();
            error?.Throw();
        }

        public void Invoke(Action action) => Send(_ => action(), null);

        public T Invoke<T>(Func<T> func)
        {
            T result = default;
            Send(_ => result = func(), null);
            return result;
        }

        public override void OperationStarted() => Interlocked.Increment(ref _operations);
        public override void OperationCompleted() => Interlocked.Decrement(ref _operations);
        public override SynchronizationContext CreateCopy() => this;

        /// <summary>Waits until no work is queued or running and the loop has been quiet for a moment.</summary>
        static int _requests;

        /// <summary>Counts the HTTP requests under way, so the device also waits for the network.</summary>
        static UiLoop()
        {
            DiagnosticListener.AllListeners.Subscribe(new RequestCounter());
        }

        sealed class RequestCounter : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>
        {
            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    listener.Subscribe(this, name => name.StartsWith("System.Net.Http.HttpRequestOut"));
                }
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key.EndsWith(".Start"))
                {
                    Interlocked.Increment(ref _requests);
                }
                else if (value.Key.EndsWith(".Stop"))
                {
                    Interlocked.Decrement(ref _requests);
                }
            }

            public void OnCompleted() { }
            public void OnError(Exception error) { }
        }

        public void WaitIdle(int quietMillis = 150, int maxMillis = 20000)
        {
            var start = Environment.TickCount64;
            while (Environment.TickCount64 - start < maxMillis)
            {
                if (Volatile.Read(ref _pending) <= 0 && Volatile.Read(ref _operations) <= 0 && Volatile.Read(ref _requests) <= 0
                    && Environment.TickCount64 - Interlocked.Read(ref _lastActivity) >= quietMillis)
                {
                    return;
                }
                Thread.Sleep(10);
            }
        }
    }
}
