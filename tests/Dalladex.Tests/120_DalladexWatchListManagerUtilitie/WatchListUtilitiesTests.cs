/*
 * Builds the smallest watch-list provider the generic framework accepts and uses it to check the
 * framework's shared behavior: setup XML round trips, filling search criteria from record values,
 * and how a check writes codes and messages into ActionResults. TestSetup, TestSearchData and
 * TestDriver plug into the generic base classes. OnlineManager and DbManager are singleton
 * managers over the same driver that differ only in watch-list type, and that type decides which
 * side of ActionResults each one writes. Setup and Record build a setup with criteria lists and a
 * two-column record.
 */
using System;
using System.Collections.Generic;
using Dalladex.WatchListManager.Utilities;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.WatchListManager
{
    public class WatchListUtilitiesTests
    {
        // The smallest provider the framework takes: UserName "down" stands for a provider that
        // cannot be reached, a LastName of Smith for a person on the list.
        public class TestConnectionSettings : WatchListConnectionSettings { }

        public class TestSearchData : WatchListSearchData
        {
            /// <summary>
            /// Returns true only when every pair with a non-empty key also has a non-empty value.
            /// The fieldMappings list is not consulted.
            /// </summary>
            protected override bool AreRequiredFieldsEntered(List<DalladexKeyValuePair<string, string>> searchCriteria, List<DalladexKeyValuePair<string, string>> fieldMappings)
            {
                return searchCriteria.TrueForAll(pair => string.IsNullOrEmpty(pair.Key) || !string.IsNullOrEmpty(pair.Value));
            }

            protected override bool AreCriteriaMappingsValid(List<DalladexKeyValuePair<string, string>> searchCriteria)
            {
                // Mapping validity is not checked for this provider.
                return true;
            }
        }

        public class TestSetup : WatchListSetup<TestConnectionSettings, TestSearchData, TestSetup>
        {
            /// <summary>
            /// The root element name comes from DefaultOnlineXmlTagText, which the round-trip test
            /// shows as OnlineWatchListSetup.
            /// </summary>
            public TestSetup() : base(DefaultOnlineXmlTagText) { }
        }

        public class TestDriver : WatchListDriver<TestConnectionSettings, TestSearchData, TestSetup>
        {
            public override WatchListResultCodes PerformWatchListCheck(TestSetup settings, bool useRelaxedCheck, bool showMatchingRecords)
            {
                // The driver throws instead of returning a code, so the ErrorOccured code and the
                // stored message come from the manager's handling.
                if (settings.ConnectionSettings.UserName == "down")
                    throw new InvalidOperationException("provider down");
                // Looks up the LAST criterion in SearchCriteria1; only the value "Smith" counts as
                // listed.
                return DalladexKeyValuePairUtilities.GetValueFromList(settings.SearchData.SearchCriteria1, "LAST") == "Smith"
                    ? WatchListResultCodes.PersonOnWatchListDenied
                    : WatchListResultCodes.PersonNotOnWatchList;
            }
        }

        /// <summary>
        /// Keeps the base Initialize, so its checks write the Online fields of ActionResults, as
        /// the check test shows.
        /// </summary>
        public class OnlineManager : WatchListDriverManager<TestConnectionSettings, TestSearchData, TestSetup, OnlineManager, TestDriver> { }

        public class DbManager : WatchListDriverManager<TestConnectionSettings, TestSearchData, TestSetup, DbManager, TestDriver>
        {
            protected override void Initialize()
            {
                // The type is set before base.Initialize runs, and this manager's checks write the
                // Database fields.
                WatchListType = WatchListTypes.DbWatchList;
                base.Initialize();
            }
        }

        private static TestSetup Setup(string userName)
        {
            var setup = new TestSetup();
            setup.ConnectionSettings.UserName = userName;
            setup.ConnectionSettings.Password = "s3cret";
            // Keys are provider field names and values are record column names. SearchCriteria2
            // maps DOB to LastName as well.
            setup.SearchData.SearchCriteria1.Add(new DalladexKeyValuePair<string, string>("LAST", "LastName"));
            setup.SearchData.SearchCriteria1.Add(new DalladexKeyValuePair<string, string>("FIRST", "FirstName"));
            setup.SearchData.SearchCriteria2.Add(new DalladexKeyValuePair<string, string>("DOB", "LastName"));
            return setup;
        }

        private static string Record(string lastName, string firstColumn = "FirstName")
        {
            // firstColumn lets a test give the second column a name other than FirstName, to show
            // that names must match exactly.
            return "<recordvalues><databasecolumn columnname=\"LastName\">" + lastName + "</databasecolumn>" +
                   "<databasecolumn columnname=\"" + firstColumn + "\">Ann</databasecolumn></recordvalues>";
        }

        [Fact]
        public void SetupRoundTripsThroughXmlWithTheEncryptedPassword()
        {
            var xml = Setup("desk").WriteXml();
            Assert.StartsWith("<OnlineWatchListSetup><ConnectionSettings><UserName>desk</UserName>", xml);
            // The password is written in its EncryptString form and comes back in plain text on
            // read.
            Assert.Contains("<Password>" + "s3cret".EncryptString() + "</Password>", xml);

            // Settings saved under the misspelled tag load as well.
            foreach (var saved in new[] { xml, xml.Replace("ConnectionSettings>", "ConnecionSettings>") })
            {
                IWatchListSetup read = new TestSetup();
                read.ReadXml(saved);
                var setup = (TestSetup)read;
                // A setup read with a user name and password counts as configured, while a fresh
                // TestSetup does not.
                Assert.True(read.AreConnectionSettingsConfigured());
                Assert.Equal("s3cret", setup.ConnectionSettings.Password);
                // Both criteria lists keep their pairs and their order through the round trip.
                Assert.Equal("LAST=LastName FIRST=FirstName", string.Join(" ", setup.SearchData.SearchCriteria1.ConvertAll(p => p.Key + "=" + p.Value)));
                Assert.Equal("DOB", setup.SearchData.SearchCriteria2[0].Key);
            }

            // Search data saved as a name/value list replaces a list only where its tag has content.
            var reread = Setup("desk");
            // size gives the number of NameN/ValueN pairs, so one pair SURNAME=Last replaces both
            // pairs of SearchCriteria1.
            reread.ReadSearchData("<SearchCriteria1><size>1</size><Name0>SURNAME</Name0><Value0>Last</Value0></SearchCriteria1><SearchCriteria2></SearchCriteria2>");
            Assert.Equal("SURNAME=Last", string.Join(" ", reread.SearchData.SearchCriteria1.ConvertAll(p => p.Key + "=" + p.Value)));
            Assert.Equal("DOB", reread.SearchData.SearchCriteria2[0].Key);
            Assert.False(new TestSetup().AreConnectionSettingsConfigured());
        }

        [Fact]
        public void RecordValuesFillTheCriteriaAndMissingOnesAreNamed()
        {
            var searchable = new List<string> { "LastName" };
            var manager = OnlineManager.Instance;
            // SetInstanceData adds the mapped columns it searches to the list it is given:
            // LastName is already there and is not added twice, and FirstName is appended.
            manager.SetInstanceData(Setup("desk"), Record("Smith"), searchable);
            Assert.Equal(new[] { "LastName", "FirstName" }, searchable);

            var missing = new List<string>();
            // Both mapped columns have values in the record, so nothing is reported missing.
            Assert.True(manager.AreRequiredFieldsEntered(Setup("desk"), missing));
            Assert.Empty(missing);

            // Column names match exactly: "firstname" does not fill FirstName.
            manager.SetInstanceData(Setup("desk"), Record("Smith", "firstname"), new List<string>());
            // The same missing list is reused; it was empty and now names only FirstName.
            Assert.False(manager.AreRequiredFieldsEntered(Setup("desk"), missing));
            Assert.Equal(new[] { "FirstName" }, missing);
        }

        [Fact]
        public void CheckWritesItsCodeAndMessageToTheSideItServes()
        {
            // One ActionResults is shared by every check below, so any leftover state would show
            // up.
            var results = new ActionResults();
            var online = OnlineManager.Instance;

            online.SetInstanceData(Setup("desk"), Record("Smith"), results.SearchedFields);
            // Returns true when the check ran. After an online check, DatabaseResultCode reads
            // PersonNotOnWatchList.
            Assert.True(online.ExecuteWatchlistCheck(false, false, results));
            Assert.Equal(WatchListResultCodes.PersonOnWatchListDenied, results.OnlineResultCode);
            Assert.Equal(WatchListResultCodes.PersonNotOnWatchList, results.DatabaseResultCode);

            online.SetInstanceData(Setup("down"), Record("Smith"), results.SearchedFields);
            // The driver's exception does not escape: the call returns false, the code becomes
            // ErrorOccured, and the exception's message is stored.
            Assert.False(online.ExecuteWatchlistCheck(false, false, results));
            Assert.Equal(WatchListResultCodes.ErrorOccured, results.OnlineResultCode);
            Assert.Equal("provider down", results.OnlineErrorMessage);

            // The next check does not carry the earlier error.
            online.SetInstanceData(Setup("desk"), Record("Jones"), results.SearchedFields);
            Assert.True(online.ExecuteWatchlistCheck(false, false, results));
            Assert.Equal(WatchListResultCodes.PersonNotOnWatchList, results.OnlineResultCode);
            // The earlier message is reset to an empty string, not to null.
            Assert.Equal("", results.OnlineErrorMessage);

            var database = DbManager.Instance;
            database.SetInstanceData(Setup("down"), Record("Jones"), results.SearchedFields);
            // The database manager's failure goes to the Database fields and leaves the online
            // message empty.
            Assert.False(database.ExecuteWatchlistCheck(false, false, results));
            Assert.Equal(WatchListResultCodes.ErrorOccured, results.DatabaseResultCode);
            Assert.Equal("provider down", results.DatabaseErrorMessage);
            Assert.Equal("", results.OnlineErrorMessage);

            // What the host reads back: the codes as numbers and the fields that were searched.
            var xml = results.WriteXml();
            // Codes are written as integers: ErrorOccured appears as -1 and PersonNotOnWatchList
            // as 0.
            Assert.StartsWith("<ActionResults><DatabaseResultCode>-1</DatabaseResultCode><OnlineResultCode>0</OnlineResultCode>" +
                              "<DatabaseErrorMessage>provider down</DatabaseErrorMessage>", xml);
            // The searched fields are written as numbered Item elements, and FirstName lands at
            // Item1.
            Assert.Contains("<Item1>FirstName</Item1>", xml);
        }
    }
}
