using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Dalladex.Database.FormEditor.ViewModels.Base
{
    /// <summary>
    /// Base of the editor's view models: raises PropertyChanged for the property a lambda such as
    /// () =&gt; Name names.
    /// </summary>
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        protected void OnPropertyChanged<T>(Expression<Func<T>> property)
        {
            var memberExpression = property.Body as MemberExpression;
            if (memberExpression != null)
            {
                OnPropertyChanged(memberExpression.Member.Name);
            }
        }
    }
}
