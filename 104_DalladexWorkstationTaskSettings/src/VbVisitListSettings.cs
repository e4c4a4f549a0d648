using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.WorkstationTaskSettings
{
    /// <summary>
    /// COM wrapper around VisitListSettings. Only IVbVisitListSettings is exposed, and this GUID
    /// must stay fixed for registered clients.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("3692A7C5-6222-4739-98CA-FCDDBE7738E3")]
    [ComVisible(true)]
    public class VbVisitListSettings : IVbVisitListSettings
    {
        /// <summary>
        /// AssignObject replaces this reference, so hold the wrapper rather than the inner object.
        /// </summary>
        private VisitListSettings _settings;

        public VbVisitListSettings()
        {
            this._settings = new VisitListSettings();
        }

        /// <summary>
        /// Plain pass-throughs to auto-properties on the inner object.
        /// </summary>
        public bool EnableTaskVisitList
        {
            get => this._settings.EnableTaskVisitList;
            set => this._settings.EnableTaskVisitList = value;
        }
        public bool ShowForAllCardSources
        {
            get => this._settings.ShowForAllCardSources;
            set => this._settings.ShowForAllCardSources = value;
        }
        public bool ShowForAllLocations
        {
            get => this._settings.ShowForAllLocations;
            set => this._settings.ShowForAllLocations = value;
        }

        /// <summary>
        /// Assigns the passed in setting object to this settings object.
        /// </summary>
        /// <param name="settings">The task settings to be assigned.</param>
        public void AssignObject(IVbVisitListSettings settings)
        {
            try
            {
                // Only this concrete class casts. Any other argument, or null, is passed to
                // HandleException and leaves the settings unchanged.
                var copy = (VbVisitListSettings) settings;
                // The deep clone keeps the two wrappers independent after assignment.
                this._settings = copy._settings.DeepClone();
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        /// <summary>
        /// Recalls data from an external data location.
        /// </summary>
        /// <param name="buffer">The data from the external location.</param>
        public void ReadObject(string buffer)
        {
            try
            {
                // The XML is read into the existing object. Elements the reader does not recognise
                // are ignored.
                this._settings.ReadXml(buffer);
            }
            catch (Exception exc)
            {
                exc.HandleException();
            }
        }

        /// <summary>
        /// Writes data to an external location.
        /// </summary>
        /// <returns>The data to be written to the external location.</returns>
        public string WriteObject()
        {
            try
            {
                return this._settings.WriteXml();
            }
            catch (Exception e)
            {
                // handle the error
                e.HandleException();
                // A failed write returns an empty string instead of throwing to the COM caller.
                return string.Empty;
            }
        }

        /// <summary>
        /// Determines if the passed in settings object is the same as the current object.
        /// </summary>
        /// <param name="settings">The settings object to compare to.</param>
        /// <returns>True if they are the same; otherwiwse false.</returns>
        public bool IsSameAs(IVbVisitListSettings settings)
        {
            try
            {
                // A null argument or a foreign type ends in false.
                var compare = (VbVisitListSettings) settings;
                return this._settings.IsSameAs(compare._settings);
            }
            catch (Exception exc)
            {
                exc.HandleException();
                return false;
            }
        }
    }
}
