/*
 * Blazor page listing all companies, loaded from the company service when the page initializes.
 * Deleting goes through three steps. The service first checks whether the company can be deleted,
 * and a refusal only shows a message. Otherwise a two-button confirmation modal opens. Only its
 * Delete callback closes the modal, asks the service to delete and, on success, reloads the whole
 * list. Load and delete failures are reported through the page's message modal rather than thrown.
 */
using Melbenor.AuthServer.Gui.Components;
using Melbenor.AuthServer.Gui.ViewModels.Company;
using Microsoft.AspNetCore.Components;
using Melbenor.AuthServer.Gui.Services;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.AuthServer.Gui.Common;

namespace Melbenor.AuthServer.Gui.Pages.Companies
{
    [Route("/companies/companies")]
    public partial class Companies : PageBase
    {
        #region Services
        [Inject] private HttpClient Http { get; set; } = null!;
        [Inject] ICompanyService CompanyService { get; set; } = null!;
        #endregion

        private CompanyListVM ViewModel { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            // A failed load leaves ViewModel null and shows a localized error.
            ViewModel = await CompanyService.GetAllCompaniesAsync();
            if (ViewModel == null)
                ShowMessage(L[StringKeys.CannotLoadCompanies], L[StringKeys.CannotLoadCompaniesMessage], true);
        }


        /// <summary>
        /// Nothing is deleted here. This step only runs the server check and opens the
        /// confirmation, and the actual delete happens in ConfirmDeleteCompany.
        /// </summary>
        async Task DeleteCompany(CompanyListItemVM company)
        {
            if (!await CanDeleteCompany(company.Id))
                return;

            //Show message to confirm delete
            ShowMessage($@"Do you really want to delete ""{company.Name}"" company?", new List<string>
            {
                "This action is irreversible!",
                "WARNING: The company you are trying to delete may be used in other Dorritec services (e.g. Support). Please consider making this company inactive instead of deleting it.",
                "",
                "Are you sure that you want to delete this company?",
            }, false, "Delete", async () => await ConfirmDeleteCompany(company.Id), "Cancel", CloseMessage, ModalNotificationMode.DoubleButton);
        }


        async Task<bool> CanDeleteCompany(Guid companyId)
        {
            var canDelete = await CompanyService.CanDeleteCompanyAsync(companyId);
            // A false answer shows the explanation itself, so callers just stop.
            if (!canDelete)
                ShowMessage("Delete Company failed!", "This company cannot be deleted since it's assigned to at least one user. In order to delete this company please unassigned it from all users.", true);

            return canDelete;
        }


        async Task ConfirmDeleteCompany(Guid companyId)
        {
            // The confirmation modal is closed before the delete call so a later error message can
            // replace it.
            CloseMessage();

            //Delete company
            if (!await CompanyService.DeleteCompanyAsync(companyId))
                ShowMessage("Delete Company failed!", "Some error occur while deleting company.", true);
            else
            {
                //Refresh list
                ViewModel = await CompanyService.GetAllCompaniesAsync();
                //Refresh UI so we can see changes
                StateHasChanged();
            }
        }
    }
}
