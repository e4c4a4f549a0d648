using Dalladex.Database.FormEditor.ViewModels.Base;
using Dalladex.Database.FormEditor.Views;

namespace Dalladex.Database.FormEditor.ViewModels
{
    /// <summary>
    /// View model of the dialog that edits a filter row's left or right value.
    /// </summary>
    public class SetLeftRightValueViewModel : ViewModelBase
    {
        private readonly SetLeftRightValue _setLeftRightValue;

        public string Value { get; set; }

        public SetLeftRightValueViewModel(SetLeftRightValue setLeftRightValue)
        {
            _setLeftRightValue = setLeftRightValue;
            Value = setLeftRightValue.Value;
        }
    }
}
