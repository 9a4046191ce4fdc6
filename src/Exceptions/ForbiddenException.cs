/*
 * Exception carrying HttpStatusCode.Forbidden to ApiException; the parameterless form uses the
 * OperationForbidden text, the others take a caller's message and optionally an inner exception.
 */
using System;
using System.Net;

namespace Renlerio.Core.Exceptions
{
    public class ForbiddenException : ApiException
    {
        public ForbiddenException()
            : base(CoreStrings.OperationForbidden, HttpStatusCode.Forbidden)
        {
        }

        public ForbiddenException(string message)
            : base(message, HttpStatusCode.Forbidden)
        {
        }

        public ForbiddenException(string message, Exception innerException)
            : base(message, HttpStatusCode.Forbidden, innerException)
        {
        }
    }
}
