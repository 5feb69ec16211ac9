#:project src/Governance.Web.csproj
#:property PublishAot=false
#:property Nullable=disable
// Calls the services against the Governance API at the URL given, as a Blazor page would.
using CALVONOR.Shared.UI.Blazor.Services;
using Governance.ViewModel.Records;
using Governance.Web.Services;
using Microsoft.JSInterop;

var httpClient = new HttpClient { BaseAddress = new Uri(args[0]) };
var entityDataService = new EntityDataService(httpClient);
var entities = (await entityDataService.GetEntitySummaries()).ToList();
var fields = await entityDataService.GetFieldListsForEntity(entities.Select(e => e.EntityId));
foreach (var entity in entities)
    Console.WriteLine($"{entity.EntityName}: {string.Join(", ", fields[entity.EntityId].Select(f => f.FieldName))}");
await new ExportDataService(httpClient, new Browser(httpClient), new GaNotificationService())
    .ExportRecords(new AdvancedExportOptionsViewModel(entities[0].EntityId));

// Plays the browser's download script: saves the file at Url as FileName in the current folder.
class Browser(HttpClient httpClient) : IJSRuntime
{
    public async ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args)
    {
        string Get(string name) => (string)args[0].GetType().GetProperty(name).GetValue(args[0]);
        await File.WriteAllBytesAsync(Get("FileName"), await httpClient.GetByteArrayAsync(Get("Url")));
        Console.WriteLine($"Saved {Get("FileName")}");
        return default;
    }

    public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
        => InvokeAsync<TValue>(identifier, args);
}
