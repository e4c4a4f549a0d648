using System.Collections.Generic;
using Dalladex.Database.FormEditor.Interfaces;

namespace Dalladex.Database.FormEditor.Helpers.UndoRedo
{
    /// <summary>
    /// A panel's undo history: a list of commands and the position of the next one to undo. A
    /// command added after some undos drops the commands that could have been redone.
    /// </summary>
    public class UndoManager
    {
        private readonly IPanel _panel;
        private readonly List<CommandBase> _historyList = new List<CommandBase>();
        private int _nextUndo = -1;

        public UndoManager(IPanel panel)
        {
            _panel = panel;
        }

        public bool CanUndo
        {
            get { return _nextUndo >= 0 && _nextUndo < _historyList.Count; }
        }

        public bool CanRedo
        {
            get { return _nextUndo < _historyList.Count - 1; }
        }

        public void AddCommandToHistory(CommandBase command)
        {
            if (_nextUndo < _historyList.Count - 1)
            {
                _historyList.RemoveRange(_nextUndo + 1, _historyList.Count - _nextUndo - 1);
            }

            _historyList.Add(command);
            _nextUndo = _historyList.Count - 1;
        }

        public void Undo()
        {
            if (!CanUndo)
            {
                return;
            }

            _historyList[_nextUndo].Undo(_panel);
            _nextUndo--;
        }

        public void Redo()
        {
            if (!CanRedo)
            {
                return;
            }

            _historyList[_nextUndo + 1].Redo(_panel);
            _nextUndo++;
        }
    }
}
