/*
 * Completes a password reset from an emailed link. At initialization it builds an EditContext over
 * the model and hooks a cross-field check that the two password entries match. On submit it reads
 * the recovery id from the page's query string and sends it, with the new password, to the relay
 * service. Success returns to the root page, API validation problems go to the base page's message
 * helper, and any other exception shows an incorrect-link dialog.
 */
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.WebUtilities;
using Melbenor.AuthServer.Gui.Common;
using Melbenor.AuthServer.Gui.ViewModels;
using Melbenor.AuthServer.Gui.Services;
using Melbenor.Web.Common.AuthClient;
using Melbenor.Web.Common.Auth.DTO.Users;
using System.ComponentModel.DataAnnotations;
using Blazored.LocalStorage;
using Melbenor.AuthServer.Gui.Components;

namespace Melbenor.AuthServer.Gui.Pages.PassRecovery;

public partial class Recover : PageBase
{
    [Inject] 
    private AuthRelayService authRelayService { get; set; }
    [Inject] 
    private NavigationManager NavManager { get; set; }

    private EditContext editContext;
    
    private ValidationMessageStore messageStore;

    private RecoverViewModel Model { get; set; }

    public Recover()
    {
        Model = new RecoverViewModel();
    }

    protected override async Task OnInitializedAsync()
    {
        editContext = new EditContext(Model);
        // The handler runs each time the form requests validation, so the mismatch check is redone
        // on every submit attempt.
        editContext.OnValidationRequested += HandleValidationRequested;
        messageStore = new ValidationMessageStore(editContext);
    }

    void HandleValidationRequested(object sender, ValidationRequestedEventArgs args)
    {
        // Clearing first removes an earlier mismatch message, so it disappears once the user makes
        // both entries equal.
        messageStore?.Clear();
        if (Model.NewPassword != Model.RepeatPassword)
        {
            // The message is attached to the NewPassword field, so it shows beside that input
            // rather than the repeat field.
            messageStore?.Add(() => Model.NewPassword , L[StringKeys.PasswordsMustBeTheSame]);
        }
    }

    private async Task PassRecoverySubmit()
    {
        try
        {
            // A malformed id makes the Guid constructor throw FormatException, which falls to the
            // general catch below and shows the incorrect-link dialog.
            ParseRequestId();

            var request = new PerformPasswordRecoveryDto
            {
                RequestId = Model.RecoveryID,
                NewPassword = Model.NewPassword,
                DryRun = false
            };

            await authRelayService.PerformPasswordRecoveryAsync(request);
            NavManager.NavigateTo("/");
        }
        catch (ApiException<ValidationProblemDetails> e )
        {
            ShowValidationErrMessage(e, "Reset password failed!");
        }
        catch (Exception)
        {
            ShowMessage(
                title : "Incorrect reset link!", 
                message :  "The password reset link entered by you is incorrect. " +
                            "Please make sure that complete link is used to open the page " +
                            "(you can copy and paste it into browser manually)." +
                            "Please use \"Forgot password?\" link again to generate new password reset link if you want to reset your password.",
                button1Caption : "OK",
                mode : ModalNotificationMode.SingleButton);
        }
    }

    void ParseRequestId()
    {
        var absoluteUri = NavManager.ToAbsoluteUri(NavManager.Uri);
        // ParseQuery accepts the query with its leading "?" and groups repeated keys into one
        // entry.
        var queryParams = QueryHelpers.ParseQuery(absoluteUri.Query); 
        if (queryParams.TryGetValue("recoveryId", out var parameterValues))
        {
            // If the parameter is absent or repeated (two "recoveryId" keys give Count 2),
            // RecoveryID keeps its earlier value.
            if (parameterValues.Count == 1)
            {
                Model.RecoveryID = new Guid(parameterValues[0]!);
            }
        }
    }

    private void BackToLogin()
    {
        NavManager.NavigateTo("/");
    }
}
