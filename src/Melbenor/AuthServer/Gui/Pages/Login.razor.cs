/*
 * Login page reachable at the root, logout and after-password-recovery routes, backed by a view
 * model created in the constructor. On initialization it subscribes to the authentication
 * service's logout event and shows a notice when the address ends with the recovery segment.
 * Submitting the form clears old messages, sends the email and password through the service, and
 * turns a null user or an exception into an inline error or a modal notice. Dispose removes the
 * event subscription.
 */
using System;
using System.Net.Http;
using System.Net.Http.Json;
using System.Reflection.Metadata;
using System.Security.Claims;
using System.Threading;
using System.Threading.Tasks;
using Melbenor.AuthServer.Gui.ViewModels;
using Melbenor.Web.Common.GUI;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.WebUtilities;
using Melbenor.Web.Common.Auth.Authentication;
using Melbenor.Web.Common.Auth.DTO.Users;
using Blazored.LocalStorage;
using Melbenor.AuthServer.Gui.Components;
using Melbenor.AuthServer.Gui.Common.Helpers;

namespace Melbenor.AuthServer.Gui.Pages;

[Route("/")]
[Route("/logout")]
[Route("/afterPassRecovery")]
public partial class Login : PageBase, IDisposable
{
    [Inject]
    private IAuthentificationService AuthService { get; set; }

    [Inject]
    private NavigationManager Navigation { get; set; }

    private LoginViewModel Model { get; set; }

    public Login() : base()
    {
        Model = new LoginViewModel();
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        // Dispose removes this handler; without that, the service would keep a reference to the
        // page and call into it after disposal.
        AuthService.OnLogout += Logout;
        // Only an address ending exactly in this segment matches, so a trailing slash or query
        // string skips the notice.
        if (Navigation.Uri.EndsWith("afterPassRecovery"))
        {
            Model.InfoMessage = "Reset password link was sent (if provided email address is correct).";
        }
    }

    private void Logout()
    {
        Model.InfoMessage = "You've been Successfully Logged Out.";
        // The event comes from the service, not from the page's own UI handling, so the page is
        // asked to re-render explicitly.
        StateHasChanged();
    }
    
    public void Dispose()
    {
        Model.ErrorMessage = null;
        AuthService.OnLogout -= Logout;
    }

    private async Task LoginSubmit()
    {
        try
        {
            // Both messages are cleared first so a notice from an earlier attempt does not stay
            // beside the new outcome.
            Model.InfoMessage = null;
            Model.ErrorMessage = null;
            
            var user = await CheckCredentials(Model);

            // A null user is treated as rejected credentials.
            if (user == null)
            {
                SetLoginFailedMessage();
                return;
            }
        }
        catch(HttpRequestException){
            // Transport failures get the modal instead of the credentials message; this clause
            // must precede the general Exception clause to be reached.
            ShowNoResponseError();
        }
        catch (Exception)
        {
            SetLoginFailedMessage();
        }
    }

    private void ShowNoResponseError(){
        ShowMessage("No response.", "Service temporary unavailable. Please try again later.", true, 
                    "OK", null, null);
    }

    private void SetLoginFailedMessage()
    {
        Model.ErrorMessage = "Incorrect email or password.";
    }

    private async Task<ApplicationUserDTO> CheckCredentials(LoginViewModel model)
    {
        var request = new AuthenticationRequest(){
                                                    Email = model.Email,
                                                    Password = model.Password,
                                                };

        // The request cannot be cancelled from the page.
        return await AuthService.RelayLoginAsync(request, model.RememberMe, CancellationToken.None);
    }
}
