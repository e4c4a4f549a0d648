// Stands in for the WPF splash window (058 Views/Splashscreen.xaml), which does not run under Mono: the tests compile
// 058's own controller sources against it and read what the controller hands to the window.
using System;
using System.Threading;

namespace Dalladex.Desktop.SplashScreen.Views
{
    public class SplashScreen
    {
        public static SplashScreen Last;

        public SplashScreen(SplashScreenViewModel viewModel)
        {
            ViewModel = viewModel;
            Last = this;
        }

        public SplashScreenViewModel ViewModel { get; }
        public WindowDispatcher Dispatcher { get; } = new WindowDispatcher();
        public string Notice { get; private set; }
        public bool IsShown { get; private set; }
        public volatile bool IsClosed;

        public void Show() => IsShown = true;
        public void Close() => IsClosed = true;
        public void SetNotice(string notice) => Notice = notice;

        public class WindowDispatcher
        {
            // The window's thread, or a timer thread while it runs a call handed on to the window.
            private readonly int _threadId = Thread.CurrentThread.ManagedThreadId;
            [ThreadStatic] private static bool _invoking;

            public bool CheckAccess() => _invoking || Thread.CurrentThread.ManagedThreadId == _threadId;

            public void Invoke(Action action)
            {
                lock (this)
                {
                    _invoking = true;
                    try { action(); } finally { _invoking = false; }
                }
            }
        }
    }
}
