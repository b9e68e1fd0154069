/*
 * Abstract base for pages that exposes a string localizer and forwards modal notifications to the
 * cascaded main layout. The single-message overload wraps its text into a one-line list and defers
 * to the list overload. That overload calls the layout and then re-renders the page. The
 * internal-error and validation helpers build their text and reuse the same path, keeping the
 * default error flag and "OK" button.
 */
using System;
using System.Collections.Generic;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;
using CommonClient = Melbenor.Web.Common.AuthClient;
using Melbenor.AuthServer.Gui.Components;
using Melbenor.AuthServer.Gui.Common.Helpers;
using Melbenor.AuthServer.Gui.Shared;


namespace Melbenor.AuthServer.Gui.Pages;

public abstract class PageBase : ComponentBase
{
    [Inject]
    public IStringLocalizer<App> L { get; set; }
    /// <summary>
    /// Every method here dereferences this value, so derived pages must render inside the main
    /// layout that cascades it.
    /// </summary>
    [CascadingParameter]
    private MainLayout MainLayout { get; set; }

    public void ShowMessage(string title, string message, bool isError = true, string button1Caption = "OK",
                            Action button1ClickHandler = null, string button2Caption = null, 
                            Action button2ClickHandler = null, ModalNotificationMode mode = ModalNotificationMode.SingleButton)
    {
        // For example, "No response." becomes a list with that single line.
        ShowMessage(title, new List<string>(){message}, isError, button1Caption, button1ClickHandler,
                    button2Caption, button2ClickHandler, mode);
    }
    public void ShowMessage(string title, List<string> messageLines, bool isError = true, string button1Caption = "OK",
                            Action button1ClickHandler = null, string button2Caption = null, 
                            Action button2ClickHandler = null, ModalNotificationMode mode = ModalNotificationMode.SingleButton)
    {
        MainLayout.ShowMessage(title, messageLines, isError, button1Caption, button1ClickHandler,
                                button2Caption, button2ClickHandler, mode);
        // Re-renders this page after the layout has been given the new message.
        this.StateHasChanged();
    }

    public void CloseMessage()
    {
        MainLayout.CloseMessage();
    }

    public void ShowInternalErrorMessage()
    {
        ShowMessage("There was a data processing error", "Please try again later");
    }

    public virtual void ShowValidationErrMessage(CommonClient.ApiException<CommonClient.ValidationProblemDetails> e, string title)
    {
        // The helper converts the exception's validation problems into display lines, one list
        // entry per line shown.
        ShowMessage(title, ValidationProblemsAnalyzer.GetValidationMessages(e));
    }
}
