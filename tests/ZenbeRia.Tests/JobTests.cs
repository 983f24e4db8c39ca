/*
 * Drives the running service over HTTP, one test per job, and checks both the reply and the
 * ActivityLogs rows each call leaves. Every request carries the user name collector7 and a
 * DeviceID unique to the test, so LogRows picks out only that test's rows although all tests share
 * one service and database. Posting tests put the device id into their account numbers for the
 * same reason, since the branch server keeps every posted item in memory.
 */
using System.Net;
using System.Text;
using System.Text.Json;
using Xunit;

namespace ZenbeRia.Tests;

/// <summary>The jobs of shared/JOBS.md, sent over HTTP to the service as the README starts it.</summary>
public class JobTests(ServiceFixture service) : IClassFixture<ServiceFixture>
{
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own device id.
    /// </summary>
    readonly string device = Guid.NewGuid().ToString("N");

    async Task<(HttpStatusCode Status, string Body)> Send(HttpMethod method, string path, string? json = null)
    {
        var request = new HttpRequestMessage(method, path);
        request.Headers.Add("DeviceID", device);
        request.Headers.Add("UserName", "collector7");
        if (json != null)
            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
        var response = await service.Client.SendAsync(request);
        return (response.StatusCode, await response.Content.ReadAsStringAsync());
    }

    async Task<JsonElement> PostJson(string path, string json) =>
        JsonDocument.Parse((await Send(HttpMethod.Post, path, json)).Body).RootElement;

    static string Member(string area, string branch = ServiceFixture.Branch) =>
        $$"""{"UserId":"u7","AreaCode":"{{area}}","BranchCode":"{{branch}}"}""";

    static string Items(string account, string area, string custId, string branch = ServiceFixture.Branch)
    {
        string item = $$"""{"AccountNumber":"{{account}}","Amount":124.5,"AreaCode":"{{area}}","CustIDNO":"{{custId}}","BranchCode":"{{branch}}","PDate":"2026-12-01T10:00:00"}""";
        // Two identical items are sent, so a successful post reports a count of 2.
        return $"[{item},{item}]";
    }

    /// <summary>
    /// Property names are read in camelCase, the way the branch server writes them.
    /// </summary>
    static string[] Accounts(JsonElement list) =>
        list.EnumerateArray().Select(m => m.GetProperty("accountNumber").GetString()!).ToArray();

    /// <summary>
    /// Expects exactly one row for the device, with columns Action, UserName, Notice, ApiUrl,
    /// StatusCode and BranchUrl, the last being the branch server's address.
    /// </summary>
    void AssertLogged(string action, string notice, string apiUrl) =>
        Assert.Equal([$"{action}|collector7|{notice}|{apiUrl}|OK|{service.BranchUrl}"], service.LogRows(device));

    [Fact]
    public async Task MemberInfo_RelaysTheAreasMembersAndLogsTheCall()
    {
        var members = await PostJson("api/MemberInfo", Member("A2"));

        Assert.Equal(["101-0004", "101-0005"], Accounts(members));
        AssertLogged("Post", "All Active Member Information", "MemberInfo");
    }

    [Fact]
    public async Task CollectableData_RelaysTheAreasDueAccounts()
    {
        var due = await PostJson("api/CollectableData", Member("A1"));

        // The branch server returns only members whose Due is above zero, so this is the due
        // subset of area A1.
        Assert.Equal(["101-0001", "101-0003"], Accounts(due));
        AssertLogged("Get", "", "api/CollectableData");
    }

    [Fact]
    public async Task AllDatabyUser_WrapsTheBranchsAreaDataInResult()
    {
        var all = await PostJson("api/AllDatabyUser", Member("A2"));

        // The branch's reply is nested under result, so members sits one level down.
        Assert.Equal(["101-0004", "101-0005"], Accounts(all.GetProperty("result").GetProperty("members")));
        AssertLogged("Get", "", "api/AllDatabyUser");
    }

    [Fact]
    public async Task Collection_PostsTheItemsToTheBranchAndReturnsItsCount()
    {
        string account = "C-" + device;
        var (_, count) = await Send(HttpMethod.Post, "api/Collection", Items(account, "A1", "1010001"));
        var (_, none) = await Send(HttpMethod.Post, "api/Collection", "[]");

        // The count comes back as the JSON string "2", while an empty list comes back as the bare
        // number 0.
        Assert.Equal("\"2\"", count);
        Assert.Equal("0", none);
        var collections = (await PostJson("api/AllDatabyUser", Member("A1"))).GetProperty("result").GetProperty("collections");
        // Counts only this device's account, since other tests and earlier runs leave their own
        // collections in the branch's memory.
        Assert.Equal(2, Accounts(collections).Count(a => a == account));
        Assert.Contains($"Post|collector7||api/Collection|OK|{service.BranchUrl}", service.LogRows(device));
    }

    [Fact]
    public async Task TeltazoUpay_FindsTheBranchFromTheCustomerId()
    {
        // The customer id 1010004 starts with branch code 101, as the failure test shows by
        // building 9970001 from branch 997.
        var (status, body) = await Send(HttpMethod.Get, "api/TeltazoUpay/1010004");

        Assert.Equal(HttpStatusCode.OK, status);
        var payment = JsonDocument.Parse(body).RootElement;
        Assert.Equal("Jahanara Parvin", payment.GetProperty("member").GetProperty("memberName").GetString());
    }

    [Fact]
    public async Task TeltazoAppCollection_PostsPaymentsToTheBranch()
    {
        string account = "P-" + device;
        var (_, count) = await Send(HttpMethod.Post, "api/TeltazoAppCollection", Items(account, "A2", "1010005"));
        var (_, none) = await Send(HttpMethod.Post, "api/TeltazoAppCollection", "[]");

        Assert.Equal("\"2\"", count);
        Assert.Equal("0", none);
        var (_, body) = await Send(HttpMethod.Get, "api/TeltazoUpay/1010005");
        // The account appears twice under payments for the customer, so both items reached the
        // branch.
        Assert.Equal(2, Accounts(JsonDocument.Parse(body).RootElement.GetProperty("payments")).Count(a => a == account));
        AssertLogged("Post", "", "api/TeltazoAppCollection");
    }

    [Fact]
    public async Task Failures_ComeBackAsTheExceptionAndAreLogged()
    {
        // Branch 997 has no routing row, branch 998 is routed to a port where nothing listens, and
        // 9970001 is a customer id under branch 997.
        var (unknownStatus, unknownBody) = await Send(HttpMethod.Post, "api/MemberInfo", Member("A1", ServiceFixture.UnknownBranch));
        var (silentStatus, silentBody) = await Send(HttpMethod.Post, "api/TeltazoAppCollection",
            Items("S-" + device, "A1", "1010001", ServiceFixture.SilentBranch));
        var (lookupStatus, lookupBody) = await Send(HttpMethod.Get, "api/TeltazoUpay/" + ServiceFixture.UnknownBranch + "0001");
        JsonElement unknown = JsonDocument.Parse(unknownBody).RootElement, silent = JsonDocument.Parse(silentBody).RootElement,
            lookup = JsonDocument.Parse(lookupBody).RootElement;

        // Each failure answers 500 with the exception serialized as JSON, carrying ClassName and
        // Message.
        Assert.All([unknownStatus, silentStatus, lookupStatus], status => Assert.Equal(HttpStatusCode.InternalServerError, status));
        Assert.Equal("System.NullReferenceException", unknown.GetProperty("ClassName").GetString());
        Assert.Contains("HttpRequestException", silent.GetProperty("ClassName").GetString());
        string[] expected =
        [
            $"Post|collector7|{unknown.GetProperty("Message").GetString()}|MemberInfo||",
            $"Post|collector7|{silent.GetProperty("Message").GetString()}|api/TeltazoAppCollection||",
            $"Get|collector7|{lookup.GetProperty("Message").GetString()}|api/TeltazoUpay||",
        ];
        // Failed calls log the exception message as Notice and leave StatusCode and BranchUrl
        // empty, and the rows must match in the order of the calls.
        Assert.Equal(expected, service.LogRows(device));
    }

    [Fact]
    public async Task TemplateEndpoints_AnswerAsWritten()
    {
        // api/MemberInfo also answers the template's GET, PUT and DELETE actions beside the POST
        // job.
        var (_, values) = await Send(HttpMethod.Get, "api/MemberInfo");
        var (put, _) = await Send(HttpMethod.Put, "api/MemberInfo/5", "\"x\"");
        var (delete, _) = await Send(HttpMethod.Delete, "api/MemberInfo/5");
        var (anonymous, _) = await Send(HttpMethod.Get, "api/Values");

        Assert.Equal("""["value1","value2"]""", values);
        Assert.Equal(HttpStatusCode.NoContent, put);
        Assert.Equal(HttpStatusCode.NoContent, delete);
        // api/Values answers 401 although the DeviceID and UserName headers are sent, so they do
        // not authenticate a caller there.
        Assert.Equal(HttpStatusCode.Unauthorized, anonymous);
    }

    [Fact]
    public async Task HelpPage_ListsEachApiAndShowsItsBodyModelAndSamples()
    {
        var (_, index) = await Send(HttpMethod.Get, "Help");
        // Friendly ids join the method and the route with dashes, so POST api/MemberInfo becomes
        // POST-api-MemberInfo.
        var (_, page) = await Send(HttpMethod.Get, "Help/Api/POST-api-MemberInfo");
        var (missing, _) = await Send(HttpMethod.Get, "Help/Api/GET-api-Nothing");

        Assert.Contains("<a href=\"/Help/Api/POST-api-MemberInfo\">POST api/MemberInfo</a>", index);
        Assert.Contains("Model: MemberGetInfo", page);
        Assert.Contains("<h3>application/json</h3>", page);
        // The JSON sample is a new MemberGetInfo serialized by the JSON formatter, so every
        // property is null.
        Assert.Contains(WebUtility.HtmlEncode("""{"UserId":null,"AreaCode":null,"BranchCode":null}"""), page);
        Assert.Equal(HttpStatusCode.NotFound, missing);
    }
}
