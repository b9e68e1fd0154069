/*
 * Starts password recovery for an entered email. It resolves "passRecovery/recover" against the
 * app's base URI and passes that address with the email to the relay service, for use in the reset
 * link. A failed call shows an unavailable message, and the page then moves on to
 * "/afterPassRecovery" either way.
 */
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Melbenor.AuthServer.Gui.ViewModels;
using Melbenor.AuthServer.Gui.Services;
using Melbenor.AuthServer.Gui.Common;
using Melbenor.Web.Common.AuthClient;
using Melbenor.Web.Common.Auth.DTO.Users;
using System.ComponentModel.DataAnnotations;
using Blazored.LocalStorage;
using Melbenor.AuthServer.Gui.Components;

namespace Melbenor.AuthServer.Gui.Pages.PassRecovery;

public partial class StartPassRecovery : PageBase
{
    [Inject] 
    private AuthRelayService authRelayService { get; set; }
    [Inject] 
    private NavigationManager NavManager { get; set; }

    private StartPassRecoveryViewModel Model { get; set; }

    public StartPassRecovery()
    {
        Model = new StartPassRecoveryViewModel();
    }

    private async Task PassRecoverySubmit()
    {
        try
        {
            var navManUrl = new Uri(NavManager.BaseUri);
            var request = new RecoveryRequestDto
            {
                Uri = new Uri(navManUrl, "passRecovery/recover")
            };

            await authRelayService.StartPasswordRecoveryAsync(Model.Email, request);
        }
        catch (Exception )
        {
            ShowMessage(title : "No response.", message : "Service temporary unavailable. Please try again later.");
        }

        // This runs after the try/catch, so it happens whether the request succeeded or failed.
        NavManager.NavigateTo("/afterPassRecovery");
    }

    private void BackToLogin()
    {
        NavManager.NavigateTo("/");
    }
}
