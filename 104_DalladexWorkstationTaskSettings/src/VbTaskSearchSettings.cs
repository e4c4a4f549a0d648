using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using SyneRa.Extensions;

namespace Dalladex.WorkstationTaskSettings
{
    /// <summary>
    /// COM wrapper around TaskSearchSettings. Only IVbTaskSearchSettings is exposed, and the GUID
    /// must stay fixed for registered clients.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("76A967D7-C5BF-4154-BACB-D3DDC496EF77")]
    [ComVisible(true)]
    public class VbTaskSearchSettings : IVbTaskSearchSettings
    {
        private TaskSearchSettings _settings;

        public VbTaskSearchSettings()
        {
            _settings = new TaskSearchSettings();
        }

        /// <summary>
        /// Assigns the passed in setting object to this settings object.
        /// </summary>
        /// <param name="settings">The task settings to be assigned.</param>
        public void AssignObject(IVbTaskSearchSettings settings)
        {
            try
            {
                // Only this concrete class casts. Any other argument, or null, is passed to
                // HandleException and leaves the settings unchanged.
                var copy = (VbTaskSearchSettings) settings;
                // The deep clone keeps this wrapper independent of the source.
                _settings = copy._settings.DeepClone();
            }
            catch (Exception e)
            {
                e.HandleException();
            }
        }

        /// <summary>
        /// Recalls data from an external data location.
        /// </summary>
        /// <param name="buffer">The data from the external location.</param>
        public void ReadObject(string buffer)
        {
            _settings.ReadXml(buffer);
        }

        /// <summary>
        /// Writes data to an external location.
        /// </summary>
        /// <returns>The data to be written to the external location.</returns>
        public string WriteObject()
        {
            return _settings.WriteXml();
        }

        /// <summary>
        /// Gets the class' save tag.
        /// </summary>
        /// <returns>The save tag.</returns>
        public string GetSaveTag()
        {
            return _settings.XmlTag;
        }

        /// <summary>
        /// Determines if the passed in settings object is the same as the current object.
        /// </summary>
        /// <param name="settings">The settings object to compare to.</param>
        /// <returns>True if they are the same; otherwiwse false.</returns>
        public bool IsSameAs(IVbTaskSearchSettings settings)
        {
            try
            {
                // A null argument or a foreign type ends in false.
                var compare = (VbTaskSearchSettings) settings;
                return _settings.IsSameAs(compare._settings);
            }
            catch (Exception e)
            {
                e.HandleException();
                return false;
            }
        }

        /// <summary>
        /// Returns the live inner object. AssignObject later swaps it for a new one.
        /// </summary>
        public TaskSearchSettings GetSettings()
        {
            return this._settings;
        }

        /// <summary>
        /// These accessors pass straight through with no exception handling.
        /// </summary>
        public bool SearchByFields
        {
            get { return this._settings.SearchByFields; }
            set { this._settings.SearchByFields = value; }
        }

        public bool ShowMultipleMatches
        {
            get { return this._settings.ShowMultipleMatches; }
            set { this._settings.ShowMultipleMatches = value; }
        }

        public bool SearchByList
        {
            get { return this._settings.SearchByList; }
            set { this._settings.SearchByList = value; }
        }
    }
}
