/*
 * Calls the server's user and role endpoints over a shared HttpClient and returns their JSON as
 * view models.
 */
using CALVONOR.Shared.UI.Blazor;
using Governance.ViewModel;
using Governance.ViewModel.Entities;
using Governance.ViewModel.ManageEntities;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Json;
using System.Threading.Tasks;
using Governance.Utilities.Extensions;
using Governance.ViewModel.Identity;
using Governance.ViewModel.Records;
using Governance.ViewModel.User;

namespace Governance.Web.Services
{
    public class UserDataService
    {
        private readonly HttpClient _httpClient;

        public UserDataService(HttpClient httpClient)
        {
            _httpClient = httpClient;
        }

        public async Task<IEnumerable<UserInfo>> GetAllUserInfo(string searchText, Guid? roleRequired)
        {
            // Requests Skip 0 and Take 20, which is the first page of 20 results.
            var request = new UserSearchRequestViewModel
            {
                SearchText = searchText,
                Skip = 0,
                Take = 20,
                RoleId = roleRequired
            };
            var result = await _httpClient.PostAsJsonAsync("api/users/search", request);
            // A non-success status throws here, and a JSON null body is returned as an empty list.
            result.EnsureSuccessStatusCode();

            return await result.Content.ReadFromJsonAsync<IEnumerable<UserInfo>>() ?? new List<UserInfo>()  ;
        }

        public async Task<IEnumerable<RoleInfo>> GetAllRoles() 
            => await _httpClient.GetFromJsonAsync<RoleInfo[]>($"api/admin/users/roles") ?? Array.Empty<RoleInfo>();

        public async Task<UserInfo> GetUserInfoForId(Guid userId)
            =>await _httpClient.GetFromJsonAsync<UserInfo>($"api/users/{userId}");
    }

}
