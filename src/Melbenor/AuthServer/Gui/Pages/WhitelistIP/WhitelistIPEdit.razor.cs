/*
 * Edits the whitelisted addresses of one company. The company id comes from the route and is used
 * to load the edit model. Rows are added with four empty parts or marked deleted in memory only.
 * Nothing reaches the server until SaveWhitelistIP checks the rows still kept, sends the whole
 * model and, on success, returns to the list.
 */
using Melbenor.AuthServer.Gui.Common;
using Melbenor.AuthServer.Gui.Services;
using Melbenor.AuthServer.Gui.ViewModels.WhitelistIP;
using Microsoft.AspNetCore.Components;

namespace Melbenor.AuthServer.Gui.Pages.WhitelistIP
{
    [Route("/whitelistip/editwhitelistip/{CompanyGuidStr}")]
    public partial class WhitelistIPEdit : PageBase
    {
        #region Services
        [Inject] IWhitelistIPService WhitelistIPService { get; set; } = null!;
        [Inject] NavigationManager NavManager { get; set; } = null!;
        #endregion

        [Parameter] public string CompanyGuidStr { get; set; } = null!;

        public Guid CompanyId { get; set; }

        private WhitelistIPEditVM ViewModel { get; set; } = null!;

        protected override async Task OnInitializedAsync()
        {
            // An unparsable route value leaves companyId as Guid.Empty, and that value is passed
            // on to the service.
            Guid.TryParse(CompanyGuidStr, out Guid companyId);
            CompanyId = companyId;

            ViewModel = await WhitelistIPService.GetWhitelistIPAsync(CompanyId);
            if (ViewModel == null)
                ShowMessage(L[StringKeys.CannotEditWhitelistIP], L[StringKeys.CannotEditWhitelistIPMessage], true);
        }


        /// <summary>
        /// A new row has parts with indexes 0 to 3 and empty values, so it fails IsValidAddress
        /// until every part is filled.
        /// </summary>
        void AddItem() => ViewModel.Items.Add(new WhitelistIPEditItemVM
        {
            Id = Guid.NewGuid(),
            IPAddress = Enumerable.Range(0, 4).Select(i => new IPPartVM(i, "")).ToList(),
            New = true,
        });

        /// <summary>
        /// Only marks the item; the service leaves a deleted new item out of the calls.
        /// </summary>
        void DeleteItem(WhitelistIPEditItemVM item) => item.Deleted = true;


        async Task SaveWhitelistIP()
        {
            // Both checks run before the service is called, which would throw on an invalid part.
            var items = ViewModel.Items.Where(item => !item.Deleted).ToList();
            // Deleted rows are skipped, so a half-filled row the user removed does not block
            // saving, though the whole ViewModel, deleted rows included, is still sent. For
            // example, parts 10, 0, *, 255 pass, while a part of 256 or an empty part fails.
            if (!items.All(IsValidAddress))
            {
                ShowMessage(L[StringKeys.CannotSaveWhitelistIP], L[StringKeys.SomeIPAddressesAreInvalid], true);
                return;
            }
            if (items.Any(item => item.SelectedServiceId == Guid.Empty))
            {
                ShowMessage(L[StringKeys.CannotSaveWhitelistIP], L[StringKeys.ServicesNotSelectedForSomeAddr], true);
                return;
            }

            // On success the page leaves for the list; on any exception it stays with the edits as
            // they were, so saving can be tried again.
            try
            {
                await WhitelistIPService.SaveWhitelistIPAsync(CompanyId, ViewModel);
                BackToList();
            }
            catch
            {
                ShowMessage(L[StringKeys.CannotSaveWhitelistIP], L[StringKeys.CannotSaveWhitelistIPMessage], true);
            }
        }


        /// <summary>
        /// Four parts, each "*" or a number from 0 to 255, as WhitelistIPMapper.ToDTO reads them.
        /// </summary>
        static bool IsValidAddress(WhitelistIPEditItemVM item) =>
            item.IPAddress.Count == 4 && item.IPAddress.All(p => p.Value == "*" || (uint.TryParse(p.Value, out uint value) && value <= 255));


        void BackToList()
        {
            NavManager.NavigateTo("/whitelistip/whitelistip");
        }
    }
}
