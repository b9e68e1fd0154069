namespace Melbenor.AuthServer.Gui.ViewModels.WhitelistIP
{
    public class WhitelistIPEditItemVM
    {
        public Guid Id { get; set; }
        /// <summary>
        /// The four parts of the address, each a number or "*".
        /// </summary>
        public List<IPPartVM> IPAddress { get; set; }
        /// <summary>
        /// Guid.Empty while no service is chosen.
        /// </summary>
        public Guid SelectedServiceId { get; set; }
        public string Remarks { get; set; }
        public bool Deleted { get; set; }
        /// <summary>
        /// Added on the page and not yet saved.
        /// </summary>
        public bool New { get; set; }
    }
}
