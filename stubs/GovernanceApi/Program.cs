// Stand-in for the Governance API server: answers the services' calls from the JSON file named by
// the setting "data" (--data FILE), else from the data.json beside it.
using System.Text.Json;
using CALVONOR.Shared.UI.Blazor;
using Governance.ViewModel;
using Governance.ViewModel.Entities;
using Governance.ViewModel.Identity;
using Governance.ViewModel.ManageEntities;
using Governance.ViewModel.Records;
using Governance.ViewModel.User;

var app = WebApplication.Create(args);
var data = JsonSerializer.Deserialize<Data>(File.ReadAllText(app.Configuration["data"] ?? Path.Combine(AppContext.BaseDirectory, "data.json")), JsonSerializerOptions.Web);

app.MapGet("/api/entity/getEntities", () => data.Entities.Select(e => new ListItemString(e.EntityId.ToString(), e.EntityName)));
app.MapGet("/api/entities/data", (int? skip, int? take)
    => new GridViewModel<EntityGridRowItemViewModel>(data.Entities.Count, data.Entities.Skip(skip ?? 0).Take(take ?? int.MaxValue).ToList()));
app.MapGet("/api/entities/fields", (Guid[] entityId) => entityId.Distinct().ToDictionary(id => id, id => data.Fields.GetValueOrDefault(id) ?? new()));
app.MapGet("/api/entities/field-groups", (Guid[] entityId) => entityId.Distinct().ToDictionary(id => id, id => data.FieldGroups.GetValueOrDefault(id) ?? new()));

// Record names stand in for the .xlsx and the PDF.
app.MapPost("/api/records/export", (AdvancedExportOptionsViewModel options) => Results.Json(options.EntityId.ToString()));
app.MapGet("/api/records/export/download", (Guid fileId) => string.Join("\n", data.Records.Where(r => r.EntityId == fileId).Select(r => r.Name)));

app.MapPost("/api/record/print/filename", (PrintRecordOptionsViewModel options)
    => data.Records.FirstOrDefault(r => r.Id == options.RecordId) is { } record ? Results.Text(record.Name + ".pdf") : Results.NotFound());
app.MapPost("/api/record/print/data", (PrintRecordOptionsViewModel options)
    => data.Records.FirstOrDefault(r => r.Id == options.RecordId && r.Users.Contains(options.UserId)) is { } record
        ? Results.Text(record.Name, "application/pdf") : Results.NotFound());

app.MapPost("/api/users/search", (UserSearchRequestViewModel request) => data.Users
    .Where(u => u.Name.Contains(request.SearchText ?? "", StringComparison.OrdinalIgnoreCase) && (request.RoleId == null || u.Roles.Contains(request.RoleId.Value)))
    .Skip(request.Skip).Take(request.Take).Select(u => new UserInfo(u.Id, u.Name)));
app.MapGet("/api/admin/users/roles", () => data.Roles);
app.MapGet("/api/users/{userId}", (Guid userId)
    => data.Users.FirstOrDefault(u => u.Id == userId) is { } user ? Results.Ok(new UserInfo(user.Id, user.Name)) : Results.NotFound());

app.Run();

record User(Guid Id, string Name, Guid[] Roles);
record Record(Guid Id, Guid EntityId, string Name, Guid[] Users);
record Data(List<EntityGridRowItemViewModel> Entities, Dictionary<Guid, List<FieldViewModel>> Fields,
    Dictionary<Guid, List<ListItem>> FieldGroups, List<RoleInfo> Roles, List<User> Users, List<Record> Records);
