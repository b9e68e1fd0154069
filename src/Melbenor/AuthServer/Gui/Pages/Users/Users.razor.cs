/*
 * Lists user accounts and deletes one after a confirmation. The list is loaded once when the page
 * initializes. A delete first asks in a two-button message, whose Delete button calls
 * ConfirmDeleteUser; that closes the message, deletes through the service and reloads the whole
 * list.
 */
using Melbenor.AuthServer.Gui.Common;
using Melbenor.AuthServer.Gui.Components;
using Melbenor.AuthServer.Gui.Services;
using Melbenor.AuthServer.Gui.ViewModels.User;
using Microsoft.AspNetCore.Components;

namespace Melbenor.AuthServer.Gui.Pages.Users
{
    [Route("/users/users")]
    public partial class Users : PageBase
    {
        #region Services
        [Inject] IUserService UserService { get; set; } = null!;
        #endregion

        private UserListVM ViewModel { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            ViewModel = await UserService.GetAllUsersAsync();
            // UserService turns any load error into null, so a null here means the list could not
            // be loaded.
            if (ViewModel == null)
                ShowMessage(L[StringKeys.CannotLoadUsers], L[StringKeys.CannotLoadUsersMessage], true);
        }


        void DeleteUser(UserListItemVM user)
        {
            //Show message to confirm delete
            ShowMessage(L[StringKeys.ConfiramtionDeleteAccount], new List<string>
            {
                L[StringKeys.ThisActionIsIrreversible],
                L[StringKeys.DeleteAccountMessagePart1] + user.Email + L[StringKeys.DeleteAccountMessagePart2],
            }, false, "Delete", async () => await ConfirmDeleteUser(user.Id), "Cancel", CloseMessage, ModalNotificationMode.DoubleButton);
        }


        async Task ConfirmDeleteUser(string userId)
        {
            // The confirmation closes before the request is sent, whatever its outcome.
            CloseMessage();

            if (!await UserService.DeleteUserAsync(Guid.Parse(userId)))
                ShowMessage(L[StringKeys.DeleteUserFailed], L[StringKeys.ErrorWhileDeletingUser], true);
            else
            {
                // The list is fetched again from the server, keeping its email order, instead of
                // the row being removed locally.
                ViewModel = await UserService.GetAllUsersAsync();
                StateHasChanged();
            }
        }
    }
}
