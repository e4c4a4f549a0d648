using System.IO;

namespace SyneRa
{
    /// <summary>
    /// File operations that the parts share.
    /// </summary>
    public static class FileSystem
    {
        /// <summary>
        /// Deletes the file when it exists; a missing file is no error.
        /// </summary>
        public static void DeleteFile(string filePath)
        {
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }
        }
    }
}
