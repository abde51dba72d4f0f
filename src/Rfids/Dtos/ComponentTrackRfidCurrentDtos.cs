namespace Zalvotia.Ics.ComponentTrack.Rfids.Dtos;

public class ComponentTrackRfidCurrentDto
{
    public string Code { get; set; }
}

public class CreateComponentTrackRfidCurrentDto
{
    public string Code { get; set; }
}

/// <summary>Code is the key, so nothing is left to update.</summary>
public class UpdateComponentTrackRfidCurrentDto;
