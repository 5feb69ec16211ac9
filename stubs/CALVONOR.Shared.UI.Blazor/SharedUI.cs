// Stand-in for the maker's shared Blazor UI library, which no registry serves: the called members.
using System;

namespace CALVONOR.Shared.UI.Blazor
{
    public record ListItemString(string Id, string Text);

    public record ListItem(Guid Id, string Text);
}

namespace CALVONOR.Shared.UI.Blazor.Services
{
    public class GaNotificationService
    {
        /// <summary>
        /// Shows the message to the user: here, a line on the console's error stream.
        /// </summary>
        public void ShowErrorMessage(string message) => Console.Error.WriteLine(message);
    }
}
