using System;
using System.Net;

namespace Rain
{
    /// <summary>
    /// Result of one HTTP call to the server: the status code, the response body and, when the
    /// call failed, the exception.
    /// </summary>
    public class CallRet
    {
        public HttpStatusCode StatusCode { get; set; }
        public string Response { get; set; }
        public Exception Exception { get; set; }

        public bool OK
        {
            get { return (int)StatusCode >= 200 && (int)StatusCode < 300; }
        }

        public CallRet(HttpStatusCode statusCode, string response)
        {
            StatusCode = statusCode;
            Response = response;
        }

        public CallRet(HttpStatusCode statusCode, Exception e)
        {
            StatusCode = statusCode;
            Exception = e;
            Response = e.Message;
        }
    }
}
