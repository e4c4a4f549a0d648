using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using Dalladex.AccessControl.Amag;
using Dalladex.AccessControl.Base;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.AccessControlAmag
{
    // No SQL Server here: the multiMAXImport server named by the settings is a 127.0.0.1 listener
    // that speaks TDS only far enough to refuse every login (error 18456), as SQL Server does for a
    // wrong password; SqlClient gives up on that at once instead of retrying for its timeout.
    public class AmagConnectorTests : IDisposable
    {
        private readonly TcpListener _server = new TcpListener(IPAddress.Loopback, 0);

        public AmagConnectorTests()
        {
            _server.Start();
            new Thread(() =>
            {
                try
                {
                    while (true)
                    {
                        using (var client = _server.AcceptTcpClient())
                        {
                            var stream = client.GetStream();
                            ReadPacket(stream);
                            // Pre-login answer: version 15.0, encryption not supported, default instance.
                            WritePacket(stream, new byte[] { 0, 0, 16, 0, 6, 1, 0, 22, 0, 1, 2, 0, 23, 0, 1, 0xFF,
                                15, 0, 0x07, 0xD0, 0, 0, 2, 0 });
                            ReadPacket(stream);
                            var error = new List<byte>();
                            error.AddRange(BitConverter.GetBytes(18456));
                            error.AddRange(new byte[] { 1, 14 });
                            error.AddRange(BitConverter.GetBytes((ushort)LoginFailed.Length));
                            error.AddRange(Encoding.Unicode.GetBytes(LoginFailed));
                            error.AddRange(new byte[] { 0, 0, 1, 0 });
                            var tokens = new List<byte> { 0xAA };
                            tokens.AddRange(BitConverter.GetBytes((ushort)error.Count));
                            tokens.AddRange(error);
                            tokens.AddRange(new byte[] { 0xFD, 2, 0, 0, 0, 0, 0, 0, 0 });
                            WritePacket(stream, tokens.ToArray());
                        }
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped.
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose()
        {
            _server.Stop();
        }

        private const string LoginFailed = "Login failed for user 'sa'.";

        private static void ReadPacket(NetworkStream stream)
        {
            var header = new byte[8];
            for (int read = 0; read < 8; read += stream.Read(header, read, 8 - read)) { }
            var body = new byte[(header[2] << 8) + header[3] - 8];
            for (int read = 0; read < body.Length; read += stream.Read(body, read, body.Length - read)) { }
        }

        private static void WritePacket(NetworkStream stream, byte[] body)
        {
            int length = body.Length + 8;
            stream.Write(new byte[] { 4, 1, (byte)(length >> 8), (byte)length, 0, 0, 1, 0 }, 0, 8);
            stream.Write(body, 0, body.Length);
        }

        private string Settings(string cardType = "Cardholder")
        {
            int port = ((IPEndPoint)_server.LocalEndpoint).Port;
            return "<settings><connectionsettings><servername>127.0.0.1," + port + "</servername>" +
                   "<usecurrentuserscredentials>False</usecurrentuserscredentials><username>sa</username>" +
                   "<password>" + "secret".EncryptString() + "</password></connectionsettings>" +
                   "<fieldmappings><amaggrouptype>" + cardType + "</amaggrouptype><amagaccesscode>7</amagaccesscode>" +
                   "<cardnumber>CARD_NO</cardnumber><firstname>FIRST_NAME</firstname><lastname>LAST_NAME</lastname>" +
                   "<activatedate>START</activatedate><expriredate>END</expriredate></fieldmappings></settings>";
        }

        private static string Record(string card)
        {
            return "<recordvalues><databasecolumn columnname=\"CARD_NO\">" + card + "</databasecolumn>" +
                   "<databasecolumn columnname=\"FIRST_NAME\">Ann</databasecolumn>" +
                   "<databasecolumn columnname=\"LAST_NAME\">Lee</databasecolumn></recordvalues>";
        }

        private CommandResult Execute(AcsCommands command, string card)
        {
            CommandResult result;
            Assert.True(new Connector().ExecuteCommand(command, Settings(), Record(card), out result));
            Assert.Equal(command, result.Command);
            return result;
        }

        private static string CardColumnUpdate(CommandResult result)
        {
            string value;
            return result.DbColumnUpdates.GetColumnUpdates().TryGetValue("CARD_NO", out value) ? value : null;
        }

        [Fact]
        public void AddWithTheLoginRefusedFailsAndLeavesTheCardNumber()
        {
            var result = Execute(AcsCommands.AddVisitor, "1001");
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Null(CardColumnUpdate(result));
            // The setup window's Login button gets the same refusal.
            Assert.Equal(AcsCommandResultCodes.UnknownError, DriverManager.Instance.Login());
        }

        [Fact]
        public void ModifyDeletesFirstThenFailsOnTheAdd()
        {
            var result = Execute(AcsCommands.ModifyVisitor, "1001");
            Assert.Equal(AcsCommandResultCodes.UnknownError, result.ResultCode);
            Assert.Equal("", CardColumnUpdate(result));
        }

        [Fact]
        public void DeactivateAndDeleteReportSuccessAndBlankTheCardNumber()
        {
            foreach (var command in new[] { AcsCommands.DeactivateVisitor, AcsCommands.DeleteVisitor })
            {
                var result = Execute(command, "1001");
                Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
                Assert.Equal("", CardColumnUpdate(result));
            }
        }

        [Fact]
        public void GetBadgeIdColumnNameReturnsTheMappedCardNumberColumn()
        {
            var result = Execute(AcsCommands.GetBadgeIdColumnName, "1001");
            Assert.Equal(AcsCommandResultCodes.Success, result.ResultCode);
            Assert.Equal("CARD_NO", result.ResultText);
        }

        [Fact]
        public void AddWithoutACardNumberIsRefusedBeforeTheServer()
        {
            var result = Execute(AcsCommands.AddVisitor, "");
            Assert.Equal(AcsCommandResultCodes.InvalidBadgeId, result.ResultCode);
            Assert.Equal("", CardColumnUpdate(result));
        }

        [Fact]
        public void SetupFileRoundTripKeepsEveryFieldAndStoresThePasswordEncrypted()
        {
            // The setup window loads the file (LoadSettingsFile) and Save writes it back.
            string first = Path.GetTempFileName(), second = Path.GetTempFileName();
            File.WriteAllText(first, "<accessmanager><cardsourceproperties><cardsourcename>Visitors</cardsourcename>" +
                                     "</cardsourceproperties>" + Settings("Visitor") + "</accessmanager>");
            var load = typeof(DriverManager).GetMethod("LoadSettingsFile", BindingFlags.Instance | BindingFlags.NonPublic);

            load.Invoke(DriverManager.Instance, new object[] { first });
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(second);
            CommandResult reset;
            new Connector().ExecuteCommand(AcsCommands.Unknown, "<settings/>", null, out reset);
            load.Invoke(DriverManager.Instance, new object[] { second });
            DriverManager.Instance.WriteAccessManagerSettingsToLobbyTrackTmpFile(first);

            string saved = File.ReadAllText(second);
            Assert.Equal(saved, File.ReadAllText(first));
            Assert.Contains("<amaggrouptype>Visitor</amaggrouptype>", saved);
            Assert.Contains("<expriredate>END</expriredate>", saved);
            Assert.Contains("<password>" + "secret".EncryptString() + "</password>", saved);
            File.Delete(first);
            File.Delete(second);
        }
    }
}
