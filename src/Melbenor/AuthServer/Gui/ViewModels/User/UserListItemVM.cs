/*
 * One row of the user list, with the company reduced to its name and the claims as strings; Id
 * stays a string and is parsed to a Guid when the user is deleted.
 */
namespace Melbenor.AuthServer.Gui.ViewModels.User
{
    public class UserListItemVM
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string Email { get; set; }
        public string CompanyName { get; set; }
        /// <summary>
        /// Each claim as "Type.Value".
        /// </summary>
        public List<string> Claims { get; set; }
    }
}
