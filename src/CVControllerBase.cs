/*
 * Base for API controllers that takes the per-request WebSessionInfo from the request's services
 * and passes a request object, with a response type the caller picks, to
 * CVWebHandlerBase.ProcessMessage.
 */
using Microsoft.AspNetCore.Mvc;
using GALLANIX.WebServer.Services;
using GALLANIX.WebServer.Handlers;

namespace GALLANIX.WebServer.Controllers;

public abstract class CVControllerBase : ControllerBase
{
    protected WebSessionInfo WebSessionInfo { get; }

    public CVControllerBase(IServiceProvider provider)
    {
        WebSessionInfo = provider.GetRequiredService<WebSessionInfo>();
    }

    /// <summary>
    /// The request's runtime type chooses the XML serializer, so a null request throws here before
    /// anything is sent.
    /// </summary>
    protected object ProcessMessage(object request, Type responseType, int userId, int localeId)
    {
        return CVWebHandlerBase.ProcessMessage(request, request.GetType(), responseType, userId, localeId);
    }
}
