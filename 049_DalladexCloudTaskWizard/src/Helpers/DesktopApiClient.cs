/*
 * Wraps the desktop web API. Each public method names an API command, adds its query parameters,
 * and blocks on one shared helper. The helper posts the credentials as JSON and turns the JSON
 * reply into an ApiCommandResult. The helper does not throw; failures come back as result codes,
 * with Data left at the default each wrapper supplies.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Dalladex.Cloud.Api.Models;
using Dalladex.Cloud.Api.Models.Desktop;
using SyneRa;
using SyneRa.Exceptions;
using Newtonsoft.Json;

namespace Dalladex.Cloud.TaskWizard.Helpers
{
    public static class DesktopApiClient
    {
        private const string DefaultUriBase = "https://www.registration-service.example/api/desktop/v1/";
        // The appSettings item DesktopApiUriBase, when set, points the client at another address.
        private static string UriBase => ConfigurationHelper.GetAppSettingsItem("DesktopApiUriBase") is string uriBase && uriBase.Length > 0 ? uriBase : DefaultUriBase;

        /// <summary>
        /// Data defaults to false, so any failure also reads as invalid credentials.
        /// </summary>
        public static ApiCommandResult<bool> AreCredentialsValid(string email, string password)
        {
            // Waits on the task with .Result. The helper's ConfigureAwait(false) means the
            // continuation does not need the caller's synchronization context.
            return ExecuteApiCall("AreCredentialsValid", false, email, password).Result;
        }

        public static ApiCommandResult<IEnumerable<EventModel>> GetEvents(string email, string password)
        {
            return ExecuteApiCall<IEnumerable<EventModel>>("GetEvents", null, email, password).Result;
        }

        public static ApiCommandResult<EventModel> GetEvent(string email, string password, int eventId)
        {
            // Invariant culture keeps the id free of culture-specific formatting in the query
            // string.
            var eventIdParam = new KeyValuePair<string, string>("eventId", eventId.ToString(CultureInfo.InvariantCulture));
            return ExecuteApiCall<EventModel>("GetEvent", null, email, password, eventIdParam).Result;
        }

        /// <summary>
        /// lastRetrievedIdNumber is sent as given, including -1 when nothing is stored yet.
        /// </summary>
        public static ApiCommandResult<List<List<string>>> GetAttendees(string email, string password, int eventId, int lastRetrievedIdNumber)
        {
            var eventIdParam = new KeyValuePair<string, string>("eventId", eventId.ToString(CultureInfo.InvariantCulture));
            var lastRetrievedIdNumberParam = new KeyValuePair<string, string>("lastRetrievedIdNumber", lastRetrievedIdNumber.ToString(CultureInfo.InvariantCulture));
            return ExecuteApiCall<List<List<string>>>("GetAttendees", null, email, password, eventIdParam, lastRetrievedIdNumberParam).Result;
        }

        public static ApiCommandResult<int> GetAttendeeCount(string email, string password, int eventId, int lastRetrievedIdNumber)
        {
            var eventIdParam = new KeyValuePair<string, string>("eventId", eventId.ToString(CultureInfo.InvariantCulture));
            var lastRetrievedIdNumberParam = new KeyValuePair<string, string>("lastRetrievedIdNumber", lastRetrievedIdNumber.ToString(CultureInfo.InvariantCulture));
            // Data defaults to 0 when the call fails.
            return ExecuteApiCall("GetAttendeeCount", 0, email, password, eventIdParam, lastRetrievedIdNumberParam).Result;
        }

        private static async Task<ApiCommandResult<T>> ExecuteApiCall<T>(string command, T defaultValue, string email, string password, params KeyValuePair<string, string>[] queryStringParams)
        {
            var apiCommandResult = new ApiCommandResult<T>() { Data = defaultValue };

            // Missing command or credentials return InvalidParameter without sending a request.
            if (string.IsNullOrEmpty(command) || string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
            {
                // invalid arguments
                apiCommandResult.ResultCode = ResultCodes.InvalidParameter;
                return apiCommandResult;
            }

            try
            {
                // Adds TLS 1.1 and 1.2 to the process-wide allowed protocols and keeps any that
                // are already enabled.
                System.Net.ServicePointManager.SecurityProtocol |= System.Net.SecurityProtocolType.Tls11 | System.Net.SecurityProtocolType.Tls12;
                using (var client = new HttpClient())
                {
                    // UriBase is read on every call, so a changed setting applies to the next
                    // request.
                    client.BaseAddress = new Uri(UriBase);
                    client.DefaultRequestHeaders.Accept.Clear();
                    client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

                    client.Timeout = TimeSpan.FromMinutes(1); // 60 seconds timeout

                    // formulate the url
                    var url = command;
                    if (queryStringParams != null && queryStringParams.Length > 0)
                    {
                        for (var i = 0; i < queryStringParams.Length; i++)
                        {
                            var qsParam = queryStringParams[i];
                            // Example: eventId 7 and lastRetrievedIdNumber -1 give
                            // "GetAttendees?eventId=7&lastRetrievedIdNumber=-1".
                            var sep = (i == 0) ? "?" : "&";
                            url += sep + qsParam.Key + "=" + qsParam.Value;
                        }
                    }

                    // encode it
                    url = Uri.EscapeUriString(url);

                    var credentials = new CredentialsModel(email, password);
                    var jsonCredentials = JsonConvert.SerializeObject(credentials);
                    // Encoding.Unicode sends the credentials body as UTF-16.
                    var postData = new StringContent(jsonCredentials, Encoding.Unicode, "application/json");

                    // send the request
                    var response = await client.PostAsync(url, postData).ConfigureAwait(false);
                    // Any non-success HTTP status becomes GeneralError, and Data stays at its
                    // default.
                    if (!response.IsSuccessStatusCode)
                    {
                        // web-server returned an error
                        apiCommandResult.ResultCode = ResultCodes.GeneralError;
                        return apiCommandResult;
                    }

                    var responseBody = response.Content.ReadAsStringAsync().Result;
                    // The reply body is deserialized straight into T: a bool, an int, an event, a
                    // list of events, or rows of strings with the header first.
                    apiCommandResult.Data = JsonConvert.DeserializeObject<T>(responseBody);
                    apiCommandResult.ResultCode = ResultCodes.Success;
                    return apiCommandResult;
                    
                }
            }
            catch (Exception ex)
            {
                ex.HandleException();
                // Network failures, the one-minute timeout and JSON errors all end here as
                // ConnectionError.
                apiCommandResult.ResultCode = ResultCodes.ConnectionError;
                return apiCommandResult;
            }
        }
    }
}
