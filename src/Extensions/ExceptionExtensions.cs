/*
 * Joins an exception's message with the message of each inner exception, outermost first,
 * separated by two spaces, for example "Save failed  Timeout".
 */
using System;
using System.Text;

namespace Renlerio.Core.Extensions
{
    public static class ExceptionExtensions
    {
        public static string GetCombinedMessage(this Exception exception)
        {
            StringBuilder msg = new StringBuilder(exception.Message);

            for (Exception ex = exception.InnerException; ex != null; ex = ex.InnerException)
            {
                msg.Append("  ");
                msg.Append(ex.Message);
            }

            return msg.ToString();
        }
    }
}
