/*
 * Wraps the server's entity endpoints in typed calls over one shared HttpClient, and each method
 * sends a single GET and deserializes its JSON reply. When the reply body is JSON null, the method
 * returns an empty list, grid or dictionary instead of null. A non-success status still throws
 * from GetFromJsonAsync.
 */
using CALVONOR.Shared.UI.Blazor;
using Governance.ViewModel;
using Governance.ViewModel.Entities;
using Governance.ViewModel.Extensions;
using Governance.ViewModel.ManageEntities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading.Tasks;
using Governance.Utilities.Extensions;
using Governance.ViewModel.Records;

namespace Governance.Web.Services
{
    public class EntityDataService
    {
        private readonly HttpClient _httpClient;

        public EntityDataService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<IEnumerable<EntitySummaryViewModel>> GetEntitySummaries()
        {
            // Each ListItemString becomes a summary by parsing its Id as a Guid. The Select is
            // deferred, so Guid.Parse runs only when the caller enumerates the result, and again
            // on every re-enumeration; a malformed id throws at that point, not here.
            return (await _httpClient.GetFromJsonAsync<List<ListItemString>>($"/api/entity/getEntities") ?? new List<ListItemString>())
                .Select(item => new EntitySummaryViewModel
                {
                    EntityId = Guid.Parse(item.Id),
                    EntityName = item.Text
                });
        }

        public async Task<GridViewModel<EntityGridRowItemViewModel>> GetEntityGridData(string where = null, string orderBy = null, int? skip = null, int? take = null)
        {
            // A null reply becomes an empty grid with a count of 0.
            return await _httpClient.GetFromJsonAsync<GridViewModel<EntityGridRowItemViewModel>>(
                $"api/entities/data".WithWOSTQueryParameters(where, orderBy, skip, take)) ?? new GridViewModel<EntityGridRowItemViewModel>(0, new List<EntityGridRowItemViewModel>());
        }

        public async Task<Dictionary<Guid, List<FieldViewModel>>> GetFieldListsForEntity(IEnumerable<Guid> entityIds)
        {
            // The ids are folded into the base path one WithQueryParameter call at a time, so two
            // ids give two entityId parameters. An empty sequence leaves the bare path, with no
            // parameters.
            string uri = entityIds.Select(g => g.ToString()).Aggregate("api/entities/fields", (current, nextId) => current.WithQueryParameter("entityId", nextId));
            return await _httpClient.GetFromJsonAsync<Dictionary<Guid,List<FieldViewModel>>>(uri) ?? new Dictionary<Guid, List<FieldViewModel>>();
        }


        public async Task<Dictionary<Guid, List<ListItem>>> GetFieldGroupsForEntity(IEnumerable<Guid> entityIds)
        {
            // The uri is built the same way as in GetFieldListsForEntity.
            string uri = entityIds.Select(g => g.ToString()).Aggregate("api/entities/field-groups", (current, nextId) => current.WithQueryParameter("entityId", nextId));
            return await _httpClient.GetFromJsonAsync<Dictionary<Guid, List<ListItem>>>(uri) ?? new Dictionary<Guid, List<ListItem>>();
        }
    }

}
