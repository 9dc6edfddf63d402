/*
 * An error enum with one value, and an exception that keeps only its message.
 */
namespace GALLANIX.WebServer.Handlers;

public enum HandlerError
{
    ProcessingError
}

public class HandlerException : Exception
{
    public HandlerException(HandlerError error, int errorCode, string message) : base(message)
    {
    }
}
