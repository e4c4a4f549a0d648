using System;
using SyneRa.Exceptions;

namespace Dalladex.VeldaVio.Reports
{
    /// <summary>
    /// Exposes a class that provides support to reading or writing an XML fragment containing a list of users.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.Guid("7A3DA465-6E32-4386-AD71-974CE1029A96")]
    [System.Runtime.InteropServices.ComVisible(true)]
    public class VbReportFilterUsers : IVbReportFilterUsers
    {
        /// <summary>
        /// Private: User filter
        /// </summary>
        private ReportFilterUsers _userFilter;

        /// <summary>
        /// Public: Class constructor
        /// </summary>
        public VbReportFilterUsers()
        {
            // Starts with a fresh user filter so the wrapper always has one to read and write.
            _userFilter = new ReportFilterUsers();
        }
        
        /// <summary>
        /// Returns the user filter.
        /// </summary>
        /// <returns>Reference to staged user filter</returns>
        internal ReportFilterUsers GetUserFilter()
        {
            return _userFilter;
        }

        /// <summary>
        /// Stages a user filter.
        /// </summary>
        /// <param name="userFilter">User filter to stage</param>
        internal void SetUserFilter(ReportFilterUsers userFilter)
        {
            if (userFilter == null)
            {
                _userFilter = new ReportFilterUsers();
            }
            else
            {
                // Stores the caller's instance itself, so both sides share later changes.
                _userFilter = userFilter;
            }
        }

        /// <summary>
        /// Assigns this object to the specified object.
        /// </summary>
        /// <param name="userFilter">The object to which to assign this object.</param>
        public void AssignObject(IVbReportFilterUsers userFilter)
        {
            try
            {
                // Only a VbReportFilterUsers is accepted; any other implementation makes the cast
                // throw, which is handled and leaves the current filter unchanged.
                var vbReportFilterUsers = (VbReportFilterUsers)userFilter;
                // A null argument resets to a default user filter.
                if (vbReportFilterUsers == null)
                {
                    _userFilter = new ReportFilterUsers();
                    return;
                }
                // Deep clones the source, so this wrapper and the source then change
                // independently.
                _userFilter = vbReportFilterUsers._userFilter.DeepClone();
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Reads the contents of the report object into this object using XML.
        /// </summary>
        /// <param name="buffer">The object XML</param>
        public void ReadObject(string buffer)
        {
            try
            {
                _userFilter.ReadXml(buffer);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        /// <summary>
        /// Writes the contents of the report object using XML.
        /// </summary>
        /// <returns>The object XML</returns>
        public string WriteObject()
        {
            try
            {
                return _userFilter.WriteXml();
            }
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets or sets the user option.
        /// </summary>
        /// <value>
        /// An index into the LogChoiceUser enumeration.
        /// </value>
        public ReportFilterUsers.LogChoiceUser UserOption
        {
            get
            {
                try
                {
                    return _userFilter.UserOption;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    // On failure the getter reports AllUsers rather than throwing.
                    return ReportFilterUsers.LogChoiceUser.AllUsers;
                }
            }
            set
            {
                try
                {
                    _userFilter.UserOption = value;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }

        /// <summary>
        /// Gets or sets the user list.
        /// </summary>
        /// <value>
        /// An SyneRa.VbStringList collection where each item in a collection is a user Hdid.
        /// </value>
        public SyneRa.VbStringList UserList
        {
            get
            {
                try
                {
                    // Builds a new list on each read, so editing the returned list does not change
                    // the filter; set the property again to apply changes.
                    var vbUserList = new SyneRa.VbStringList();
                    foreach (var userHdid in _userFilter.UserList)
                    {
                        vbUserList.Add(userHdid.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    return vbUserList;
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                    return new SyneRa.VbStringList();
                }
            }
            set
            {
                try
                {
                    // The list is cleared before the null check, so assigning null empties the
                    // user selection.
                    _userFilter.UserList.Clear();

                    if (value == null)
                    {
                        return;
                    }

                    foreach (var userHdidStr in value.StringList)
                    {
                        int userHdid;
                        // Entries that are not integers are skipped without notice.
                        if (int.TryParse(userHdidStr, out userHdid))
                        {
                            _userFilter.UserList.Add(userHdid);                        
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.HandleException();
                }
            }
        }
    }
}
