/*
 * Writes a severity label and the exception's full text, stack trace included, to standard error.
 */
using GALLANIX.WebServer.Global;

namespace GALLANIX.WebServer.Global
{
    public enum Severity
    {
        Error
    }
}

namespace GALLANIX.WebServer.Utils
{
    public static class Logger
    {
        public static void Write(Severity severity, Exception exception)
        {
            Console.Error.WriteLine(severity + ": " + exception);
        }
    }
}
