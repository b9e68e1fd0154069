/*
 * A company as the user form offers it, with id and name only.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.User
{
    public class UserCompanyVM
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
    }
}
