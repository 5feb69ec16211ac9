using System;
using Governance.Utilities.Extensions;

namespace Governance.Utilities.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// Appends name=value, the value escaped, after '?' when the uri has no query yet, else
        /// after '&amp;'.
        /// </summary>
        public static string WithQueryParameter(this string uri, string name, string value)
            => $"{uri}{(uri.Contains('?') ? '&' : '?')}{name}={Uri.EscapeDataString(value)}";
    }
}

namespace Governance.ViewModel.Extensions
{
    public static class QueryExtensions
    {
        /// <summary>
        /// Appends where, orderBy, skip and take as query parameters, leaving out each one that is
        /// null.
        /// </summary>
        public static string WithWOSTQueryParameters(this string uri, string where, string orderBy, int? skip, int? take)
        {
            if (where != null)
                uri = uri.WithQueryParameter("where", where);
            if (orderBy != null)
                uri = uri.WithQueryParameter("orderBy", orderBy);
            if (skip != null)
                uri = uri.WithQueryParameter("skip", skip.ToString());
            if (take != null)
                uri = uri.WithQueryParameter("take", take.ToString());
            return uri;
        }
    }
}
