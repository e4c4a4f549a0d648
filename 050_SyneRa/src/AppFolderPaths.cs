using System;
using System.IO;
using SyneRa.Exceptions;

namespace SyneRa {
    public static class AppFolderPaths {
        /// <summary>
        /// The same AppDomain key is the one ADO.NET expands for |DataDirectory| in connection
        /// strings.
        /// </summary>
        const string DataDirectory          = "DataDirectory";      // this is used by AppDomain to access the data folder
        const string CommonLibraryFolder    = "Common";             // .NET and Vb6
        const string DeveloperSharedBinariesFolder = @"..\..\Dalladex\Shared\Binaries";     // .NET and Vb6

        const string ApplicationDataFolder  = "Application Data";
        const string SampleDatabaseFolder   = "Sample Databases";
        const string SampleCompanyFolder    = "Sample Companies";       // default folder and no data files :)
        const string SampleCompanyFileName  = "Sample Company.jlt";
        const string SampleDatabaseFileName = "Sample Database.mdb";

        /// <summary>
        /// An empty or null exeFolder leaves DataDirectory unset, so every getter then falls back
        /// to the current directory.
        /// </summary>
        public static void InitializeFolderPaths(string exeFolder) 
        {
            // this is a parameter - we don't expect hom to send us NULL
            if (string.IsNullOrEmpty(exeFolder)) 
                return;

            // Without the separator, the concatenation below would run the folder name into
            // "Application Data".
            if (!exeFolder.EndsWith(@"\")) 
                exeFolder += @"\";

            // DataDirectory always holds the exe folder plus "Application Data\", and GetExeFolder
            // undoes this. For example, "C:\App" is stored as "C:\App\Application Data\" and read
            // back as "C:\App".
            AppDomain.CurrentDomain.SetData(DataDirectory, exeFolder + ApplicationDataFolder + @"\");
        }

        public static string GetExeFolder() {
            try {
                object folder = AppDomain.CurrentDomain.GetData(DataDirectory);
                if (folder == null)
                    return Directory.GetCurrentDirectory();

                var path = folder.ToString();
                // The trailing backslash must go first, because GetParent of a path ending in a
                // separator returns that same folder, not its parent.
                if (path.EndsWith(@"\")) path = path.TrimEnd(new char[] {'\\'});
                path = Directory.GetParent(path).ToString();
                return !Directory.Exists(path) ? Directory.GetCurrentDirectory() : path;
            } catch (Exception ex) {
                // HandleException runs before the rethrow, and the bare throw keeps the original
                // stack trace, so callers still see the exception.
                ex.HandleException();
                throw;
            }
		}

        /// <summary>
        /// Returns the path to the Dalladex\Application Data folder, where we expect all our databases and company files to exist.
        /// If the folder does not exist, we return the current folder.
        /// </summary>
        /// <returns>string</returns>
        public static string GetDataFolder() {
            try {
                object folder = AppDomain.CurrentDomain.GetData(DataDirectory);
                // The returned folder keeps the trailing backslash it was stored with.
                return (folder != null && Directory.Exists(folder.ToString())) ? folder.ToString() : Directory.GetCurrentDirectory();	// app data dir			
            } catch (Exception ex) {
                ex.HandleException();
                throw;
            }
        }

        public static string GetHelpFileFolder() {
            return Path.Combine(GetDataFolder(), @"Support Files\English\");
        }

        /// <summary>
        /// Returns the path to the Dalladex\Common folder, where all .NET referencs are expected.
        /// Common folders are version based, so \Common\8 is the current download.
        /// As versions come out, we use fewer subfolders inside Common, and get a little tighter with our references.
        /// </summary>
        /// <returns></returns>
        public static string GetCommonLibraryFolder() {
            // A "vb6.main" exe folder takes the developer shared binaries path, and that path is
            // not checked for existence.
            try {
                // when we run VB6 stuff, it is out of the vb6-main folder, so do this...
                string home = GetExeFolder();

                // if this code runs from Dalladex\VB6\Main we want to get out to Dalladex\
                if (home.ToLower().Contains("vb6.main"))
                    return Path.Combine(home, DeveloperSharedBinariesFolder);

                // ensure our container folder (one up from exe) exists in normal folder
                if (home.EndsWith(@"\")) home = home.Trim(new char[] { '\\' });
                // The container is one level above the exe folder. For example, "C:\Dalladex\Bin"
                // gives "C:\Dalladex", and the result is "C:\Dalladex\Common\<ShortNumber>".
                var container = Directory.GetParent(home).ToString();
                var path = Path.Combine(CommonLibraryFolder, Version.ShortNumber);
                var result = Path.Combine(container, path);
                return Directory.Exists(result) ? result : Directory.GetCurrentDirectory();
            } catch (Exception ex) {
                ex.HandleException();
                throw;
            }
		}

        /// <summary>
        /// User AND default company (if you open Dalladex and do not open a company, this is what you get).
        /// </summary>
        /// <returns>string</returns>
        public static string GetSampleDatabaseFolder() {
            try {
                string path = Path.Combine(GetExeFolder(), SampleDatabaseFolder);
                return Directory.Exists(path) ? path : Directory.GetCurrentDirectory();
            } catch (Exception ex) {
                ex.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Returns the path to our Sample Database file
        /// </summary>
        /// <returns>string</returns>
        public static string GetSampleDatabaseFilePath() {
            try {
                var path = Path.Combine(GetSampleDatabaseFolder(), SampleDatabaseFileName);
                // An empty string, not null, means the file is missing, so callers must test for
                // empty.
                return File.Exists(path) ? path : string.Empty;
            } catch (Exception ex) {
                ex.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Returns the path to our Sample Company file
        /// </summary>
        /// <returns>string</returns>
        public static string GetSampleCompanyFilePath() {
            try {
                string path = Path.Combine(GetSampleCompanyFolder(), SampleCompanyFileName);
                return File.Exists(path) ? path : string.Empty;
            } catch (Exception ex) {
                ex.HandleException();
                throw;
            }
        }

        static string GetSampleCompanyFolder() {
            try {
                string path = Path.Combine(GetExeFolder(), SampleCompanyFolder);
                return Directory.Exists(path) ? path : Directory.GetCurrentDirectory();
            } catch (Exception ex) {
                ex.HandleException();
                throw;
            }
        }

        /// <summary>
        /// Returns the path to the application data folder, and if not found, returns the current folder.
        /// </summary>
        /// <returns></returns>
        public static string GetApplicationDataFolder() {
            try {
                string path = Path.Combine(GetExeFolder(), ApplicationDataFolder);
                return Directory.Exists(path) ? path : Directory.GetCurrentDirectory();
            } catch (Exception ex) {
                ex.HandleException();
                throw;
            }
        }
    }
}
