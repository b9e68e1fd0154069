namespace Melbenor.AuthServer.Gui.ViewModels.WhitelistIP
{
    public class WhitelistIPListVM
    {
        public Guid SelectedCompanyId { get; set; }
        public List<WhitelistCompanyVM> AllCompanies { get; set; }
        /// <summary>
        /// The addresses of all companies; the page shows those of the selected one.
        /// </summary>
        public List<WhitelistIPListItemVM> IPs { get; set; }
    }
}
