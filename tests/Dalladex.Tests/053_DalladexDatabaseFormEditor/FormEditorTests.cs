/*
 * Tests the form editor's non-WPF parts. A layout is round-tripped through Adapter and
 * XmlSerializer, and a second pass through Adapter is checked for an image format. The tests also
 * walk UndoManager's history and apply LayoutManager's commands to plain boxes. LoggedCommand
 * appends "undo" or "redo" and its name to a shared list, so each assertion on that list shows
 * which commands ran and in what order. Box is a bare IBox whose numbers the layout commands
 * change directly.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Dalladex.Database.FormEditor.Helpers;
using Dalladex.Database.FormEditor.Helpers.UndoRedo;
using Dalladex.Database.FormEditor.Interfaces;
using Dalladex.Database.FormEditor.Models;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Template;
using Xunit;

namespace Dalladex.Tests.DatabaseFormEditor
{
    /// <summary>
    /// The form editor is WPF (it does not run here): these tests cover what its jobs rest on, the
    /// stored layout, the undo history and the layout arithmetic.
    /// </summary>
    public class FormEditorTests
    {
        /// <summary>
        /// A designed layout is written as the editor's Export does (Adapter.ConvertToRecordView,
        /// XmlSerializer of RecordView) and read back as Import does (GetRecordViewFromXml,
        /// Adapter.ConvertToCommonData): fields, positions, formats and drop-down lists survive.
        /// </summary>
        [Fact]
        public void ALayoutSavedToXmlLoadsBackWithItsFieldsAndLists()
        {
            // Nearly every format field of the name column is set, so the round trip checks each
            // one. Values such as "Bellow" are stored as they stand.
            var name = new ColumnData
            {
                ActualColumnName = "LastName", ColumnName = "Last name", Type = "Text", ColumnType = 202,
                X = 10, Y = 37.5, Width = 300, Height = 25, IsVisible = true, IsRequiredField = true,
                CurrentFormat = "Drop-Down List", DropDownListName = "Names", TextFormatStyle = "All Uppercase",
                FontStyle = "Bold", DataFontStyle = "Italic", PositionStyle = "Bellow", NumericFormatStyle = "2",
                BooleanFormatStyle = "Yes/No", IsDateAvailable = true, IsTimeAvailable = false, DateStyle = "1", TimeStyle = "0",
                ColumnNameBackground = "#EFEFEB", DataRowFontColor = "#000000", CompressionFormat = "Good Quality", ImageFormat = "PNG"
            };
            // The photo column sets ReduceDimensions but not NotReduceImage, which later lets the
            // load be checked for keeping the two apart.
            var photo = new ColumnData
            {
                ActualColumnName = "Photo", ColumnName = "Photo", Type = "Binary", ColumnType = 205, X = 400, Y = 10,
                Width = 400, Height = 400, CurrentFormat = "Binary image", ReduceDimensions = true, MaxImageWidth = 640
            };
            // The drop-down list is named Names, the same list the name column's DropDownListName
            // points to.
            var layout = new CommonData
            {
                ColumnDataList = new ObservableCollection<ColumnData> { name, photo },
                DropDownListDataList = new ObservableCollection<DropDownListData>
                {
                    new DropDownListData { ListName = "Names", SortListAlphabetically = true, Items = new List<string> { "Smith", "Jones" } }
                }
            };

            // A fresh GUID in the name keeps parallel runs from sharing a file. The finally block
            // deletes it even when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), "layout" + Guid.NewGuid().ToString("N") + ".xml");
            try
            {
                var serializer = new XmlSerializer(typeof(RecordView));
                // The using block closes the writer before the reader opens, so the whole document
                // is on disk.
                using (TextWriter writer = new StreamWriter(file))
                {
                    serializer.Serialize(writer, Adapter.ConvertToRecordView(layout));
                }

                RecordView recordView;
                using (TextReader reader = new StreamReader(file))
                {
                    recordView = (RecordView)serializer.Deserialize(reader);
                }
                CommonData loaded = Adapter.ConvertToCommonData(recordView);

                Assert.Equal(new[] { "LastName", "Photo" }, loaded.ColumnDataList.Select(column => column.ActualColumnName));
                ColumnData loadedName = loaded.ColumnDataList[0];
                Assert.Equal("Last name", loadedName.ColumnName);
                // 37.5 makes this a double[], so the integer positions compare as doubles.
                Assert.Equal(new[] { 10, 37.5, 300, 25 }, new[] { loadedName.X, loadedName.Y, loadedName.Width, loadedName.Height });
                Assert.True(loadedName.IsRequiredField);
                Assert.Equal("Drop-Down List", loadedName.CurrentFormat);
                Assert.Equal("Text", loadedName.Type);
                Assert.Equal("Names", loadedName.DropDownListName);
                Assert.Equal("All Uppercase", loadedName.TextFormatStyle);
                Assert.Equal("Bold", loadedName.FontStyle);
                Assert.Equal("Italic", loadedName.DataFontStyle);
                Assert.Equal("Bellow", loadedName.PositionStyle);
                Assert.Equal("2", loadedName.NumericFormatStyle);
                Assert.Equal("Yes/No", loadedName.BooleanFormatStyle);
                Assert.True(loadedName.IsDateAvailable);
                Assert.False(loadedName.IsTimeAvailable);
                Assert.Equal("1", loadedName.DateStyle);
                Assert.Equal("#EFEFEB", loadedName.ColumnNameBackground);
                Assert.Equal("Good Quality", loadedName.CompressionFormat);

                ColumnData loadedPhoto = loaded.ColumnDataList[1];
                Assert.Equal("Binary", loadedPhoto.Type);
                Assert.Equal("Binary image", loadedPhoto.CurrentFormat);
                Assert.True(loadedPhoto.ReduceDimensions);
                // After the load NotReduceImage reads false while ReduceDimensions reads true.
                Assert.False(loadedPhoto.NotReduceImage);
                Assert.Equal(640, loadedPhoto.MaxImageWidth);

                DropDownListData list = loaded.DropDownListDataList.Single();
                Assert.Equal("Names", list.ListName);
                Assert.True(list.SortListAlphabetically);
                // The items come back as Smith, Jones: SortListAlphabetically is stored as a flag,
                // and the round trip does not sort the list.
                Assert.Equal(new[] { "Smith", "Jones" }, list.Items);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// A photo column's image format is kept when a layout is loaded and saved again: the
        /// names that ConvertToCommonData gives back are the ones ConvertToRecordView stores.
        /// </summary>
        [Fact]
        public void AnImageFormatSurvivesASecondSaveOfTheLayout()
        {
            var photo = new ColumnData
            {
                ActualColumnName = "Photo", ColumnName = "Photo", Type = "Binary", ColumnType = 205,
                Width = 400, Height = 400, CurrentFormat = "Binary image", ImageFormat = "JPEG"
            };
            var layout = new CommonData
            {
                ColumnDataList = new ObservableCollection<ColumnData> { photo },
                DropDownListDataList = new ObservableCollection<DropDownListData>()
            };

            // The first conversion pair acts as a load. The second saves what was loaded and loads
            // it again, which is where a format name that does not round-trip would be lost.
            CommonData loaded = Adapter.ConvertToCommonData(Adapter.ConvertToRecordView(layout));
            CommonData loadedAgain = Adapter.ConvertToCommonData(Adapter.ConvertToRecordView(loaded));

            Assert.Equal("JPEG", loadedAgain.ColumnDataList.Single().ImageFormat);
        }

        /// <summary>
        /// The editor's undo history: undo and redo walk back and forth, and a new step after an
        /// undo drops the steps that could have been redone.
        /// </summary>
        [Fact]
        public void UndoAndRedoWalkTheHistoryAndANewStepDropsTheRedoneOnes()
        {
            var log = new List<string>();
            // A null panel is enough here because LoggedCommand never uses the panel it is given.
            var undoManager = new UndoManager(null);
            Assert.False(undoManager.CanUndo);
            // Undo on an empty history must return without throwing.
            undoManager.Undo();

            undoManager.AddCommandToHistory(new LoggedCommand("a", log));
            undoManager.AddCommandToHistory(new LoggedCommand("b", log));
            undoManager.AddCommandToHistory(new LoggedCommand("c", log));
            // Adding commands does not run them: the log stays empty until Undo or Redo.
            Assert.False(undoManager.CanRedo);

            // History a, b, c: two undos run c then b, and the redo reruns b. That leaves c as the
            // only step that can be redone.
            undoManager.Undo();
            undoManager.Undo();
            undoManager.Redo();
            Assert.Equal(new[] { "undo c", "undo b", "redo b" }, log);
            Assert.True(undoManager.CanRedo);

            // Adding d after undoing c drops c, leaving the history a, b, d with nothing to redo.
            undoManager.AddCommandToHistory(new LoggedCommand("d", log));
            Assert.False(undoManager.CanRedo);
            // This Redo has nothing left to run and adds nothing to the log.
            undoManager.Redo();
            // Three undos run d, b and a. The fourth finds an empty history and does nothing,
            // which the log confirms.
            undoManager.Undo();
            undoManager.Undo();
            undoManager.Undo();
            undoManager.Undo();
            Assert.False(undoManager.CanUndo);
            Assert.Equal(new[] { "undo c", "undo b", "redo b", "undo d", "undo b", "undo a" }, log);
        }

        /// <summary>
        /// The alignment and spacing commands: boxes align to the active box, spacing is made equal
        /// between the outer boxes, removing spacing packs boxes edge to edge, decreasing spacing pulls
        /// each box left by a tenth of its X and a step of 5 more per box, and make same width
        /// shrinks to the narrowest box (the active box's height is no width bound).
        /// </summary>
        [Fact]
        public void BoxesAlignSpaceAndShrinkAsTheLayoutCommandsAsk()
        {
            var active = new Box(10, 50, 120, 25);
            var second = new Box(40, 100, 80, 25);
            // AlignLefts moves the second box to the active box's X of 10.
            LayoutManager.AlignLefts(active, new IBox[] { active, second });
            Assert.Equal(10, second.X);
            // AlignRights lines up right edges: active ends at 10 + 120 = 130, so the 80-wide box
            // moves to X = 50.
            LayoutManager.AlignRights(active, new IBox[] { active, second });
            Assert.Equal(50, second.X);

            var left = new Box(0, 0, 50, 25);
            var middle = new Box(70, 0, 50, 25);
            var right = new Box(300, 0, 50, 25);
            // The outer boxes stay at 0 and 300. The gap from 50 to 300, less the middle box's
            // width of 50, leaves 200, split into two gaps of 100, so the middle box moves to 50 +
            // 100 = 150.
            LayoutManager.MakeHorizontalSpacingEqual(left, new IBox[] { left, middle, right });
            Assert.Equal(new double[] { 0, 150, 300 }, new[] { left.X, middle.X, right.X });

            // The boxes are packed edge to edge from the leftmost: 0, then 0 + 50, then 50 + 50.
            LayoutManager.RemoveHorizontalSpacing(left, new IBox[] { left, middle, right });
            Assert.Equal(new double[] { 0, 50, 100 }, new[] { left.X, middle.X, right.X });
            // Each box loses a tenth of its X plus 5 per box position: middle 50 − 5 − 5 = 40,
            // right 100 − 10 − 10 = 80, and left stays at 0.
            LayoutManager.DecreaseHorizontalSpacing(left, new IBox[] { left, middle, right });
            Assert.Equal(new double[] { 0, 40, 80 }, new[] { left.X, middle.X, right.X });

            var wide = new Box(0, 0, 300, 25);
            var narrow = new Box(0, 40, 200, 25);
            // Both boxes shrink to 200, the narrowest width. Had the active box's height of 25
            // acted as a bound, they would be 25.
            LayoutManager.MakeSameWidth(wide, new IBox[] { wide, narrow });
            Assert.Equal(new double[] { 200, 200 }, new[] { wide.Width, narrow.Width });
        }

        /// <summary>
        /// Records only its name in the shared log and leaves the panel untouched.
        /// </summary>
        private class LoggedCommand : CommandBase
        {
            private readonly string _name;
            private readonly List<string> _log;

            public LoggedCommand(string name, List<string> log)
            {
                _name = name;
                _log = log;
            }

            public override void Undo(IPanel drawingCanvas)
            {
                _log.Add("undo " + _name);
            }

            public override void Redo(IPanel drawingCanvas)
            {
                _log.Add("redo " + _name);
            }
        }

        /// <summary>
        /// The ISelectableAndVisible members are plain flags, and ChangeState does nothing, so only
        /// position and size matter to the layout tests.
        /// </summary>
        private class Box : IBox, ISelectableAndVisible
        {
            public Box(double x, double y, double width, double height)
            {
                X = x;
                Y = y;
                Width = width;
                Height = height;
            }

            public double X { get; set; }

            public double Y { get; set; }

            public double Width { get; set; }

            public double Height { get; set; }

            public bool IsSelected { get; set; }

            public bool IsVisible { get; set; }

            public ColumnData ColumnData
            {
                // Each read builds a new ColumnData from the current numbers, and the setter
                // discards its value. Only writes to X, Y, Width and Height move or resize the
                // box.
                get { return new ColumnData { X = X, Y = Y, Width = Width, Height = Height }; }
                set { }
            }

            public bool IsActive { get; set; }

            public bool IsMouseCapture { get; set; }

            public void ChangeState()
            {
            }
        }
    }
}
