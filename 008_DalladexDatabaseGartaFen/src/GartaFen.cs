/*
 * Exposes a COM-visible class that takes a string array from a COM caller, runs ServerMigrationApp
 * with it, and copies the server name, user id and password back into its own properties. The
 * caller calls ShowUi first, then reads those three properties.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Dalladex.Database.RaldaVia;
using SyneRa.Exceptions;

namespace Dalladex.Database.GartaFen
{
    /// <summary>
    /// Vb6 Connection Support class for Visual Basic6 Connection Library COM .dll
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("5D276952-42DD-4160-8857-385A6C4C547F")]
    [ComVisible(true)]
    public class GartaFen : IGartaFen
    {
        #region Interface Methods

        public String DestinationServerName { get; set; }
        public String UserId { get; set; }
        public String Password { get; set; }

        public bool ShowUi(object vbArgs)
        {
            // The cast sits outside the try, so a vbArgs value that is not a string array throws
            // InvalidCastException to the caller instead of returning false.
            string[] args = (string[])vbArgs;
            try
            {
                Application.EnableVisualStyles();
                ServerMigrationApp app = ServerMigrationApp.Create(args);
                app.LoadApplication(true);
                // These properties are set only after LoadApplication returns. If it throws, they
                // keep their earlier values and ShowUi returns false.
                this.DestinationServerName = app.DestinationServerName;
                this.UserId = app.UserId;
                this.Password = app.Password;
                return true;
            } catch(Exception ex)
            {
                ex.HandleException();
                return false;
            }
        }
        #endregion
    }
}
