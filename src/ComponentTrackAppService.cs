/*
 * Abstract base for this module's application services, pointing localization at
 * ComponentTrackResource and object mapping at the application module's mapper context.
 */
using Zalvotia.Ics.ComponentTrack.Localization;
using Volo.Abp.Application.Services;

namespace Zalvotia.Ics.ComponentTrack;

/* Inherit your application services from this class.
 */
public abstract class ComponentTrackAppService : ApplicationService
{
    protected ComponentTrackAppService()
    {
        LocalizationResource = typeof(ComponentTrackResource);
        ObjectMapperContext = typeof(ComponentTrackApplicationModule);
    }
}
