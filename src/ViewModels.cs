/*
 * Plain data shapes that the web services and the API pass to each other: a paged grid result,
 * entity summaries and grid rows, field lists, export and print options, user and role info, and a
 * user search request.
 */
using System;
using System.Collections.Generic;

namespace Governance.ViewModel
{
    /// <summary>
    /// TotalCount counts every matching row, not just Items; the stub server sends the full entity
    /// count while Items holds only the skip/take slice.
    /// </summary>
    public record GridViewModel<T>(int TotalCount, List<T> Items);
}

namespace Governance.ViewModel.Entities
{
    public class EntitySummaryViewModel
    {
        public Guid EntityId { get; set; }
        public string EntityName { get; set; }
    }

    public class EntityGridRowItemViewModel : EntitySummaryViewModel { }
}

namespace Governance.ViewModel.ManageEntities
{
    public record FieldViewModel(Guid FieldId, string FieldName);
}

namespace Governance.ViewModel.Records
{
    public record AdvancedExportOptionsViewModel(Guid EntityId);

    public record PrintRecordOptionsViewModel(Guid RecordId, Guid UserId);
}

namespace Governance.ViewModel.Identity
{
    public record UserInfo(Guid UserId, string UserName);

    public record RoleInfo(Guid RoleId, string RoleName);
}

namespace Governance.ViewModel.User
{
    public class UserSearchRequestViewModel
    {
        public string SearchText { get; set; }
        public int Skip { get; set; }
        /// <summary>
        /// An unset Take stays 0, and Take(0) on the server's user list returns no users.
        /// </summary>
        public int Take { get; set; }
        public Guid? RoleId { get; set; }
    }
}
