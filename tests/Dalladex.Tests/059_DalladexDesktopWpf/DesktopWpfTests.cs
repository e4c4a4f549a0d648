using System;
using System.Linq;
using System.Runtime.InteropServices;
using Dalladex.Desktop.Common.Enums;
using Dalladex.Desktop.Wpf;
using Dalladex.LocalApplicationData;
using Dalladex.Tests.LocalApplicationData;
using Xunit;

namespace Dalladex.Tests.DesktopWpf
{
    /// <summary>
    /// The WPF views cannot be shown under Mono; these tests cover what the jobs rest on besides them.
    /// </summary>
    [Collection("Program data folder")]
    public class DesktopWpfTests
    {
        /// <summary>
        /// J040-J043: the VB6 host creates the controls by class id and binds calls and events through these interfaces.
        /// </summary>
        [Fact]
        public void EachHostedClassAnswersOnTheInterfacesItsComClassNames()
        {
            AssertComClass(typeof(VBWorkstationTaskSettings), VBWorkstationTaskSettings.InterfaceId, VBWorkstationTaskSettings.EventsId, typeof(IVBWorkstationTaskSettingsMembers));
            AssertComClass(typeof(Vb6DateTimePicker), Vb6DateTimePicker.InterfaceId, Vb6DateTimePicker.EventsId, typeof(IVb6DateTimePickerMembers));
            AssertComClass(typeof(VbHyperlabel), VbHyperlabel.InterfaceId, VbHyperlabel.EventsId, typeof(IVbHyperlabelMembers));
            Assert.IsAssignableFrom<IVbCommonWpfDialogs>(new VbCommonWpfDialogs());
        }

        private static void AssertComClass(Type control, string interfaceId, string eventsId, Type members)
        {
            Assert.Equal(new Guid(interfaceId), members.GUID);
            Assert.Contains(members, control.GetInterfaces());
            var eventsName = ((ComSourceInterfacesAttribute)control.GetCustomAttributes(typeof(ComSourceInterfacesAttribute), false).Single()).Value;
            Assert.Equal(new Guid(eventsId), control.Assembly.GetType(eventsName, true).GUID);
        }

        /// <summary>
        /// J040: a light client shows only the rows of the task stored for the workstation in the local data file.
        /// </summary>
        [Fact]
        public void TheLightClientTaskOfTheLocalDataFileNamesItsDataCenterTask()
        {
            using (var folder = new ProgramFolder())
            {
                var manager = LocalApplicationDataManager.Reset();
                Assert.True(manager.Load());
                Assert.False(Enum.IsDefined(typeof(DataCenterTasks), manager.GetLightClientTask()));

                folder.AddRegistryRow("LightClientTask", "7", null);
                Assert.Equal(DataCenterTasks.ReEntryCheckInOut, (DataCenterTasks)manager.GetLightClientTask());
            }
        }
    }
}
