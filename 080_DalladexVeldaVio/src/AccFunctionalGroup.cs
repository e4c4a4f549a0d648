/*
 * Entity for a named group with a binary Content blob, holding the memberships that point at it.
 * The memberships collection and accFunctionalGroupMembership.accFunctionalGroup are kept in step
 * both ways. Adding a membership to the collection sets its group, and removing it clears the
 * group only if it still points here. Setting a membership's group adds it to this collection. The
 * ReferenceEquals and Contains checks on both sides stop each update from triggering the other
 * again.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace Dalladex.VeldaVio
{
    public class accFunctionalGroup
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual string Name
        {
            get;
            set;
        }
    
        public virtual byte[] Content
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
                // Created on first read with the fixup handler attached, so the getter never
                // returns null.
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
                // A replacement collection gets the handler only if it is a FixupCollection, and
                // the old FixupCollection loses it. Members already in an assigned collection
                // raise no event, so their group is left as it is.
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
                    item.accFunctionalGroup = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (accFunctionalGroupMembership item in e.OldItems)
                {
                    // A membership moved to another group was reassigned before this removal event
                    // fired, so its new group is left alone.
                    if (ReferenceEquals(item.accFunctionalGroup, this))
                    {
                        item.accFunctionalGroup = null;
                    }
                }
            }
        }

        #endregion
    }
}
