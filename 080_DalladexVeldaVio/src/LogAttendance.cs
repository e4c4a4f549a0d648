/*
 * Plain entity for an attendance record. It holds card source and card holder ids, nullable
 * DateIn, DateOut and HoursWorked, and eight report field strings, the same count as
 * CardSource.NumReportFields. It has no navigation properties or fixup, so CardSourceID is a bare
 * key.
 */
using System;

namespace Dalladex.VeldaVio
{
    public class logAttendance
    {
        #region Primitive Properties
    
        public virtual int ID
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
    
        /// <summary>
        /// DateOut may be null while DateIn is set, and nothing here checks that DateOut follows
        /// DateIn.
        /// </summary>
        public virtual Nullable<System.DateTime> DateIn
        {
            get;
            set;
        }
    
        public virtual Nullable<System.DateTime> DateOut
        {
            get;
            set;
        }
    
        /// <summary>
        /// Stored as given; nothing in this class derives it from DateIn and DateOut, and either
        /// date may be null.
        /// </summary>
        public virtual Nullable<double> HoursWorked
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
    }
}
