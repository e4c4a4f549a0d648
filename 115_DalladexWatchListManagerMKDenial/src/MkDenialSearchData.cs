using System.Collections.Generic;
using System.Linq;
using SyneRa;
using Dalladex.WatchListManager.Utilities;

namespace Dalladex.WatchListManager.MKDenial
{
    /// <summary>
    /// The MK Denial fields (FirstName, LastName, Street, City, State, Country), each mapped to a card field. First
    /// and last name are required.
    /// </summary>
    public class MkDenialSearchData : WatchListSearchData
    {
        private static readonly string[] RequiredFields =
        {
            Constants.MkDenialXmlFieldFirstName, Constants.MkDenialXmlFieldLastName
        };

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
            return DeepClone(new MkDenialSearchData());
        }

        private static bool AreRequiredFieldsFilled(List<DalladexKeyValuePair<string, string>> searchCriteria)
        {
            return RequiredFields.All(field => !string.IsNullOrEmpty(DalladexKeyValuePairUtilities.GetValueFromList(searchCriteria, field)));
        }
    }
}
