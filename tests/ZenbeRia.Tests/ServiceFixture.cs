/*
 * Runs the service for the whole test class through start.sh, passing the ports in environment
 * variables. It waits for a line starting with Ready, then writes routing rows into the SQLite
 * database with the sqlite3 command, which LogRows also uses to read ActivityLogs. Dispose removes
 * those routing rows and kills the service's whole process tree.
 */
using System.Diagnostics;
using System.Text;

namespace ZenbeRia.Tests;

/// <summary>
/// Starts the service with the README's start script on the tests' own ports, routes branch 101 to
/// the branch server stand-in and branch 998 to a port where nothing answers, and stops it all after.
/// </summary>
public sealed class ServiceFixture : IDisposable
{
    /// <summary>
    /// UnknownBranch never gets a routing row; it is listed only so ClearRoutes removes any row
    /// left over.
    /// </summary>
    public const string Branch = "101", SilentBranch = "998", UnknownBranch = "997";
    /// <summary>
    /// Nothing is started on SilentPort, so calls routed there fail to connect.
    /// </summary>
    const int Port = 18380, FcgiPort = 19380, BranchPort = 15380, SilentPort = 15399;

    static readonly string Root = FindRoot();
    static readonly string Db = Path.Combine(Root, "src", "App_Data", "ZenbeRia.db");
    readonly Process service;

    public HttpClient Client { get; } = new() { BaseAddress = new Uri($"http://127.0.0.1:{Port}/"), Timeout = TimeSpan.FromSeconds(60) };
    public string BranchUrl => $"http://127.0.0.1:{BranchPort}/";

    public ServiceFixture()
    {
        var start = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh")) { RedirectStandardOutput = true, RedirectStandardError = true };
        start.Environment["PORT"] = Port.ToString();
        start.Environment["FCGI_PORT"] = FcgiPort.ToString();
        start.Environment["BRANCH_PORT"] = BranchPort.ToString();
        service = Process.Start(start)!;
        var output = new StringBuilder();
        // Standard error and standard output are read on different threads, so appends to the
        // shared buffer take a lock.
        service.ErrorDataReceived += (_, e) => { lock (output) output.AppendLine(e.Data); };
        service.BeginErrorReadLine();
        var ready = Task.Run(() =>
        {
            for (string? line; (line = service.StandardOutput.ReadLine()) != null;)
            {
                lock (output) output.AppendLine(line);
                if (line.StartsWith("Ready")) return true;
            }
            return false;
        });
        // Gives up after ten minutes, or when output ends without a Ready line, then stops the
        // process and reports everything it printed.
        if (!ready.Wait(TimeSpan.FromMinutes(10)) || !ready.Result)
        {
            Dispose();
            throw new InvalidOperationException("The service did not start:\n" + output);
        }
        // Deleting first keeps a rerun after an interrupted run from adding a second row per
        // branch.
        ClearRoutes();
        Sql("INSERT INTO RoutingInfoes (Ip, BranchCode) VALUES (:p0, :p1), (:p2, :p3)",
            $"127.0.0.1:{BranchPort}", Branch, $"127.0.0.1:{SilentPort}", SilentBranch);
    }

    void ClearRoutes() =>
        Sql("DELETE FROM RoutingInfoes WHERE BranchCode IN (:p0, :p1, :p2)", Branch, SilentBranch, UnknownBranch);

    /// <summary>The ActivityLogs rows of one device, a line each, columns joined by '|'.</summary>
    public string[] LogRows(string deviceId) =>
        Sql("SELECT Action, UserName, Notice, ApiUrl, StatusCode, BranchUrl FROM ActivityLogs WHERE DeviceID = :p0", deviceId)
            .Split('\n', StringSplitOptions.RemoveEmptyEntries);

    static string Sql(string sql, params string[] values)
    {
        var run = new ProcessStartInfo("sqlite3") { RedirectStandardOutput = true };
        run.ArgumentList.Add(Db);
        for (int i = 0; i < values.Length; i++)
            run.ArgumentList.Add($".param set :p{i} \"'{values[i]}'\"");
        run.ArgumentList.Add(sql);
        using var sqlite = Process.Start(run)!;
        // sqlite3 prints one row per line with columns joined by '|' by default, which LogRows
        // splits back.
        string output = sqlite.StandardOutput.ReadToEnd();
        sqlite.WaitForExit();
        return output;
    }

    static string FindRoot()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        // Walks up from the test binaries until a folder holds start.sh.
        while (!File.Exists(Path.Combine(dir.FullName, "start.sh")))
            dir = dir.Parent!;
        return dir.FullName;
    }

    public void Dispose()
    {
        // Skips clearing when the database was never created, as when start-up failed early.
        if (File.Exists(Db))
            ClearRoutes();
        service.Kill(entireProcessTree: true);
        service.WaitForExit();
    }
}
