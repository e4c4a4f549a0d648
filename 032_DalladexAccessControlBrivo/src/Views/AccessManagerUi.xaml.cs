/*
 * Drives a settings window for the connection and field mappings, backed by the DriverManager
 * singleton. The constructor loads the settings file into the manager and copies its connection
 * settings and mappings into the controls. It removes the debug tab unless the "debug" app setting
 * is "1". The login button starts a BackgroundWorker: DoWork logs in and fetches groups off the UI
 * thread, reporting 10/50/80 (or 100 on failure), and passes results back through `_brivoGroups`
 * and `_loginSuccessful`. ProgressChanged fills the group combo at 80, and RunWorkerCompleted
 * restores the UI. Save copies the controls back into the manager, validates them, and writes the
 * settings file named at construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalladex.AccessControl.Base;
using Dalladex.AccessControl.Base.Views;
using SyneRa;
using Dalladex.UiLocalization;
using static Dalladex.AccessControl.Brivo.Constants;

namespace Dalladex.AccessControl.Brivo.Views
{
	/// <summary>
	/// Interaction logic for AccessManagerUi.xaml
	/// </summary>
	public partial class AccessManagerUi : Window, IAccessManagerUi
	{
		/// <summary>
		/// Its handlers are attached only by the constructor that takes a settings file name. The
		/// parameterless constructor leaves it unwired and `_brivoGroups` null.
		/// </summary>
		private readonly BackgroundWorker _retrieveBrivoGroupsWorker = new BackgroundWorker();
		/// <summary>
		/// Replaced by the manager's copy during construction. ReadValuesFromUi writes into it, and
		/// Save hands it back to the manager.
		/// </summary>
		private BrivoGroupFieldMappings _brivoGroupFieldMappings;
		private readonly string _settingsFileName;
		/// <summary>
		/// Written on the worker thread in DoWork and read on the UI thread by FillBrivoGroupsBox.
		/// It stays null under the parameterless constructor.
		/// </summary>
		private List<StructGroup> _brivoGroups ;
		/// <summary>
		/// Set by DoWork and forced to false when the worker ends with an error. It only decides
		/// whether the settings tab is selected automatically.
		/// </summary>
		private bool _loginSuccessful;

		/// <summary>
		/// Position of the debug tab in tabsContainer. Removal is by index, so reordering the tabs
		/// in the XAML changes which tab disappears.
		/// </summary>
		private const int DebugTab = 3;

		#region Window events

		/// <summary>
		/// Only builds and localizes the window. No settings are loaded and no worker handlers are
		/// attached.
		/// </summary>
		public AccessManagerUi()
		{
			InitializeComponent();
			Dalladex.UiLocalization.UiLocalizationUtilities.LocalizeWindow( this );
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="settingsXml">
		/// Name of the file that contains the settings XML
		/// </param>
		public AccessManagerUi( string settingsXml )
		{
			InitializeComponent();
			Dalladex.UiLocalization.UiLocalizationUtilities.LocalizeWindow( this );
			_settingsFileName = settingsXml;

			// Must run first, because every manager property read below (CardSourceName, mappings,
			// connection settings) depends on the loaded file.
			DriverManager.Instance.LoadSettingsFile( _settingsFileName );
			// This instance is overwritten a few lines later by GetBrivoGroupFieldMappings.
			_brivoGroupFieldMappings = new BrivoGroupFieldMappings();
			_brivoGroups = new List<StructGroup>();
			// Without WorkerReportsProgress, the ReportProgress calls in DoWork would throw
			// InvalidOperationException.
			_retrieveBrivoGroupsWorker.WorkerReportsProgress = true;
			_retrieveBrivoGroupsWorker.WorkerSupportsCancellation = true;
			_retrieveBrivoGroupsWorker.DoWork += RetrieveBrivoGroupsDoWork;
			_retrieveBrivoGroupsWorker.ProgressChanged += RetrieveBrivoGroupsProgressChanged;
			_retrieveBrivoGroupsWorker.RunWorkerCompleted += RetrieveBrivoGroupsRunWorkerCompleted;

			string parent = SystemUtils.GetParentProgramName();
			lblTitle.Text = $"{parent} <--> Brivo";
			// The parent name is passed three times, matching the three <ST> markers in the text.
			lblSettingsDirections.Text = Dalladex.UiLocalization.UiLocalizationUtilities.Translate(
@"Select the Brivo Group to which <ST> cardholders will be added and map the Brivo record fields to <ST> record fields. When a record is saved in <ST>, the cardholder will be added to the selected Group and the mapped values will be sent to the Brivo server." , parent , parent , parent );

			lblLobbyTrackFields.Content = $"{parent} {DriverManager.Instance.CardSourceName} {Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Fields" )}";

			_brivoGroupFieldMappings = DriverManager.Instance.GetBrivoGroupFieldMappings();
			AdvancedOptionsControl1.InitializeControls( "Brivo", DriverManager.Instance.AdvancedOptions );
			// `_brivoGroups` is still empty here, so the combo shows only the saved group as its
			// single item.
			WriteValuesToConnectionUi();
			WriteValuesToFieldMappingUi();

			if ( !IsDebugEnabled() )
				//remove debug tab
				tabsContainer.Items.RemoveAt(DebugTab);

			_loginSuccessful = false;
			// FillBrivoGroupsBox always adds at least one item, so the settings tab ends up
			// enabled here. Passing false keeps the current tab selected.
			ToggleSettingsUi( false );
		}

		#endregion

		/// <summary>
		/// Closes only when the confirmation message returns true.
		/// </summary>
		public void ExitApp()
		{
			if ( Base.Localization.ShowCloseAccessManagerMessage() )
				Close();
		}

		/// <summary>
		/// Runs on a worker thread, so it touches no controls. It reports progress 10 first, then
		/// either 100 with an error text (login failed) or 50 and then 80 with a result text.
		/// </summary>
		private void RetrieveBrivoGroupsDoWork( object sender, DoWorkEventArgs e )
		{
			var backgroundWorker = sender as BackgroundWorker;
			if ( backgroundWorker == null )
				return;

			backgroundWorker.ReportProgress( 10 );

			//logging in
			if ( !DriverManager.Instance.LoginToBrivoServer() )
			{
				backgroundWorker.ReportProgress( 100, Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Unable to login to server, check username and password" ) );
				_loginSuccessful = false;
				// The pause keeps the failure text on screen for two seconds before
				// RunWorkerCompleted hides the status panel.
				System.Threading.Thread.Sleep( 2000 );
				return; //go to RunWorkerCompleted event handler
			}

			backgroundWorker.ReportProgress( 50, Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Retrieving Brivo Groups..." ) );

			//fetch groups
			_brivoGroups = DriverManager.Instance.GetAllBrivoGroups();

			// Login alone does not count as success; at least one group must come back. An
			// account that returns no groups leaves _loginSuccessful false, so the
			// Settings tab is not selected automatically after login.
			_loginSuccessful = _brivoGroups.Count > 0;
			// Reporting exactly 80 is what makes ProgressChanged fill the combo and push the bar
			// to 100.
			backgroundWorker.ReportProgress( 80, _loginSuccessful ? Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Success" ) : Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Unable to retrieve Brivo Groups" ) );
			// Holds the "Success" or failure text for 1.5 seconds before the completion handler
			// hides the panel.
			System.Threading.Thread.Sleep( 1500 );
		}

		/// <summary>
		/// Runs on the UI thread after either return path in DoWork. e.Error is set if DoWork
		/// threw, for instance from the login or group fetch.
		/// </summary>
		private void RetrieveBrivoGroupsRunWorkerCompleted( object sender, RunWorkerCompletedEventArgs e )
		{
			if ( e.Error != null )
			{
				MessageBox.Show( e.Error.Message, Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Error" ) );
				_loginSuccessful = false;
			}

			panBrivoConnectionStatus.Visibility = Visibility.Hidden;
			// Refilled here as well, because the failure path never reports 80. With no groups
			// fetched, the saved group is shown instead.
			FillBrivoGroupsBox();
			BrivoControl.IsEnabled = true;
			progressBar.Value = 0;

			ToggleSettingsUi( _loginSuccessful );
			Mouse.OverrideCursor = null;
		}

		private void RetrieveBrivoGroupsProgressChanged( object sender, ProgressChangedEventArgs e )
		{
			// At 10% UserState is null. The cast yields null, IsNullOrEmpty is true, and the label
			// keeps its current text.
			progressBar.Value = e.ProgressPercentage;
			if ( !string.IsNullOrEmpty( ( string )e.UserState ) )
				lblProgressBar.Content = e.UserState.ToString();
			// Only the 80% report fills the combo. The 100% failure report just moves the bar.
			if ( e.ProgressPercentage != 80 )
				return;
			FillBrivoGroupsBox();
			progressBar.Value = 100;
		}
		
		/// <summary>
		/// Leaves the wait cursor in place once the worker starts.
		/// RetrieveBrivoGroupsRunWorkerCompleted clears it, while the invalid-input path clears it
		/// immediately.
		/// </summary>
		private void RetrieveBrivoGroupsFromServer()
		{
			Mouse.OverrideCursor = Cursors.Wait;
			ReadLoginSettingsFromUi();

			if ( !AreLoginSettingsValid() )
			{
				Mouse.OverrideCursor = null;
				return;
			}

			BrivoControl.IsEnabled = false;

			// Clearing first means a failed login shows the saved group rather than groups from an
			// earlier successful login.
			_brivoGroups.Clear();
			lblProgressBar.Content =  Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Contacting Brivo Server..." );
			panBrivoConnectionStatus.Visibility = Visibility.Visible;
			_retrieveBrivoGroupsWorker.RunWorkerAsync( this );
		}
		private void ToggleSettingsUi( bool moveToSettingsTab )
		{
			// The tab is enabled only when the combo has items, and selected only if the caller
			// also asks for it.
			tabSettings.IsEnabled = cmbBrivoGroup.Items.Count > 0;
			if ( tabSettings.IsEnabled && moveToSettingsTab )
				tabSettings.IsSelected = true;
		}

		private void CmdSaveClick( object sender , RoutedEventArgs e )
		{
			// Must precede validation, because AreSettingsValid checks the manager settings and
			// mappings that this call fills.
			ReadValuesFromUi();

			if ( !AreSettingsValid() )
				return;

			DriverManager.Instance.SetBrivoGroupFieldMappings( _brivoGroupFieldMappings );

			// Writes to the file name given to the constructor.
			DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile( _settingsFileName );

			// DialogResult is set to true only when the saved message returns true.
			if ( Base.Localization.ShowSettingsSavedMessage() )
			{
				DialogResult = true;
				Close();
			}
		}

		private void CmdCancelClick( object sender , RoutedEventArgs e )
		{
			// Closes without setting DialogResult, unlike Save.
			Close();
		}

		private void WriteValuesToConnectionUi()
		{
			txtUsername.Text = DriverManager.Instance.BrivoConnSettings.Username;
			txtPassword.Password = DriverManager.Instance.BrivoConnSettings.Password;
			FillBrivoGroupsBox();
		}

		private void WriteValuesToFieldMappingUi()
		{
			var existingFields = DriverManager.Instance.CardSourceDatabaseFields;
			existingFields.Sort();

			Utilities.FillComboBox( cmbRecordId , existingFields , _brivoGroupFieldMappings.LobbyTrackRecordId );
			Utilities.FillComboBox( cmbCardNumber , existingFields , _brivoGroupFieldMappings.CardNumber );
			Utilities.FillComboBox( cmbFirstName , existingFields , _brivoGroupFieldMappings.FirstName );
			Utilities.FillComboBox( cmbLastName , existingFields , _brivoGroupFieldMappings.LastName );
			Utilities.FillComboBox( cmbStartDate , existingFields , _brivoGroupFieldMappings.StartDate );
			Utilities.FillComboBox( cmbEndDate , existingFields , _brivoGroupFieldMappings.EndDate );
			Utilities.FillComboBox( cmbPin, existingFields, _brivoGroupFieldMappings.Pin );
		}

		/// <summary>
		/// Builds one item per fetched group, or, when none were fetched, a single item from the
		/// saved group. Tag holds the id as an int, with an empty id becoming 0, and
		/// Convert.ToInt32 throws on a non-numeric id. Example: a group named "Lobby" with id "42"
		/// and an empty saved name gives one item tagged 42, selected at index 0.
		/// </summary>
		private void FillBrivoGroupsBox()
		{
			var text = string.Empty;

			cmbBrivoGroup.Items.Clear();
			
			if ( _brivoGroups.Count > 0 )
			{
				for ( var i = 0 ; i < _brivoGroups.Count() ; i++ )
				{
					text = _brivoGroups[ i ].BrivoId.IdValue;

					var comboBoxItem = new ComboBoxItem
					{
						Content = _brivoGroups[ i ].Name ,
						Tag = text.Length > 0 ? Convert.ToInt32( text ) : 0
					};
					cmbBrivoGroup.Items.Add( comboBoxItem );
				}
			}
			else
			{
				text = DriverManager.Instance.BrivoConnSettings.BrivoGroup.Id;
				var comboBoxItem = new ComboBoxItem
				{
					Content = DriverManager.Instance.BrivoConnSettings.BrivoGroup.Name ,
					Tag = text.Length > 0 ? Convert.ToInt32( text ) : 0
				};
				cmbBrivoGroup.Items.Add( comboBoxItem );
			}

			text = DriverManager.Instance.BrivoConnSettings.BrivoGroup.Name;
			if ( string.IsNullOrEmpty( text ) )
			{
				cmbBrivoGroup.SelectedIndex = 0;
				return;
			}
			
			// Selection goes through Text, so it follows the saved group name, not its id.
			cmbBrivoGroup.Text = text;
		}

		/// <summary>
		/// Values are trimmed, so a whitespace-only login ID or password counts as empty in
		/// validation.
		/// </summary>
		private void ReadLoginSettingsFromUi()
		{
			DriverManager.Instance.BrivoConnSettings.Username = txtUsername.Text.Trim();
			DriverManager.Instance.BrivoConnSettings.Password = txtPassword.Password.Trim();
		}

		private void ReadValuesFromUi()
		{
			ReadLoginSettingsFromUi();

			// An item tagged 42 is stored as Id "42". With no selection, Id and Name both become
			// empty, and AreSettingsValid then reports the blank group.
			DriverManager.Instance.BrivoConnSettings.BrivoGroup.Id = cmbBrivoGroup.SelectedItem == null ? string.Empty : ( ( ComboBoxItem )cmbBrivoGroup.SelectedItem ).Tag.ToString();
			DriverManager.Instance.BrivoConnSettings.BrivoGroup.Name = cmbBrivoGroup.SelectedItem == null ? string.Empty : ( ( ComboBoxItem )cmbBrivoGroup.SelectedItem ).Content.ToString();

			//save the advanced settings too
			DriverManager.Instance.AdvancedOptions = AdvancedOptionsControl1.GetAdvancedOptions();

			// Each mapping stores the combo's displayed Text.
			_brivoGroupFieldMappings.LobbyTrackRecordId = cmbRecordId.Text;
			_brivoGroupFieldMappings.CardNumber = cmbCardNumber.Text;
			_brivoGroupFieldMappings.FirstName = cmbFirstName.Text;
			_brivoGroupFieldMappings.LastName = cmbLastName.Text;
			_brivoGroupFieldMappings.StartDate = cmbStartDate.Text;
			_brivoGroupFieldMappings.EndDate = cmbEndDate.Text;
			_brivoGroupFieldMappings.Pin = cmbPin.Text;
		}

		/// <summary>
		/// Null settings return false without a message. Otherwise it only checks that both values
		/// are non-empty.
		/// </summary>
		private static bool AreLoginSettingsValid()
		{
			if ( DriverManager.Instance.BrivoConnSettings == null )
				return false;

			if ( string.IsNullOrEmpty( DriverManager.Instance.BrivoConnSettings.Username ) ||
			     string.IsNullOrEmpty( DriverManager.Instance.BrivoConnSettings.Password ) )
			{
				MessageBox.Show( Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Please enter a valid Login ID and Password.") ,
				                           Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Login ID / Password Missing") ,
				                           MessageBoxButton.OK ,
				                           MessageBoxImage.Warning );
				return false;
			}

			return true;
		}

		/// <summary>
		/// A missing login returns at once with its own message. Otherwise every blank required
		/// mapping is collected into one message. EndDate and Pin are not required. Example: a
		/// blank record ID and first name produce two listed lines.
		/// </summary>
		private bool AreSettingsValid()
		{
			var message = string.Empty;

			if ( DriverManager.Instance.BrivoConnSettings == null )
				return false;

			var isValid = !string.IsNullOrEmpty( DriverManager.Instance.BrivoConnSettings.Username ) &&
			              !string.IsNullOrEmpty( DriverManager.Instance.BrivoConnSettings.Password );

			if ( !isValid )
			{
				MessageBox.Show( Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Please enter a valid Login ID and Password." ) ,
				                 Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Login ID / Password Missing" ) ,
				                 MessageBoxButton.OK ,
				                 MessageBoxImage.Warning );
				return false;
			}

			// Checks the group name, not the id.
			if ( string.IsNullOrEmpty( DriverManager.Instance.BrivoConnSettings.BrivoGroup.Name ) )
			{
				message +=  $"{Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "  - Brivo Group cannot be blank" )}{Environment.NewLine}" ;
				isValid = false;
			}

			if ( string.IsNullOrEmpty( _brivoGroupFieldMappings.LobbyTrackRecordId ) )
			{
				message +=  $"{Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "  - Record ID field cannot be blank" )}{Environment.NewLine}";
				isValid = false;
			}
			if ( string.IsNullOrEmpty( _brivoGroupFieldMappings.CardNumber ) )
			{
				message +=  $"{Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "  - Card Number field cannot be blank" )}{Environment.NewLine}";
				isValid = false;
			}
			if ( string.IsNullOrEmpty( _brivoGroupFieldMappings.FirstName ) )
			{
				message +=  $"{Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "  - First Name field cannot be blank" )}{Environment.NewLine}";
				isValid = false;
			}
			if ( string.IsNullOrEmpty( _brivoGroupFieldMappings.LastName ) )
			{
				message += $"{Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "  - Last Name field cannot be blank" )}{Environment.NewLine}";
				isValid = false;
			}
			if ( string.IsNullOrEmpty( _brivoGroupFieldMappings.StartDate ) )
			{
				message +=  $"{Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "  - Start Date field cannot be blank" )}{Environment.NewLine}";
				isValid = false;
			}
			
			if ( !isValid )
			{
				message = $"{Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "At least one required field is not mapped." )}{Environment.NewLine}{Environment.NewLine}{message}{Environment.NewLine}{Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Please map the missing fields and try again." )}";
				MessageBox.Show( message ,
				                 Dalladex.UiLocalization.UiLocalizationUtilities.Translate( "Required Field(s) Missing" ) ,
				                 MessageBoxButton.OK ,
				                 MessageBoxImage.Warning );

				return false;
			}
			return true;
		}

		#region UI controls and events

		private void CmdLoginClick( object sender , RoutedEventArgs e )
		{
			RetrieveBrivoGroupsFromServer();
		}

		/// <summary>
		/// Reuses the mapping type to carry test values from the debug text boxes instead of field
		/// names.
		/// </summary>
		private BrivoGroupFieldMappings ReadDebugDataFromUi()
		{
			return new BrivoGroupFieldMappings
			{
				 FirstName = txtFirstname.Text
				,LastName = txtLastname.Text
				,CardNumber = txtCardNo.Text
				,LobbyTrackRecordId = txtRecordId.Text
				,Pin = txtPIN.Text
				,StartDate = txtStartDate.Text
				,EndDate = txtEndDate.Text
			};
		}

		private void CmdAddVisitorClick( object sender , RoutedEventArgs e )
		{
			txtResult.Clear();

			// Refreshes connection settings, group, and advanced options in the manager before the
			// command runs.
			ReadValuesFromUi();
			DriverManager.Instance.DebugExecuteCommand( ReadDebugDataFromUi() , AcsCommands.AddVisitor );

			// Prefixes the timestamp so repeated runs can be told apart.
			txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
		}

		private void CmdModifyVisitorClick( object sender , RoutedEventArgs e )
		{
			txtResult.Clear();

			ReadValuesFromUi();
			DriverManager.Instance.DebugExecuteCommand( ReadDebugDataFromUi() , AcsCommands.ModifyVisitor );

			txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
		}

		private void CmdDeleteVisitorClick( object sender , RoutedEventArgs e )
		{
			txtResult.Clear();

			ReadValuesFromUi();
			DriverManager.Instance.DebugExecuteCommand( ReadDebugDataFromUi() ,
                                                        AcsCommands.DeleteVisitor );

			txtResult.Text = DateTime.Now + Environment.NewLine + DriverManager.Instance.GetResultXml();
		}
		#endregion

		#region static methods

		/// <summary>
		/// Only the exact text "1" enables debugging. Any exception while reading the setting
		/// counts as disabled.
		/// </summary>
		private static bool IsDebugEnabled()
		{
			try
			{
				return ConfigurationHelper.GetAppSettingsItem( "debug") == "1";
			}
			catch
			{
				return false;
			}
		}
		#endregion

		#region UI Events
		/// <summary>
		/// Exit goes through the confirmation message, unlike Cancel, which closes directly.
		/// </summary>
		private void CmdExitClick( object sender, RoutedEventArgs e )
		{
			ExitApp();
        }

		private void TitleBarMouseLeftButtonDown( object sender , MouseButtonEventArgs e )
		{
			// Lets the window be dragged by its title area. DragMove needs the left button held,
			// which this handler's event guarantees.
			DragMove();
		}


		#endregion

	} // class

}	// namespace
