/*
 * Typed firewall calls built on CVWebHandlerBase.ProcessMessage. One generic form takes the
 * response type from the caller, and the other derives it from the request type's name. The named
 * methods fix a message pair, and the two that take no user or locale send 0 for both.
 */
using AppMsg;
using EVGuiMsg;

namespace GALLANIX.WebServer.Handlers;

public class CVWebHandlerFirewall : CVWebHandlerBase
{
    public TResp ProcessRequestForFirewallTopology<TReq, TResp>(TReq request, int userId, int localeId)
    {
        return (TResp)ProcessMessage(request, typeof(TReq), typeof(TResp), userId, localeId);
    }

    // Answers an XxxReq with the XxxResp beside it. TReq gives the type, so a null request goes too.
    public object ProcessRequestForFirewallTopology<TReq>(TReq request, int userId, int localeId)
    {
        // Cuts three characters and appends Resp, so EVGuiMsg.GetFirewallConfigSummaryReq resolves
        // to EVGuiMsg.GetFirewallConfigSummaryResp. This works only for names ending in Req whose
        // Resp type sits in the same assembly; otherwise GetType gives null.
        Type responseType = typeof(TReq).Assembly.GetType(typeof(TReq).FullName[..^3] + "Resp");
        return ProcessMessage(request, typeof(TReq), responseType, userId, localeId);
    }

    public PushFirewallConfigurationResponse PushNetworkConfiguration(PushFirewallConfigurationRequest request, int userId, int localeId)
    {
        return ProcessRequestForFirewallTopology<PushFirewallConfigurationRequest, PushFirewallConfigurationResponse>(request, userId, localeId);
    }

    // Sent without a user.
    public GetFirewallEnabledEntitiesResp GetFirewallEnabledEntitiesResp()
    {
        return (GetFirewallEnabledEntitiesResp)ProcessRequestForFirewallTopology(new GetFirewallEnabledEntitiesReq(), 0, 0);
    }

    public GetFirewallConfigSummaryResp ProcessFirewallSummary(GetFirewallConfigSummaryReq request)
    {
        return (GetFirewallConfigSummaryResp)ProcessRequestForFirewallTopology(request, 0, 0);
    }
}
