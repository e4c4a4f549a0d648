/*
 * Event arguments carrying a file path, set at construction and exposed read-only through
 * FilePath.
 */
using System;

namespace Dalladex.Database.FormEditor.Helpers
{
    public class SaveLayoutArgs : EventArgs
    {
        private string _filePath = "";

        public SaveLayoutArgs(string filePath)
        {
            _filePath = filePath;
        }

        public string FilePath => _filePath;
    }
}
