/*
 * A user control built in code: a label, a text box and two buttons docked in one row. The button
 * clicks and Enter raise events that carry no arguments, and nothing is raised while no handler is
 * attached.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dalladex.Desktop.Common.Views
{
    /// <summary>
    /// A search box with Find Next and Find Previous; the form that holds it does the search on
    /// the events and reads SearchText. Enter in the box finds the next.
    /// </summary>
    public class FindControl : UserControl
    {
        public delegate void FindNextDelegate();
        public delegate void FindPreviousDelegate();

        public event FindNextDelegate FindNext;
        public event FindPreviousDelegate FindPrevious;

        private Label _findLabel;
        private TextBox _searchTextBox;
        private Button _findNextButton;
        private Button _findPreviousButton;

        public FindControl()
        {
            InitializeComponent();
        }

        public string SearchText
        {
            get { return _searchTextBox.Text; }
            set { _searchTextBox.Text = value; }
        }

        private void SearchTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter)
            {
                return;
            }
            // Suppressing the key press keeps the Enter from going on to the text box as typed
            // input.
            e.SuppressKeyPress = true;
            FindNext?.Invoke();
        }

        private void InitializeComponent()
        {
            _findLabel = new Label { AutoSize = true, Dock = DockStyle.Left, Padding = new Padding(0, 6, 0, 0), Text = "Find:", Name = "_findLabel" };
            _searchTextBox = new TextBox { Dock = DockStyle.Fill, TabIndex = 0, Name = "_searchTextBox" };
            _findNextButton = new Button { Dock = DockStyle.Right, Width = 90, TabIndex = 1, Text = "Find Next", Name = "_findNextButton" };
            _findPreviousButton = new Button { Dock = DockStyle.Right, Width = 90, TabIndex = 2, Text = "Find Previous", Name = "_findPreviousButton" };
            _searchTextBox.KeyDown += SearchTextBoxKeyDown;
            _findNextButton.Click += (sender, e) => FindNext?.Invoke();
            _findPreviousButton.Click += (sender, e) => FindPrevious?.Invoke();

            SuspendLayout();
            Controls.Add(_searchTextBox);
            Controls.Add(_findNextButton);
            Controls.Add(_findPreviousButton);
            Controls.Add(_findLabel);
            MinimumSize = new Size(169, 28);
            Name = "FindControl";
            Size = new Size(400, 28);
            ResumeLayout(false);
        }
    }
}
