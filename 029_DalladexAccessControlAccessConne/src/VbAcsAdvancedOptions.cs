using System;
using System.Runtime.InteropServices;
using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;

namespace Dalladex.AccessControl.AccessConnector
{
    /// <summary>
    /// VB6 wrapper class - AcsAdvancedOptions
    /// </summary>
    [Guid("958F4F7F-BBE8-443B-A1C8-2998E8F9DDB0")]
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class VbAcsAdvancedOptions : IVbAcsAdvancedOptions
    {
        #region Internal used fields

        /// <summary>
        /// The advanced options
        /// </summary>
        private AcsAdvancedOptions _advancedOptions;
        #endregion

        #region Constructor & Set method

        /// <summary>
        /// Initializes a new instance of the <see cref="VbAcsAdvancedOptions"/> class.
        /// </summary>
        public VbAcsAdvancedOptions()
        {
            // A default object makes the getters and Readobject usable before SetAdvancedOptions
            // is called.
            _advancedOptions = new AcsAdvancedOptions();
        }

        /// <summary>
        /// Sets the advanced options.
        /// </summary>
        /// <param name="advancedOptions">The advanced options.</param>
        public void SetAdvancedOptions(AcsAdvancedOptions advancedOptions)
        {
            // Stores a deep copy, so the caller's AcsAdvancedOptions and this COM object can be
            // changed without affecting each other.
            _advancedOptions = advancedOptions.DeepClone();
        }
        #endregion

        #region IVbAcsAdvancedOptions implementation

        /// <summary>
        /// Gets or sets a value indicating whether [update user when editing].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [update user when editing]; otherwise, <c>false</c>.
        /// </value>
        public bool UpdateUserWhenEditing
        {
            get
            {
                // The getters test for null and give false; the setters do not, so they throw if
                // the options object is null.
                return _advancedOptions != null && _advancedOptions.UpdateUserWhenEditing;
            }
            set
            {
                _advancedOptions.UpdateUserWhenEditing = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [delete user on deactive].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [delete user on deactive]; otherwise, <c>false</c>.
        /// </value>
        public bool DeleteUserOnDeactive
        {
            get
            {
                // The COM name DeleteUserOnDeactive maps to DeleteOnDeactivate on the options
                // object.
                return _advancedOptions != null && _advancedOptions.DeleteOnDeactivate;
            }
            set
            {
                _advancedOptions.DeleteOnDeactivate = value;
            }
        }

        /// <summary>
        /// Readobjects the specified buffer.
        /// </summary>
        /// <param name="buffer">The buffer.</param>
        public void Readobject(string buffer)
        {
            // A null or empty buffer resets every option to its defaults instead of parsing.
            if (string.IsNullOrEmpty(buffer))
            {
                _advancedOptions = new AcsAdvancedOptions();
                return;
            }
            // Otherwise the XML is read into the existing object, so values not present in the
            // buffer may keep their earlier settings.
            _advancedOptions.ReadXml(buffer);
        }
        #endregion
    }
}
