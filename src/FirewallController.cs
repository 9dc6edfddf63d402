/*
 * Exposes HTTP endpoints for firewall topologies, client-group network properties, firewall
 * summaries and network configuration pushes. Each action builds a request message, filling ids
 * from the route or query string, then hands it to a new CVWebHandlerFirewall or to the base
 * ProcessMessage, and wraps the result in Ok. The user id and locale are read from the web session
 * once, in the constructor, and most actions pass them on with the request. Pushing a stored
 * topology takes two handler calls: one fetches the topology details, and the next sends a push
 * request built from them.
 */
using System;

using Microsoft.AspNetCore.Mvc;
using GALLANIX.WebServer.Services;
using GALLANIX.WebServer.Handlers;

using CvEntitiesMsg;
using EVGuiMsg;
using AppMsg;
using CvMsgCore;
using System.ComponentModel.DataAnnotations;
using System.Xml.Serialization;
using GALLANIX.WebServer.Utils;
using GALLANIX.WebServer.Global;

namespace GALLANIX.WebServer.Controllers
{
    public class FirewallController : CVControllerBase
    {
        /// <summary>
        /// Set in the constructor and reused by the actions. GetFirewallEnabledEntities and
        /// GetFirewallSummary do not pass these values to the handler.
        /// </summary>
        private int LoggedInUserId;
        private string LoggedInUsername;
        private int CurrentLocaleId;

        public FirewallController(IServiceProvider provider) : base(provider)
        {
            // The session id is only needed to fill the out parameter, and it is not kept.
            Guid sessionId;
            this.WebSessionInfo.GetLoggedInUserInfo(out sessionId, out LoggedInUserId, out LoggedInUsername);

            CurrentLocaleId = WebSessionInfo.LocaleId;
        }

        [HttpGet("FirewallTopologyEligibleClientGroups")]
        public IActionResult GetAllClientGroupsInTopology()
        {
            GetAllClientGroupsInTopologyReq request = new GetAllClientGroupsInTopologyReq();
            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            // The request carries no fields, and the explicit type arguments name the response
            // type the handler should produce.
            return Ok(handlerFirewall.ProcessRequestForFirewallTopology<GetAllClientGroupsInTopologyReq, GetAllFirewallTopologyResp>(request, LoggedInUserId, CurrentLocaleId));
        }

        [HttpPost("FirewallTopology")]
        public IActionResult CreateFirewallTopology([FromBody][AllowNull] CreateFirewallTopologyReq request)
        {
            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            // Because of AllowNull, a missing body reaches the handler as a null request,
            // unchanged.
            return Ok(handlerFirewall.ProcessRequestForFirewallTopology<CreateFirewallTopologyReq, CreateFirewallTopologyResp>(request, LoggedInUserId, CurrentLocaleId));
        }

        [HttpGet("FirewallTopology")]
        public IActionResult GetAllFirewallTopology()
        {
            GetAllFirewallTopologyReq request = new GetAllFirewallTopologyReq();
            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            return Ok(handlerFirewall.ProcessRequestForFirewallTopology<GetAllFirewallTopologyReq, GetAllFirewallTopologyResp>(request, LoggedInUserId, CurrentLocaleId));
        }

        [HttpGet("FirewallTopology/{topologyId}")]
        public IActionResult GetFirewallTopology(int topologyId)
        {
            GetFirewallTopologyDetailsReq request = new GetFirewallTopologyDetailsReq();
            request.topology = new FWTopologyEntity();
            request.topology.topologyId = topologyId;

            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            return Ok(handlerFirewall.ProcessRequestForFirewallTopology<GetFirewallTopologyDetailsReq, GetFirewallTopologyDetailsResp>(request, LoggedInUserId, CurrentLocaleId));
        }

        [HttpPut("FirewallTopology/{topologyId}")]
        public IActionResult UpdateFirewallTopology(int topologyId, [FromBody][AllowNull] UpdateFirewallTopologyReq request)
        {
            // The route id overwrites any id in the body. For example, a PUT to FirewallTopology/7
            // whose body names topology 3 reaches the handler as topology 7. A missing
            // topologyEntity is created so the id has somewhere to go. If the request or
            // firewallTopology is null, nothing is set and the request is forwarded as it is.
            if (request != null && request.firewallTopology != null)
            {
                if (request.firewallTopology.topologyEntity == null)
                    request.firewallTopology.topologyEntity = new FWTopologyEntity();
                request.firewallTopology.topologyEntity.topologyId = topologyId;
            }
            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            return Ok(handlerFirewall.ProcessRequestForFirewallTopology(request, LoggedInUserId, CurrentLocaleId));
        }

        [HttpDelete("FirewallTopology/{topologyId}")]
        public IActionResult DeleteFirewallTopology(int topologyId)
        {
            DeleteFirewallTopologyReq request = new DeleteFirewallTopologyReq();
            request.topology = new FWTopologyEntity();
            request.topology.topologyId = topologyId;

            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            return Ok(handlerFirewall.ProcessRequestForFirewallTopology(request, LoggedInUserId, CurrentLocaleId));
        }

        [HttpPost("FirewallTopology/{topologyId}/Push")]
        public IActionResult PushFirewallTopology(int topologyId)
        {
            // First step of the push: load the stored topology, because the push request needs its
            // topologyInfo.
            GetFirewallTopologyDetailsReq detailsReq = new GetFirewallTopologyDetailsReq();
            detailsReq.topology = new FWTopologyEntity();
            detailsReq.topology.topologyId = topologyId;

            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            // The handler result is cast with as, so detailsResp is null if the handler returns
            // any other type.
            GetFirewallTopologyDetailsResp detailsResp
                = handlerFirewall.ProcessRequestForFirewallTopology(detailsReq, LoggedInUserId, CurrentLocaleId)
                as GetFirewallTopologyDetailsResp;

            // Second step: a push request that carries a client detail with id 0 and the topology
            // info loaded above.
            PushFirewallReq request = new PushFirewallReq();
            request.fromClient = new ClientDetail();
            request.fromClient.id = 0;
            request.topoInfo = detailsResp.topologyInfo;

            return Ok(new CVWebHandlerFirewall().ProcessRequestForFirewallTopology(request, LoggedInUserId, CurrentLocaleId));
        }

        [HttpPost("PushNetworkConf")]
        public IActionResult PushNetworkConfiguration([FromBody] PushFirewallReq request)
        {
            // The preset response is replaced by the ProcessMessage result, which becomes null if
            // it is not a PushFirewallResp. Any exception is logged and rethrown as a
            // HandlerException with ProcessingError, code 1 and the original message.
            PushFirewallResp response = new PushFirewallResp();
            try
            {
                // Unlike the topology actions, this goes through the base ProcessMessage, with the
                // expected response type given explicitly.
                response = ProcessMessage(request, typeof(PushFirewallResp), LoggedInUserId, CurrentLocaleId) as PushFirewallResp;
            }
            catch (Exception ex)
            {
                Logger.Write(Severity.Error, ex);
                throw new HandlerException(HandlerError.ProcessingError, 1, ex.Message);
            }

            return Ok(response);
        }

        /// <summary>
        /// Push network configuration
        /// </summary>
        [HttpPost("PushNetworkConfiguration")]
        public IActionResult PushNetworkConfiguration([FromBody]PushFirewallConfigurationRequest request)
        {
            // Shares its method name with the action above, but the two differ in route and
            // request type. This one calls the handler's own PushNetworkConfiguration and wraps
            // errors in the same way.
            PushFirewallConfigurationResponse response = new PushFirewallConfigurationResponse();
            try
            {
                CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
                response = handlerFirewall.PushNetworkConfiguration(request, LoggedInUserId, CurrentLocaleId);                
            }
            catch (Exception ex)
            {
                Logger.Write(Severity.Error, ex);
                throw new HandlerException(HandlerError.ProcessingError, 1, ex.Message);
            }
            return Ok(response);
        }

        [HttpGet("GetFirewallEnabledEntities")]
        public IActionResult GetFirewallEnabledEntities()
        {
            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            // No user id or locale is passed, so the handler gets no session context from this
            // action.
            return Ok(handlerFirewall.GetFirewallEnabledEntitiesResp());
        }

        [HttpGet("FirewallSummary/{clientId}")]
        public IActionResult GetFirewallSummary([CVEntity(EntityType.CLIENT)]int clientId)
        {
            // The client id from the route goes into a ClientEntity on the request.
            GetFirewallConfigSummaryReq request = new GetFirewallConfigSummaryReq();
            request.client = new ClientEntity();
            request.client.clientId = clientId;

            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            // Only the request is passed, without the user id or locale.
            return Ok(handlerFirewall.ProcessFirewallSummary(request));
        }

        [HttpGet("ClientGroupNetworkProperties")]
        public IActionResult GetClientGroupNetworkProperties([FromQuery] int clientGroupId)
        {
            GetNetworkPropertiesForClientGroupsReq request = new GetNetworkPropertiesForClientGroupsReq();
            // Only a positive id attaches a group. A query of clientGroupId=5 sends a group with
            // id 5. A query of 0, a negative value or no parameter at all (which binds to 0) sends
            // the request with group left null.
            if (clientGroupId > 0)
            {
                request.group = new ClientGroupEntity();
                request.group.clientGroupId = clientGroupId;
            }
            
            CVWebHandlerFirewall handlerFirewall = new CVWebHandlerFirewall();
            return Ok(handlerFirewall.ProcessRequestForFirewallTopology<GetNetworkPropertiesForClientGroupsReq, GetNetworkPropertiesForClientGroupsResp>(request, LoggedInUserId, CurrentLocaleId));
        }
    }
}
