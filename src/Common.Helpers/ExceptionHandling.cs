using System;
using Common.Helpers.Logging;

namespace Common.Helpers.ExceptionHandling
{
    /// <summary>
    /// An error whose message is meant for the user.
    /// </summary>
    public class BusinessLogicCustomException : Exception
    {
        public BusinessLogicCustomException(string message) : base(message) { }

        public BusinessLogicCustomException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// Business-layer policy: logs the exception, keeps a BusinessLogicCustomException as it is and
    /// wraps any other in one with a general message. Returns true: the caller rethrows ex.
    /// </summary>
    public static class BusinessLogicExceptionHandler
    {
        public static bool HandleExcetion(ref Exception ex)
        {
            Logger.LogException(ex);
            if (!(ex is BusinessLogicCustomException))
            {
                ex = new BusinessLogicCustomException("The request could not be completed. Please try again later.", ex);
            }
            return true;
        }
    }

    /// <summary>
    /// User-interface policy: logs the exception and replaces it with one carrying a general
    /// message for the user. Returns true: the exception is handled.
    /// </summary>
    public static class UserInterfaceExceptionHandler
    {
        public static bool HandleExcetion(ref Exception ex)
        {
            Logger.LogException(ex);
            ex = new Exception("Sorry, something went wrong. The error has been logged.", ex);
            return true;
        }
    }
}
