// The ProjectManagement module's types that this module uses; projects are written by that module.
using Volo.Abp.Domain.Entities;
using Volo.Abp.Domain.Repositories;

namespace Zalvotia.Ics.ProjectManagement.Projects;

public class ProjectInfo : Entity<Guid>
{
    public string Name { get; set; }
}

public interface IProjectInfoRepository : IRepository<ProjectInfo, Guid>;
