using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Desktop.Common;
using Dalladex.Desktop.Common.Services;
using Dalladex.Desktop.Common.Views;
using Dalladex.Desktop.SplashScreen;
using Dalladex.Licensing;
using Dalladex.LocalApplicationData;
using Dalladex.UiLocalization;
using Dalladex.WorkstationTaskSettings;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.Desktop
{
    /// <summary>
    /// The program's start, in place of the VB6 program that created these classes. With no arguments, or with the
    /// product folder as the only one, it runs the start sequence; with a class name it does the host's late-bound
    /// calls (ComHost).
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length == 0 || (args.Length == 1 && Directory.Exists(args[0])))
            {
                Start(args.Length == 1 ? args[0] : AppDomain.CurrentDomain.BaseDirectory);
                return 0;
            }
            // The run ends the process, as the VB6 program's exit did: a part may leave a foreground thread (092's MobileDeviceManager).
            var exitCode = ComHost.Run(args);
            Environment.Exit(exitCode);
            return exitCode;
        }

        public static void Start(string productFolder)
        {
            Application.EnableVisualStyles();
            var app = Prepare(productFolder);

            // The splash screen is WPF, which may not run here: each step that reaches it goes on after a failure.
            IVbSplashScreenController splash = null;
            Step(() => splash = new VbSplashScreenController());
            Step(() => splash.ShowSplashScreen(Features.Instance().IsTrialCopy, SyneRa.Version.Number));
            Step(() => splash.UpdateNotice("Loading...".Translate()));
            // The appearance must be set before any ActiveX control asks for its background.
            Step(() => new VbActiveWorkstationSettings().Initialize(new VbWorkstationAppearanceOptions()));
            Step(() => splash.HideSplashScreen());

            if (!LogIn(app))
            {
                return;
            }
            LoadWorkstationCardSource(app);

            using (var form = new Form { Text = Features.Instance().GetProductTitle(), ClientSize = new Size(800, 560), StartPosition = FormStartPosition.CenterScreen })
            {
                var mainView = new MainView { Dock = DockStyle.Fill };
                mainView.Init();
                mainView.ExitApplicationEvent += (sender, exitInfo) => form.Close();
                mainView.ShowAboutWindowEvent += (sender, aboutInfo) => MessageBox.Show(form, GetAboutText(), "About".Translate());
                form.Controls.Add(mainView);
                Application.Run(form);
            }
        }

        /// <summary>
        /// Folder paths and the local settings (Vb6App.Init), the trial's first-run date, the features of the product
        /// and the licence check: without a valid, activated licence the program runs as a trial.
        /// </summary>
        public static IVb6App Prepare(string productFolder)
        {
            IVb6App app = new Vb6App();
            app.Init(productFolder);

            var localApplicationData = LocalApplicationDataManager.Instance();
            if (localApplicationData.IsLoaded() && !localApplicationData.IsKeyPresentInRegistryTable("AppFirstExecutionDate"))
            {
                localApplicationData.WriteValueToRegistryTable("AppFirstExecutionDate", DateTime.Today.ToString());
            }

            // The desktop product chosen on this workstation when it is installed, else the visitor product.
            var product = ApplicationServices.IsDesktopProductValid() ? ApplicationServices.GetDesktopProduct() : Product.LobbyTrack;
            new Vb6Features().Initialize((int)product, (int)Edition.Premier, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);

            var license = new Vb6License();
            license.Reset();
            var isLicensed = license.IsLicenseKeyValid(license.ReadLicenseKey(false)) && license.IsProductActivated();
            Features.Instance().IsTrialCopy = !isLicensed;
            license.StartLicenseValidationThread();
            return app;
        }

        /// <summary>
        /// Asks for the user until the log-in succeeds (true) or is cancelled (false).
        /// </summary>
        private static bool LogIn(IVb6App app)
        {
            using (var loginForm = new UserLoginForm())
            {
                loginForm.Init();
                loginForm.UserId = WorkstationDataManager.Instance().LastUserName ?? string.Empty;
                do
                {
                    loginForm.Password = string.Empty;
                    if (loginForm.ShowDialog() != DialogResult.OK)
                    {
                        return false;
                    }
                } while (!app.LogInToVeldaVio(loginForm.UserId, loginForm.Password));
                WorkstationDataManager.Instance().SaveLastUsedUserName(loginForm.UserId);
                return true;
            }
        }

        /// <summary>
        /// The workstation's card source, else the first on the visitor server; false when none loads.
        /// </summary>
        public static bool LoadWorkstationCardSource(IVb6App app)
        {
            var cardSourceId = LocalApplicationDataManager.Instance().GetWorkstationOptions()?.CurrentCardsourceId;
            if (cardSourceId == null)
            {
                var cardSources = ApplicationServices.GetCardSources();
                if (cardSources == null || cardSources.Count == 0)
                {
                    return false;
                }
                cardSourceId = cardSources.Keys.First();
            }
            return app.LoadCardSource(cardSourceId.Value);
        }

        private static string GetAboutText()
        {
            var features = Features.Instance();
            return features.GetProductTitle() + " " + features.GetEditionTitle() + (features.IsTrialCopy ? " " + "Trial".Translate() : string.Empty) +
                   Environment.NewLine + SyneRa.Version.Number;
        }

        private static void Step(Action step)
        {
            try
            {
                step();
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
        }
    }
}
