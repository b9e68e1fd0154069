/*
 * The company list page's rows, sorted by lowercased name by CompanyService.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.Company
{
    public class CompanyListVM
    {
        public List<CompanyListItemVM> Companies { get; set; }
    }
}
