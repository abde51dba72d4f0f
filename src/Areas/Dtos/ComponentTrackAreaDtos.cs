/*
 * API shapes for area groups and areas. The polygon is a list of coordinate arrays here but JSON
 * text on the entities, so mapping must convert between the two. GroupName on the area output is
 * not stored on the area entity.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Areas.Dtos;

public class ComponentTrackAreaGroupDto : EntityDto<Guid>
{
    public string Name { get; set; }
    public List<double[]> PolygonData { get; set; }
}

public class CreateUpdateComponentTrackAreaGroupDto
{
    public string Name { get; set; }
    public List<double[]> PolygonData { get; set; }
}

public class ComponentTrackAreaDto : EntityDto<Guid>
{
    public Guid GroupId { get; set; }
    public string GroupName { get; set; }
    public List<double[]> PolygonData { get; set; }
}

public class CreateComponentTrackAreaDto
{
    public Guid GroupId { get; set; }
    public List<double[]> PolygonData { get; set; }
}

public class UpdateComponentTrackAreaDto : CreateComponentTrackAreaDto;
