/*
 * Integration tests that start the app in memory through WebApplicationFactory and call its HTTP
 * endpoints with JSON. Each case first creates two topologies and sends one call, optionally
 * followed by a GET. It then matches the reply against a regular expression in which {id} is the
 * first topology's id.
 */
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;

namespace WebServer.Tests;

public class FirewallTests : IClassFixture<WebApplicationFactory<Program>>
{
    /// <summary>
    /// Matches a refusal: error code 1 with a non-empty message, as JSON text.
    /// </summary>
    private const string Refused = "\"errorCode\":1,\"errorMessage\":\".+\"";
    private readonly HttpClient client;

    public FirewallTests(WebApplicationFactory<Program> factory)
    {
        client = factory.CreateClient();
    }

    // A call is a method, a URL and, where it has one, a body.
    private async Task<string> Send(string call)
    {
        // Splitting at most twice keeps the spaces inside a JSON body. "PUT /x " gives an empty
        // third part, so that call sends an empty JSON body rather than no body.
        string[] parts = call.Split(' ', 3);
        HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(parts[0]), parts[1]);
        request.Content = parts.Length < 3 ? null : new StringContent(parts[2], null, "application/json");
        // Any non-success status fails the test here, so refusals must come back as successful
        // replies whose body holds the error code.
        return await (await client.SendAsync(request)).EnsureSuccessStatusCode().Content.ReadAsStringAsync();
    }

    private async Task<string> Create(string name, params int[] groups)
    {
        string groupList = string.Join(",", groups.Select(group => "{\"clientGroupId\":" + group + "}"));
        string body = "{\"firewallTopology\":{\"topologyEntity\":{\"topologyName\":\"" + name + "\"},\"clientGroups\":[" + groupList + "]}}";
        // The first run of digits in the reply is taken as the id, so the reply must show the id
        // before any other number.
        return Regex.Match(await Send("POST /FirewallTopology " + body), "\\d+").Value;
    }

    // Each call follows new topologies "held" of groups 1 and 2 (clients 1 to 3), whose id is {id},
    // and "apart" of group 3; where a GET follows the call, its reply is checked.
    [Theory]
    [InlineData("GET /FirewallTopologyEligibleClientGroups", null, "web.*database.*backup")]
    [InlineData("POST /FirewallTopology {}", null, Refused)]
    [InlineData("GET /FirewallTopology", null, "{id},\"topologyName\":\"held\"},\"clientGroups\":\\[{\"clientGroupId\":1,\"clientGroupName\":\"web\"")]
    [InlineData("GET /FirewallTopology/{id}", null, "\"topologyInfo\":{\"topologyEntity\":{\"topologyId\":{id},")]
    [InlineData("GET /FirewallTopology/0", null, Refused)]
    [InlineData("PUT /FirewallTopology/{id} {\"firewallTopology\":{\"topologyEntity\":{\"topologyId\":999,\"topologyName\":\"after\"},\"clientGroups\":[{\"clientGroupId\":3}]}}", "GET /FirewallTopology/{id}", "after.*backup")]
    [InlineData("PUT /FirewallTopology/{id} ", null, Refused)]
    [InlineData("DELETE /FirewallTopology/{id}", "GET /FirewallTopology", "^(?!.*\"topologyId\":{id},)")]
    [InlineData("POST /FirewallTopology/{id}/Push", null, ":\\[{\"clientId\":1,\"clientName\":\"web01\"},{\"clientId\":2,\"clientName\":\"web02\"},{\"clientId\":3,\"clientName\":\"db01\"}]")]
    [InlineData("POST /PushNetworkConf {\"fromClient\":{\"id\":3}}", null, ":\\[{\"clientId\":3,\"clientName\":\"db01\"}]")]
    [InlineData("POST /PushNetworkConfiguration {\"clients\":[{\"clientId\":2},{\"clientId\":4}]}", null, "web02.*backup01")]
    [InlineData("GET /GetFirewallEnabledEntities", null, "database.*backup.*db01.*backup02")]
    [InlineData("GET /FirewallSummary/3", null, "^(?!.*apart).*db01.*\"topologyId\":{id},")]
    [InlineData("GET /ClientGroupNetworkProperties?clientGroupId=2", null, "^(?!.*apart).*\"topologyId\":{id},")]
    [InlineData("GET /ClientGroupNetworkProperties", null, "\"topologyId\":{id},.*apart")]
    public async Task EndpointAnswers(string call, string followingGet, string expected)
    {
        string id = await Create("held", 1, 2);
        // The second topology must get a different id, so that cases can tell "held" from "apart".
        Assert.NotEqual(id, await Create("apart", 3));
        string reply = await Send(call.Replace("{id}", id));
        if (followingGet != null)
            reply = await Send(followingGet.Replace("{id}", id));
        // The pattern may match anywhere in the reply; the ^(?!...) cases assert that some text is
        // absent.
        Assert.Matches(expected.Replace("{id}", id), reply);
    }
}
