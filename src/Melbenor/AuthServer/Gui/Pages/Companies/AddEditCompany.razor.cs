/*
 * Blazor page for both adding and editing a company, selected by the GUID string in the route.
 * Initialization parses that string: an empty or unparseable id starts a blank, active company,
 * and any other id loads the company through the company service. Saving first asks the service
 * whether the name is already taken. It then adds or updates depending on the view model's Id. It
 * returns to the company list only when the call succeeds, and otherwise shows an error message.
 */
using Melbenor.AuthServer.Gui.ViewModels.Company;
using Melbenor.AuthServer.Gui.Services;
using Microsoft.AspNetCore.Components;
using Melbenor.AuthServer.Gui.Components;

namespace Melbenor.AuthServer.Gui.Pages.Companies
{
    [Route("/companies/addeditcompany/{CompanyGuidStr}")]
    public partial class AddEditCompany : PageBase
    {
        #region Services
        [Inject] ICompanyService CompanyService { get; set; } = null!;
        [Inject] NavigationManager NavManager { get; set; } = null!;
        #endregion

        [Parameter] public string CompanyGuidStr { get; set; } = null!;
        [Parameter] public CompanyVM ViewModel { get; set; } = null!;

        public Guid CompanyId { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The parse result is ignored on purpose, since a string that fails to parse leaves
            // companyId as Guid.Empty. A route such as "/companies/addeditcompany/new" therefore
            // opens the page in add mode.
            Guid.TryParse(CompanyGuidStr, out Guid companyId);
            CompanyId = companyId;

            if(companyId == Guid.Empty)
            {
                ViewModel = new CompanyVM
                {
                    Active = true,
                };
            }
            else
            {
                ViewModel = await CompanyService.GetCompanyAsync(CompanyId);
                // When loading fails, the error is shown and ViewModel stays null.
                if(ViewModel == null)
                    ShowMessage("Cannot edit company!", "Cannot get company from server.", true);
            }                
        }


        async Task SaveCompany()
        {
            // The current Id is sent along with the name, and a taken name stops the save before
            // any add or update call.
            if (await CompanyNameExist())
                return;

            // The loaded model's Id decides the branch, not the route's CompanyId, and Guid.Empty
            // means a new company.
            if (ViewModel.Id == Guid.Empty)
            {
                if (!await CompanyService.AddCompanyAsync(ViewModel))
                    ShowMessage("Add company failed!", "An error occur while adding new company.", true);
                else
                    BackToList();
            }
            else
            {
                if(!await CompanyService.UpdateCompanyAsync(ViewModel))
                    ShowMessage("Save company failed!", "An error occur while saving company.", true);
                else
                    BackToList();
            }                
        }


        async Task<bool> CompanyNameExist()
        {
            var exist = await CompanyService.CompanyNameExist(ViewModel.Id, ViewModel.Name);
            if (exist)
            {
                ShowMessage("Save company failed!", "Company with this name already exists. Please choose another company name.", true);
            }

            return exist;
        }


        void BackToList()
        {
            // The two false arguments mean no full page reload and no replacement of the history
            // entry, so the browser's back button can return here.
            NavManager.NavigateTo("/companies/companies", false, false);
        }
    }
}
