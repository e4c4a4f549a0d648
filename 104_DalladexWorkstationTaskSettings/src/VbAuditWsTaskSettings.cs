/*
 * Exposes AuditTaskSettings to COM clients through IVbAuditWsTaskSettings. Each wrapper holds one
 * settings object and forwards loading, saving, copying, comparing and the audit enable flag to
 * it. Methods that take another wrapper cast it to this concrete class. Exceptions go to
 * HandleException: AssignObject then keeps the held object, WriteObject returns an empty string
 * and IsSameAs returns false.
 */
using SyneRa;
using SyneRa.Exceptions;
using System;
using System.Runtime.InteropServices;

namespace Dalladex.WorkstationTaskSettings
{
    /// <summary>
    /// The fixed GUID is the COM class identity. ClassInterfaceType.None exposes the members only
    /// through the implemented interface.
    /// </summary>
    [Guid("B58FA46C-4323-4349-ACCE-9F2414D3E929")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class VbAuditWsTaskSettings : IVbAuditWsTaskSettings
    {
        private AuditTaskSettings _taskSettings;

        public VbAuditWsTaskSettings()
        {
            _taskSettings = new AuditTaskSettings();
        }

        public void AssignObject(IVbAuditWsTaskSettings settings)
        {
            try
            {
                // An argument that is a different implementation of the interface fails this cast,
                // and the catch leaves _taskSettings as it was. DeepClone keeps the two wrappers
                // independent afterwards.
                VbAuditWsTaskSettings copy = (VbAuditWsTaskSettings)settings;
                _taskSettings = copy._taskSettings.DeepClone();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        public void ReadObject(string buffer)
        {
            try
            {
                _taskSettings.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Returns the held object itself, not a copy, so changes the caller makes show up in later
        /// writes and comparisons.
        /// </summary>
        public AuditTaskSettings GetSettings()
        {
            return _taskSettings;
        }

        public string WriteObject()
        {
            try
            {
                return _taskSettings.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        public string GetSaveTag()
        {
            return _taskSettings.XmlTag;
        }

        public bool IsSameAs(IVbAuditWsTaskSettings settings)
        {
            try
            {
                VbAuditWsTaskSettings compare = (VbAuditWsTaskSettings) settings;
                return _taskSettings.IsSameAs(compare._taskSettings);
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }

        public bool EnableAuditTask {
            get => _taskSettings.EnableAuditTask;
            set => _taskSettings.EnableAuditTask = value;
        }
    }
}
