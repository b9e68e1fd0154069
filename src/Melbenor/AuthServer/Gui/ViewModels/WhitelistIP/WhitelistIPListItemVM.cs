/*
 * One whitelist row of the list page, with the service and the address already given as text.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.WhitelistIP
{
    public class WhitelistIPListItemVM
    {
        public Guid CompanyId { get; set; }
        public string Service { get; set; }
        public string IPAddress { get; set; }
        public string Remarks { get; set; }
    }
}
