/*
 * Lets the user pick one DESFire command from a list of prototypes and edit its parameters, with
 * one table row per parameter. The constructor fills the command list, then builds the rows from
 * the command being edited. Picking another command rebuilds the rows from a fresh copy of that
 * prototype. ReadUi clones the selected prototype and has each row's control write into the
 * matching parameter, so the combo box items, the prototype list and the row controls must stay in
 * the same order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common.Services;
using Dalladex.Encoder.DataObjects;
using Dalladex.Encoder.SmartCommandControls;
using Dalladex.UiLocalization;

namespace Dalladex.Encoder.MifareCommands
{
    /// <summary>
    /// Edits one DESFire command of 064's encoder settings: the command is chosen among the prototypes that
    /// DESFireCommand.LoadPrototypeCommands builds from the DESFire library, and each of its parameters is a fixed
    /// value or a record field. Parameters the library writes back are saved to a record field.
    /// </summary>
    public class DesFireCommandPropertiesDialog : PropertiesDialog
    {
        #region Fields
        /// <summary>
        /// Same order as the combo box items, so a selected index maps straight to a prototype.
        /// </summary>
        private readonly List<EncoderCommand> _prototypes;
        private readonly List<string> _fieldNames;
        /// <summary>
        /// One control per table row, in parameter order; ReadUi pairs control i with parameter i.
        /// </summary>
        private readonly List<CompositeByteArrayCtl> _parameterControls = new List<CompositeByteArrayCtl>();
        /// <summary>
        /// True while the constructor fills the combo box, so SelectedIndexChanged does not rebuild
        /// the rows from a bare prototype.
        /// </summary>
        private bool _blockUiEvents;
        #endregion

        #region Constructors
        public DesFireCommandPropertiesDialog()
        {
            InitializeComponent();
            this.LocalizeForm();
        }

        public DesFireCommandPropertiesDialog(List<EncoderCommand> prototypes, EncoderCommand command,
            Dictionary<string, string> recordFieldNameValueList)
            : this()
        {
            _prototypes = prototypes;
            _fieldNames = new List<string>(recordFieldNameValueList.Keys);

            // Setting SelectedItem raises SelectedIndexChanged. Blocking it here lets
            // FillParametersUi below show the edited command's own values rather than an empty
            // prototype copy.
            _blockUiEvents = true;
            foreach (EncoderCommand prototype in _prototypes)
            {
                comboBoxCommand.Items.Add(prototype.Name);
            }
            comboBoxCommand.SelectedItem = command.Name;
            _blockUiEvents = false;

            FillParametersUi(command);
        }
        #endregion

        #region User interface methods
        /// <summary>
        /// The command the dialog shows, built anew from its prototype; null when a parameter is not valid (its
        /// message is shown) or no command is chosen.
        /// </summary>
        public EncoderCommand ReadUi()
        {
            EncoderCommand prototype = GetSelectedPrototype();
            if (prototype == null)
            {
                return null;
            }

            // A deep copy keeps the shared prototype unchanged while the controls write into the
            // clone's parameters.
            EncoderCommand command = prototype.DeepClone();
            for (int i = 0; i < command.Params.Length; i++)
            {
                try
                {
                    _parameterControls[i].ReadUi(command.Params[i]);
                }
                catch (Exception e)
                {
                    // Names the parameter by the prototype's FieldName, the library's name, not by
                    // the record field the user bound.
                    MessageServices.ShowMessages("The value of <ST> is not valid.", prototype.Params[i].FieldName);
                    e.HandleException();
                    return null;
                }
            }

            return command;
        }

        private EncoderCommand GetSelectedPrototype()
        {
            // SelectedIndex is -1 when nothing is chosen. Otherwise it indexes _prototypes
            // directly, because the items were added in the same order and the list is not sorted.
            int index = comboBoxCommand.SelectedIndex;
            return index < 0 ? null : _prototypes[index];
        }

        /// <summary>
        /// One row per parameter, captioned with the library's parameter name (a parameter's FieldName turns
        /// into the record field's name once a field is chosen).
        /// </summary>
        private void FillParametersUi(EncoderCommand command)
        {
            // When no prototype is selected, the captions come from the command itself.
            EncoderCommand prototype = GetSelectedPrototype() ?? command;

            tableLayoutPanelParameters.SuspendLayout();
            // Old rows and controls go before rebuilding, so switching commands leaves no rows
            // from the previous one.
            tableLayoutPanelParameters.Controls.Clear();
            tableLayoutPanelParameters.RowStyles.Clear();
            _parameterControls.Clear();

            for (int i = 0; i < command.Params.Length; i++)
            {
                CompositeByteArray parameter = command.Params[i];
                var label = new Label
                {
                    Anchor = AnchorStyles.Left | AnchorStyles.Bottom,
                    AutoSize = true,
                    Name = "label" + i,
                    Text = prototype.Params.Length > i ? prototype.Params[i].FieldName : parameter.FieldName
                };
                // A parameter the library writes back may only be bound to a record field, and
                // only the first row shows the column headers.
                var field = new CompositeByteArrayCtl
                {
                    AutoSize = true,
                    AutoSizeMode = AutoSizeMode.GrowAndShrink,
                    Margin = new Padding(0),
                    Name = "parameterField" + i,
                    OnlyDatabase = parameter.Response == CompositeByteArray.EResponse.Yes,
                    ShowHeaderRow = i == 0
                };
                // A raw buffer can be given in any format; a typed parameter is passed to the library as its type.
                field.FillUi(parameter, _fieldNames,
                    parameter.FieldType == DataType.Undefined ? null : new ArrayList { parameter.FieldType });

                tableLayoutPanelParameters.RowStyles.Add(new RowStyle());
                tableLayoutPanelParameters.Controls.Add(label, 0, i);
                tableLayoutPanelParameters.Controls.Add(field, 1, i);
                _parameterControls.Add(field);
            }
            tableLayoutPanelParameters.RowCount = command.Params.Length;
            tableLayoutPanelParameters.ResumeLayout(true);
        }

        private void ComboBoxCommandSelectedIndexChanged(object sender, EventArgs e)
        {
            if (_blockUiEvents)
            {
                return;
            }

            EncoderCommand prototype = GetSelectedPrototype();
            if (prototype != null)
            {
                // A clone, so editing the rows never alters the prototype list; the previous
                // command's values are dropped.
                FillParametersUi(prototype.DeepClone());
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

        private IContainer components;
        private GroupBox groupBoxCommand;
        private Label labelCommand;
        private ComboBox comboBoxCommand;
        private GroupBox groupBoxParameters;
        private TableLayoutPanel tableLayoutPanelParameters;

        /// <summary>
        /// comboBoxCommand is left unsorted to keep its indexes matched to _prototypes. Giving
        /// groupBoxParameters child index 0 makes the Top-docked command box dock first, so the
        /// Fill-docked parameters box takes the space below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxCommand = new System.Windows.Forms.GroupBox();
            this.labelCommand = new System.Windows.Forms.Label();
            this.comboBoxCommand = new System.Windows.Forms.ComboBox();
            this.groupBoxParameters = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanelParameters = new System.Windows.Forms.TableLayoutPanel();
            this.groupBoxCommand.SuspendLayout();
            this.groupBoxParameters.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxCommand
            // 
            this.groupBoxCommand.Controls.Add(this.labelCommand);
            this.groupBoxCommand.Controls.Add(this.comboBoxCommand);
            this.groupBoxCommand.Dock = System.Windows.Forms.DockStyle.Top;
            this.groupBoxCommand.Name = "groupBoxCommand";
            this.groupBoxCommand.Size = new System.Drawing.Size(505, 55);
            this.groupBoxCommand.TabIndex = 0;
            this.groupBoxCommand.TabStop = false;
            this.groupBoxCommand.Text = "Command";
            // 
            // labelCommand
            // 
            this.labelCommand.AutoSize = true;
            this.labelCommand.Location = new System.Drawing.Point(10, 24);
            this.labelCommand.Name = "labelCommand";
            this.labelCommand.Text = "Name";
            // 
            // comboBoxCommand
            // 
            this.comboBoxCommand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxCommand.Location = new System.Drawing.Point(95, 20);
            this.comboBoxCommand.Name = "comboBoxCommand";
            this.comboBoxCommand.Size = new System.Drawing.Size(291, 21);
            this.comboBoxCommand.Sorted = false;
            this.comboBoxCommand.TabIndex = 1;
            this.comboBoxCommand.SelectedIndexChanged += new System.EventHandler(this.ComboBoxCommandSelectedIndexChanged);
            // 
            // groupBoxParameters
            // 
            this.groupBoxParameters.AutoSize = true;
            this.groupBoxParameters.Controls.Add(this.tableLayoutPanelParameters);
            this.groupBoxParameters.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxParameters.Name = "groupBoxParameters";
            this.groupBoxParameters.TabIndex = 1;
            this.groupBoxParameters.TabStop = false;
            this.groupBoxParameters.Text = "Parameters";
            // 
            // tableLayoutPanelParameters
            // 
            this.tableLayoutPanelParameters.AutoSize = true;
            this.tableLayoutPanelParameters.ColumnCount = 2;
            this.tableLayoutPanelParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 110F));
            this.tableLayoutPanelParameters.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelParameters.Location = new System.Drawing.Point(10, 20);
            this.tableLayoutPanelParameters.Name = "tableLayoutPanelParameters";
            this.tableLayoutPanelParameters.TabIndex = 0;
            // 
            // DesFireCommandPropertiesDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(530, 200);
            this.Controls.Add(this.groupBoxParameters);
            this.Controls.Add(this.groupBoxCommand);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "DesFireCommandPropertiesDialog";
            this.Text = "DESFire Command Properties";
            this.Controls.SetChildIndex(this.groupBoxCommand, 0);
            this.Controls.SetChildIndex(this.groupBoxParameters, 0);
            this.groupBoxCommand.ResumeLayout(false);
            this.groupBoxCommand.PerformLayout();
            this.groupBoxParameters.ResumeLayout(false);
            this.groupBoxParameters.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
