using System;
using System.Runtime.InteropServices;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common.Services;

namespace Dalladex.Desktop.Common
{
    /// <summary>
    /// The application object the VB6 program creates first: Init points the program at its
    /// install folder and loads the local settings with the visitor-server connection; log-in and
    /// card source then go through ApplicationServices.
    /// </summary>
    [Guid("52E97CD0-E9ED-49F1-8617-164B0A03F67B")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    public class Vb6App : IVb6App
    {
        public void Init(string productFolderPath)
        {
            try
            {
                AppFolderPaths.InitializeFolderPaths(productFolderPath);
                // A second Init (another folder) reloads that folder's settings; the first creates
                // ApplicationServices, which loads them.
                ApplicationServices.ReloadVeldaVioConnectionInfo();
                ApplicationServices.Instance();
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
        }

        public void ReloadVeldaVioConnectionInfo()
        {
            try
            {
                ApplicationServices.ReloadVeldaVioConnectionInfo();
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
        }

        public bool LogInToVeldaVio(string userName, string password)
        {
            try
            {
                var applicationServices = ApplicationServices.Instance();
                return applicationServices != null && applicationServices.LogInToVeldaVio(userName, password);
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
            return false;
        }

        public bool LoadCardSource(int cardSourceId)
        {
            try
            {
                var applicationServices = ApplicationServices.Instance();
                return applicationServices != null && applicationServices.LoadCardSource(cardSourceId);
            }
            catch (Exception ex)
            {
                if (ex.HandleException()) throw;
            }
            return false;
        }
    }
}
