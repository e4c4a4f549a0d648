/*
 * Tests for behaviour that depends on the product and edition held by the single shared Features
 * instance: automatic field mapping and which sample tables are listed. Each test calls Initialize
 * to set product and edition before the calls under test, and one test switches several times. The
 * class joins the "Features" xUnit collection, so it never runs in parallel with other classes in
 * that collection.
 */
using System.Collections.Generic;
using Dalladex.Database;
using SyneRa;
using Xunit;

namespace Dalladex.Tests.Database
{
    /// <summary>These jobs read the product and edition from the one Features instance.</summary>
    [Collection("Features")]
    public class Vb6FeatureJobTests
    {
        private static void Initialize(Product product, Edition edition)
        {
            // Features are set through the same Vb6Features entry point the host uses; designer
            // mode and interface stay fixed across these tests.
            new Vb6Features().Initialize((int)product, (int)edition, (int)DesignerMode.FullControl, (int)ApplicationInterface.DataCenter);
        }

        [Fact]
        public void AutoMapperFillsOnlyTheUnmappedFields()
        {
            Initialize(Product.LobbyTrack, Edition.Premier);
            // Null and empty values count as unmapped. "Company" already has a value, and "Shoe
            // Size" has no likely match in the list.
            var mapping = new TokenValueDictionary { { "First Name", "" }, { "Surname", null }, { "Company", "Organisation" }, { "Shoe Size", "" } };
            new Vb6AutoMapper().AutoMapItems(mapping, new VbStringList(new List<string> { "LastName", "FirstName", "CompanyName", "Organisation" }));
            // Field names are matched loosely, so the space in "First Name" and the synonym
            // "Surname" still find their columns.
            Assert.Equal("FirstName", mapping["First Name"]);
            Assert.Equal("LastName", mapping["Surname"]);
            // The existing mapping is kept even though an automatic match might have picked a
            // different column.
            Assert.Equal("Organisation", mapping["Company"]);
            Assert.Equal(string.Empty, mapping["Shoe Size"]);
        }

        [Fact]
        public void SampleTablesShowOnlyForTheirProductAndEdition()
        {
            var utils = new Vb6TableSourceUtils();
            const SampleDatabaseTableIncludeFlags flags = SampleDatabaseTableIncludeFlags.All;

            Initialize(Product.LobbyTrack, Edition.Premier);
            Assert.True(utils.IncludeTableInList("VisitorsAdvanced", DatabaseType.SampleDatabase, Product.LobbyTrack, flags));
            Assert.True(utils.IncludeTableInList("WatchList", DatabaseType.SampleDatabase, Product.LobbyTrack, flags));
            // With the Premier edition of this product, the other product's attendee sample is
            // left out.
            Assert.False(utils.IncludeTableInList("AttendeesBasic", DatabaseType.SampleDatabase, Product.LobbyTrack, flags));
            // The FreeEditionTables flag hides the advanced table even in the Premier edition.
            Assert.False(utils.IncludeTableInList("VisitorsAdvanced", DatabaseType.SampleDatabase, Product.LobbyTrack, SampleDatabaseTableIncludeFlags.FreeEditionTables));
            Assert.True(utils.IncludeTableInList("OurPeople", DatabaseType.SampleDatabase, Product.LobbyTrack, flags));
            // Filtering applies only to the sample database; any table name from a MySql source is
            // listed.
            Assert.True(utils.IncludeTableInList("AttendeesBasic", DatabaseType.MySql, Product.LobbyTrack, flags));
            Assert.False(utils.IncludeTableInList("accUser", DatabaseType.VeldaVio, Product.LobbyTrack, flags));

            Initialize(Product.LobbyTrack, Edition.Free);
            Assert.False(utils.IncludeTableInList("VisitorsAdvanced", DatabaseType.SampleDatabase, Product.LobbyTrack, flags));
            Assert.True(utils.IncludeTableInList("VisitorsBasic", DatabaseType.SampleDatabase, Product.LobbyTrack, flags));
            // The Free edition hides both the advanced table and the people table that Premier
            // shows.
            Assert.False(utils.IncludeTableInList("OurPeople", DatabaseType.SampleDatabase, Product.LobbyTrack, flags));

            Initialize(Product.AssetTrack, Edition.Premier);
            Assert.True(utils.IncludeTableInList("Borrowers", DatabaseType.SampleDatabase, Product.AssetTrack, SampleDatabaseTableIncludeFlags.BorrowerTable));
        }
    }
}
