/*
 * Checks the cloud API models against JSON as Newtonsoft.Json reads and writes it. A service reply
 * is deserialized and wrapped for selection. Each credentials model is built from padded text to
 * show the shape it sends in. Command results are round-tripped with their result codes.
 */
using System.Collections.Generic;
using System.Linq;
using Dalladex.Cloud.Api.Models;
using Dalladex.Cloud.Api.Models.Desktop;
using Dalladex.Cloud.Api.Models.Guide;
using Newtonsoft.Json;
using Xunit;

namespace Dalladex.Tests.CloudApiModels
{
    public class CloudApiModelsTests
    {
        [Fact]
        public void ServiceRepliesReadIntoTheirModels()
        {
            // The reply is a JSON array, so it is read as a sequence and materialized with ToList
            // to index its first event.
            var events = JsonConvert.DeserializeObject<IEnumerable<EventModel>>(
                "[{\"EventId\":57,\"EventName\":\"Spring Gala\",\"StartDate\":\"3/4/2024 6:00:00 PM\",\"EndDate\":\"3/4/2024 11:00:00 PM\"," +
                "\"Location\":\"Hall B\",\"NumAttendees\":2,\"RegistrationFields\":[\"First Name\",\"Company\"]}]").ToList();
            // The selectable wrapper carries the event's fields over, keeps the dates as the
            // strings they arrived as, and starts unselected.
            var selectable = new SelectableEventModel(events[0]);
            Assert.Equal(57, selectable.EventId);
            Assert.Equal("3/4/2024 6:00:00 PM", selectable.StartDate);
            Assert.Equal(new[] { "First Name", "Company" }, selectable.RegistrationFields);
            Assert.Equal(2, selectable.NumAttendees);
            Assert.False(selectable.IsSelected);

            // Fields absent from the reply keep their defaults, and the nested EventInfo object
            // fills its own model.
            var byCode = JsonConvert.DeserializeObject<GetEventByRegistrationCodeResponseModel>(
                "{\"RegistrationId\":9,\"EventInfo\":{\"EventId\":57,\"EventName\":\"Spring Gala\",\"AreMobileAppsEnabled\":true}}");
            Assert.Equal("Spring Gala", byCode.EventInfo.EventName);
            Assert.True(byCode.EventInfo.AreMobileAppsEnabled);
        }

        [Fact]
        public void CredentialsAreSentAsTheirApiExpects()
        {
            // The desktop API gets the organizer's text exactly; the guide and lead retrieval trim it and send blanks as null.
            Assert.Equal("{\"Email\":\" ann@example.org \",\"Password\":\" pw \"}", JsonConvert.SerializeObject(new Dalladex.Cloud.Api.Models.Desktop.CredentialsModel(" ann@example.org ", " pw ")));
            var guide = new GuideCredentialsModel(" ann@example.org ", " pw ");
            Assert.Equal("ann@example.org", guide.Email);
            Assert.Equal("pw", guide.Password);
            // The second argument, empty here, ends up as a null ExhibitorCode rather than an
            // empty string.
            Assert.Null(new Dalladex.Cloud.Api.Models.LeadRetrieval.CredentialsModel("ann@example.org", "").ExhibitorCode);
        }

        [Fact]
        public void ResultCodesKeepTheirNumbersAndNames()
        {
            // The enum written by SerializeObject reads back as the same member.
            var result = JsonConvert.DeserializeObject<ApiCommandResult<bool>>(
                JsonConvert.SerializeObject(new ApiCommandResult<bool> { ResultCode = ResultCodes.InvalidCredentials, Data = false }));
            Assert.Equal(ResultCodes.InvalidCredentials, result.ResultCode);
            // A numeric ResultCode maps by value, so 1 reads as ConnectionError.
            Assert.Equal(ResultCodes.ConnectionError, JsonConvert.DeserializeObject<ApiCommandResult<int>>("{\"ResultCode\":1}").ResultCode);
            // A string ResultCode maps by member name, so either JSON form reaches the same enum.
            Assert.Equal(ResultCodes.GeneralError, JsonConvert.DeserializeObject<ApiCommandResult<int>>("{\"ResultCode\":\"GeneralError\"}").ResultCode);
        }
    }
}
