/*
 * Starts the host: builds the module graph rooted at ComponentTrackHostModule, initializes the
 * modules, creates the SQLite schema if it is absent, then maps the application services to HTTP
 * and runs.
 */
using Microsoft.EntityFrameworkCore;
using Volo.Abp.AspNetCore.Mvc;
using Volo.Abp.Modularity;
using Zalvotia.Ics.ComponentTrack;
using Zalvotia.Ics.ComponentTrack.EntityFrameworkCore;

var builder = WebApplication.CreateBuilder(args);
var abpApplication = await builder.Services.AddApplicationAsync<ComponentTrackHostModule>();
var app = builder.Build();
await abpApplication.InitializeAsync(app.Services);
// A scope is needed because AddDbContext registers the context as scoped. EnsureCreated builds the
// tables only for a new database and leaves an existing one unchanged, even if the model differs.
using (var scope = app.Services.CreateScope())
{
    scope.ServiceProvider.GetRequiredService<ComponentTrackDbContext>().Database.EnsureCreated();
}

app.MapAutoApiControllers<ComponentTrackDbContext>();
app.Run();

[DependsOn(typeof(ComponentTrackApplicationModule))]
public class ComponentTrackHostModule : AbpModule
{
    public override void ConfigureServices(ServiceConfigurationContext context)
    {
        context.Services.AddDbContext<ComponentTrackDbContext>((provider, options) =>
            options.UseSqlite(provider.GetRequiredService<IConfiguration>().GetConnectionString("Default")));
    }
}

public partial class Program;
