/*
 * Starts the application module without a web host, with telemetry turned off by a command-line
 * argument. It then resolves the AutoMapper mapper to check that a group's polygon, stored as JSON
 * text, maps to nested number arrays on the DTO.
 */
using AutoMapper;
using Microsoft.Extensions.DependencyInjection;
using Volo.Abp;
using Zalvotia.Ics.ComponentTrack;
using Zalvotia.Ics.ComponentTrack.Areas;
using Zalvotia.Ics.ComponentTrack.Areas.Dtos;
using Xunit;

public class ModuleStartTests
{
    [Fact]
    public void Module_starts_with_a_validated_profile_and_maps_a_stored_polygon()
    {
        using var application = AbpApplicationFactory.Create<ComponentTrackApplicationModule>(
            options => options.Configuration.CommandLineArgs = ["--Abp:Telemetry:IsEnabled=false"]);
        application.Initialize();

        var dto = application.ServiceProvider.GetRequiredService<IMapper>().Map<ComponentTrackAreaGroup, ComponentTrackAreaGroupDto>(
            new ComponentTrackAreaGroup { Name = "North", PolygonData = "[[1.5,2],[3,4]]" });

        Assert.Equal("North", dto.Name);
        // The text "[[1.5,2],[3,4]]" must come back as two number pairs.
        Assert.Equal([[1.5, 2], [3, 4]], dto.PolygonData);
    }
}
