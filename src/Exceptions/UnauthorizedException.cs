/*
 * Exception carrying HttpStatusCode.Unauthorized to ApiException; the parameterless form uses the
 * AccountNotAuthenticated text, the others take a caller's message and optionally an inner
 * exception.
 */
using System;
using System.Net;

namespace Renlerio.Core.Exceptions
{
    public class UnauthorizedException : ApiException
    {
        public UnauthorizedException()
            : base(CoreStrings.AccountNotAuthenticated, HttpStatusCode.Unauthorized)
        {
        }

        public UnauthorizedException(string message)
            : base(message, HttpStatusCode.Unauthorized)
        {
        }

        public UnauthorizedException(string message, Exception innerException)
            : base(message, HttpStatusCode.Unauthorized, innerException)
        {
        }
    }
}
