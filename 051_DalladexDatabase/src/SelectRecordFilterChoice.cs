/*
 * Wraps a RecordFilter with a FilterChoice that decides how SQL is produced: none, a fixed false
 * condition, or the wrapped filter's match condition. Rename and synchronise calls are forwarded
 * to the wrapped filter. The inner filter's CanFilterRunEvent is relayed through this object's own
 * event, so outside handlers can approve a raw SQL filter during Synchronize. The object reads and
 * writes itself as XML under the SelectFilterChoice tag.
 */
using System;
using System.Collections.Generic;
using SyneRa;
using SyneRa.Extensions;

namespace Dalladex.Database
{
    public class SelectRecordFilterChoice : DalladexBaseClass<SelectRecordFilterChoice>
    {
        public delegate void IsFilterRunableHandler(RecordFilter filter, ref bool filterCanBeRun);

        /// <summary>
        /// GetSqlString returns its own "(1 = 0)" literal rather than this constant.
        /// </summary>
        public const string FalseMatchConditionString = "1 = 0";

        #region Constructor
        /// <summary>
        /// Subscribes the relay to the filter created here. A filter later assigned through
        /// FilterObject is a new instance without that subscription until Synchronize adds it.
        /// </summary>
        public SelectRecordFilterChoice()
        {
            FilterChoice = JdoFilterChoice.None;
            
            _recordFilter = new RecordFilter();
            _recordFilter.CanFilterRunEvent += FilterObjectCanFilterBeRun;
        }

        public event IsFilterRunableHandler CanFilterRunEvent;
        #endregion Constructor


        public void RenameTable(string oldTableName, string newTableName) {
            _recordFilter.RenameTable(oldTableName, newTableName);
        }


        public void RenameColumn(string tablename, string oldColumnName, string newColumnName) {
            _recordFilter.RenameColumn(tablename, oldColumnName, newColumnName);
        }


        /// <summary>
        /// Only FilterObject does any work. Removing the relay and then adding it leaves exactly
        /// one subscription, whether or not the current inner filter already had one. If the inner
        /// filter fell back to no filtering, the choice drops to None. Values outside the listed
        /// cases return false.
        /// </summary>
        public bool Synchronize(List<DalladexSchemaColumn> columnList) {
            switch(FilterChoice) {
                case JdoFilterChoice.None:
                case JdoFilterChoice.StoredFilter:
                case JdoFilterChoice.FalseMatchCondition:
                    return true;

                case JdoFilterChoice.FilterObject:
                    _recordFilter.CanFilterRunEvent -= FilterObjectCanFilterBeRun;
                    _recordFilter.CanFilterRunEvent += FilterObjectCanFilterBeRun;
                    bool status = _recordFilter.Synchronize(columnList);
                    
                    if(_recordFilter.FilterOption == JdoFilterOption.DoNotFilter)
                        FilterChoice = JdoFilterChoice.None;
                    return status;
            }

            return false;
        }


        /// <summary>
        /// Compares the choice and the inner filters, using RecordFilter's rule, which ignores Id
        /// and Name.
        /// </summary>
        public bool IsSameAs(SelectRecordFilterChoice selectFilterChoice) {
            if(selectFilterChoice == null)
                return false;

            if(selectFilterChoice.FilterChoice != FilterChoice)
                return false;

            return _recordFilter.IsSameAs(selectFilterChoice._recordFilter);
        }


        public string GetSqlString(Literals literals) {
            switch(FilterChoice) {
                case JdoFilterChoice.None:
                    return string.Empty;


                case JdoFilterChoice.FalseMatchCondition:
                    return "(1 = 0)";


                // StoredFilter also renders the wrapped filter, so both choices give the same SQL.
                case JdoFilterChoice.FilterObject:
                case JdoFilterChoice.StoredFilter:
                    if(_recordFilter == null)
                        return string.Empty;

                    return _recordFilter.GetMatchCondition(literals);


                default:
                    return string.Empty;
            }
        }


        /// <summary>
        /// Forwards the approval request. With no subscriber the flag stays false, and the inner
        /// filter turns off its raw SQL.
        /// </summary>
        public void FilterObjectCanFilterBeRun(RecordFilter filter, ref bool filterCanBeRun) {
            if(CanFilterRunEvent != null)
                CanFilterRunEvent(filter, ref filterCanBeRun);
        }

        #region Public Properties
        public JdoFilterChoice FilterChoice
        {
            set;
            get;
        }

        // This parameter is used if FilterChoice is FilterObject.
        RecordFilter _recordFilter;
        /// <summary>
        /// The setter stores a deep clone or a fresh empty filter, never the caller's instance, so
        /// later changes to the passed filter do not reach this object.
        /// </summary>
        public RecordFilter FilterObject
        {
            set {
                if(value == null)
                    _recordFilter = new RecordFilter();
                else
                    _recordFilter = value.DeepClone();
            }

            get {
                return _recordFilter;
            }
        }
        #endregion Public Properties

        #region XML Serialization
        public override string XmlTag
        {
            get { return "SelectFilterChoice"; }
        }

        public override void ReadXmlElement(System.Xml.XmlReader reader, string currentElement)
        {
            switch (currentElement)
            {
                case "FilterChoice":
                    {
                        FilterChoice = (JdoFilterChoice)Convert.ToInt32(reader.GetElementValue());
                        break;
                    }

                // The nested filter is read into the existing inner instance, which keeps its
                // relay subscription.
                case "Filter":
                    {
                        _recordFilter.ReadXml(reader);
                        break;
                    }
            }
        }

        public override void WriteXml(XmlClassWriter xmlClassWriter)
        {
            xmlClassWriter.WriteEnum("FilterChoice", FilterChoice);
            xmlClassWriter.WriteClass("Filter", _recordFilter);
        }
        #endregion XML Serialization

        /// <summary>
        /// FilterObject.DeepClone() is cloned again by the setter, so the copy owns its filter.
        /// That filter has no relay subscription until Synchronize runs on the copy.
        /// </summary>
        public override SelectRecordFilterChoice DeepClone()
        {
            return new SelectRecordFilterChoice
            {
                FilterChoice = FilterChoice,
                FilterObject = FilterObject.DeepClone()
            };
        }
    }
}
