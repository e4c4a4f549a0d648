/*
 * A user control for choosing a connection: a type list at the top, then either a server-address
 * panel (basic mode) or a read-only connection text with a Configure button (non-basic mode). The
 * caller fills the lists through the Load methods, which may be called from any thread. It reads
 * and writes the inner controls through pass-through properties. It also subscribes to the public
 * events, which the private handlers re-raise from the inner controls with the view itself as
 * sender. IsBasic decides which panel is visible and whether Configure can be clicked.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Dalladex.UiLocalization;
using SyneRa;

namespace Dalladex.Desktop.Common.Views
{
    public partial class VeldaVioConnectionView : UserControl, IView
    {
        /// <summary>
        /// Backing field for IsBasic; its initializer alone does not touch the panels, so the
        /// constructor assigns IsBasic to apply the layout.
        /// </summary>
        private bool _isBasic = true;

        public VeldaVioConnectionView()
        {
            // Must run before IsBasic is set, because the setter dereferences panel and button
            // fields that stay null until InitializeComponent creates them.
            InitializeComponent();
            IsBasic = true;
            // Runs after the controls exist so localization can reach every child text.
            UiLocalizationUtilities.LocalizeControl(this);
        }
        #region Events
        /// <summary>
        /// Each event is raised from a private control handler through its On method, with this
        /// view as sender rather than the inner control.
        /// </summary>
        public event EventHandler ConnectionTypeSelectedEvent;
        public event EventHandler ServerAddressTextChangedEvent;
        public event EventHandler ServerAddressDropDownEvent;
        public event EventHandler ConfigLinkEvent;
        public event EventHandler ServerAddressSelectedEvent;
        public event EventHandler RefreshLinkEvent;
        public event EventHandler SecurityLinkEvent;
        #endregion //Events

        #region Public properties
        /// <summary>
        /// Switching mode shows exactly one of the two panels; Configure is enabled only in
        /// non-basic mode, where the connection is edited elsewhere instead of by typing an
        /// address.
        /// </summary>
        public bool IsBasic
        {
            get
            {
                return _isBasic;
            }
            set
            {
                _isBasic = value;
                StandardDalladexDbConnectionPanel.Visible = _isBasic;
                NonStandardDalladexDbConnectionPanel.Visible = !_isBasic;
                ConfigureButton.Enabled = !_isBasic;
                // Gives the non-standard panel the standard panel's top, so whichever panel is
                // visible starts at the same height.
                NonStandardDalladexDbConnectionPanel.Top = StandardDalladexDbConnectionPanel.Top;
            }
        }
        public string Title
        {
            get
            {
                return TitleLabel.Text;
            }
            set
            {
                TitleLabel.Text = value;
            }
        }

        public string ConnectionTypeLabelText
        {
            get
            {
                return ConnectionTypeLabel.Text;
            }
            set
            {
                ConnectionTypeLabel.Text = value;
            }
        }
        public string ConnectionTypeComboBoxText
        {
            get
            {
                return ConnectionTypeComboBox.Text;
            }
            set
            {
                ConnectionTypeComboBox.Text = value;
            }
        }
        public int ConnectionTypeComboBoxSelectedIndex
        {
            get
            {
                return ConnectionTypeComboBox.SelectedIndex;
            }
            set
            {
                ConnectionTypeComboBox.SelectedIndex = value;
            }
        }
        public object ConnectionTypeComboBoxSelectedItem
        {
            get
            {
                return ConnectionTypeComboBox.SelectedItem;
            }
            set
            {
                ConnectionTypeComboBox.SelectedItem = value;
            }
        }
        public string ServerAddressLabelText
        {
            get
            {
                return ServerAddressLabel.Text;
            }
            set
            {
                ServerAddressLabel.Text = value;
            }
        }
        public string ServerAddressComboBoxText
        {
            get
            {
                return ServerAddressComboBox.Text;
            }
            set
            {
                ServerAddressComboBox.Text = value;
            }
        }
        public string ConnectionText
        {
            get
            {
                return ConnectionTextLabel.Text;
            }
            set
            {
                ConnectionTextLabel.Text = value;
            }
        }
        public int ServerAddressComboBoxSelectedIndex
        {
            get
            {
                return ServerAddressComboBox.SelectedIndex;
            }
            set
            {
                ServerAddressComboBox.SelectedIndex = value;
            }
        }

        public string ServerLoginLinkText
        {
            get
            {
                return ServerLoginLinkLabel.Text;
            }
            set
            {
                ServerLoginLinkLabel.Text = value;
            }
        }
        public string ConnectionLabelText
        {
            get
            {
                return ConnectionLabel.Text;
            }
            set
            {
                ConnectionLabel.Text = value;
            }
        }
        public string ConfigureButtonText
        {
            get
            {
                return ConfigureButton.Text;
            }
            set
            {
                ConfigureButton.Text = value;
            }
        }
        public string StandardHelpText
        {
            get
            {
                return StandardHelpTextLabel.Text;
            }
            set
            {
                StandardHelpTextLabel.Text = value;
            }
        }
        #endregion //Public properties

        #region IView members

        public void Init()
        {
            // Hides the non-standard panel whatever IsBasic currently holds; a later IsBasic
            // assignment shows it again if false.
            NonStandardDalladexDbConnectionPanel.Visible = false;
        }

        public void LocalizeView()
        {
        }

        public void EnableControls(bool enable)
        {
            if (IsBasic)
            {
                StandardDalladexDbConnectionPanel.Enabled = enable;
            }
            else
            {
                NonStandardDalladexDbConnectionPanel.Enabled = enable;
            }
            // Both panels are reset here, so the end state depends only on enable and the type
            // text: enable false leaves both disabled; enable true enables both only when a
            // connection type has text, e.g. an empty type box keeps both disabled.
            StandardDalladexDbConnectionPanel.Enabled = false;
            NonStandardDalladexDbConnectionPanel.Enabled = false;
            if (!enable)
            {
                return;
            }
            if (ConnectionTypeComboBox.Text.Length > 0)
            {
                StandardDalladexDbConnectionPanel.Enabled = true;
                NonStandardDalladexDbConnectionPanel.Enabled = true;
            }
        }

        #endregion //IView members

        public void LoadConnectionTypeList(IEnumerable<DalladexKeyValuePair<int, string>> listItems)
        {
            // When called off the UI thread, the call is queued to the UI thread with the same
            // list and this call returns at once, before the items are loaded.
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IenumerableComboListItemDelegate(LoadConnectionTypeList), listItems);
                return;
            }
            // Replaces the whole list; an empty sequence leaves the type box with no items.
            ConnectionTypeComboBox.Items.Clear();
            foreach (var item in listItems)
            {
                ConnectionTypeComboBox.Items.Add(item);
            }
        }

        public void LoadServerAddressList(IEnumerable<string> serverNames)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke(new IenumerableStringDelegate(LoadServerAddressList), serverNames);
                return;
            }
            // Typed text is not cleared by Items.Clear, so an address the user already entered
            // survives a reload.
            ServerAddressComboBox.Items.Clear();
            foreach (string server in serverNames)
            {
                ServerAddressComboBox.Items.Add(server);
            }
            // Picks the first server only when the list has entries and no text is present. For
            // example, three names and empty text select index 0, while existing text "srv1" is
            // kept. The selection raises SelectedIndexChanged, which hides the help text and fires
            // ServerAddressSelectedEvent.
            if (ServerAddressComboBox.Items.Count > 0 && string.IsNullOrEmpty(ServerAddressComboBox.Text))
            {
                ServerAddressComboBox.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Protected virtual raisers let a subclass add behaviour around each event; with no
        /// subscribers they do nothing.
        /// </summary>
        protected virtual void OnConnectionTypeSelectedEvent(object sender, EventArgs e)
        {
            if (ConnectionTypeSelectedEvent != null)
            {
                ConnectionTypeSelectedEvent(sender, e);
            }
        }

        protected virtual void OnServerAddressTextChangedEvent(object sender, EventArgs e)
        {
            if (ServerAddressTextChangedEvent != null)
            {
                ServerAddressTextChangedEvent(sender, e);
            }
        }

        protected virtual void OnServerAddressDropDownEvent(object sender, EventArgs e)
        {
            if (ServerAddressDropDownEvent != null)
            {
                ServerAddressDropDownEvent(sender, e);
            }
        }

        protected virtual void OnConfigLinkEvent(object sender, EventArgs e)
        {
            if (ConfigLinkEvent != null)
            {
                ConfigLinkEvent(sender, e);
            }
        }

        protected virtual void OnServerAddressSelectedEvent(object sender, EventArgs e)
        {
            if (ServerAddressSelectedEvent != null)
            {
                ServerAddressSelectedEvent(sender, e);
            }
        }

        protected virtual void OnRefreshLinkEvent(object sender, EventArgs e)
        {
            if (RefreshLinkEvent != null)
            {
                RefreshLinkEvent(sender, e);
            }
        }

        protected virtual void OnSecurityLinkEvent(object sender, EventArgs e)
        {
            if (SecurityLinkEvent != null)
            {
                SecurityLinkEvent(sender, e);
            }
        }

        /// <summary>
        /// Wired to the type combo's SelectedIndexChanged in InitializeComponent; this also fires
        /// when LoadConnectionTypeList or the SelectedIndex property changes the selection.
        /// </summary>
        private void DestinationConnectionTypeComboBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            OnConnectionTypeSelectedEvent(this, e);
        }

        /// <summary>
        /// Wired to the Configure button's Click, which this class enables only in non-basic mode.
        /// </summary>
        private void NonStandardDalladexDbConnectionViewConfigLinkEvent(object sender, EventArgs e)
        {
            OnConfigLinkEvent(this, e);
        }

        private void StandardDalladexDbConnectionViewServerAddressSelectedEvent(object sender, EventArgs e)
        {
            // The example help text sits over the address box; any selection, typing or drop-down
            // hides it, and no shown code makes it visible again.
            StandardHelpTextLabel.Visible = false;
            OnServerAddressSelectedEvent(this, e);
        }

        private void StandardDalladexDbConnectionViewServerAddressTextChangedEvent(object sender, EventArgs e)
        {
            StandardHelpTextLabel.Visible = false;
            OnServerAddressTextChangedEvent(this, e);
        }

        /// <summary>
        /// Also wired to the help label's Click, so clicking the hint removes it and is reported as
        /// a drop-down of the address list.
        /// </summary>
        private void StandardDalladexDbConnectionViewServerAddressDropDownEvent(object sender, EventArgs e)
        {
            StandardHelpTextLabel.Visible = false;
            OnServerAddressDropDownEvent(this, e);
        }

        /// <summary>
        /// Wired to the login link label's Click event, so it is raised by a plain click on the
        /// label.
        /// </summary>
        private void StandardDalladexDbConnectionViewSecurityLinkEvent(object sender, EventArgs e)
        {
            OnSecurityLinkEvent(this, e);
        }

        /// <summary>
        /// Delegate types that let the Load methods re-enter themselves through BeginInvoke with
        /// their original argument.
        /// </summary>
        private delegate void IenumerableComboListItemDelegate(IEnumerable<DalladexKeyValuePair<int, string>> listOfComboListItems);
        private delegate void IenumerableStringDelegate(IEnumerable<string> listOfStrings);

    }
}
