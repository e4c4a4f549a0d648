/*
 * Lets the user choose a subfamily and action for a smart command within one fixed family, and
 * hosts a family-specific parameter control below those choices. The constructor fills both combo
 * boxes from the command's supported values. It then places the control that ObjectBroker returns
 * for the command into the parameters panel, giving it the record field names. Changing either
 * combo builds a command type from the stored family and the current selections, creates a new
 * command and refills the whole UI. A flag ignores the selection events that this refill raises,
 * and the caller reads the edited command back with ReadUi.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using SyneRa;
using SyneRa.Exceptions;
using Dalladex.Encoder.ObjectBroker;
using Dalladex.Encoder.SmartCommand;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.Application
{
    public class SmartCommandPropertiesDialog : PropertiesDialog
    {
        #region Variable declaration

        private IContainer components;

        /// <summary>
        /// True while FillUi repopulates the combos. Setting DataSource and SelectedIndex in
        /// LoadComboBox raises SelectedIndexChanged, and without this flag each handler would
        /// create another command and re-enter FillUi.
        /// </summary>
        private bool _blockUiEvents;
        /// <summary>
        /// Only the keys are used, copied into a list of field names for the parameter control.
        /// </summary>
        private readonly Dictionary<string, string> _recordFieldNameValueList;
        /// <summary>
        /// Set once at construction, because the combos only choose subfamily and action. Both
        /// handlers reuse it, and the help link maps it to a topic.
        /// </summary>
        private readonly int _family;

        #endregion

        #region Class constructors

        public SmartCommandPropertiesDialog()
        {
            InitializeComponent();
            UiLocalizationUtilities.LocalizeForm(this);

            Icon = DalladexResources.GetIcon(DalladexResources.Icons.DataObject);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the form is built and localized before FillUi
        /// populates it.
        /// </summary>
        public SmartCommandPropertiesDialog(SmartCommand.SmartCommand smartCommand, Dictionary<string, string> recordFieldNameValueList, int family)
            : this()
        {
            _recordFieldNameValueList = recordFieldNameValueList;
            _family = family;

            FillUi(smartCommand);
        }

        #endregion

        #region User interface methods

        /// <summary>
        /// Does nothing if a fill is already in progress. On an exception the error is reported and
        /// the flag is cleared, so later selections are not ignored for good.
        /// </summary>
        private void FillUi(SmartCommand.SmartCommand smartCommand)
        {
            try
            {
                if (!_blockUiEvents)
                {
                    _blockUiEvents = true;

                    // The combos are filled before the parameter control so their selection events
                    // fire while the flag is still set.
                    FillCommandTypeUi(smartCommand);
                    FillCommandPropUi(smartCommand);

                    _blockUiEvents = false;
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                _blockUiEvents = false;
            }
        }

        private void FillCommandTypeUi(SmartCommand.SmartCommand smartCommand)
        {
            LoadComboBox(comboBoxSubFamily, smartCommand.GetSupportedSubFamilies(), smartCommand.GetSubFamily());
            LoadComboBox(comboBoxAction, smartCommand.GetSupportedActions(), smartCommand.GetAction());
        }

        private void FillCommandPropUi(SmartCommand.SmartCommand smartCommand)
        {
            // The panel is cleared before the null check, so a command without a control leaves
            // the panel empty.
            var smartCommandCtl = ObjectBroker.ObjectBroker.GetSmartControl(smartCommand);
            panelParameters.Controls.Clear();

            if (smartCommandCtl == null)
            {
                return;
            }

            panelParameters.Controls.Add(smartCommandCtl);
            smartCommandCtl.FillUi(smartCommand, new List<string>(_recordFieldNameValueList.Keys));
        }

        /// <summary>
        /// Returns null when no parameter control is hosted. Otherwise it returns the command that
        /// the first panel child, added by FillCommandPropUi, builds from its inputs.
        /// </summary>
        public SmartCommand.SmartCommand ReadUi()
        {
            if (panelParameters.Controls.Count < 1)
            {
                return null;
            }

            var smartCommandCtl = (SmartCommandCtl)panelParameters.Controls[0];

            return smartCommandCtl == null ? null : smartCommandCtl.ReadUi();
        }

        /// <summary>
        /// Each entry becomes a pair of display text and its value as an invariant string. The
        /// index of the entry whose value equals selectedValue is selected, falling back to index
        /// 0. For example, {"Read":1,"Write":2} with selectedValue 2 selects index 1.
        /// </summary>
        private static void LoadComboBox(ComboBox comboBox, Dictionary<string, int> values, int selectedValue)
        {
            var selectedIndex = 0;

            // The binding is removed first, because Items cannot be modified while DataSource is
            // set.
            comboBox.DataSource = null;
            comboBox.Items.Clear();

            var arrayList = new ArrayList();

            foreach (var keyValuePair in values)
            {
                var pair = new KeyValuePair<string, string>(keyValuePair.Key, keyValuePair.Value.ToString(CultureInfo.InvariantCulture));
                var index = arrayList.Add(pair);

                if (keyValuePair.Value == selectedValue)
                {
                    selectedIndex = index;
                }
            }

            comboBox.DataSource = arrayList;
            comboBox.DisplayMember = "Key";
            comboBox.ValueMember = "Value";
            comboBox.SelectedIndex = selectedIndex;
        }

        private int GetSelectedSubFamilyFromUi()
        {
            // The stored string is parsed back with Convert.ToInt16, so only values in the Int16
            // range round-trip.
            return Convert.ToInt16(((KeyValuePair<string, string>)comboBoxSubFamily.SelectedItem).Value);
        }

        private int GetSelectedActionFromUi()
        {
            return Convert.ToInt16(((KeyValuePair<string, string>)comboBoxAction.SelectedItem).Value);
        }

        private void ComboBoxSubFamilySelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockUiEvents)
            {
                return;
            }

            // Action is left unset, so the created command supplies its own action and the action
            // combo is reloaded for the new subfamily.
            var smartCommandType = new SmartCommandCommandType
            {
                Family = _family,
                SubFamily = GetSelectedSubFamilyFromUi()
            };

            var smartCommand = ObjectBroker.ObjectBroker.CreateSmartCommand(smartCommandType);
            FillUi(smartCommand);
        }

        private void ComboBoxActionSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockUiEvents)
            {
                return;
            }

            // Uses both current selections, so the subfamily is kept and only the action changes.
            var smartCommandType = new SmartCommandCommandType
            {
                Family = _family,
                SubFamily = GetSelectedSubFamilyFromUi(),
                Action = GetSelectedActionFromUi()
            };
            var smartCommand = ObjectBroker.ObjectBroker.CreateSmartCommand(smartCommandType);
            FillUi(smartCommand);
        }

        #endregion

        #region Help methods

        protected override void LinkLabelHelpLinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                string helpTopic;

                // Families without a dedicated page fall back to the welcome topic.
                switch ((SmartCommand.SmartCommand.SmartCommandFamily)_family)
                {
                    case SmartCommand.SmartCommand.SmartCommandFamily.Mifare:
                        helpTopic = "mifare.htm";
                        break;
                    case SmartCommand.SmartCommand.SmartCommandFamily.ProximityCard:
                        helpTopic = "proximity-card.htm";
                        break;
                    case SmartCommand.SmartCommand.SmartCommandFamily.IClass:
                        helpTopic = "iclass.htm";
                        break;
                    default:
                        helpTopic = "welcome.htm";
                        break;
                }
                var chmPath = Path.Combine(AppFolderPaths.GetCommonLibraryFolder(), "DalladexEncoderHelp.chm");
                // The help file is expected in the common library folder, opened through a file
                // URL with the subfamily combo as parent.
                Help.ShowHelp(comboBoxSubFamily, "file://" + chmPath, helpTopic);
            }
            catch (Exception ex)
            {
                ex.HandleException();
            }
        }

        #endregion

        #region Windows form designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        #region InitializeComponent

        private GroupBox groupBoxCommand;
        private TableLayoutPanel tableLayoutPanel1;
        private ComboBox comboBoxAction;
        private ComboBox comboBoxSubFamily;
        private Label labelSubFamily;
        private Label labelAction;
        private Panel panelParameters;

        private void InitializeComponent()
        {
            this.groupBoxCommand = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.comboBoxAction = new System.Windows.Forms.ComboBox();
            this.comboBoxSubFamily = new System.Windows.Forms.ComboBox();
            this.labelSubFamily = new System.Windows.Forms.Label();
            this.labelAction = new System.Windows.Forms.Label();
            this.panelParameters = new System.Windows.Forms.Panel();
            this.groupBoxCommand.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCommand
            // 
            this.groupBoxCommand.AutoSize = true;
            this.groupBoxCommand.Controls.Add(this.tableLayoutPanel1);
            this.groupBoxCommand.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxCommand.Location = new System.Drawing.Point(5, 5);
            this.groupBoxCommand.Name = "groupBoxCommand";
            this.groupBoxCommand.Size = new System.Drawing.Size(484, 101);
            this.groupBoxCommand.TabIndex = 0;
            this.groupBoxCommand.TabStop = false;
            this.groupBoxCommand.Text = "Command";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.comboBoxAction, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.comboBoxSubFamily, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelSubFamily, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.labelAction, 0, 1);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(355, 62);
            this.tableLayoutPanel1.TabIndex = 0;
            // 
            // comboBoxAction
            // 
            this.comboBoxAction.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxAction.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAction.FormattingEnabled = true;
            this.comboBoxAction.Location = new System.Drawing.Point(61, 35);
            this.comboBoxAction.Name = "comboBoxAction";
            this.comboBoxAction.Size = new System.Drawing.Size(291, 21);
            this.comboBoxAction.TabIndex = 3;
            this.comboBoxAction.SelectedIndexChanged += new System.EventHandler(this.ComboBoxActionSelectedIndexChanged);
            // 
            // comboBoxSubFamily
            // 
            this.comboBoxSubFamily.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxSubFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxSubFamily.FormattingEnabled = true;
            this.comboBoxSubFamily.Location = new System.Drawing.Point(61, 4);
            this.comboBoxSubFamily.Name = "comboBoxSubFamily";
            this.comboBoxSubFamily.Size = new System.Drawing.Size(291, 21);
            this.comboBoxSubFamily.TabIndex = 1;
            this.comboBoxSubFamily.SelectedIndexChanged += new System.EventHandler(this.ComboBoxSubFamilySelectedIndexChanged);
            // 
            // labelSubFamily
            // 
            this.labelSubFamily.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelSubFamily.AutoSize = true;
            this.labelSubFamily.Location = new System.Drawing.Point(3, 8);
            this.labelSubFamily.Name = "labelSubFamily";
            this.labelSubFamily.Size = new System.Drawing.Size(52, 13);
            this.labelSubFamily.TabIndex = 0;
            this.labelSubFamily.Text = "Subfamily";
            // 
            // labelAction
            // 
            this.labelAction.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.labelAction.AutoSize = true;
            this.labelAction.Location = new System.Drawing.Point(3, 39);
            this.labelAction.Name = "labelAction";
            this.labelAction.Size = new System.Drawing.Size(37, 13);
            this.labelAction.TabIndex = 2;
            this.labelAction.Text = "Action";
            // 
            // panelParameters
            // 
            this.panelParameters.AutoSize = true;
            this.panelParameters.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.panelParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelParameters.Location = new System.Drawing.Point(5, 106);
            this.panelParameters.Margin = new System.Windows.Forms.Padding(0);
            this.panelParameters.Name = "panelParameters";
            this.panelParameters.Size = new System.Drawing.Size(484, 28);
            this.panelParameters.TabIndex = 6;
            // 
            // SmartCommandPropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(494, 171);
            this.Controls.Add(this.panelParameters);
            this.Controls.Add(this.groupBoxCommand);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = false;
            this.MinimumSize = new System.Drawing.Size(500, 200);
            this.Name = "SmartCommandPropertiesDialog";
            this.Text = "Command Properties";
            this.Controls.SetChildIndex(this.groupBoxCommand, 0);
            this.Controls.SetChildIndex(this.panelParameters, 0);
            this.groupBoxCommand.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #endregion
    }
}
