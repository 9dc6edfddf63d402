// Stand-in for the management server: groups and clients from ManagementServer.xml, topologies in
// memory. With no permissions or translations, it reads no user or locale.
using System.Xml.Linq;
using System.Xml.Serialization;
using AppMsg;
using CvEntitiesMsg;
using EVGuiMsg;

namespace CvMsgCore;

public static class ManagementServer
{
    private static readonly XElement Data = XElement.Load(Path.Combine(AppContext.BaseDirectory, "ManagementServer.xml"));
    private static readonly List<ClientGroupEntity> Groups = Data.Elements().Select(group => new ClientGroupEntity { clientGroupId = (int)group.Attribute("id"), clientGroupName = (string)group.Attribute("name") }).ToList();
    private static readonly ILookup<int, ClientEntity> Members = Data.Descendants("client").ToLookup(client => (int)client.Parent.Attribute("id"), client => new ClientEntity { clientId = (int)client.Attribute("id"), clientName = (string)client.Attribute("name") });
    private static readonly List<FirewallTopology> Topologies = new List<FirewallTopology>();
    private static int lastTopologyId;

    public static string Process(string requestXml, int userId, int localeId)
    {
        GenericResp response = Answer(XElement.Parse(requestXml).Name.LocalName, new StringReader(requestXml));
        StringWriter writer = new StringWriter();
        new XmlSerializer(response.GetType()).Serialize(writer, response);
        return writer.ToString();
    }

    private static GenericResp Answer(string requestType, StringReader xml)
    {
        switch (requestType)
        {
            case nameof(GetAllClientGroupsInTopologyReq):
                return new GetAllFirewallTopologyResp { clientGroups = Groups };
            case nameof(GetAllFirewallTopologyReq):
                return new GetAllFirewallTopologyResp { firewallTopologies = Topologies };
            case nameof(CreateFirewallTopologyReq):
                FirewallTopology created = Read<CreateFirewallTopologyReq>(xml)?.firewallTopology;
                if (string.IsNullOrWhiteSpace(created?.topologyEntity?.topologyName))
                    return Refuse<CreateFirewallTopologyResp>("A topology needs a name.");
                if (!NameGroups(created))
                    return Refuse<CreateFirewallTopologyResp>("No client group has that id.");
                created.topologyEntity.topologyId = ++lastTopologyId;
                Topologies.Add(created);
                return new CreateFirewallTopologyResp { topology = created.topologyEntity };
            case nameof(GetFirewallTopologyDetailsReq):
                FirewallTopology found = Find(Read<GetFirewallTopologyDetailsReq>(xml).topology);
                return found == null ? Refuse<GetFirewallTopologyDetailsResp>("No topology has that id.") : new GetFirewallTopologyDetailsResp { topologyInfo = found };
            case nameof(UpdateFirewallTopologyReq):
                FirewallTopology update = Read<UpdateFirewallTopologyReq>(xml)?.firewallTopology;
                int index = update == null ? -1 : Topologies.IndexOf(Find(update.topologyEntity));
                if (index < 0)
                    return Refuse<UpdateFirewallTopologyResp>("The request names no known topology.");
                if (!NameGroups(update))
                    return Refuse<UpdateFirewallTopologyResp>("No client group has that id.");
                Topologies[index] = update;
                return new UpdateFirewallTopologyResp();
            case nameof(DeleteFirewallTopologyReq):
                bool deleted = Topologies.Remove(Find(Read<DeleteFirewallTopologyReq>(xml).topology));
                return deleted ? new DeleteFirewallTopologyResp() : Refuse<DeleteFirewallTopologyResp>("No topology has that id.");
            case nameof(PushFirewallReq):
                PushFirewallReq push = Read<PushFirewallReq>(xml);
                List<ClientEntity> pushed = ClientsOf(push.topoInfo?.clientGroups).FindAll(client => push.topoInfo != null || client.clientId == push.fromClient?.id);
                return pushed.Count == 0 ? Refuse<PushFirewallResp>("No client to push to.") : new PushFirewallResp { clients = pushed };
            case nameof(PushFirewallConfigurationRequest):
                List<ClientEntity> listed = Read<PushFirewallConfigurationRequest>(xml).clients.ConvertAll(entry => ClientsOf(null).Find(client => client.clientId == entry.clientId));
                return listed.Contains(null) ? Refuse<PushFirewallConfigurationResponse>("No client has that id.") : new PushFirewallConfigurationResponse { clients = listed };
            case nameof(GetFirewallEnabledEntitiesReq):
                List<ClientGroupEntity> enabled = Topologies.SelectMany(topology => topology.clientGroups).DistinctBy(group => group.clientGroupId).ToList();
                return new GetFirewallEnabledEntitiesResp { clientGroups = enabled, clients = ClientsOf(enabled) };
            case nameof(GetFirewallConfigSummaryReq):
                int clientId = Read<GetFirewallConfigSummaryReq>(xml).client.clientId;
                GetFirewallConfigSummaryResp summary = new GetFirewallConfigSummaryResp { client = ClientsOf(null).Find(client => client.clientId == clientId) };
                summary.firewallTopologies = Topologies.FindAll(topology => ClientsOf(topology.clientGroups).Exists(client => client.clientId == clientId));
                return summary.client == null ? Refuse<GetFirewallConfigSummaryResp>("No client has that id.") : summary;
            case nameof(GetNetworkPropertiesForClientGroupsReq):
                ClientGroupEntity wanted = Read<GetNetworkPropertiesForClientGroupsReq>(xml).group;
                List<FirewallTopology> holding = Topologies.FindAll(topology => wanted == null || topology.clientGroups.Exists(group => group.clientGroupId == wanted.clientGroupId));
                return new GetNetworkPropertiesForClientGroupsResp { firewallTopologies = holding };
            default:
                throw new NotSupportedException(requestType);
        }
    }

    private static T Read<T>(StringReader xml)
    {
        return (T)new XmlSerializer(typeof(T)).Deserialize(xml);
    }

    private static T Refuse<T>(string reason) where T : GenericResp, new()
    {
        return new T { errorCode = 1, errorMessage = reason };
    }

    private static FirewallTopology Find(FWTopologyEntity entity)
    {
        return Topologies.Find(topology => topology.topologyEntity.topologyId == entity.topologyId);
    }

    // False when one of the groups doesn't exist.
    private static bool NameGroups(FirewallTopology topology)
    {
        topology.clientGroups = topology.clientGroups.ConvertAll(group => Groups.Find(named => named.clientGroupId == group.clientGroupId));
        return !topology.clientGroups.Contains(null);
    }

    // The clients of the given groups, or of every group for null, each once.
    private static List<ClientEntity> ClientsOf(List<ClientGroupEntity> groups)
    {
        return (groups ?? Groups).SelectMany(group => Members[group.clientGroupId]).DistinctBy(client => client.clientId).ToList();
    }
}
