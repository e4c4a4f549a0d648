/*
 * Tests two members of the layout editor's view model. The class is built once by compiling two of
 * its source files together with a small partial class that declares only ColumnDataList and
 * DropDownListDatas, and an instance is made by reflection. The instance is held as dynamic, so
 * calls such as CloneColumndata are bound only at run time, and a misspelt member fails only when
 * the test runs.
 */
using System;
using System.Collections;
using System.IO;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Dalladex.Database.FormEditor.ViewModels.Template.JDOColumnAttributesList;
using Xunit;

namespace Dalladex.Tests.DatabaseFormEditor
{
    /// <summary>
    /// The layout editor's field copies and layout import. Its view model holds WPF windows, which
    /// Mono cannot load, so the two source files are compiled here with a stand-in of its other
    /// members.
    /// </summary>
    public class LayoutEditorViewModelTests
    {
        /// <summary>
        /// This is set by the static initializer on first use of the class. If compiling or
        /// creating the instance throws, the type initializer fails and so does every test here.
        /// </summary>
        private static readonly dynamic Editor = CompileEditor();

        private static object CompileEditor()
        {
            const string standIn = "namespace Dalladex.Database.FormEditor.ViewModels { public partial class LayoutEditorViewModel {" +
                " public System.Collections.ObjectModel.ObservableCollection<Models.DataAcess.ColumnData> ColumnDataList;" +
                " public System.Collections.ObjectModel.ObservableCollection<Models.DropDownListData> DropDownListDatas; } }";
            return Activator.CreateInstance(FormEditorSources.Compile(standIn,
                new[] { "ViewModels/LayoutEditorViewModel.CloneColumnData.cs", "ViewModels/LayoutEditorViewModel.GetColumnDataListFromXml.cs" })
                .GetType("Dalladex.Database.FormEditor.ViewModels.LayoutEditorViewModel"));
        }

        [Fact]
        public void ACopiedFieldKeepsItsTypeFormatsImageAndPathOptionsAndFonts()
        {
            var field = new ColumnData
            {
                ColumnType = 202, DecimalPlaces = 2, DateFormat = 3, TimeFormat = 1,
                ImageAttributes = new ImageAttributes(), PathOptions = new PathOptions(),
                DataFontFamily = "Arial", DataFontSize = 12, CaptionFontFamily = "Tahoma", CaptionFontSize = 9
            };

            // The dynamic call returns object at compile time; assigning it to ColumnData makes a
            // runtime cast, which throws if the copy is of another type.
            ColumnData copy = Editor.CloneColumndata(field);

            Assert.Equal(new[] { 202, 2, 3, 1, 12, 9 },
                new[] { copy.ColumnType, copy.DecimalPlaces, copy.DateFormat, copy.TimeFormat, copy.DataFontSize, copy.CaptionFontSize });
            Assert.Equal(new[] { "Arial", "Tahoma" }, new[] { copy.DataFontFamily, copy.CaptionFontFamily });
            // Assert.Same, not Equal, because the copy shares the very ImageAttributes and
            // PathOptions objects of the original instead of holding new ones.
            Assert.Same(field.ImageAttributes, copy.ImageAttributes);
            Assert.Same(field.PathOptions, copy.PathOptions);
        }

        [Fact]
        public void ALayoutFileThatIsNotThereGivesNoFields()
        {
            // A GUID in the name makes sure no earlier run left a file at this path.
            string file = Path.Combine(Path.GetTempPath(), "missing" + Guid.NewGuid().ToString("N") + ".xml");

            // The cast to IEnumerable is needed because a dynamic result has no static type for
            // Assert.Empty to bind to.
            Assert.Empty((IEnumerable)Editor.GetColumnDataListFromXml(file));
        }
    }
}
