/*
 * Empty marker type naming this module's localization resource.
 */
namespace Zalvotia.Ics.ComponentTrack.Localization;

public class ComponentTrackResource;
