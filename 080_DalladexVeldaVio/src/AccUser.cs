/*
 * Entity for a user account with FullName, UserName and ExternalUserName strings, a nullable
 * IsBuiltIn flag, a binary Content blob and a UserPreferences string, plus the memberships that
 * point at it. Its memberships collection is kept in step with
 * accFunctionalGroupMembership.accUser the same way accFunctionalGroup does for groups. The
 * collection's change events set or clear each member's accUser, and setting accUser on a
 * membership adds it here and copies ID into UserID.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace Dalladex.VeldaVio
{
    public class accUser
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual string FullName
        {
            get;
            set;
        }
    
        public virtual string UserName
        {
            get;
            set;
        }
    
        public virtual Nullable<bool> IsBuiltIn
        {
            get;
            set;
        }
    
        public virtual string ExternalUserName
        {
            get;
            set;
        }
    
        public virtual byte[] Content
        {
            get;
            set;
        }
    
        public virtual string UserPreferences
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        public virtual ICollection<accFunctionalGroupMembership> accFunctionalGroupMemberships
        {
            get
            {
                // Built on first read with the handler attached, so a new user starts with an
                // empty collection whose changes are observed.
                if (_accFunctionalGroupMemberships == null)
                {
                    var newCollection = new FixupCollection<accFunctionalGroupMembership>();
                    newCollection.CollectionChanged += FixupaccFunctionalGroupMemberships;
                    _accFunctionalGroupMemberships = newCollection;
                }
                return _accFunctionalGroupMemberships;
            }
            set
            {
                // The old FixupCollection is unhooked, and the new one is hooked only if it is a
                // FixupCollection. Items already in it raise no event, so their accUser is not
                // set.
                if (!ReferenceEquals(_accFunctionalGroupMemberships, value))
                {
                    var previousValue = _accFunctionalGroupMemberships as FixupCollection<accFunctionalGroupMembership>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixupaccFunctionalGroupMemberships;
                    }
                    _accFunctionalGroupMemberships = value;
                    var newValue = value as FixupCollection<accFunctionalGroupMembership>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixupaccFunctionalGroupMemberships;
                    }
                }
            }
        }
        private ICollection<accFunctionalGroupMembership> _accFunctionalGroupMemberships;

        #endregion
        #region Association Fixup
    
        private void FixupaccFunctionalGroupMemberships(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (accFunctionalGroupMembership item in e.NewItems)
                {
                    // The membership's setter runs its fixup, which finds the item already in this
                    // collection and only copies ID into UserID.
                    item.accUser = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (accFunctionalGroupMembership item in e.OldItems)
                {
                    // Members already moved to another user keep that user; only a reference to
                    // this one is cleared.
                    if (ReferenceEquals(item.accUser, this))
                    {
                        item.accUser = null;
                    }
                }
            }
        }

        #endregion
    }
}
