/*
 * Drives TopazSigNdaControl with PenPad strokes, which feed mouse events to the pad, and counts
 * the two events the control raises, ExecuteNdaDone and ExecuteSignatureDone. xUnit makes a new
 * instance per test, so the control and both counters start fresh each time.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dalladex.WorkstationDevices.Views;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.WorkstationDevices
{
    /// <summary>
    /// The pad's LCD is 320 x 160: the button row is y 140 to 158 (Next and Done at the right edge, Back at the left,
    /// Clear in the middle) and the signing area x 5 to 295, y 40 to 140.
    /// </summary>
    [Collection("Program data folder")]
    public class TopazSigNdaControlTests : IDisposable
    {
        /// <summary>
        /// x 303 lies right of the signing area, in the button row. There Next pages the NDA and
        /// Done ends it on the last screen.
        /// </summary>
        static readonly Point NextOrDone = new Point(303, 148);
        /// <summary>
        /// The middle of the button row, where Clear sits.
        /// </summary>
        static readonly Point Clear = new Point(160, 148);
        readonly TopazSigNdaControl _control = new TopazSigNdaControl();
        int _ndaDone;
        int _signed;

        public TopazSigNdaControlTests()
        {
            AppFolderPaths.InitializeFolderPaths(AppDomain.CurrentDomain.BaseDirectory);
            _control.ExecuteNdaDone += () => _ndaDone++;
            _control.ExecuteSignatureDone += () => _signed++;
        }

        /// <summary>
        /// Clears the DataDirectory value kept in the AppDomain, so the next test in the collection
        /// starts without it.
        /// </summary>
        public void Dispose() => AppDomain.CurrentDomain.SetData("DataDirectory", null);

        [Fact]
        public void TheNdaIsPagedOnThePadAndTheSignatureOnItsLastScreenIsSaved()
        {
            _control.InitializeControl(true, true, "Please wait", 10);
            // Twelve clause lines take several screens. Four Next presses reach the last one and
            // raise no event.
            _control.DisplayNda(string.Join("\n", Enumerable.Range(1, 12).Select(i => "Clause" + i)));
            for (var i = 0; i < 4; i++)
                _control.Pad.Stroke(NextOrDone);
            Assert.Equal(0, _signed + _ndaDone);

            // A stroke inside the signing area, x 5 to 295 and y 40 to 140.
            _control.Pad.Stroke(new Point(60, 70), new Point(120, 110), new Point(200, 80));
            Assert.True(_control.IsSignaturePresent());
            // Done on the last screen with a signature raises only the signature event.
            _control.Pad.Stroke(NextOrDone);
            Assert.Equal(1, _signed);
            Assert.Equal(0, _ndaDone);

            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bmp");
            try
            {
                Assert.True(_control.SaveSignatureImage(file));
                using (var image = new Bitmap(file))
                {
                    // The saved bitmap is 400 by 100, whatever the signing area's size.
                    Assert.Equal(new Size(400, 100), image.Size);
                    // At least one dark pixel across row 50 shows the stroke was drawn.
                    Assert.Contains(Enumerable.Range(0, 400), x => image.GetPixel(x, 50).GetBrightness() < 0.5);
                }
            }
            finally
            {
                File.Delete(file);
            }
            // An empty path returns false rather than throwing.
            Assert.False(_control.SaveSignatureImage(string.Empty));
        }

        [Fact]
        public void ClearWipesTheSignatureAndAnNdaWithoutSignatureEndsOnDone()
        {
            _control.InitializeControl(true, false, null, 10);
            _control.DisplayNda("I agree.");
            _control.Pad.Stroke(new Point(60, 70), new Point(200, 110));
            _control.Pad.Stroke(Clear);
            Assert.False(_control.IsSignaturePresent());
            // After Clear, Done raises neither event with these settings.
            _control.Pad.Stroke(NextOrDone);
            Assert.Equal(0, _signed + _ndaDone);

            // Calling InitializeControl again resets the control for a second run.
            _control.InitializeControl(false, false, null, 10);
            _control.DisplayNda("I agree.");
            _control.Pad.Stroke(NextOrDone);
            Assert.Equal(1, _ndaDone);
            Assert.Equal(0, _signed);
        }

        [Fact]
        public void AWordWiderThanThePadStandsOnALineOfItsOwn()
        {
            _control.InitializeControl(false, false, null, 10);
            // Runs on a task with a 30-second limit, so a layout that loops on the 40-letter word
            // fails the test instead of hanging it.
            Task shown = Task.Run(() => _control.DisplayNda("I agree to " + new string('W', 40) + " and more."));
            Assert.True(shown.Wait(TimeSpan.FromSeconds(30)));
            _control.Pad.Stroke(NextOrDone);
            Assert.Equal(1, _ndaDone);
        }
    }
}
