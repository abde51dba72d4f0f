/*
 * Two empty ABP modules that register no services of their own.
 */
using Volo.Abp.Modularity;

namespace Zalvotia.Ics.ComponentTrack;

public class ComponentTrackDomainModule : AbpModule;

public class ComponentTrackApplicationContractsModule : AbpModule;
