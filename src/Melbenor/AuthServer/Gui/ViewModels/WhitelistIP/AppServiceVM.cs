/*
 * A service that a whitelist entry can be tied to, given by id and name.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.WhitelistIP
{
    public class AppServiceVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
