// Stand-in for a branch's own server (http://<RoutingInfo.Ip>/), which the service relays to.
// It answers the six branch calls from members.json and keeps, in memory, what is posted to it.
// Start: dotnet run -- --urls http://127.0.0.1:5101
using System.Collections.Concurrent;
using System.Text.Json;

var app = WebApplication.CreateBuilder(args).Build();
var members = JsonSerializer.Deserialize<List<Member>>(
    File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "members.json")), JsonSerializerOptions.Web)!;
var collections = new ConcurrentQueue<Posted>();
var payments = new ConcurrentQueue<Posted>();

IEnumerable<Member> InArea(string areaCode) => members.Where(m => m.AreaCode == areaCode);

app.MapGet("api/MemberAccountInfo", (string AreaCode) => InArea(AreaCode));
app.MapGet("api/CollectableData", (string AreaCode) =>
    InArea(AreaCode).Where(m => m.Due > 0).Select(m => new { m.AccountNumber, m.MemberName, m.Due }));
app.MapGet("api/AllDataByAreaCode", (string AreaCode) =>
    new { Members = InArea(AreaCode), Collections = collections.Where(c => c.AreaCode == AreaCode) });
app.MapPost("api/MemberAccountInfo", (List<Posted> items) => Keep(collections, items));
app.MapGet("api/TeltazoPayment", (string CustIDNO) =>
    new { Member = members.FirstOrDefault(m => m.CustIDNO == CustIDNO), Payments = payments.Where(p => p.CustIDNO == CustIDNO) });
app.MapPost("api/TeltazoPayment", (List<Posted> items) => Keep(payments, items));
app.Run();

static int Keep(ConcurrentQueue<Posted> kept, List<Posted> items)
{
    items.ForEach(kept.Enqueue);
    return items.Count;
}

record Member(string AccountNumber, string MemberName, string AreaCode, string CustIDNO, decimal Balance, decimal Due);
record Posted(string AccountNumber, decimal Amount, string AreaCode, string CustIDNO, string BranchCode, string MemberName);
