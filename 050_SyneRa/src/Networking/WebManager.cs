/*
 * Fetches a URL over HTTP either as text or into a local file and reports the outcome as a
 * TelnerenWebRequestErrors value. Each public call first runs OpenSession, which stores a new
 * request in the shared _webRequest field, and then reads the response from that field. Calls on
 * one instance must not overlap, because a second OpenSession replaces the request the first call
 * is reading.
 */
using System;
using System.IO;
using System.Net;
using SyneRa.Exceptions;

namespace SyneRa.Networking {
  public class WebManager
    {
        private WebRequest _webRequest;
        protected static string ApplicationPolicy = "Web Manager Policy";

        private TelnerenWebRequestErrors OpenSession(string url)
        {
            var retVal = TelnerenWebRequestErrors.None;
            try
            {
                // For a non-HTTP scheme such as file, the as cast leaves _webRequest null, and
                // callers then return None with no content. A malformed URL throws and maps to
                // InternetConnectionNotAvailable.
                _webRequest = WebRequest.Create(url) as HttpWebRequest;
            }
            catch (Exception ex)
            {
                retVal = TelnerenWebRequestErrors.InternetConnectionNotAvailable;
                if (ex.HandleException())
                    throw;
            }
            return retVal;
        }

        public TelnerenWebRequestErrors GetHttpResponse(string url, out string response)
        {
            {
                response = string.Empty;
                var retVal = OpenSession(url);
                try
                {
                    if (retVal != TelnerenWebRequestErrors.None) return retVal;
                    if (_webRequest == null) return retVal;
                    using (var wrs = _webRequest.GetResponse() as HttpWebResponse)
                    {
                        using (var stream = wrs.GetResponseStream())
                        {
                            if (stream == null) return retVal;
                            using (var reader = new StreamReader(stream))
                            {
                                response = reader.ReadToEnd();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    retVal = TelnerenWebRequestErrors.OpeningWebPage;
                    // This path never rethrows, whatever HandleException returns. The response
                    // stays empty because it is assigned only after ReadToEnd completes.
                    ex.HandleException();
                }
                return retVal;
            }
        }

        public TelnerenWebRequestErrors GetHttpImage(string url, string imagePath) 
        {
            // A missing target path is reported as OpeningWebPage before any request is made.
            if (string.IsNullOrEmpty(imagePath))
                return TelnerenWebRequestErrors.OpeningWebPage;
            var retVal = OpenSession(url);
            try
            {
                if (retVal != TelnerenWebRequestErrors.None) return retVal;
                if (_webRequest == null) return retVal;
                using (var wrs = _webRequest.GetResponse() as HttpWebResponse)
                {
                    if (wrs == null)
                    {
                        retVal = TelnerenWebRequestErrors.OpeningWebPage;
                        return retVal;
                    }
                    using (var stream = wrs.GetResponseStream())
                    {
                        if (stream == null) 
                            return retVal;
                        using (var outStream = File.Create(imagePath))
                        {
                            // File.Create overwrites any existing file, and the loop copies until
                            // Read returns 0. A 2500-byte image is written as 1024, 1024 and 452
                            // bytes.
                            var buffer = new byte[1024];
                            int length;
                            // Read from the remote server and write to a local file
              #pragma warning disable 219
                            while ((length = stream.Read(buffer, 0, buffer.Length)) > 0)
                            {
                                outStream.Write(buffer, 0, length);
                            }
              #pragma warning restore 219
                              }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike GetHttpResponse, this rethrows when HandleException returns true, and a
                // failure mid-copy leaves a partly written file.
                retVal = TelnerenWebRequestErrors.OpeningWebPage;
                if (ex.HandleException())
                    throw;
            }
            return retVal;
        }
    }
}
