using System.CodeDom.Compiler;
using System.IO;
using Dalladex.AccessConnector;
using Dalladex.AccessControl.Base;
using Microsoft.CSharp;
using Xunit;

namespace Dalladex.Tests.AccessConnector
{
    /// <summary>
    /// 105's loader: a system's plug-in is the file telneren&lt;AcsType&gt;Connector.dll beside the program, holding a type
    /// named Connector whose ExecuteCommand gets the command and hands back the result XML.
    /// </summary>
    public class ControlManagerTests
    {
        private static bool Execute(AcsTypes acsType, ref string resultXml)
        {
            return ControlManager.Instance.ExecuteCommand(acsType, AcsCommands.ModifyVisitor, "<settings/>", "<recordvalues/>", ref resultXml);
        }

        /// <summary>No gen-2 AMAG plug-in exists; one built beside the program under its name is found and run.</summary>
        [Fact]
        public void ThePlugInBesideTheProgramIsFoundByItsSystemAndRunsTheCommand()
        {
            var plugIn = Path.Combine(Path.GetDirectoryName(typeof(AcsTypes).Assembly.Location), "telnerenAmagConnector.dll");
            File.Delete(plugIn);
            var resultXml = "kept";
            Assert.False(Execute(AcsTypes.Amag, ref resultXml));
            Assert.Equal("kept", resultXml);

            var source = "namespace Dalladex.AmagConnector { class Connector { public bool ExecuteCommand(Dalladex.AccessControl.Base.AcsCommands command," +
                         " string settingsXml, string recordValuesXml, ref string resultXml) { resultXml = command + settingsXml + recordValuesXml; return true; } } }";
            var options = new CompilerParameters(new[] { typeof(AcsTypes).Assembly.Location }, plugIn);
            try
            {
                Assert.Empty(new CSharpCodeProvider().CompileAssemblyFromSource(options, source).Errors);
                Assert.True(Execute(AcsTypes.Amag, ref resultXml));
                Assert.Equal("ModifyVisitor<settings/><recordvalues/>", resultXml);
            }
            finally
            {
                File.Delete(plugIn);
            }
        }

        /// <summary>A system with no plug-in file name (GE, or a number no system has) is not supported: false, result kept.</summary>
        [Fact]
        public void AnUnknownSystemReturnsFalse()
        {
            foreach (var acsType in new[] { AcsTypes.Ge, AcsTypes.Unknown })
            {
                var resultXml = "kept";
                Assert.False(Execute(acsType, ref resultXml));
                Assert.Equal("kept", resultXml);
            }
        }
    }
}
