/*
 * Runs the web services against the API host that WebApplicationFactory starts in memory, checking
 * query building, entity and user lookups, and the export and print downloads. The test class is
 * also the IJSRuntime given to ExportDataService, so each browser call is recorded in _jsCalls as
 * its identifier and first argument and never run. xUnit makes a new instance for each test, so
 * _jsCalls starts empty in each one. Expected names and ids come from the data the server loads.
 */
using CALVONOR.Shared.UI.Blazor.Services;
using Governance.ViewModel.Extensions;
using Governance.ViewModel.Records;
using Governance.Web.Services;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.JSInterop;
using Xunit;

namespace Governance.Web.Tests
{
    public class ServiceTests : IClassFixture<WebApplicationFactory<Program>>, IJSRuntime
    {
        private readonly HttpClient _httpClient;
        private readonly List<(string Identifier, object Argument)> _jsCalls = new();

        public ServiceTests(WebApplicationFactory<Program> factory) => _httpClient = factory.CreateClient();

        /// <summary>
        /// The suffix must be two hex digits: Id("e1") gives 00000000-0000-0000-0000-0000000000e1.
        /// Any other length makes Guid.Parse throw.
        /// </summary>
        private static Guid Id(string suffix) => Guid.Parse("00000000-0000-0000-0000-0000000000" + suffix);

        /// <summary>
        /// The argument's type is not known here, so reflection reads it. A missing property name
        /// makes GetProperty return null, and the GetValue call then throws.
        /// </summary>
        private static object Property(object argument, string name) => argument.GetType().GetProperty(name).GetValue(argument);

        [Fact]
        public void QueryLeavesOutNullsAndEscapesValues()
        {
            // orderBy and skip are null and left out. where comes first after '?', escaped from "a
            // & b" to a%20%26%20b, and take follows after '&'.
            Assert.Equal("api/entities/data?where=a%20%26%20b&take=5", "api/entities/data".WithWOSTQueryParameters("a & b", null, null, 5));
        }

        [Fact]
        public async Task EntitySummariesGridFieldsAndFieldGroups()
        {
            var service = new EntityDataService(_httpClient);
            var ids = new[] { Id("e1"), Id("e2") };
            Assert.Equal(ids, (await service.GetEntitySummaries()).Select(e => e.EntityId));
            // where and orderBy are sent but the server ignores them. Skip 1 and take 1 return
            // only the second entity, while TotalCount still counts both.
            var grid = await service.GetEntityGridData("x", "y", 1, 1);
            Assert.Equal(2, grid.TotalCount);
            Assert.Equal("Policies", Assert.Single(grid.Items).EntityName);
            var fields = await service.GetFieldListsForEntity(ids);
            Assert.Equal("Title", Assert.Single(fields[Id("e1")]).FieldName);
            // The server answers an entity that has no fields with an empty list, so its key is
            // still present.
            Assert.Empty(fields[Id("e2")]);
            Assert.Equal("General", Assert.Single((await service.GetFieldGroupsForEntity(ids))[Id("e1")]).Text);
        }

        [Fact]
        public async Task UserSearchRolesAndUserById()
        {
            var service = new UserDataService(_httpClient);
            // The match is case-insensitive, so "AL" finds both names, in the order of the data.
            Assert.Equal(new[] { "Alice", "Alan" }, (await service.GetAllUserInfo("AL", null)).Select(u => u.UserName));
            Assert.Equal("Alice", Assert.Single(await service.GetAllUserInfo("AL", Id("b1"))).UserName);
            Assert.Equal("Admin", Assert.Single(await service.GetAllRoles()).RoleName);
            Assert.Equal("Alan", (await service.GetUserInfoForId(Id("c2"))).UserName);
            // The unknown id gets a 404 from the server, which must come out as
            // HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => service.GetUserInfoForId(Id("c9")));
        }

        [Fact]
        public async Task ExportRecordsDownloadsTheEntityRecords()
        {
            await new ExportDataService(_httpClient, this, new GaNotificationService()).ExportRecords(new AdvancedExportOptionsViewModel(Id("e1")));
            var (identifier, argument) = Assert.Single(_jsCalls);
            Assert.Equal("downloadFromUrl.download", identifier);
            Assert.Equal("EntityRecords.xlsx", Property(argument, "FileName"));
            // The download URL returns the names of the entity's records, one per line, and e1 has
            // a single record.
            Assert.Equal("Contract A", await _httpClient.GetStringAsync((string)Property(argument, "Url")));
        }

        [Fact]
        public async Task PrintRecordDownloadsThePdfOrTellsOfNoAccess()
        {
            var service = new ExportDataService(_httpClient, this, new GaNotificationService());
            await service.PrintRecord(new PrintRecordOptionsViewModel(Id("d1"), Id("c1")));
            var (identifier, argument) = Assert.Single(_jsCalls);
            Assert.Equal("downloadFromByteArray.download", identifier);
            Assert.Equal("Contract A.pdf", Property(argument, "FileName"));
            Assert.Equal("application/pdf", Property(argument, "MimeType"));

            var errors = new StringWriter();
            // The stub GaNotificationService writes its messages to Console.Error, so the error is
            // read back from this writer.
            Console.SetError(errors);
            // User c2 is not among record d1's users, so the print data call gets a 404. The
            // service must then show the error and start no second download.
            await service.PrintRecord(new PrintRecordOptionsViewModel(Id("d1"), Id("c2")));
            Assert.Contains("User selected does not have access to record", errors.ToString());
            Assert.Single(_jsCalls);
        }

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, object[] args)
        {
            _jsCalls.Add((identifier, args[0]));
            return default;
        }

        public ValueTask<TValue> InvokeAsync<TValue>(string identifier, CancellationToken cancellationToken, object[] args)
            => InvokeAsync<TValue>(identifier, args);
    }
}
