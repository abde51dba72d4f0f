// The Cpm module's types that this module uses; components and records are written by that module.
using AutoMapper;
using Volo.Abp.Application.Dtos;
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;
using Zalvotia.Ics.Cpm.Enums;

namespace Zalvotia.Ics.Cpm.Enums
{
    /// <summary>
    /// Only ReadyToUse is named here. The enum's default value of 0 has no name, so a component
    /// never given a state reads as 0.
    /// </summary>
    public enum CpmComponentState
    {
        ReadyToUse = 1
    }
}

namespace Zalvotia.Ics.Cpm.InventoryManagement
{
    public class CpmComponent : Entity<Guid>
    {
        public string Code { get; set; }
        public string UniqueNo { get; set; }
        public int ProjectInCodeNo { get; set; }

        /// <summary>How many tags are bound to the component.</summary>
        public int RfidCount { get; set; }
        public CpmComponentState CpmComponentState { get; set; }
        public Guid ProjectId { get; set; }
    }

    public interface ICpmComponentRepository : IRepository<CpmComponent, Guid>;

    public class CpmComponentAutoMapperProfile : Profile
    {
        public CpmComponentAutoMapperProfile()
        {
            // ProjectName is ignored because the component stores only ProjectId, so the name must
            // be set after mapping. Without the Ignore, AutoMapper's configuration assertion would
            // report the unmapped destination member.
            CreateMap<CpmComponent, Dtos.CpmComponentDto>().ForMember(x => x.ProjectName, options => options.Ignore());
        }
    }
}

namespace Zalvotia.Ics.Cpm.InventoryManagement.Dtos
{
    public class CpmComponentDto : EntityDto<Guid>
    {
        public string Code { get; set; }
        public string UniqueNo { get; set; }
        public int ProjectInCodeNo { get; set; }
        public int RfidCount { get; set; }
        public CpmComponentState CpmComponentState { get; set; }
        public Guid ProjectId { get; set; }
        public string ProjectName { get; set; }
    }
}

namespace Zalvotia.Ics.Cpm.Records
{
    /// <summary>
    /// Only its Guid Id is declared here. It is registered in the DbContext so its rows can be
    /// queried and removed through ICpmRecordRepository.
    /// </summary>
    public class CpmRecord : Entity<Guid>;

    public interface ICpmRecordRepository : IRepository<CpmRecord, Guid>;
}

namespace Zalvotia.Ics.Cpm.Localization
{
    public class CpmResource;
}
