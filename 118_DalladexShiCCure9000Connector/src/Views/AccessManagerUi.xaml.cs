/*
 * Edits the connector settings file named on the command line. On startup it loads the card-source
 * field list, the mappings and the advanced options from that file and fills the controls. Save
 * validates the input, copies the controls back into the mapping, and rebuilds the accessmanager
 * XML while keeping the existing cardsourceproperties node. It then pretty-prints and writes the
 * file and shuts the application down. Cancel asks for confirmation before shutting down.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Xml;

using Dalladex.AccessControl.Base;
using SyneRa;
using SyneRa.Exceptions;

using MessageBox = System.Windows.MessageBox;
using Application = System.Windows.Application;

namespace Dalladex.ShiCCure9000Connector.Views
{
    // Interaction logic for AccessManagerUi.xaml
    public partial class AccessManagerUi: IAccessManagerUi
    {
        /// <summary>
        /// Empty when fewer than three command-line arguments are given.
        /// </summary>
        private readonly string _settingsFileName;
        private readonly SettingsMapping _settingsMapping = new SettingsMapping();
        private readonly CardSourceProperties _cards = new CardSourceProperties();
        public AccessManagerUi()
        {
            InitializeComponent();

            // expected [0] = exe; [1] = "-setupfile"; [2] = settings filename
            string[] cmdArgs = Environment.GetCommandLineArgs();
            // For example, "app.exe -setupfile settings.xml" gives cmdArgs[2]; only the position
            // is checked, not the flag text.
            _settingsFileName = ( cmdArgs.Length > 2 ? cmdArgs[2] : string.Empty );

            InitData();

            // replace string title, based on parent
            string parentProgramName = SystemUtils.GetParentProgramName();
            // The labels hold a {0} placeholder that receives the parent program name. Trim
            // removes spaces left at either end.
            lblTitle.Text = string.Format( lblTitle.Text, parentProgramName ).Trim();
            lblSettingsDirections.Text = string.Format( lblSettingsDirections.Text, parentProgramName );
            lblLobbyTrackFields.Text = string.Format( lblLobbyTrackFields.Text, parentProgramName ).Trim();

            // Must run after InitData, because it reads the mappings and card fields that InitData
            // loads.
            WriteSettingsToUi();
        }

        private void InitData()
        {
            XmlDocument doc = XmlUtilities.LoadXmlFile( _settingsFileName );
            if( doc != null )
            {
                // The ?. passes null to ReadXml when the cardsourceproperties node is absent.
                _cards.ReadXml( doc.SelectSingleNode( "/accessmanager/cardsourceproperties" )?.OuterXml );

                XmlNode node = doc.SelectSingleNode( "/accessmanager/settings/data" );
                _settingsMapping.LoadSettings( node );

                // load advanced options data
                AcsAdvancedOptions options = new AcsAdvancedOptions();
                node = doc.SelectSingleNode( "/accessmanager/settings/data/" + options.XmlTag );
                if( node != null )
                    options.ReadXml( node.OuterXml );

                // Receives a default AcsAdvancedOptions when the settings have no advanced-options
                // tag.
                advancedOptionsControl1.InitializeControls( "CCURE", options );
            }
        }

        /// <summary>
        /// GetRecordValue entries hold literal text typed by the user. GetRecordField entries name
        /// a card-source field, which each combo box selects from the CardSourceDatabaseFields
        /// list.
        /// </summary>
        private void WriteSettingsToUi()
        {


            // the StringFormat may have {keys}; we store mapped as simple XML element
            txtImportPath.Text = _settingsMapping.GetRecordValue( "ImportPath" );

            Utilities.FillComboBox( cmbInt6, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField( "Int6" ) );
            txtPersonnelType.Text = _settingsMapping.GetRecordValue( "PersonnelType" );

            Utilities.FillComboBox( cmbFirstName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField( "FirstName" ) );
            Utilities.FillComboBox( cmbMiddleName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField( "MiddleName" ) );
            Utilities.FillComboBox( cmbLastName, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField( "LastName" ) );

            Utilities.FillComboBox( cmbPIN, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField( "PIN" ) );

            Utilities.FillComboBox( cmbCardNumber, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField( "CardNumber" ) );

            Utilities.FillComboBox( cmbActivationDateTime, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField( "ActivationDateTime" ) );
            Utilities.FillComboBox( cmbExpirationDateTime, _cards.CardSourceDatabaseFields, _settingsMapping.GetRecordField( "ExpirationDateTime" ) );

            txtClearanceKey.Text = _settingsMapping.GetRecordValue( "ClearanceKey" );
        }

        /// <summary>
        /// Mirrors WriteSettingsToUi. Text boxes are trimmed and combo box text is stored as shown.
        /// </summary>
        private void ReadValuesFromUi()
        {
            _settingsMapping.SetRecordValue( "ImportPath", txtImportPath.Text.Trim() );
            _settingsMapping.SetRecordField( "Int6", cmbInt6.Text );
            _settingsMapping.SetRecordValue( "PersonnelType", txtPersonnelType.Text.Trim() );

            _settingsMapping.SetRecordField( "FirstName", cmbFirstName.Text );
            _settingsMapping.SetRecordField( "MiddleName", cmbMiddleName.Text );
            _settingsMapping.SetRecordField( "LastName", cmbLastName.Text );

            _settingsMapping.SetRecordField( "PIN", cmbPIN.Text );

            _settingsMapping.SetRecordField( "CardNumber", cmbCardNumber.Text );

            _settingsMapping.SetRecordField( "ActivationDateTime", cmbActivationDateTime.Text );
            _settingsMapping.SetRecordField( "ExpirationDateTime", cmbExpirationDateTime.Text );

            _settingsMapping.SetRecordValue( "ClearanceKey", txtClearanceKey.Text.Trim() );
        }

        private bool AreSettingsValid()
        {
            string importPath = txtImportPath.Text.Trim();
            // The import path must be an existing directory on this machine, because DriverManager
            // moves import files into it.
            if( string.IsNullOrEmpty(importPath) || !System.IO.Directory.Exists(importPath) )
            {
                var message = Properties.Resources.StringImportPathMessage;
                var caption = Properties.Resources.StringImportPathCaption;
                System.Windows.MessageBox.Show( message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation );
                return false;
            }

            // Collects the names of empty required fields. For example, empty FirstName and
            // CardNumber give "{FirstName} {CardNumber} ". MiddleName, PIN, the dates and
            // PersonnelType are optional.
            string missingFields = string.Empty;

            if( string.IsNullOrEmpty( cmbInt6.Text ) ) missingFields += "{Int6} ";
            if( string.IsNullOrEmpty( cmbFirstName.Text ) ) missingFields += "{FirstName} ";
            if( string.IsNullOrEmpty( cmbLastName.Text ) ) missingFields += "{LastName} ";
            if( string.IsNullOrEmpty( cmbCardNumber.Text ) ) missingFields += "{CardNumber} ";
            if( string.IsNullOrEmpty( txtClearanceKey.Text ) ) missingFields += "{ClearanceKey} ";

            if( !string.IsNullOrEmpty( missingFields ) )
            {
                string message = string.Format( Properties.Resources.StringMissingMessage, missingFields );
                var caption = Properties.Resources.StringMissingCaption;
                MessageBox.Show( message, caption, MessageBoxButton.OK, MessageBoxImage.Exclamation );
                return false;
            }

            return true;
        }

        public void ExitApp()
        {
            string message = Properties.Resources.StringWarnOnClose;

            var caption = Properties.Resources.StringAbandonChanges;
            // Only Yes shuts down; No keeps the window open with the edits intact.
            if( MessageBox.Show( message, caption, MessageBoxButton.YesNo, MessageBoxImage.Question ) == MessageBoxResult.Yes )
                Application.Current.Shutdown();
        }

        // button events
        private void CmdBrowseClick( object sender, RoutedEventArgs e )
        {
            // The using block disposes the Windows Forms dialog. Cancelling leaves the current
            // path unchanged.
            using( var folderBrowserDialog1 = new FolderBrowserDialog() )
            {
                if( folderBrowserDialog1.ShowDialog() == DialogResult.OK )
                {
                    txtImportPath.Text = folderBrowserDialog1.SelectedPath;
                }
            }
        }

        private void CmdSaveClick( object sender, RoutedEventArgs e )
        {
            // Returns before anything is read or written, so invalid input leaves the settings
            // file untouched.
            if( !AreSettingsValid() )
                return;

            ReadValuesFromUi();
            var options = advancedOptionsControl1.GetAdvancedOptions();

            // Re-reads the file from disk so the cardsourceproperties node is carried over as
            // stored. When the file or the node is missing, the output has no such element.
            XmlDocument existing = XmlUtilities.LoadXmlFile( _settingsFileName );
            XmlNode cardsNode = existing != null ? existing.SelectSingleNode( "/accessmanager/cardsourceproperties" ) : null;
            // Uses the same layout that InitData and DriverManager read: accessmanager, then
            // cardsourceproperties, then settings/data holding the mappings followed by the
            // advanced options.
            var xml = "<accessmanager>" + ( cardsNode != null ? cardsNode.OuterXml : string.Empty ) + "<settings><data>" + _settingsMapping.ToSettingsXml() + options.WriteXml() + "</data></settings></accessmanager>";

            // PrettyPrint
            var settings = new XmlWriterSettings();
            settings.Indent = true;
            settings.OmitXmlDeclaration = true;

            // Indents the XML and omits the XML declaration. If the result is empty, the write
            // below is skipped and the application still shuts down.
            xml = XmlUtilities.ReformatXml( xml, settings );
            try
            {
                if( !string.IsNullOrEmpty( xml ) )
                    System.IO.File.WriteAllText( _settingsFileName, xml );
            }
            catch( Exception ex )
            {
                // A failed write shows its message and returns, leaving the window open so the
                // user can retry.
                ex.HandleException();
                MessageBox.Show( ex.Message, lblTitle.Text, MessageBoxButton.OK, MessageBoxImage.Error );
                return;
            }

            // Closes without confirmation once the file has been saved.
            Application.Current.Shutdown();
        }

        private void CmdCancelClick( object sender, RoutedEventArgs e )
        {
            ExitApp();
        }
    }
}
