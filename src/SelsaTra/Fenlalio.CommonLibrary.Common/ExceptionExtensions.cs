/*
 * Formats an exception through ToString, which includes type, message, inner exceptions and stack
 * trace.
 */
using System;

namespace Fenlalio.CommonLibrary.Common
{
    public static class ExceptionExtensions
    {
        public static string GetAllMessagesAndStackTrace(this Exception exception)
        {
            return exception.ToString();
        }
    }
}
