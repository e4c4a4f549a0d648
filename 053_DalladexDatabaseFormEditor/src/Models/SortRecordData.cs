/*
 * Holds one row of a sort definition: the field, the sort order, the combine word and the row
 * number. These are plain serialized properties. Alongside them are three option lists for the
 * row, and only the list properties raise PropertyChanged when replaced. InitializeSortOnFieldList
 * fills those lists. Each setter notifies through an expression-based helper that reads the
 * property name from a lambda.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Xml.Serialization;

namespace Dalladex.Database.FormEditor.Models
{
    public class SortRecordData:INotifyPropertyChanged
    {
        /// <summary>
        /// Private backing fields; XmlSerializer ignores private fields.
        /// </summary>
        ObservableCollection<string> _sortOnFieldList;
        ObservableCollection<string> _combineList;
        ObservableCollection<string> _sortingOrderList;
        /// <summary>
        /// These four auto-properties raise no PropertyChanged, so changing them in code does not
        /// notify a binding.
        /// </summary>
        [XmlElement("SortOnField")]
        public string SortOnField { get; set; }

        [XmlElement("SortingOrder")]
        public string SortingOrder { get; set; }

        [XmlElement("Combine")]
        public string Combine { get; set; }

        [XmlElement("RowNumber")]
        public int RowNumber { get; set; }

        /// <summary>
        /// The setter only notifies when a different collection instance is assigned. Adding or
        /// removing items raises the collection's own CollectionChanged, not this event.
        /// </summary>
        public ObservableCollection<string> SortOnFieldList
        {
            get
            {
                return _sortOnFieldList;
            }
            set
            {
                // ObservableCollection does not overload ==, so this is a reference check:
                // reassigning the same instance is a no-op, and two distinct lists with equal
                // items still notify.
                if (_sortOnFieldList == value)
                    return;
                _sortOnFieldList = value;
                OnPropertyChanged(() => SortOnFieldList);
            }
        }

        public ObservableCollection<string> CombineList
        {
            get
            {
                return _combineList;
            }
            set
            {
                if (_combineList == value)
                    return;
                _combineList = value;
               
               
                OnPropertyChanged(() => CombineList);
            }
        }
        public ObservableCollection<string> SortingOrderList
        {
            get
            {
                return _sortingOrderList;
            }
            set
            {
                if (_sortingOrderList == value)
                    return;
                _sortingOrderList = value;
              
                OnPropertyChanged(() => SortingOrderList);
            }
        }

        /// <summary>
        /// Replaces all three lists with new instances, so each assignment passes the reference
        /// check and raises PropertyChanged. Each list starts with an empty-string entry, and
        /// SortOnFieldList holds nothing else.
        /// </summary>
        public void InitializeSortOnFieldList()
        {
            SortOnFieldList = new ObservableCollection<string>() { "" };                 
            CombineList = new ObservableCollection<string>() { "","End","And" };             
            SortingOrderList = new ObservableCollection<string>() { "", "Ascending", "Descending" };
        }

        #region INotifyPropertyChanged Members
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(String propertyName)
        {
            // Copying the delegate to a local means a handler that unsubscribes between the check
            // and the call cannot leave a null to invoke.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                var args = new PropertyChangedEventArgs(propertyName);
                propertyChanged(this, args);
            }
        }

        /// <summary>
        /// Called when a property has changed.
        /// </summary>
        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            // Raises the event directly, not through the virtual string overload, so an override
            // of that overload does not see notifications from the property setters.
            if (PropertyChanged != null)
            {
                // For () => CombineList the body is a member access, and the name sent is
                // "CombineList"; a lambda whose body is not a member access sends nothing.
                var body = property.Body as MemberExpression;
                if (body != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs(body.Member.Name));
                }
            }
        }
        #endregion 
    }
}
