using System;
using System.Diagnostics;
using System.Threading;
using Dalladex.Desktop.SplashScreen;
using Dalladex.LocalApplicationData;
using Dalladex.Tests.LocalApplicationData;
using SyneRa;
using Xunit;
using SplashWindow = Dalladex.Desktop.SplashScreen.Views.SplashScreen;

namespace Dalladex.Tests.DesktopSplashScreen
{
    /// <summary>
    /// 058's controller sources run here against a window double (WPF does not run under Mono), as the start calls them.
    /// </summary>
    [Collection("Program data folder")]
    public class SplashScreenJobTests
    {
        private static void StartAs(Product product, Edition edition, int firstRunDaysAgo)
        {
            // Reset gives a fresh manager for the temporary folder; Load must succeed before
            // values can be written to it.
            var manager = LocalApplicationDataManager.Reset();
            Assert.True(manager.Load());
            // With 12 days ago the first test expects 18 trial days left, and with 45 days ago the
            // second expects 0, never a negative count.
            manager.WriteValueToRegistryTable("AppFirstExecutionDate", DateTime.Today.AddDays(-firstRunDaysAgo).ToString());
            // Initialize takes plain ints, so the enums are cast; it must run before the splash
            // reads product and edition.
            new Vb6Features().Initialize((int)product, (int)edition, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
        }

        /// <summary>
        /// Polls every 50 ms and stops at 12 seconds, so a splash that never closes fails the
        /// assertion instead of hanging the run.
        /// </summary>
        private static double SecondsUntilClosed(SplashWindow window, Stopwatch shown)
        {
            while (!window.IsClosed && shown.Elapsed.TotalSeconds < 12)
            {
                Thread.Sleep(50);
            }
            Assert.True(window.IsClosed);
            // The time is measured from the stopwatch passed in, not from this call, so it covers
            // the whole time since the show.
            return shown.Elapsed.TotalSeconds;
        }

        [Fact]
        public void TheSplashShowsProductEditionTrialDaysAndNoticeAndClosesAfterLoadingOnceTheMinimumTimeHasPassed()
        {
            using (new ProgramFolder())
            {
                StartAs(Product.LobbyTrack, Edition.Premier, 12);
                IVbSplashScreenController splash = new VbSplashScreenController();
                // Started just before the show so that the close times below count from the moment
                // the splash appeared.
                var shown = Stopwatch.StartNew();
                splash.ShowSplashScreen(true, "7.1");

                var window = SplashWindow.Last;
                Assert.True(window.IsShown);
                Assert.Equal("Lobby Track", window.ViewModel.ProductName);
                Assert.Equal("Premier Trial", window.ViewModel.EditionName);
                Assert.Equal("Trial Days Remaining: 18", window.ViewModel.DaysRemaining);
                Assert.Equal("[7.1]", window.ViewModel.VersionNumber);
                Assert.Equal("This program is protected by international copyright law", window.ViewModel.DisclaimerCaption);
                Assert.Equal("#377491", window.ViewModel.GradientStartHexColor);

                splash.UpdateNotice("Loading...");
                Assert.Equal("Loading...", window.Notice);
                // Hiding after loading does not close at once: the window stays open until 2.4 to
                // 4 seconds have passed since it was shown.
                splash.HideSplashScreen();
                Assert.False(window.IsClosed);
                Assert.InRange(SecondsUntilClosed(window, shown), 2.4, 4);
            }
        }

        [Fact]
        public void AnExpiredTrialShowsNoDaysLeftAndTheSplashClosesByItselfWhenLoadingIsNeverReported()
        {
            using (new ProgramFolder())
            {
                StartAs(Product.Engine, Edition.Standard, 45);
                var shown = Stopwatch.StartNew();
                // Instance is a shared controller, so its state carries over between shows in this
                // test.
                SplashScreenController.Instance.ShowSplashScreen(true, "7.1");
                var window = SplashWindow.Last;
                Assert.Equal("Standard Trial", window.ViewModel.EditionName);
                Assert.Equal("Trial Days Remaining: 0", window.ViewModel.DaysRemaining);
                Assert.Equal("#DDA92E", window.ViewModel.GradientStartHexColor);

                // A second show while the splash is up is ignored.
                SplashScreenController.Instance.ShowSplashScreen(false, "8.0");
                Assert.Same(window, SplashWindow.Last);
                // With no hide call, the splash closes by itself between 6 and 8 seconds after the
                // show.
                Assert.InRange(SecondsUntilClosed(window, shown), 6, 8);

                // A licensed copy: the edition, and no trial line.
                SplashScreenController.Instance.ShowSplashScreen(false, "8.0");
                // With false as the first argument the view model shows the licensed edition and
                // an empty trial line.
                Assert.Equal("Standard Edition", SplashWindow.Last.ViewModel.EditionName);
                Assert.Equal("", SplashWindow.Last.ViewModel.DaysRemaining);
                SplashScreenController.Instance.HideSplashScreen();
                // Hides and waits for the close, so the shared controller holds no open splash
                // when the test ends.
                SecondsUntilClosed(SplashWindow.Last, Stopwatch.StartNew());
            }
        }
    }
}
