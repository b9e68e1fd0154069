/*
 * A company as the whitelist list page offers it, with its active and private flags.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.WhitelistIP
{
    public class WhitelistCompanyVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public bool Private { get; set; }
    }
}
