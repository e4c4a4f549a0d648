using System;
using System.Linq;
using System.Windows.Forms;
using Dalladex.Encoder.DataObjects;

namespace Dalladex.Tests.SmartCommandControls
{
    /// <summary>Fills a panel's value fields through their own controls, as the user does, and reads the message boxes the panels show.</summary>
    internal static class PanelInput
    {
        internal static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        /// <summary>Sets the named value field: its source, then the fixed value or the record field, then the format.</summary>
        internal static void Set(Control panel, string field, string fixedValue = null, string recordField = null, DataType? format = null)
        {
            SetValue(panel.Controls.Find(field, true).Single(), fixedValue, recordField, format);
        }

        internal static void SetValue(Control value, string fixedValue = null, string recordField = null, DataType? format = null)
        {
            Find<ComboBox>(value, "comboBoxValueType").SelectedIndex = recordField == null ? 0 : 1;
            if (recordField == null)
                Find<TextBox>(value, "textBoxFixedValue").Text = fixedValue;
            else
                Find<ComboBox>(value, "comboBoxField").SelectedItem = recordField;
            if (format != null)
                Find<ComboBox>(value, "comboBoxDataType").SelectedItem = format.Value;
        }

        /// <summary>Runs action while the message boxes it shows are closed as they open; returns their texts.</summary>
        internal static string[] Messages(Action action)
        {
            var texts = new System.Collections.Generic.List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm" && f.Visible).ToList())
                {
                    texts.Add((string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box));
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }
            return texts.ToArray();
        }
    }
}
