// Stand-in for the sign-in service: one session of the local user admin (id 1), in locale 0.
namespace GALLANIX.WebServer.Services;

public class WebSessionInfo
{
    public int LocaleId { get; }

    public void GetLoggedInUserInfo(out Guid sessionId, out int userId, out string userName)
    {
        sessionId = Guid.Empty;
        userId = 1;
        userName = "admin";
    }
}
