// Stand-in for the phone's UI thread under Xamarin.Forms (there is no phone here). The app runs on one thread:
// Device.BeginInvokeOnMainThread and every await on it queue their work there, and its SynchronizationContext counts
// the async handlers still running, so that the phone stand-in and the tests can wait until the app is idle after a touch.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Rg.Plugins.Popup.Services;

namespace Xamarin.Forms.StandIn
{
    public static class Ui
    {
        static readonly object gate = new object();
        static readonly Queue<Action> queue = new Queue<Action>();
        static Thread thread;
        static bool busy;
        static int running;
        static DateTime lastWork;

        /// <summary>An async handler that has done nothing for this long waits for the user (an open popup, say).</summary>
        public static TimeSpan Quiet = TimeSpan.FromSeconds(3);

        public static readonly List<string> Alerts = new List<string>();
        public static readonly List<Exception> Errors = new List<Exception>();

        /// <summary>The screen on top: the last popup, else the current page.</summary>
        public static Page Top
        {
            get
            {
                var main = Application.Current?.MainPage;
                return PopupNavigation.Instance.PopupStack.LastOrDefault() ?? (main as NavigationPage)?.CurrentPage ?? main;
            }
        }

        public static void Post(Action action)
        {
            lock (gate)
            {
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        internal static void Alert(string title, string message)
        {
            lock (Alerts)
                Alerts.Add(title + ": " + message);
        }

        /// <summary>Creates the app on the UI thread, starts it and shows its main page.</summary>
        public static void Start(Func<Application> createApp)
        {
            lock (gate)
            {
                if (thread == null)
                {
                    thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
                    thread.Start();
                }
            }
            Run(() =>
            {
                ((PopupNavigationImpl)PopupNavigation.Instance).Clear();
                Alerts.Clear();
                Errors.Clear();
                createApp().SendStart();
            });
        }

        /// <summary>Runs a touch on the UI thread, then waits until the app is idle.</summary>
        public static void Run(Action touch)
        {
            Post(touch);
            WaitIdle();
        }

        /// <summary>The phone's back button: the top popup gets it first, and closes unless it says no.</summary>
        public static void Back()
        {
            Run(() =>
            {
                var popup = PopupNavigation.Instance.PopupStack.LastOrDefault();
                if (popup == null)
                    Application.Current.MainPage.SendBackButtonPressed();
                else if (!popup.SendBackButtonPressed() && PopupNavigation.Instance.PopupStack.Contains(popup))
                    PopupNavigation.Instance.RemovePageAsync(popup);
            });
        }

        public static void WaitIdle(double timeoutSeconds = 60)
        {
            var limit = DateTime.UtcNow.AddSeconds(timeoutSeconds);
            lock (gate)
            {
                while (busy || queue.Count > 0 || (running > 0 && DateTime.UtcNow - lastWork < Quiet))
                {
                    if (DateTime.UtcNow > limit)
                        throw new TimeoutException("The app did not become idle.");
                    Monitor.Wait(gate, 50);
                }
            }
        }

        static void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new UiContext());
            while (true)
            {
                Action next;
                lock (gate)
                {
                    while (queue.Count == 0)
                        Monitor.Wait(gate);
                    next = queue.Dequeue();
                    busy = true;
                }
                try
                {
                    next();
                }
                catch (Exception ex)
                {
                    lock (Errors)
                        Errors.Add(ex);
                }
                lock (gate)
                {
                    busy = false;
                    lastWork = DateTime.UtcNow;
                    Monitor.PulseAll(gate);
                }
            }
        }

        class UiContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => Ui.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state) => d(state);

            public override SynchronizationContext CreateCopy() => this;

            public override void OperationStarted()
            {
                lock (gate)
                    running++;
            }

            public override void OperationCompleted()
            {
                lock (gate)
                {
                    running--;
                    Monitor.PulseAll(gate);
                }
            }
        }
    }
}
