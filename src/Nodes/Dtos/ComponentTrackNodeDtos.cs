using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Nodes.Dtos;

public class ComponentTrackNodeDto : EntityDto<Guid>
{
    public string Code { get; set; }
    public Guid ComponentId { get; set; }
    public string ComponentName { get; set; }
    public string ComponentCode { get; set; }
}

public class CreateComponentTrackNodeDto
{
    public string Code { get; set; }
    public Guid ComponentId { get; set; }
}

public class UpdateComponentTrackNodeDto : CreateComponentTrackNodeDto;

public class ComponentTrackNodeGetComponentListRequestDto
{
    /// <summary>Matched against the component's Code or UniqueNo; blank is ignored.</summary>
    public string Filter { get; set; }

    /// <summary>Keeps only components with no tag bound.</summary>
    public bool OnlyNoBind { get; set; }
}
