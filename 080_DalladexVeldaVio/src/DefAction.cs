/*
 * Entity naming an action by text, holding the logPerson rows that point at it. Its logPersons
 * collection and logPerson.defAction are kept in step both ways. Collection events set or clear
 * each entry's defAction, and setting defAction on a logPerson adds it here and copies ID into
 * ActionID.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace Dalladex.VeldaVio
{
    public class defAction
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual string Action
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        public virtual System.Collections.Generic.ICollection<logPerson> logPersons
        {
            get
            {
                // Made on first read with the handler attached, so the getter never returns null.
                if (_logPersons == null)
                {
                    var newCollection = new FixupCollection<logPerson>();
                    newCollection.CollectionChanged += FixuplogPersons;
                    _logPersons = newCollection;
                }
                return _logPersons;
            }
            set
            {
                // A replacement collection gets the handler only if it is a FixupCollection;
                // entries already in it raise no event.
                if (!ReferenceEquals(_logPersons, value))
                {
                    var previousValue = _logPersons as FixupCollection<logPerson>;
                    if (previousValue != null)
                    {
                        previousValue.CollectionChanged -= FixuplogPersons;
                    }
                    _logPersons = value;
                    var newValue = value as FixupCollection<logPerson>;
                    if (newValue != null)
                    {
                        newValue.CollectionChanged += FixuplogPersons;
                    }
                }
            }
        }
        private System.Collections.Generic.ICollection<logPerson> _logPersons;

        #endregion
        #region Association Fixup
    
        private void FixuplogPersons(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (logPerson item in e.NewItems)
                {
                    // The logPerson setter then finds the entry already listed here, so it only
                    // updates ActionID.
                    item.defAction = this;
                }
            }
    
            if (e.OldItems != null)
            {
                foreach (logPerson item in e.OldItems)
                {
                    // Entries already reassigned to another action keep their defAction.
                    if (ReferenceEquals(item.defAction, this))
                    {
                        item.defAction = null;
                    }
                }
            }
        }

        #endregion
    }
}
