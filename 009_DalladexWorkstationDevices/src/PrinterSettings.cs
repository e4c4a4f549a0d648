namespace Dalladex.WorkstationDevices
{
    /// <summary>
    /// The Wizard Application will manage printer settings saved style
    /// by printer group. The user will have the option of having all
    /// printer groups save to the same printer settings files or have
    /// individual printer settings files per group.
    /// </summary>
    public class PrinterSettings
    {
        /// <summary>
        /// 
        /// </summary>
        public enum PrinterSettingsSaveStyle
        {
            /// <summary>
            /// 
            /// </summary>
            NotSaved = 0,
            /// <summary>
            /// 
            /// </summary>
            SaveSameSettingsForAllGroups,
            /// <summary>
            /// 
            /// </summary>
            SaveSettingsForEachGroup
        }
    }
}
