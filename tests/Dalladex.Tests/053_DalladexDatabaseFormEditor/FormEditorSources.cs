using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Dalladex.Database.FormEditor.Models.DataAcess;
using Microsoft.CSharp;
using Xunit;

namespace Dalladex.Tests.DatabaseFormEditor
{
    /// <summary>
    /// Compiles 053 sources that need WPF, which Mono cannot load, against stand-ins of what they use
    /// and the built part.
    /// </summary>
    internal static class FormEditorSources
    {
        /// <param name="files">Paths below 053's src folder.</param>
        public static Assembly Compile(string standIn, string[] files, [CallerFilePath] string testFile = null)
        {
            string folder = Path.Combine(Path.GetDirectoryName(testFile), "..", "..", "..", "053_DalladexDatabaseFormEditor", "src");
            var options = new CompilerParameters(new[] { "System.dll", "System.Core.dll", "System.Data.dll", "System.Xml.dll", "System.Windows.Forms.dll", typeof(ColumnData).Assembly.Location });
            CompilerResults results = new CSharpCodeProvider().CompileAssemblyFromSource(options,
                new[] { standIn }.Concat(files.Select(file => File.ReadAllText(Path.Combine(folder, file)))).ToArray());
            Assert.DoesNotContain(results.Errors.Cast<CompilerError>(), error => !error.IsWarning);
            return results.CompiledAssembly;
        }
    }
}
