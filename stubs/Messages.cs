// Stand-in for the management server's message library.
using CvEntitiesMsg;
using CvMsgCore;
using AppMsg;

namespace CvMsgCore
{
    public class GenericResp
    {
        public int errorCode { get; set; }
        public string errorMessage { get; set; }
    }
}

namespace CvEntitiesMsg
{
    public enum EntityType
    {
        CLIENT
    }

    public class FWTopologyEntity
    {
        public int topologyId { get; set; }
        public string topologyName { get; set; }
    }

    public class ClientEntity
    {
        public int clientId { get; set; }
        public string clientName { get; set; }
    }

    public class ClientGroupEntity
    {
        public int clientGroupId { get; set; }
        public string clientGroupName { get; set; }
    }
}

namespace AppMsg
{
    public class ClientDetail
    {
        public int id { get; set; }
    }

    public class PushFirewallConfigurationRequest
    {
        public List<ClientEntity> clients { get; set; }
    }

    public class PushFirewallConfigurationResponse : GenericResp
    {
        public List<ClientEntity> clients { get; set; }
    }
}

namespace EVGuiMsg
{
    public class FirewallTopology
    {
        public FWTopologyEntity topologyEntity { get; set; }
        public List<ClientGroupEntity> clientGroups { get; set; }
    }

    public class GetAllClientGroupsInTopologyReq
    {
    }

    public class GetAllFirewallTopologyReq
    {
    }

    public class GetAllFirewallTopologyResp : GenericResp
    {
        public List<FirewallTopology> firewallTopologies { get; set; }
        public List<ClientGroupEntity> clientGroups { get; set; }
    }

    public class CreateFirewallTopologyReq
    {
        public FirewallTopology firewallTopology { get; set; }
    }

    public class CreateFirewallTopologyResp : GenericResp
    {
        public FWTopologyEntity topology { get; set; }
    }

    public class GetFirewallTopologyDetailsReq
    {
        public FWTopologyEntity topology { get; set; }
    }

    public class GetFirewallTopologyDetailsResp : GenericResp
    {
        public FirewallTopology topologyInfo { get; set; }
    }

    public class UpdateFirewallTopologyReq
    {
        public FirewallTopology firewallTopology { get; set; }
    }

    public class UpdateFirewallTopologyResp : GenericResp
    {
    }

    public class DeleteFirewallTopologyReq
    {
        public FWTopologyEntity topology { get; set; }
    }

    public class DeleteFirewallTopologyResp : GenericResp
    {
    }

    public class PushFirewallReq
    {
        public ClientDetail fromClient { get; set; }
        public FirewallTopology topoInfo { get; set; }
    }

    public class PushFirewallResp : GenericResp
    {
        public List<ClientEntity> clients { get; set; }
    }

    public class GetFirewallEnabledEntitiesReq
    {
    }

    public class GetFirewallEnabledEntitiesResp : GenericResp
    {
        public List<ClientGroupEntity> clientGroups { get; set; }
        public List<ClientEntity> clients { get; set; }
    }

    public class GetFirewallConfigSummaryReq
    {
        public ClientEntity client { get; set; }
    }

    public class GetFirewallConfigSummaryResp : GenericResp
    {
        public ClientEntity client { get; set; }
        public List<FirewallTopology> firewallTopologies { get; set; }
    }

    public class GetNetworkPropertiesForClientGroupsReq
    {
        public ClientGroupEntity group { get; set; }
    }

    public class GetNetworkPropertiesForClientGroupsResp : GenericResp
    {
        public List<FirewallTopology> firewallTopologies { get; set; }
    }
}
