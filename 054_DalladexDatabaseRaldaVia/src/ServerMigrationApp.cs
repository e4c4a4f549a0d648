using System.Windows.Forms;
using Dalladex.Database.RaldaVia.Controllers;
using Dalladex.Database.RaldaVia.Views;

namespace Dalladex.Database.RaldaVia
{
    /// <summary>
    /// The RaldaVia Tool: its main view over one transfer controller. After a successful transfer
    /// it holds the destination server and the login that the data now lives on, for the host to
    /// connect to; otherwise they stay empty.
    /// </summary>
    public class ServerMigrationApp
    {
        private readonly DbTransferController _transferController = new DbTransferController();

        public string DestinationServerName { get; private set; }
        public string UserId { get; private set; }
        public string Password { get; private set; }

        public static ServerMigrationApp Create(string[] args)
        {
            return new ServerMigrationApp();
        }

        /// <summary>
        /// Shows the main view and returns when it closes: as a dialog for a host (modal), else as
        /// the application's own window.
        /// </summary>
        public void LoadApplication(bool modal)
        {
            using (var mainView = new MainView { TransferController = _transferController })
            {
                mainView.Init();
                if (modal)
                {
                    mainView.ShowDialog();
                }
                else
                {
                    Application.Run(mainView);
                }
            }

            if (_transferController.TransferSuccess)
            {
                DestinationServerName = _transferController.DestinationServerName;
                UserId = _transferController.DestinationUserId;
                Password = _transferController.DestinationPassword;
            }
        }
    }
}
