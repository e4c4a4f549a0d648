/*
 * Entity linking one accUser to one accFunctionalGroup, with each link held twice: as a nullable
 * key and as an object reference. Setting a reference runs the matching fixup, which moves this
 * membership from the old owner's collection to the new one and copies the owner's ID into the
 * key. Setting a key to a value that does not match the current reference drops the reference. The
 * _settingFK flag is raised only while a key setter runs, and keeps the fixup from nulling the key
 * that setter is about to store.
 */
using System;
using System.Collections.Generic;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Linq;
using System.Xml.Serialization;

namespace Dalladex.VeldaVio
{
    public class accFunctionalGroupMembership
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual Nullable<int> FunctionalGroupID
        {
            get { return _functionalGroupID; }
            set
            {
                try
                {
                    _settingFK = true;
                    // Example: the key is 5 and accFunctionalGroup has ID 5; setting 7 clears the
                    // reference, which takes this membership out of the old group's collection,
                    // and then stores 7. Setting null also clears the reference, since an int ID
                    // never equals null.
                    if (_functionalGroupID != value)
                    {
                        if (accFunctionalGroup != null && accFunctionalGroup.ID != value)
                        {
                            accFunctionalGroup = null;
                        }
                        _functionalGroupID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
        private Nullable<int> _functionalGroupID;
    
        public virtual Nullable<int> UserID
        {
            get { return _userID; }
            set
            {
                try
                {
                    _settingFK = true;
                    if (_userID != value)
                    {
                        if (accUser != null && accUser.ID != value)
                        {
                            accUser = null;
                        }
                        _userID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
        private Nullable<int> _userID;

        #endregion
        #region Navigation Properties
    
        public virtual accFunctionalGroup accFunctionalGroup
        {
            get { return _accFunctionalGroup; }
            set
            {
                // Assigning the same object again does nothing, which also ends the round trip
                // when the group's collection handler sets this property back to the same group.
                if (!ReferenceEquals(_accFunctionalGroup, value))
                {
                    var previousValue = _accFunctionalGroup;
                    _accFunctionalGroup = value;
                    FixupaccFunctionalGroup(previousValue);
                }
            }
        }
        private accFunctionalGroup _accFunctionalGroup;
    
        public virtual accUser accUser
        {
            get { return _accUser; }
            set
            {
                if (!ReferenceEquals(_accUser, value))
                {
                    var previousValue = _accUser;
                    _accUser = value;
                    FixupaccUser(previousValue);
                }
            }
        }
        private accUser _accUser;

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// True only inside a key setter; read by both fixups.
        /// </summary>
        private bool _settingFK;
    
        private void FixupaccFunctionalGroup(accFunctionalGroup previousValue)
        {
            // When called from a collection removal the item is already gone, so Contains is false
            // and this step is skipped.
            if (previousValue != null && previousValue.accFunctionalGroupMemberships.Contains(this))
            {
                previousValue.accFunctionalGroupMemberships.Remove(this);
            }
    
            if (accFunctionalGroup != null)
            {
                if (!accFunctionalGroup.accFunctionalGroupMemberships.Contains(this))
                {
                    accFunctionalGroup.accFunctionalGroupMemberships.Add(this);
                }
                // Goes through the FunctionalGroupID setter, whose ID check then matches, so the
                // reference just set is kept.
                if (FunctionalGroupID != accFunctionalGroup.ID)
                {
                    FunctionalGroupID = accFunctionalGroup.ID;
                }
            }
            else if (!_settingFK)
            {
                // Reached when the reference is cleared directly; when a key setter cleared it,
                // the flag skips this so the new key survives.
                FunctionalGroupID = null;
            }
        }
    
        /// <summary>
        /// Same steps as FixupaccFunctionalGroup, applied to the user reference, its collection and
        /// UserID.
        /// </summary>
        private void FixupaccUser(accUser previousValue)
        {
            if (previousValue != null && previousValue.accFunctionalGroupMemberships.Contains(this))
            {
                previousValue.accFunctionalGroupMemberships.Remove(this);
            }
    
            if (accUser != null)
            {
                if (!accUser.accFunctionalGroupMemberships.Contains(this))
                {
                    accUser.accFunctionalGroupMemberships.Add(this);
                }
                if (UserID != accUser.ID)
                {
                    UserID = accUser.ID;
                }
            }
            else if (!_settingFK)
            {
                UserID = null;
            }
        }

        #endregion
    }
}
