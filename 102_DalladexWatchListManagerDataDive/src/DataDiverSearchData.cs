using System.Collections.Generic;
using System.Linq;
using SyneRa;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.DataDiver
{
    /// <summary>
    /// The DataDiver fields (FirstName, LastName, DateOfBirth), each mapped to a card field. All three are required.
    /// </summary>
    public class DataDiverSearchData : WatchListSearchData
    {
        public const string FieldDateOfBirth = "DateOfBirth";

        private static readonly string[] RequiredFields = { MiscUtilities.XmlFirstName, MiscUtilities.XmlLastName, FieldDateOfBirth };

        protected override bool AreRequiredFieldsEntered(List<DalladexKeyValuePair<string, string>> searchCriteria, List<DalladexKeyValuePair<string, string>> fieldMappings)
        {
            // A criteria list that maps nothing is not searched, so it asks for no values.
            return !DalladexKeyValuePairUtilities.AreAnyListItemsMapped(fieldMappings) || AreRequiredFieldsFilled(searchCriteria);
        }

        protected override bool AreCriteriaMappingsValid(List<DalladexKeyValuePair<string, string>> searchCriteria)
        {
            return searchCriteria.Count == 0 || AreRequiredFieldsFilled(searchCriteria);
        }

        /// <summary>
        /// A copy with its own pairs, so loading a record into the copy leaves the mapping as it was.
        /// </summary>
        public override WatchListSearchData DeepClone()
        {
            return DeepClone(new DataDiverSearchData());
        }

        private static bool AreRequiredFieldsFilled(List<DalladexKeyValuePair<string, string>> searchCriteria)
        {
            return RequiredFields.All(field => !string.IsNullOrEmpty(DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, field)));
        }
    }
}
