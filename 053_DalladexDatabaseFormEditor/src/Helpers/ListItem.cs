/*
 * Holds a single name; the Name setter raises a property change notification only when the new
 * value differs.
 */
using Dalladex.Database.FormEditor.ViewModels.Base;

namespace Dalladex.Database.FormEditor.Helpers
{
    public class ListItem : ViewModelBase
    {
        private string _name;

        public string Name {
            get => _name;
            set
            {
                if (_name == value) {
                    return;
                }

                _name = value;
                OnPropertyChanged(() => Name);
            }
        }
    }
}
