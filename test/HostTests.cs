/*
 * Gives every test instance its own hosted application, reached over HTTP and backed by its own
 * temporary SQLite file. The constructor overrides the Default connection string in memory. Revoke
 * builds a second factory from the same base with one permission setting set to false and swaps
 * the client, so all later calls go through it. Seed writes rows straight through the DbContext,
 * and Dispose shuts down the host before deleting the file.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Zalvotia.Ics.ComponentTrack.EntityFrameworkCore;
using Xunit;

/// <summary>Calls the host over HTTP, each test on a new SQLite file.</summary>
public abstract class HostTests : IDisposable
{
    /// <summary>
    /// The Guid in the file name keeps the databases of separate tests apart.
    /// </summary>
    private readonly string _databaseFile = Path.Combine(Path.GetTempPath(), $"componenttrack-{Guid.NewGuid()}.db");
    private readonly WebApplicationFactory<Program> _factory;
    private HttpClient _client;

    protected HostTests()
    {
        // Pooling=false keeps pooled SQLite connections from holding the file open when Dispose
        // deletes it.
        _factory = WithSettings(new WebApplicationFactory<Program>(), "ConnectionStrings:Default", $"Data Source={_databaseFile};Pooling=false");
        _client = _factory.CreateClient();
    }

    private static WebApplicationFactory<Program> WithSettings(WebApplicationFactory<Program> factory, string key, string value) =>
        factory.WithWebHostBuilder(b => b.ConfigureAppConfiguration(c => c.AddInMemoryCollection(new Dictionary<string, string> { [key] = value })));

    /// <summary>
    /// The new client is derived from _factory, so a second Revoke replaces the first instead of
    /// adding to it.
    /// </summary>
    protected void Revoke(string permission) => _client = WithSettings(_factory, "Permissions:" + permission, "false").CreateClient();

    protected async Task<JsonNode> CallAsync(string service, string method, object body, HttpStatusCode status = HttpStatusCode.OK)
    {
        var response = await _client.PostAsJsonAsync($"/api/app/{service}/{method}", body);
        var text = await response.Content.ReadAsStringAsync();
        // The response body is the failure message, so a wrong status shows what the host
        // returned.
        Assert.True(status == response.StatusCode, text);
        // An empty body, as from Delete, becomes null.
        return text == "" ? null : JsonNode.Parse(text);
    }

    /// <summary>Writes rows that other modules own straight into the database.</summary>
    protected T[] Seed<T>(params T[] rows) where T : class
    {
        using var scope = _factory.Services.CreateScope();
        var dbContext = scope.ServiceProvider.GetRequiredService<ComponentTrackDbContext>();
        dbContext.AddRange(rows);
        dbContext.SaveChanges();
        return rows;
    }

    public void Dispose()
    {
        // The host is shut down first so that it releases the database before the file is removed.
        _factory.Dispose();
        File.Delete(_databaseFile);
    }
}
