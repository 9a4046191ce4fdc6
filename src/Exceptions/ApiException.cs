using System;
using System.Net;

namespace Renlerio.Core.Exceptions
{
    /// <summary>
    /// An exception that carries the HTTP status of the API response it stands for.
    /// </summary>
    public class ApiException : Exception
    {
        public ApiException()
            : this(HttpStatusCode.InternalServerError)
        {
        }

        public ApiException(HttpStatusCode status)
        {
            Status = status;
        }

        public ApiException(string message, HttpStatusCode status)
            : base(message)
        {
            Status = status;
        }

        public ApiException(string message, HttpStatusCode status, Exception innerException)
            : base(message, innerException)
        {
            Status = status;
        }

        public HttpStatusCode Status { get; set; }

        public string Type { get; set; }
    }
}
