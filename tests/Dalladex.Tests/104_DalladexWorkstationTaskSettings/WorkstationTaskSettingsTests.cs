/*
 * Tests the workstation settings objects. VbSignInOutTaskSettings is round-tripped through
 * WriteObject and ReadObject, keeps its defaults for missing or unreadable elements, and maps
 * older elements onto current options. VbActiveWorkstationSettings is checked for keeping the
 * appearance options it is initialized with. The Collection attribute keeps these tests from
 * running in parallel with others in the same xUnit collection, because one test redirects the
 * application folder paths and DataDirectory to a temporary folder.
 */
using System;
using System.IO;
using Dalladex.WorkstationTaskSettings;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.WorkstationTaskSettings
{
    [Collection("Program data folder")]
    public class WorkstationTaskSettingsTests
    {
        [Fact]
        public void SignInOutOptionsWrittenAsXmlReadBackEqual()
        {
            // EnableTaskSignOut and IsReceptionistAssistedStation default to true (see the
            // defaults test), so this object differs from a fresh one and IsSameAs against a new
            // instance must be false.
            var saved = new VbSignInOutTaskSettings
            {
                EnableTaskSignOut = false,
                IsReceptionistAssistedStation = false,
                SignInPrintNdaMethod = Enums.OutsideActionInitiation.Both,
                SignInPrintBadgeMethod = Enums.OutsideActionInitiation.Automatic,
                AutoSignOutOption = Enums.AutoSignOutOptions.AutoSignOutAfterXHours,
                AutoSignOutTime = new DateTime(2024, 3, 5, 18, 30, 0),
                AutoSignOutHours = 8,
                UnlockTurnstileOnSignIn = true,
                SignInOutInBackground = true,
            };

            var read = new VbSignInOutTaskSettings();
            // The XML is read into a separate object, so IsSameAs compares a read copy against the
            // original.
            read.ReadObject(saved.WriteObject());

            Assert.Equal("SignInOutTaskSettings", read.GetSaveTag());
            Assert.True(read.IsSameAs(saved));
            Assert.False(read.IsSameAs(new VbSignInOutTaskSettings()));
            Assert.Equal(Enums.AutoSignOutOptions.AutoSignOutAfterXHours, read.AutoSignOutOption);
            Assert.Equal(8, read.AutoSignOutHours);
            // Never set on the saved object, and reads back false.
            Assert.False(read.EnableOptionShowSignedInList);
        }

        [Fact]
        public void ActiveWorkstationSettingsGiveTheBackgroundOfTheOptionsInitializedWith()
        {
            // A unique temp folder with an Application Data subfolder serves as the program
            // folder, so the background image lookup sees only the files this test writes.
            var exeFolder = Path.Combine(Path.GetTempPath(), "DalladexWorkstation" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(exeFolder, "Application Data"));
            AppFolderPaths.InitializeFolderPaths(exeFolder);
            try
            {
                // Clears the shared singleton so settings from an earlier test do not leak in. The
                // finally block resets it again for the next test.
                ActiveWorkstationSettings.Reset();
                var active = new VbActiveWorkstationSettings();
                Assert.False(active.IsBackgroundImageAvailable());

                var options = new VbWorkstationAppearanceOptions { BackgroundColor = 255, BackgroundImagePosition = Enums.ImagePosition.Tile };
                active.Initialize(options);
                // Changing the caller's object after Initialize is expected to leave the active
                // settings at 255, so they must not share this object.
                options.BackgroundColor = 0;

                var look = ActiveWorkstationSettings.Instance().AppearanceOptions;
                Assert.Equal(255, look.BackgroundColor);
                Assert.Equal(Enums.ImagePosition.Tile, look.BackgroundImagePosition);
                // No image file exists yet in Application Data.
                Assert.False(active.IsBackgroundImageAvailable());

                // Two bytes are enough, since the asserts expect availability to depend only on a
                // file named background_img.jpg being present.
                File.WriteAllBytes(Path.Combine(exeFolder, "Application Data", "background_img.jpg"), new byte[] { 0xFF, 0xD8 });
                Assert.True(active.IsBackgroundImageAvailable());
                Assert.True(look.IsBackgroundImageAvailable());
            }
            finally
            {
                ActiveWorkstationSettings.Reset();
                // Cleared on the app domain so later tests do not resolve paths into the folder
                // deleted next.
                AppDomain.CurrentDomain.SetData("DataDirectory", null);
                Directory.Delete(exeFolder, true);
            }
        }

        [Fact]
        public void MissingOrUnreadableElementsKeepTheDefaults()
        {
            var settings = new VbSignInOutTaskSettings();
            // The unreadable value "soon" and the empty SignInPrintNdaMethod element leave their
            // defaults of 24 and ShowButton. Only the well-formed EnableTaskSignIn changes.
            settings.ReadObject("<SignInOutTaskSettings><EnableTaskSignIn>False</EnableTaskSignIn>" +
                                "<AutoSignOutHours>soon</AutoSignOutHours><SignInPrintNdaMethod /></SignInOutTaskSettings>");
            Assert.False(settings.EnableTaskSignIn);
            Assert.True(settings.EnableTaskSignOut);
            Assert.Equal(24, settings.AutoSignOutHours);
            Assert.Equal(Enums.OutsideActionInitiation.ShowButton, settings.SignInPrintNdaMethod);
            Assert.True(settings.IsReceptionistAssistedStation);
            Assert.True(settings.EnableOptionShowExpectedTodayList);

            var appearance = new VbWorkstationAppearanceOptions();
            // The element is spelled AllowOnScreenKeyboard while the property is
            // AllowOnscreenKeyboard. The absent AllowHideOnscreenKeyboard keeps its default of
            // true.
            appearance.ReadObject("<WorkstationAppearanceOptions><AllowOnScreenKeyboard>True</AllowOnScreenKeyboard></WorkstationAppearanceOptions>");
            Assert.True(appearance.AllowOnscreenKeyboard);
            Assert.True(appearance.AllowHideOnscreenKeyboard);
            Assert.Equal(16777215, appearance.BackgroundColor);
            Assert.Equal(Enums.ImagePosition.Stretch, appearance.BackgroundImagePosition);
        }

        [Fact]
        public void OptionsSavedByAnOlderVersionAreRead()
        {
            var settings = new VbSignInOutTaskSettings();
            // Older elements are mapped by the reader: EnableAutoSignOut -1 with a time becomes
            // AutoSignOutAtSpecificTime, and SignInActivationStartMethod 2 becomes ShowButton.
            settings.ReadObject("<SignInOutTaskSettings><EnableAutoSignOut>-1</EnableAutoSignOut>" +
                                "<AutoSignOutTime>2019-11-02 17:00:00</AutoSignOutTime>" +
                                "<SignInActivationStartMethod>2</SignInActivationStartMethod></SignInOutTaskSettings>");
            Assert.Equal(Enums.AutoSignOutOptions.AutoSignOutAtSpecificTime, settings.AutoSignOutOption);
            Assert.Equal(new DateTime(2019, 11, 2, 17, 0, 0), settings.AutoSignOutTime);
            Assert.Equal(Enums.OutsideActionInitiation.ShowButton, settings.SignInActivationStartMethod);

            // A second ReadObject on the same object replaces the earlier value: False now gives
            // NoAutoSignOut.
            settings.ReadObject("<SignInOutTaskSettings><EnableAutoSignOut>False</EnableAutoSignOut></SignInOutTaskSettings>");
            Assert.Equal(Enums.AutoSignOutOptions.NoAutoSignOut, settings.AutoSignOutOption);
        }
    }
}
