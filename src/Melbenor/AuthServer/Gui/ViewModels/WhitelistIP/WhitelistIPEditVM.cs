/*
 * What the edit page works on: the services to choose from, the company's name and its address
 * rows.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.WhitelistIP
{
    public class WhitelistIPEditVM
    {
        public List<AppServiceVM> AllServices { get; set; }
        public string CompanyName { get; set; }
        public List<WhitelistIPEditItemVM> Items { get; set; }
    }
}
