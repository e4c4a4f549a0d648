/*
 * Runs ComHost.Run the way the host calls it from a command line: a class name or ProgId, then
 * methods with their arguments. "+" starts the next object and "@n" refers to an earlier object,
 * counted from 1. Each returned value is printed, followed by any out and ref values as
 * name=value. An error goes to standard error with exit code 1. Other tests run the start
 * sequence, Program.Prepare, against a temporary program data folder and the test database: the
 * first-run date, trial licensing, logging in and choosing the workstation's card source.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Dalladex.Desktop;
using Dalladex.Desktop.Common.Services;
using Dalladex.LocalApplicationData;
using Dalladex.Tests.LocalApplicationData;
using Dalladex.Desktop.Common;
using Dalladex.VeldaVio;
using Dalladex.VeldaVio.Models;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.Desktop
{
    /// <summary>A class that the host finds by its ProgId, which is not its full name.</summary>
    [ComVisible(true), ProgId("DalladexTests.HostedWords")]
    public class HostedWords
    {
        /// <summary>
        /// Puts the first space-separated word in first and adds the word count to count. For
        /// "front desk" and count 3, first is "front" and count becomes 5.
        /// </summary>
        public bool Split(string text, out string first, ref int count)
        {
            var words = text.Split(' ');
            first = words[0];
            count += words.Length;
            return true;
        }
    }

    /// <summary>The program's start: the host's late-bound calls, and the start sequence's own decisions.</summary>
    [Collection("Program data folder")]
    public class DesktopStartTests
    {
        private static string Setting(string name, string defaultValue)
        {
            return Environment.GetEnvironmentVariable(name) ?? defaultValue;
        }

        /// <summary>
        /// The start on the test database, with the user (password s3cret) added there.
        /// </summary>
        private static IVb6App Connect(ProgramFolder folder, UserTable user)
        {
            // The CompanyAddress row points the start at the test database, and the password is
            // stored encrypted.
            folder.AddRegistryRow("CompanyAddress", "<Address><DatabaseType>7</DatabaseType><Location>" + Setting("DALLADEX_MYSQL_HOST", "127.0.0.1") +
                "</Location><Database>" + Setting("DALLADEX_MYSQL_DATABASE", "dalladex_test") + "</Database><Login>" + Setting("DALLADEX_MYSQL_USER", "dalladex") +
                "</Login><Password>" + Setting("DALLADEX_MYSQL_PASSWORD", "dalladex").EncryptString() + "</Password></Address>", null);
            // Prepare reads the connection from the program folder, so the row has to be added
            // first.
            var app = Program.Prepare(AppFolderPaths.GetExeFolder());
            // The user is inserted first to get its Id. The account content that holds the
            // password is built with that Id and saved by an update.
            VeldaVioDataManager.Instance().Insert(user);
            user.Content = new UserAccountInfo(user.Id.Value, user.UserName, "s3cret").WriteClassToByteArray();
            VeldaVioDataManager.Instance().Update(user);
            return app;
        }

        /// <summary>
        /// Captures what ComHost.Run prints by swapping the console writers. The finally block puts
        /// them back even if Run throws, so later tests still write to the real console.
        /// </summary>
        private static (int ExitCode, string Output, string Error) Run(params string[] args)
        {
            TextWriter output = Console.Out, error = Console.Error;
            var printed = new StringWriter();
            var errors = new StringWriter();
            Console.SetOut(printed);
            Console.SetError(errors);
            try
            {
                return (ComHost.Run(args), printed.ToString().Trim(), errors.ToString().Trim());
            }
            finally
            {
                Console.SetOut(output);
                Console.SetError(error);
            }
        }

        [Fact]
        public void TheHostCreatesAClassByItsProgIdOrFullNameAndPrintsWhatItsMethodsGiveBack()
        {
            var encrypted = Run("SyneRa.Vb6Encrypt", "EncryptString", "hello");
            Assert.Equal(0, encrypted.ExitCode);
            Assert.NotEqual("hello", encrypted.Output);
            // Decrypting the output of the first run gives back the original text.
            Assert.Equal((0, "hello", ""), Run("SyneRa.Vb6Encrypt", "DecryptString", encrypted.Output));

            // Out and ref values follow the returned value; a second method follows the first one's arguments.
            var split = Run("DalladexTests.HostedWords", "Split", "front desk", "3", "Split", "lobby", "0");
            // The first Split prints True, first=front and count=5 (3 plus 2 words). The second
            // call, on the same object, starts again from 0 and gives lobby and count=1.
            Assert.Equal((0, "True\nfirst=front\ncount=5\nTrue\nfirst=lobby\ncount=1", ""), (split.ExitCode, split.Output.Replace("\r", ""), split.Error));
        }

        [Fact]
        public void AnArrayArgumentTakesItsItemsSeparatedByCommasAlsoByRef()
        {
            // "A,C" becomes a two-item array, and only A is in the dictionary, so one pair prints.
            // After "+" a new object takes the addresses as an array.
            var run = Run("SyneRa.TokenValueDictionary", "AddTokenValuePair", "A", "1", "AddTokenValuePair", "B", "2", "GetSublistForTokens", "A,C",
                "+", "Dalladex.Email.ReportEmail", "SetRecipientAddresses", "a@x.test,b@x.test", "GetRecipientAddresses");
            // The by-ref array is printed as "items=" followed by one item per line, and then
            // GetRecipientAddresses prints the same two addresses.
            Assert.Equal((0, "True\nTrue\n[A, 1]\nitems=a@x.test\nb@x.test\na@x.test\nb@x.test", ""), (run.ExitCode, run.Output.Replace("\r", ""), run.Error));
        }

        [Fact]
        public void AnUnknownClassOrMethodAWrongArgumentCountOrValueOrAnExceptionFromACallGiveAnErrorAndExitCodeOne()
        {
            Assert.Equal((1, "", "Unknown class: Dalladex.NoSuchClass"), Run("Dalladex.NoSuchClass", "Open"));
            Assert.Equal((1, "", "Unknown method: SyneRa.Vb6Encrypt.Open"), Run("SyneRa.Vb6Encrypt", "Open"));
            // The argument count is checked in both directions, with none and with too many.
            Assert.Equal((1, "", "EncryptString takes 1 argument(s)"), Run("SyneRa.Vb6Encrypt", "EncryptString"));
            Assert.Equal((1, "", "EncryptString takes 1 argument(s)"), Run("SyneRa.Vb6Encrypt", "EncryptString", "a", "b"));
            // "three" cannot be read as the int ref argument, and the error is prefixed with the
            // method name.
            var notANumber = Run("DalladexTests.HostedWords", "Split", "front desk", "three");
            Assert.Equal(1, notANumber.ExitCode);
            Assert.StartsWith("Split: ", notANumber.Error);
            // An exception thrown inside a call is reported as the method name followed by the
            // exception's message.
            Assert.Equal((1, "", "GetUniqueAlphanumericKey: Arithmetic operation resulted in an overflow."), Run("SyneRa.Vb6UniqueIdGenerator", "GetUniqueAlphanumericKey", "-3"));
        }

        [Fact]
        public void OneRunLogsInSignsAVisitOutAndHandsAVisitItMadeToTheVisitorServerAsAnObjectOfTheRun()
        {
            // The key makes the user name and the visits' VisitorPrimaryKey unique, so cleanup
            // only deletes this run's rows.
            var key = Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var folder = new ProgramFolder())
            {
                var user = new UserTable { UserName = "desk" + key };
                Connect(folder, user);
                var server = VeldaVioDataManager.Instance();
                var visit = new VisitTable { VisitorPrimaryKey = key, Notes = "Lobby", ArrivalStatus = VisitArrivalStatuses.Arrived };
                server.Insert(visit);
                try
                {
                    // Objects are counted from 1 in order: Vb6App, VeldaVioVisit, Vb6Visit. "@2"
                    // calls AddVisit on the VeldaVioVisit and passes it the Vb6Visit as "@3".
                    var run = Run("Dalladex.Desktop.Common.Vb6App", "Init", AppFolderPaths.GetExeFolder(), "LogInToVeldaVio", user.UserName, "s3cret",
                        "+", "Dalladex.VeldaVio.Visit.VeldaVioVisit", "AutoSignOutVisit", visit.Id.ToString(),
                        "+", "Dalladex.VeldaVio.Models.Vb6Visit", "set_VisitorPrimaryKey", key, "set_Notes", "Dock", "+", "@2", "AddVisit", "@3");
                    Assert.Equal((0, "True\nTrue\nTrue", ""), (run.ExitCode, run.Output.Replace("\r", ""), run.Error));
                    // Ordered by Id, the existing visit is now Departed, and the added one carries
                    // the Dock note with NotArrived.
                    Assert.Equal(new[] { "Departed Lobby", "NotArrived Dock" }, server.GetRecordList<VisitTable, Visit>(new VisitTable { VisitorPrimaryKey = key },
                        new List<string> { VisitTable.ColumnVisitorPrimaryKey }, true, null).OrderBy(saved => saved.Id).Select(saved => saved.ArrivalStatus + " " + saved.Notes));
                }
                finally
                {
                    // Logs out and deletes the visits and the user, even when an assertion failed.
                    server.Logout();
                    new VisitTable { VisitorPrimaryKey = key }.DeleteFromVeldaVio(new List<string> { VisitTable.ColumnVisitorPrimaryKey });
                    server.Delete(user);
                }
            }
        }

        [Fact]
        public void TheStartCountsTheTrialFromTheFirstRunAndRunsTheVisitorProductUnlicensedAsATrial()
        {
            using (new ProgramFolder())
            {
                Program.Prepare(AppFolderPaths.GetExeFolder());
                var localApplicationData = LocalApplicationDataManager.Instance();
                // With an empty program folder, the first start records today as the first-load
                // date.
                Assert.Equal(DateTime.Today, localApplicationData.GetFirstLoadDate());
                Assert.Equal(Product.LobbyTrack, Features.Instance().Product);
                Assert.Equal(Edition.Premier, Features.Instance().Edition);
                Assert.True(Features.Instance().IsTrialCopy);

                // A later start keeps the first run's date.
                localApplicationData.WriteValueToRegistryTable("AppFirstExecutionDate", DateTime.Today.AddDays(-40).ToString());
                Program.Prepare(AppFolderPaths.GetExeFolder());
                // A second Prepare keeps the stored date and does not reset it to today.
                Assert.Equal(DateTime.Today.AddDays(-40), localApplicationData.GetFirstLoadDate());
            }
        }

        [Fact]
        public void AfterLogInTheWorkstationsCardSourceIsLoadedElseTheFirstOnTheVisitorServer()
        {
            var key = Guid.NewGuid().ToString("N").Substring(0, 8);
            using (var folder = new ProgramFolder())
            {
                var user = new UserTable { UserName = "desk" + key };
                var app = Connect(folder, user);
                var server = VeldaVioDataManager.Instance();
                var cardSources = new[] { "Lobby " + key, "Dock " + key }
                    .Select(name => new CardSourceTable { Name = name, Contents = ("<CardSource><Name>" + name + "</Name></CardSource>").StringToDalladexBlob() }).ToList();
                cardSources.ForEach(cardSource => server.Insert(cardSource));
                try
                {
                    Assert.True(app.LogInToVeldaVio(user.UserName, "s3cret"));
                    // No workstation row exists yet, so a card source from the server is loaded.
                    Assert.True(Program.LoadWorkstationCardSource(app));
                    var loaded = server.SelectedCardSource.Name;
                    Assert.True(app.LoadCardSource(ApplicationServices.GetCardSources().Keys.First()));
                    // Loading the first card source the server lists gives the same name, so
                    // without a workstation setting the first one is chosen.
                    Assert.Equal(server.SelectedCardSource.Name, loaded);

                    // A workstation row naming the second card source's Id makes the next load
                    // pick that card source.
                    folder.AddRegistryRow("WorkstationProperties", null,
                        ("<Workstation><CurrentCardsourceId>" + cardSources[1].Id + "</CurrentCardsourceId></Workstation>").StringToDalladexBlob());
                    Assert.True(Program.LoadWorkstationCardSource(app));
                    Assert.Equal("Dock " + key, server.SelectedCardSource.Name);
                }
                finally
                {
                    server.Logout();
                    cardSources.ForEach(cardSource => server.Delete(cardSource));
                    server.Delete(user);
                }
            }
        }
    }
}
