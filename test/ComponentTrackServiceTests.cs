/*
 * Exercises the component-track HTTP API end to end through HostTests.CallAsync, covering area
 * groups, areas, clients, tag nodes, records, current RFIDs and permission refusals. Each test
 * builds its own data, either through the API's Create calls or, for rows owned by other modules,
 * through Seed, and then asserts on the JSON that comes back. Names pulls one member out of every
 * list item, so whole lists can be compared as string arrays. UnknownId is a random Guid that
 * matches no row and is used to point at a group or component that does not exist.
 */
using System.Net;
using System.Text.Json.Nodes;
using Zalvotia.Ics.ComponentTrack.Clients;
using Zalvotia.Ics.ComponentTrack.Records;
using Zalvotia.Ics.Cpm.Enums;
using Zalvotia.Ics.Cpm.InventoryManagement;
using Zalvotia.Ics.PrefabricationYard.Storages;
using Zalvotia.Ics.ProjectManagement.Projects;
using Xunit;

public class ComponentTrackServiceTests : HostTests
{
    /// <summary>
    /// Service names form the middle segment of the /api/app/{service}/{method} route that
    /// CallAsync posts to.
    /// </summary>
    private const string Group = "ComponentTrackAreaGroup", Area = "ComponentTrackArea", Client = "ComponentTrackClient",
        Node = "ComponentTrackNode", Record = "ComponentTrackRecord", Rfid = "ComponentTrackRfidCurrent";

    /// <summary>
    /// Each test starts on an empty database, so no created or seeded row ever carries this id.
    /// </summary>
    private static readonly Guid UnknownId = Guid.NewGuid();

    /// <summary>
    /// Casting a missing or JSON-null member to string yields null, so such items appear as null
    /// entries instead of failing.
    /// </summary>
    private static string[] Names(JsonNode list, string member) =>
        list["items"].AsArray().Select(x => (string)x[member]).ToArray();

    private async Task<string> CreateGroupAsync(string name) =>
        (string)(await CallAsync(Group, "Create", new { input = new { name } }))["id"];

    [Fact]
    public async Task Area_groups_round_trip_polygons_and_list_paged_and_sorted()
    {
        // The double 2 serializes as 2, which is why the round trip below expects "[[1.5,2]]".
        var id = (string)(await CallAsync(Group, "Create", new { input = new { name = "North", polygonData = new[] { new[] { 1.5, 2 } } } }))["id"];
        await CreateGroupAsync("South");
        Assert.Equal("[[1.5,2]]", (await CallAsync(Group, "Get", new { id }))["polygonData"].ToJsonString());

        // With North and South stored, "name desc" gives South, North; skipping 1 and taking 1
        // leaves North, while totalCount still counts both rows.
        var page = await CallAsync(Group, "GetList", new { input = new { sorting = "name desc", skipCount = 1, maxResultCount = 1 } });
        Assert.Equal(2, (int)page["totalCount"]);
        Assert.Equal(["North"], Names(page, "name"));

        await CallAsync(Group, "Update", new { id, input = new { name = "East", polygonData = new[] { new[] { 0.0, 1 } } } });
        // GetAllList is unpaged and its order is not asserted, so the names are sorted before
        // comparing.
        Assert.Equal(["East", "South"], Names(await CallAsync(Group, "GetAllList", new { }), "name").Order());
        await CallAsync(Group, "Delete", new { id });
        // The expected status is passed in, so a 404 here is the assertion that the row is gone.
        await CallAsync(Group, "Get", new { id }, HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Areas_carry_their_group_name_and_list_by_group()
    {
        var groupId = await CreateGroupAsync("North");
        var id = (string)(await CallAsync(Area, "Create", new { input = new { groupId, polygonData = new[] { new[] { 1.0, 2 } } } }))["id"];
        // An area may be created with a group id that does not exist.
        var orphan = (string)(await CallAsync(Area, "Create", new { input = new { groupId = UnknownId } }))["id"];

        Assert.Equal("North", (string)(await CallAsync(Area, "Get", new { id }))["groupName"]);
        Assert.Null((string)(await CallAsync(Area, "Get", new { id = orphan }))["groupName"]);
        // Guids sort unpredictably, so the order of the two rows under "groupId" is unknown;
        // OrderBy on x == null moves the null name last, because false sorts before true.
        Assert.Equal(["North", null], Names(await CallAsync(Area, "GetList", new { input = new { sorting = "groupId" } }), "groupName")
            .OrderBy(x => x == null));
        // GetAllList takes groupId as a top-level argument, not inside input.
        var byGroup = await CallAsync(Area, "GetAllList", new { groupId });
        Assert.Equal([id], Names(byGroup, "id"));
        Assert.Equal("[[1,2]]", byGroup["items"][0]["polygonData"].ToJsonString());

        // Moving the area to another group must drop it from the North list.
        await CallAsync(Area, "Update", new { id, input = new { groupId = UnknownId } });
        Assert.Empty((await CallAsync(Area, "GetAllList", new { groupId }))["items"].AsArray());
        await CallAsync(Area, "Delete", new { id });
        await CallAsync(Area, "Get", new { id }, HttpStatusCode.NotFound);
    }

    [Fact]
    public async Task Clients_carry_their_group_name()
    {
        var groupId = await CreateGroupAsync("North");
        var id = (string)(await CallAsync(Client, "Create", new { input = new { name = "Crane", groupId } }))["id"];
        await CallAsync(Client, "Create", new { input = new { name = "Truck", groupId = UnknownId } });

        Assert.Equal("North", (string)(await CallAsync(Client, "Get", new { id }))["groupName"]);
        var list = await CallAsync(Client, "GetList", new { input = new { sorting = "name" } });
        Assert.Equal(["Crane", "Truck"], Names(list, "name"));
        // Sorting by name puts Crane first, so the group names line up as North, then null for
        // Truck's unknown group.
        Assert.Equal(["North", null], Names(list, "groupName"));

        await CallAsync(Client, "Update", new { id, input = new { name = "Crane 2", groupId = UnknownId } });
        Assert.Null((string)(await CallAsync(Client, "Get", new { id }))["groupName"]);
        await CallAsync(Client, "Delete", new { id });
        // Only Truck remains after Crane is deleted.
        Assert.Equal(1, (int)(await CallAsync(Client, "GetList", new { }))["totalCount"]);
    }

    [Fact]
    public async Task Tags_are_kept_per_component_and_recount_its_rfids()
    {
        var component = Seed(new CpmComponent { Code = "C-1", CpmComponentState = CpmComponentState.ReadyToUse })[0];
        // Only one component is seeded, so the first item is always it, and rfidCount is the
        // number of tags bound to it.
        async Task<int> RfidCountAsync() =>
            (int)(await CallAsync(Node, "GetComponentList", new { input = new { } }))["items"][0]["rfidCount"];

        var id = (string)(await CallAsync(Node, "Create", new { input = new { code = "T1", componentId = component.Id } }))["id"];
        await CallAsync(Node, "Create", new { input = new { code = "T2", componentId = component.Id } });
        Assert.Equal(2, await RfidCountAsync());
        Assert.Equal("T1", (string)(await CallAsync(Node, "Get", new { id }))["code"]);
        Assert.Equal(2, (int)(await CallAsync(Node, "GetList", new { }))["totalCount"]);

        // Renaming T1 to T3 keeps the count at 2; only the Delete below lowers it to 1.
        await CallAsync(Node, "Update", new { id, input = new { code = "T3", componentId = component.Id } });
        Assert.Equal(["T2", "T3"], Names(await CallAsync(Node, "GetAllList", new { componentId = component.Id }), "code").Order());
        await CallAsync(Node, "Delete", new { id });
        Assert.Equal(1, await RfidCountAsync());
        Assert.Empty((await CallAsync(Node, "GetAllList", new { componentId = UnknownId }))["items"].AsArray());
    }

    [Fact]
    public async Task A_tag_code_in_use_is_refused_and_not_stored()
    {
        var component = Seed(new CpmComponent { Code = "C-1" })[0];
        var id = (string)(await CallAsync(Node, "Create", new { input = new { code = "T1", componentId = component.Id } }))["id"];
        // The test expects that saving a node again with its own unchanged code succeeds.
        await CallAsync(Node, "Update", new { id, input = new { code = "T1", componentId = component.Id } });

        // A second node with the same code must be answered with 400, and the message must name
        // the code.
        var refused = await CallAsync(Node, "Create", new { input = new { code = "T1", componentId = component.Id } }, HttpStatusCode.BadRequest);
        Assert.Contains("T1", (string)refused["error"]["message"]);
        // Only the first T1 is listed, so the refused create left nothing behind.
        Assert.Equal(["T1"], Names(await CallAsync(Node, "GetAllList", new { componentId = component.Id }), "code"));
    }

    [Fact]
    public async Task Components_offered_for_tagging_are_ready_filtered_and_named()
    {
        var project = Seed(new ProjectInfo { Name = "Bridge" })[0];
        var ready = CpmComponentState.ReadyToUse;
        // B-2 is ready with no project, A-1 is ready and belongs to Bridge, and A-3 keeps the
        // default state; Seed returns rows in argument order, so bound is B-2.
        var bound = Seed(
            new CpmComponent { Code = "B-2", UniqueNo = "U-200", ProjectInCodeNo = 2, CpmComponentState = ready },
            new CpmComponent { Code = "A-1", UniqueNo = "U-100", ProjectInCodeNo = 1, CpmComponentState = ready, ProjectId = project.Id },
            new CpmComponent { Code = "A-3", UniqueNo = "U-300" })[0];
        // Binding T1 to B-2 gives the onlyNoBind case one tagged component to exclude.
        await CallAsync(Node, "Create", new { input = new { code = "T1", componentId = bound.Id } });

        async Task<string[]> CodesAsync(object input) => Names(await CallAsync(Node, "GetComponentList", new { input }), "code");
        // A whitespace-only filter returns the same result as no filter; A-3 is left out, as it is
        // not ready.
        var all = await CallAsync(Node, "GetComponentList", new { input = new { filter = " " } });
        Assert.Equal(["A-1", "B-2"], Names(all, "code"));
        // B-2 has no project, so its projectName is null.
        Assert.Equal(["Bridge", null], Names(all, "projectName"));
        Assert.Equal(["A-1"], await CodesAsync(new { onlyNoBind = true }));
        // "U-2" matches only B-2's unique number U-200, so the filter searches unique numbers as
        // well as codes.
        Assert.Equal(["B-2"], await CodesAsync(new { filter = "U-2" }));
        // "A-" would also match A-3, but A-3 is not ready, so only A-1 comes back.
        Assert.Equal(["A-1"], await CodesAsync(new { filter = "A-" }));
    }

    [Fact]
    public async Task Records_list_with_component_storage_and_client_names()
    {
        var component = Seed(new CpmComponent { Code = "C-1", UniqueNo = "U-100" })[0];
        var storage = Seed(new PrefabricationYardStorage { Name = "Yard 1" })[0];
        var client = Seed(new ComponentTrackClient { Name = "Crane" })[0];
        // The second record points at a component that does not exist and has no storage or
        // client.
        var record = Seed(new ComponentTrackRecord { ComponentId = component.Id, StorageId = storage.Id, ClientId = client.Id, Nodes = "[\"T1\",\"T2\"]" },
            new ComponentTrackRecord { ComponentId = UnknownId, Nodes = "[]" })[0];

        var items = (await CallAsync(Record, "GetList", new { }))["items"].AsArray();
        var listed = items.Single(x => (Guid)x["id"] == record.Id);
        // The record with the unknown component is listed with a null componentCode.
        Assert.Null((string)items.Single(x => x != listed)["componentCode"]);
        // componentCode carries the component's unique number U-100, not its code C-1.
        Assert.Equal(["U-100", "Yard 1", "Crane"], new[] { "componentCode", "storageName", "clientName" }.Select(x => (string)listed[x]));
        // Nodes stored as JSON text comes back as a real JSON array, not as a quoted string.
        Assert.Equal("[\"T1\",\"T2\"]", (await CallAsync(Record, "Get", new { id = record.Id }))["nodes"].ToJsonString());
    }

    [Fact]
    public async Task Current_rfids_are_keyed_and_sorted_by_code()
    {
        // B is created before A so that the list order shows sorting by code, not insertion order.
        await CallAsync(Rfid, "Create", new { input = new { code = "B" } });
        await CallAsync(Rfid, "Create", new { input = new { code = "A" } });
        Assert.Equal(["A", "B"], Names(await CallAsync(Rfid, "GetList", new { }), "code"));
        // These rows are addressed by an id object holding the code, not by a Guid.
        Assert.Equal("A", (string)(await CallAsync(Rfid, "Get", new { id = new { code = "A" } }))["code"]);
        // An empty input is accepted; only the 200 status is checked.
        await CallAsync(Rfid, "Update", new { id = new { code = "A" }, input = new { } });

        await CallAsync(Rfid, "Delete", new { id = new { code = "A" } });
        Assert.Equal(["B"], Names(await CallAsync(Rfid, "GetList", new { }), "code"));
    }

    [Fact]
    public async Task A_caller_without_the_create_permission_is_refused_and_nothing_is_stored()
    {
        // Revoke swaps in a client whose host has only this one permission turned off.
        Revoke("ComponentTrack.ComponentTrackAreaGroup.Create");
        await CallAsync(Group, "Create", new { input = new { name = "North" } }, HttpStatusCode.Forbidden);
        // GetList is still permitted, and it shows that the refused Create stored nothing.
        Assert.Equal(0, (int)(await CallAsync(Group, "GetList", new { }))["totalCount"]);
    }

    [Fact]
    public async Task A_caller_without_a_list_permission_is_refused_the_all_list()
    {
        // Each pair is a service and the body its GetAllList needs; Revoke always starts from the
        // base factory, so each loop pass turns off only that service's parent permission.
        foreach (var (service, body) in new[] { (Group, (object)new { }), (Area, new { groupId = UnknownId }), (Node, new { componentId = UnknownId }) })
        {
            Revoke("ComponentTrack." + service);
            await CallAsync(service, "GetAllList", body, HttpStatusCode.Forbidden);
        }
    }
}
