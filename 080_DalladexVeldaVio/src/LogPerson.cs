/*
 * Entity for a logged event with action, result, date, user, location, card source, card holder,
 * comments, a flag id and eight report fields. Only the action is linked both ways: ActionID and
 * the defAction reference are kept in step with each other and with defAction.logPersons. This
 * uses the same key, reference and _settingFK pattern as accFunctionalGroupMembership. ResultID,
 * UserID, LocationID, CardSourceID and FlagID are bare nullable keys that nothing here checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.Objects;
using System.Data.Objects.DataClasses;
using System.Xml.Serialization;

namespace Dalladex.VeldaVio
{
    public class logPerson
    {
        #region Primitive Properties
    
        public virtual int ID
        {
            get;
            set;
        }
    
        public virtual Nullable<int> ActionID
        {
            get { return _actionID; }
            set
            {
                try
                {
                    _settingFK = true;
                    // Example: ActionID is 3 and defAction has ID 3. Setting 4 clears defAction,
                    // taking this entry out of that action's logPersons, then stores 4. With
                    // _settingFK raised, the fixup leaves the key alone.
                    if (_actionID != value)
                    {
                        if (defAction != null && defAction.ID != value)
                        {
                            defAction = null;
                        }
                        _actionID = value;
                    }
                }
                finally
                {
                    _settingFK = false;
                }
            }
        }
        private Nullable<int> _actionID;
    
        public virtual Nullable<int> ResultID
        {
            get;
            set;
        }
    
        public virtual Nullable<System.DateTime> DateOfEvent
        {
            get;
            set;
        }
    
        public virtual Nullable<int> UserID
        {
            get;
            set;
        }
    
        public virtual Nullable<int> LocationID
        {
            get;
            set;
        }
    
        public virtual Nullable<int> CardSourceID
        {
            get;
            set;
        }
    
        public virtual string CardHolderID
        {
            get;
            set;
        }
    
        public virtual string ReportField1
        {
            get;
            set;
        }
    
        public virtual string ReportField2
        {
            get;
            set;
        }
    
        public virtual string ReportField3
        {
            get;
            set;
        }
    
        public virtual string ReportField4
        {
            get;
            set;
        }
    
        public virtual string Comments
        {
            get;
            set;
        }
    
        public virtual Nullable<int> FlagID
        {
            get;
            set;
        }
    
        public virtual string ReportField5
        {
            get;
            set;
        }
    
        public virtual string ReportField6
        {
            get;
            set;
        }
    
        public virtual string ReportField7
        {
            get;
            set;
        }
    
        public virtual string ReportField8
        {
            get;
            set;
        }

        #endregion
        #region Navigation Properties
    
        public virtual defAction defAction
        {
            get { return _defAction; }
            set
            {
                // Assigning the same object again is a no-op, which ends the loop when defAction's
                // collection handler assigns this property.
                if (!ReferenceEquals(_defAction, value))
                {
                    var previousValue = _defAction;
                    _defAction = value;
                    FixupdefAction(previousValue);
                }
            }
        }
        private defAction _defAction;

        #endregion
        #region Association Fixup
    
        /// <summary>
        /// Raised only while ActionID's setter runs.
        /// </summary>
        private bool _settingFK;
    
        private void FixupdefAction(defAction previousValue)
        {
            // When called from a collection removal the entry is already gone, so this step is
            // skipped.
            if (previousValue != null && previousValue.logPersons.Contains(this))
            {
                previousValue.logPersons.Remove(this);
            }
    
            if (defAction != null)
            {
                if (!defAction.logPersons.Contains(this))
                {
                    defAction.logPersons.Add(this);
                }
                // Uses the ActionID setter, whose check passes because the IDs now match, so
                // defAction stays.
                if (ActionID != defAction.ID)
                {
                    ActionID = defAction.ID;
                }
            }
            else if (!_settingFK)
            {
                // Only reached when defAction was cleared directly, not by the ActionID setter.
                ActionID = null;
            }
        }

        #endregion
    }
}
