using System;
using System.Collections.Generic;
using Dalladex.CategoryExpander;
using Dalladex.ProgramSettings.Ui;
using Dalladex.ProgramSettings.Ui.Views;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.ProgramSettingsUi
{
    /// <summary>
    /// 094's Program Settings navigator (J050): the ActiveX control lists on 046's expander the categories that the
    /// product, edition and user's rights allow, and reports the category that the host or the user selects. The WPF
    /// parts run against SettingsExpanderDouble.cs and 046's CategoryExpanderDouble.cs.
    /// </summary>
    public class ProgramSettingsUiTests : IDisposable
    {
        private readonly List<string> _chosen = new List<string>();

        public void Dispose() => Features.Reset();

        private VbSettingsExpanderControl Open(Product product, Edition edition, bool global, bool local, bool trial = false)
        {
            Features.Reset().Init(product, edition, DesignerMode.FullControl, ApplicationInterface.DataCenter);
            Features.Instance().IsTrialCopy = trial;
            var control = new VbSettingsExpanderControl();
            control.InitializeControl(global, local);
            control.CategoryChangedEvent += (group, category) => _chosen.Add(group + "/" + category);
            return control;
        }

        private static CategoryExpanderListControl List(VbSettingsExpanderControl control) =>
            ((SettingsExpanderControl)((ElementHost)control.Controls[0]).Child).SettingsExpanderList;

        [Fact]
        public void InitializeControlListsTheCategoriesAndReportsTheOneChosen()
        {
            var list = List(Open(Product.LobbyTrack, Edition.Premier, true, true));
            Assert.Equal("Data Sharing: Manage | Visitor Groups: Manage | Locations: Manage | E-mail: E-mail Server | Users: Manage | " +
                         "This Workstation: Home Screen, Kiosk, Tasks, Devices, Language, Load / Save Profile, Product License | " +
                         "Reports: Evacuation Report, Log Cleanup", list.Shown);

            list.Group("E-mail").GroupExpander.Click();
            list.Group("This Workstation").GroupExpander.Click();
            list.Group("This Workstation").Category("Devices").Click();

            Assert.Equal(new[] { "Email/EmailServer", "Workstation/HomeScreen", "Workstation/Devices" }, _chosen);
            Assert.Contains("E-mail: E-mail Server* | Users: Manage | This Workstation+: Home Screen, Kiosk, Tasks, Devices*,", list.Shown);
        }

        [Fact]
        public void HostFocusAndErrorMarksReachTheKioskItem()
        {
            var control = Open(Product.LobbyTrack, Edition.Premier, true, true);

            control.SetFocusToCategory(Enums.ProgramSettingsCategories.KioskMode);
            control.SetErrorForCategory(Enums.ProgramSettingsCategories.KioskMode);
            Assert.Equal(new[] { "Workstation/KioskMode" }, _chosen);
            Assert.Contains("This Workstation+!: Home Screen, Kiosk*!, Tasks,", List(control).Shown);

            control.RemoveErrorForCategory(Enums.ProgramSettingsCategories.KioskMode);
            Assert.Contains("This Workstation+: Home Screen, Kiosk*, Tasks,", List(control).Shown);
        }

        [Fact]
        public void EditionProductAndRightsDecideTheCategories()
        {
            // The alarm edition has no networking and no reports, even for a user with global rights.
            Assert.Equal("Visitor Groups: Manage | This Workstation: Home Screen, Kiosk, Tasks, Devices, Language, Product License",
                List(Open(Product.LobbyTrack, Edition.Alarm, true, true)).Shown);
            // Global rights alone: no workstation pages but the licence; ID Flow has no evacuation report.
            Assert.Equal("Data Sharing: Manage | Cardholder Groups: Manage | Locations: Manage | E-mail: E-mail Server | Users: Manage | " +
                         "This Workstation: Product License | Reports: Log Cleanup", List(Open(Product.IdFlow, Edition.Professional, true, false)).Shown);
            // Local rights alone: ID Flow has kiosk mode only in Premier; a trial copy shows "About Product".
            Assert.Equal("Data Sharing: Manage | Cardholder Groups: Manage | Locations: Manage | " +
                         "This Workstation: Home Screen, Tasks, Devices, Language, Load / Save Profile, About Product",
                List(Open(Product.IdFlow, Edition.Professional, false, true, trial: true)).Shown);
            // No rights in Standard: only the about page.
            Assert.Equal("This Workstation: About Product", List(Open(Product.LobbyTrack, Edition.Standard, false, false)).Shown);
        }
    }
}
