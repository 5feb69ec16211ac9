using System;
using System.Linq;
using Governance.Utilities.Extensions;

namespace Governance.Utilities.Extensions
{
    public static class UriExtensions
    {
        /// <summary>
        /// Appends name=value, the value escaped, after '?' or, when the uri has a query, '&amp;'.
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
        /// Appends where, orderBy, skip and take as query parameters, leaving out the null ones.
        /// </summary>
        public static string WithWOSTQueryParameters(this string uri, string where, string orderBy, int? skip, int? take)
            => new (string Name, object Value)[] { ("where", where), ("orderBy", orderBy), ("skip", skip), ("take", take) }
                .Where(p => p.Value != null)
                .Aggregate(uri, (current, p) => current.WithQueryParameter(p.Name, p.Value.ToString()));
    }
}
