/*
 * Defines the AutoMapper maps between the component-track entities and their DTOs for areas, area
 * groups, clients, nodes, records and current RFID rows. Polygon and node lists are stored on
 * entities as JSON strings and are converted with Newtonsoft.Json in both directions. Display
 * names and codes on output DTOs are ignored by mapping and keep their defaults. Input maps use
 * MemberList.Source, and the module validates these maps when the mapper is built.
 */
using System.Collections.Generic;
using AutoMapper;

namespace Zalvotia.Ics.ComponentTrack;

public class ComponentTrackApplicationAutoMapperProfile : Profile
{
    public ComponentTrackApplicationAutoMapperProfile()
    {
        /* You can configure your AutoMapper mapping configuration here.
         * Alternatively, you can split your mapping configurations
         * into multiple profile classes for a better organization. */

        CreateMap<Areas.ComponentTrackAreaGroup, Areas.Dtos.ComponentTrackAreaGroupDto>()
            .ForMember(x => x.PolygonData, options =>
            {
                // The entity's JSON text is parsed into a list of points, each a double array; for
                // example [[1.0,2.0],[3.0,4.0]] gives two two-element arrays.
                options.MapFrom((s, d) => Newtonsoft.Json.JsonConvert.DeserializeObject<List<double[]>>(s.PolygonData));
            });
        // MemberList.Source makes validation require every DTO property to map somewhere, rather
        // than every entity property to be filled. A PolygonData mapped through a function has no
        // source member that validation can see, so it is marked as mapped.
        CreateMap<Areas.Dtos.CreateUpdateComponentTrackAreaGroupDto, Areas.ComponentTrackAreaGroup>(MemberList.Source)
            .ForMember(x => x.PolygonData, options =>
            {
                // Writes the DTO's point list back to JSON text, the inverse of the read map
                // above.
                options.MapFrom((s, d) => Newtonsoft.Json.JsonConvert.SerializeObject(s.PolygonData));
            })
            .ForSourceMember(x => x.PolygonData, options => options.DoNotValidate());

        CreateMap<Areas.ComponentTrackArea, Areas.Dtos.ComponentTrackAreaDto>()
            .ForMember(x => x.GroupName, options =>
            {
                // GroupName has no entity source, so mapping leaves it at its default value.
                options.Ignore();
            })
            .ForMember(x => x.PolygonData, options =>
            {
                options.MapFrom((s, d) => Newtonsoft.Json.JsonConvert.DeserializeObject<List<double[]>>(s.PolygonData));
            });
        // Create and update area inputs follow the same pattern as the area-group input map, with
        // PolygonData serialized and excluded from source validation.
        CreateMap<Areas.Dtos.CreateComponentTrackAreaDto, Areas.ComponentTrackArea>(MemberList.Source)
            .ForMember(x => x.PolygonData, options =>
            {
                options.MapFrom((s, d) => Newtonsoft.Json.JsonConvert.SerializeObject(s.PolygonData));
            })
            .ForSourceMember(x => x.PolygonData, options => options.DoNotValidate());
        CreateMap<Areas.Dtos.UpdateComponentTrackAreaDto, Areas.ComponentTrackArea>(MemberList.Source)
            .ForMember(x => x.PolygonData, options =>
            {
                options.MapFrom((s, d) => Newtonsoft.Json.JsonConvert.SerializeObject(s.PolygonData));
            })
            .ForSourceMember(x => x.PolygonData, options => options.DoNotValidate());

        CreateMap<Clients.ComponentTrackClient, Clients.Dtos.ComponentTrackClientDto>()
            .ForMember(x => x.GroupName, options =>
            {
                options.Ignore();
            });
        // Client inputs map by matching property names only; under MemberList.Source every DTO
        // property needs a matching entity member or validation fails.
        CreateMap<Clients.Dtos.CreateComponentTrackClientDto, Clients.ComponentTrackClient>(MemberList.Source);
        CreateMap<Clients.Dtos.UpdateComponentTrackClientDto, Clients.ComponentTrackClient>(MemberList.Source);

        CreateMap<Nodes.ComponentTrackNode, Nodes.Dtos.ComponentTrackNodeDto>()
            .ForMember(x => x.ComponentName, options =>
            {
                // ComponentName and ComponentCode are not taken from the node entity and stay at
                // their defaults after mapping.
                options.Ignore();
            })
            .ForMember(x => x.ComponentCode, options =>
            {
                options.Ignore();
            });
        CreateMap<Nodes.Dtos.CreateComponentTrackNodeDto, Nodes.ComponentTrackNode>(MemberList.Source);
        CreateMap<Nodes.Dtos.UpdateComponentTrackNodeDto, Nodes.ComponentTrackNode>(MemberList.Source);

        // Five name and code fields on the record DTO are ignored by mapping, so they stay at
        // their defaults.
        CreateMap<Records.ComponentTrackRecord, Records.Dtos.ComponentTrackRecordDto>()
            .ForMember(x => x.ComponentCode, options =>
            {
                options.Ignore();
            })
            .ForMember(x => x.GroupName, options =>
            {
                options.Ignore();
            })
            .ForMember(x => x.AreaName, options =>
            {
                options.Ignore();
            })
            .ForMember(x => x.ClientName, options =>
            {
                options.Ignore();
            })
            .ForMember(x => x.StorageName, options =>
            {
                options.Ignore();
            })
            .ForMember(x => x.Nodes, options =>
            {
                // Nodes is stored as a JSON array of strings, so an array holding two strings
                // becomes a two-item list.
                options.MapFrom((s, d) => Newtonsoft.Json.JsonConvert.DeserializeObject<List<string>>(s.Nodes));
            });

        // The RFID entity and its DTOs map purely by matching member names, with no custom
        // conversions.
        CreateMap<Rfids.ComponentTrackRfidCurrent, Rfids.Dtos.ComponentTrackRfidCurrentDto>();
        CreateMap<Rfids.Dtos.CreateComponentTrackRfidCurrentDto, Rfids.ComponentTrackRfidCurrent>(MemberList.Source);
        CreateMap<Rfids.Dtos.UpdateComponentTrackRfidCurrentDto, Rfids.ComponentTrackRfidCurrent>(MemberList.Source);

    }
}
