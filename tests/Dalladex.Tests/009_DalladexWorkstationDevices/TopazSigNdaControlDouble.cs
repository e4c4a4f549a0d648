// Stands in for the WPF half of 009's TopazSigNdaControl (its XAML, which hosts the pad, and WPF's message box), which
// does not run under Mono: the tests compile 009's own control code against it, with the SigPlusNET stand-in as the pad.
using System.Drawing;
using System.Windows.Forms;

namespace Dalladex.WorkstationDevices.Views
{
    public partial class TopazSigNdaControl
    {
        internal Topaz.SigPlusNET SigPlusNet1;

        internal PenPad Pad => (PenPad)SigPlusNet1;

        void InitializeComponent()
        {
            SigPlusNet1 = new PenPad();
            SigPlusNet1.PenUp += SigPlusNet1PenUp;
        }
    }

    /// <summary>The pad's pen: a stroke through the given points, as the mouse would draw it.</summary>
    internal class PenPad : Topaz.SigPlusNET
    {
        public void Stroke(params Point[] points)
        {
            OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, points[0].X, points[0].Y, 0));
            foreach (var point in points)
                OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, point.X, point.Y, 0));
            OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, points[points.Length - 1].X, points[points.Length - 1].Y, 0));
        }
    }

    public static class MessageBox
    {
        public static void Show(string text, string caption) { }
    }
}
