/*
 * The user list page's rows, sorted by lowercased email by UserService.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.User
{
    public class UserListVM
    {
        public List<UserListItemVM> Users { get; set; }
    }
}
