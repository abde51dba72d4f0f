/*
 * Record output: the stored ids plus display names that the record entity does not hold, and Nodes
 * as a list where the entity keeps JSON text.
 */
using Volo.Abp.Application.Dtos;

namespace Zalvotia.Ics.ComponentTrack.Records.Dtos;

public class ComponentTrackRecordDto : EntityDto<Guid>
{
    public Guid ComponentId { get; set; }
    public string ComponentCode { get; set; }
    public Guid StorageId { get; set; }
    public string StorageName { get; set; }
    public Guid ClientId { get; set; }
    public string ClientName { get; set; }
    public string GroupName { get; set; }
    public string AreaName { get; set; }
    public List<string> Nodes { get; set; }
}
