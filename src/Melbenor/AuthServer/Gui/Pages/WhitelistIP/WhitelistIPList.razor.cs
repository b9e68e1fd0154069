/*
 * Shows the whitelisted addresses, loaded once from the service's list model when the page
 * initializes.
 */
using Melbenor.AuthServer.Gui.Common;
using Melbenor.AuthServer.Gui.Services;
using Melbenor.AuthServer.Gui.ViewModels.WhitelistIP;
using Microsoft.AspNetCore.Components;

namespace Melbenor.AuthServer.Gui.Pages.WhitelistIP
{
    [Route("/whitelistip/whitelistip")]
    public partial class WhitelistIPList : PageBase
    {
        #region Services
        [Inject] IWhitelistIPService WhitelistIPService { get; set; } = null!;
        #endregion

        private WhitelistIPListVM ViewModel { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            ViewModel = await WhitelistIPService.GetWhitelistIPAsync();
            // A null model means the service could not load the list, and an error message is
            // shown.
            if (ViewModel == null)
                ShowMessage(L[StringKeys.CannotLoadWhitelistIP], L[StringKeys.CannotLoadWhitelistIPMessage], true);
        }
    }
}
