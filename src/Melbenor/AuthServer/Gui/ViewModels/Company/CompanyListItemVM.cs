/*
 * A company row for the list page, with the address cut to 30 characters and the flags shown as
 * Yes or No.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.Company
{
    public class CompanyListItemVM
    {
        /// <summary>
        /// A 45-character address shows as its first 30 characters plus "..."; an address of 30 or
        /// fewer, or a null one, passes unchanged.
        /// </summary>
        private const int AddressLength = 30;

        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public bool Active { get; set; }
        public bool Private { get; set; }

        /// <summary>
        /// The address cut for the list; the tooltip shows it whole.
        /// </summary>
        public string AddressLimited =>
            Address?.Length > AddressLength ? Address.Substring(0, AddressLength) + "..." : Address;

        public string ActiveText => Active ? "Yes" : "No";
        public string PrivateText => Private ? "Yes" : "No";
    }
}
