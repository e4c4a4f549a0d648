/*
 * Builds and tears down the world each cloud wizard test runs in. The constructor starts a
 * CloudServiceServer on port 18049 holding one organizer and one randomly named event. It points
 * DesktopApiUriBase at that server when the setting is missing, and switches the VeldaVio data
 * manager to a MySQL connection taken from environment variables. Helpers then read the table the
 * import names after the event. Dispose drops that table, restores the previous connection and
 * setting, and stops the service. xUnit creates a new instance per test, so this setup and
 * teardown bracket every test.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Text.RegularExpressions;
using Dalladex.Cloud.Api.Models.Desktop;
using Dalladex.Cloud.Interop;
using Dalladex.Cloud.TaskWizard;
using Dalladex.Database;
using Dalladex.Database.ConnectionInfo;
using Dalladex.Database.Extensions;
using Dalladex.Desktop.Common.Services;
using Dalladex.VeldaVio;
using DalladexCloudService;
using SyneRa;

namespace Dalladex.Tests.CloudTaskWizard
{
    /// <summary>
    /// The cloud stand-in where the test settings' DesktopApiUriBase points (port 18049), holding an organizer and an
    /// event; the visitor server on MariaDB, whose GroupTables database receives the imported attendees.
    /// </summary>
    public abstract class CloudWizardTestBase : IDisposable
    {
        protected const string Email = "ann@example.org";
        protected const string Password = "secret-1";
        protected readonly CloudServiceServer Service = new CloudServiceServer();
        /// <summary>
        /// The random eight-character suffix keeps event and table names apart between runs, and
        /// the trailing '!' is there for TableName's regex to strip; for example, 'Gala 1a2b3c4d!'
        /// with id 7 becomes 'Gala1a2b3c4d_7'.
        /// </summary>
        protected readonly string EventName = "Gala " + Guid.NewGuid().ToString("N").Substring(0, 8) + "!";
        protected readonly int EventId;
        protected readonly Vb6DalladexCloudConnector Connector = new Vb6DalladexCloudConnector();
        private readonly VeldaVioDataManager _manager = VeldaVioDataManager.Instance();
        /// <summary>
        /// Holds the manager's connection before the swap, so Dispose can put it back.
        /// </summary>
        private readonly DatabaseConnectionInfo _previous;
        /// <summary>
        /// Records whether the constructor added the setting, so Dispose removes only what it
        /// added.
        /// </summary>
        private readonly bool _uriBaseAdded;

        protected CloudWizardTestBase()
        {
            Service.Start(18049);
            // Mono swaps this test AppDomain over to the web configuration once System.Web's HttpRuntime is first touched
            // (044's card source asks HttpRuntime.AppDomainAppId); its appSettings lack the App.config's DesktopApiUriBase.
            _uriBaseAdded = ConfigurationManager.AppSettings["DesktopApiUriBase"] == null;
            if (_uriBaseAdded) ConfigurationManager.AppSettings["DesktopApiUriBase"] = Service.Url;
            // Organizers maps an email to its password; the wizard's sign-in is checked against
            // this entry.
            Service.Organizers[Email] = Password;
            // AddEvent returns the id the service assigned, which TableName and the assertions
            // build on.
            EventId = Service.AddEvent(Email, new EventModel { EventName = EventName, StartDate = "3/4/2024 6:00:00 PM", RegistrationFields = new List<string> { "First Name", "Company" } });
            _previous = _manager.ConnectionInfo;
            // Each connection setting below falls back to a local default when its environment
            // variable is unset.
            var info = DalladexDatabaseFactory.CreateDatabaseConnectionInfo(DatabaseType.MySql);
            info.DataSource = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_HOST") ?? "127.0.0.1";
            info.UserId = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_USER") ?? "dalladex";
            info.Password = Environment.GetEnvironmentVariable("DALLADEX_MYSQL_PASSWORD") ?? "dalladex";
            // Set on the shared singleton, so the wizard code under test reads this connection.
            _manager.ConnectionInfo = info;
            // WizardUser is static and outlives each test; resetting TypedPassword to null makes
            // sign-in keep the saved password unless a test types one.
            WizardUser.TypedPassword = null;
            WizardUser.EventName = EventName;
        }

        /// <summary>The organizer's item descriptor as VB6 saves it before the first import.</summary>
        protected Vb6DalladexCloudItemDescriptor Saved() =>
            new Vb6DalladexCloudItemDescriptor { Email = Email, EncryptedPassword = Password.EncryptString(), SavePassword = true };

        /// <summary>The table the import names after the event.</summary>
        protected string TableName => Regex.Replace(EventName, "[^a-zA-Z0-9]", "") + "_" + EventId;

        /// <summary>The table's rows in import order, their columns joined by "|".</summary>
        protected List<string> Rows(string columns)
        {
            var rows = new List<string>();
            using (var connection = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo().CreateDatabase().CreateConnection())
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                // Ordering by IDNumber returns the rows in the order the import inserted them.
                command.CommandText = "SELECT " + columns + " FROM `" + TableName + "` ORDER BY IDNumber";
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // GetValues fills one slot per column; a database null is DBNull, which
                        // joins as an empty string, giving e.g. 'Guest5|' for a missing badge
                        // type.
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        rows.Add(string.Join("|", values));
                    }
                }
            }
            return rows;
        }

        protected bool TableExists()
        {
            var groupTables = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo();
            // The match ignores case because the schema may report the table name in a different
            // case than TableName.
            return groupTables.CreateDatabase().ReadSchemaTables(groupTables.DatabaseName).Keys.Any(name => string.Equals(name, TableName, StringComparison.OrdinalIgnoreCase));
        }

        public void Dispose()
        {
            using (var connection = ApplicationServices.GetLinkedDalladexGroupTablesConnectionInfo().CreateDatabase().CreateConnection())
            using (var command = connection.CreateCommand())
            {
                connection.Open();
                // IF EXISTS lets teardown run after tests that never created the table.
                command.CommandText = "DROP TABLE IF EXISTS `" + TableName + "`";
                command.ExecuteNonQuery();
            }
            _manager.ConnectionInfo = _previous;
            if (_uriBaseAdded) ConfigurationManager.AppSettings.Remove("DesktopApiUriBase");
            Service.Dispose();
        }
    }
}
