/*
 * ActiveX user control that puts a WPF PropertyExpanderControl inside a Windows Forms ElementHost
 * so that a COM host can embed it. The host's calls go through the members interface and are
 * passed on to the hosted control or to Localization. Each of those pass-through methods catches
 * exceptions and sends them to HandleException instead of letting them reach the caller. Two
 * things from inside are re-raised as COM events: a category change, and a Tab key pressed at the
 * first or last inner control. WndProc turns focus and click messages into Enter, and the Enter
 * handler moves focus into the first or last inner control depending on Shift.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using SyneRa.Exceptions;
using Dalladex.Desktop.Common;
using Microsoft.VisualBasic;
using stdole;
using static Dalladex.Desktop.Common.ActiveXControlHelpers;
using UserControl = System.Windows.Forms.UserControl;

namespace Dalladex.CardSource.Ui
{
    /// <summary>
    /// COM visible user control for selecting, expanding and editing Card Source properties
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1716:IdentifiersShouldNotMatchKeywords")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComSourceInterfaces(typeof(IVbCardSourcePropertyExpanderEvents))]
    [ComClass(ClassId, InterfaceId, EventsId)]
    [Guid(ClassId)]
    public class VbCardSourcePropertyExpander : UserControl, IVbCardSourcePropertyExpanderMembers
    {
        public delegate void CategoryChangedDelegate(Enums.CardSourcePropertiesCategories selectedCategory);

        public delegate void MoveFocusEventHandler(bool moveForward);

        public event CategoryChangedDelegate CategoryChanged;

        public event MoveFocusEventHandler MoveFocus;

        public new bool Visible
        {
            get => base.Visible;
            set => base.Visible = value;
        }

        public new bool Enabled
        {
            get => base.Enabled;
            set => base.Enabled = value;
        }

        /// <summary>
        /// Colors cross COM as OLE color integers and are converted to and from System.Drawing
        /// colors on each get and set.
        /// </summary>
        public int ForegroundColor
        {
            get => ForeColor.GetOleColorFromColor();
            set => ForeColor = value.GetColorFromOleColor();
        }

        public int BackgroundColor
        {
            get => BackColor.GetOleColorFromColor();
            set => BackColor = value.GetColorFromOleColor();
        }

        public stdole.IFontDisp ControlFont
        {
            // A new Font is built in GraphicsUnit.Point from the current name, size, style and
            // charset before conversion, so the size number is passed on as points whatever unit
            // the current Font uses.
            get => new System.Drawing.Font(Font.Name, Font.Size, Font.Style, System.Drawing.GraphicsUnit.Point, Font.GdiCharSet).GetIFontDispFromFont();
            set => Font = value.GetFontFromIFontDisp();
        }

        /// <summary>
        /// Moves focus out of the hosted WPF control at its edges. Tab on the last control raises
        /// MoveFocus(true). Shift+Tab on the first control raises MoveFocus(false). Any other key,
        /// or a sender that is not IVb6CompatWpfControl, is ignored.
        /// </summary>
        void TabHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if (e.Key != Key.Tab)
                {
                    return;
                }

                if (!(sender is IVb6CompatWpfControl d))
                {
                    return;
                }

                var shiftPressed = ModifierKeys.HasFlag(Keys.Shift);

                if (shiftPressed == false)
                {
                    if (d.DoesLastControlHaveFocus() == false)
                        return;
                }
                else
                {
                    if (d.DoesFirstControlHaveFocus() == false)
                        return;
                }

                MoveFocus?.Invoke(!ModifierKeys.HasFlag(Keys.Shift));
                // Marking the key handled stops WPF from also moving focus inside the hosted
                // control after the host has been told to move it.
                e.Handled = true;
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        private IContainer components;
        private ElementHost elementHost1;
        private PropertyExpanderControl propertyExpanderControl1;

        /// <summary>
        /// Run by COM registration when the assembly is registered; the registry work is left to
        /// ComRegistration.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComRegisterFunction]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Type.InvokeMember")]
        static void Register(Type type)
        {
            ComRegistration.RegisterControl(type);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [ComUnregisterFunction]
        [SuppressMessage("Microsoft.Reliability", "CA2001:AvoidCallingProblematicMethods", MessageId = "System.Type.InvokeMember")]
        static void Unregister(Type type)
        {
            ComRegistration.UnregisterControl(type);
        }

        public VbCardSourcePropertyExpander()
        {
            // InitializeComponent must run first because OnCreateControl dereferences
            // propertyExpanderControl1 when it attaches handlers.
            InitializeComponent();
            Enter += VbCardSourcePropertyExpanderEnter;

            OnCreateControl();
        }

        [SecurityPermission(
            SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        protected override void WndProc(ref Message m)
        {
            // The named constants are the Win32 message numbers of the same names; 0x02 below is
            // the destroy message described in the comment there.
            const int wmSetfocus = 0x007;
            const int wmParentNotify = 0x0210;
            const int wmLbuttondown = 0x0201;
            const int wmRbuttondown = 0x0204;

            if (m.Msg == wmSetfocus)
            {
                // Raising Enter on focus runs VbCardSourcePropertyExpanderEnter, which puts focus
                // on an inner control.
                OnEnter(EventArgs.Empty);
            }
            else if ((m.Msg == wmParentNotify) && ((m.WParam.ToInt32() == wmLbuttondown) || (m.WParam.ToInt32() == wmRbuttondown)))
            {
                // A click inside only re-enters when focus is outside the control, so clicks
                // within an already focused control do not reselect its first element.
                if (!ContainsFocus)
                {
                    OnEnter(EventArgs.Empty);
                }
            }
            else if (m.Msg == 0x02)

            // the WM_DESTROY message will arrive after the form
            // has released all its resources, so we have to make
            // sure we are not disposed, and still not disposing

            {
                if ((!IsDisposed) && (!Disposing))
                {
                    Dispose();
                }
            }

            // Every message, including the three handled above, still reaches the base procedure.
            base.WndProc(ref m);
        }

        /// <summary>
        /// Runs once from the constructor and again when Windows Forms creates the control;
        /// removing each handler before adding it keeps one subscription per event instead of two.
        /// </summary>
        protected override void OnCreateControl()
        {
            try
            {
                base.OnCreateControl();
                propertyExpanderControl1.KeyDown -= TabHandler;
                propertyExpanderControl1.KeyDown += TabHandler;
                propertyExpanderControl1.OnCategoryChangedEvent -= OnCategoryChanged;
                propertyExpanderControl1.OnCategoryChangedEvent += OnCategoryChanged;
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// Starting from the container itself, SelectNextControl picks the first inner control when
        /// going forward and the last one with Shift held (nested children are included, wrapping
        /// is off), so focus lands on the edge matching the direction it came from.
        /// </summary>
        void VbCardSourcePropertyExpanderEnter(object sender, EventArgs e)
        {
            try
            {
                SelectNextControl(this, !ModifierKeys.HasFlag(Keys.Shift), false, true, false);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        [SuppressMessage("Microsoft.Globalization", "CA1303:DoNotPassLiteralsAsLocalizedParameters", MessageId = "System.Windows.Forms.MessageBox.Show(System.String,System.String,System.Windows.Forms.MessageBoxButtons,System.Windows.Forms.MessageBoxIcon)")]
        [SuppressMessage("Microsoft.Globalization", "CA1300:SpecifyMessageBoxOptions", MessageId = "System.Windows.Forms.MessageBox.Show(System.String,System.String,System.Windows.Forms.MessageBoxButtons,System.Windows.Forms.MessageBoxIcon)")]
        public void SetFocusOnCategory(Enums.CardSourcePropertiesCategories category)
        {
            try
            {
                propertyExpanderControl1.SetFocusOnCategory(category);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        public void ClearErrors()
        {
            try
            {
                propertyExpanderControl1.ClearErrors();
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        public void AddCategoryError(Enums.CardSourcePropertiesCategories category)
        {
            try
            {
                propertyExpanderControl1.AddCategoryError(category);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        public void AddGroupError(Enums.CardSourcePropertiesCategoryGroups group)
        {
            try
            {
                propertyExpanderControl1.AddGroupError(group);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        public void RefreshErrorStates()
        {
            try
            {
                propertyExpanderControl1.RefreshErrorStates();
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// On failure the error is handled and an empty string is returned, so the COM caller gets
        /// a blank caption rather than an exception.
        /// </summary>
        public string GetCategoryCaption(Enums.CardSourcePropertiesCategories category)
        {
            try
            {
                return Localization.GetCategoryCaption(category);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        public string GetCategoryDescription(Enums.CardSourcePropertiesCategories category)
        {
            try
            {
                return Localization.GetCategoryDescription(category);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
                return string.Empty;
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// Re-raises the hosted control's category selection as the COM-visible CategoryChanged
        /// event; with no subscriber nothing is raised.
        /// </summary>
        void OnCategoryChanged(Enums.CardSourcePropertiesCategories selectedCategory)
        {
            try
            {
                CategoryChanged?.Invoke(selectedCategory);
            }
#pragma warning disable CA1031 // Do not catch general exception types
            catch (Exception ex)
            {
                ex.HandleException();
            }
#pragma warning restore CA1031 // Do not catch general exception types
        }

        /// <summary>
        /// Also reached from WndProc on the destroy message; base disposal releases the child
        /// ElementHost along with the WPF control it holds.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the single child: an ElementHost docked to fill the 191 by 436 control and
        /// holding the WPF PropertyExpanderControl. Layout is suspended while properties are set
        /// and resumed once without forcing a layout pass.
        /// </summary>
        void InitializeComponent()
        {
            this.elementHost1 = new ElementHost();

            this.propertyExpanderControl1 = new PropertyExpanderControl();

            this.SuspendLayout();

            this.elementHost1.Dock = DockStyle.Fill;

            this.elementHost1.Location = new System.Drawing.Point(0, 0);

            this.elementHost1.Name = "elementHost1";

            this.elementHost1.Size = new System.Drawing.Size(191, 436);

            this.elementHost1.TabIndex = 0;

            this.elementHost1.Text = "elementHost1";

            this.elementHost1.Child = this.propertyExpanderControl1;

            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);

            this.AutoScaleMode = AutoScaleMode.Font;

            this.Controls.Add(this.elementHost1);

            this.Name = "VbCardSourcePropertyExpander";

            this.Size = new System.Drawing.Size(191, 436);

            this.ResumeLayout(false);
        }

        /// <summary>
        /// These GUIDs are the COM identity of the class, its members interface and its events
        /// interface, and the interfaces use them too; changing any of them breaks clients already
        /// bound to the old values.
        /// </summary>
        public const string ClassId = "5187141c-7192-4a78-9003-a0a7b47ea489";

        public const string InterfaceId = "f5bf5814-d765-4900-8d5f-267b9899662e";

        public const string EventsId = "b3a462a2-12d9-4820-ba8a-86864a8adc1a";
    }
}
