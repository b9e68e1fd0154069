/*
 * Contract for user management: load all users or one, get a blank user for creation, check an
 * email, and add, update or delete with success flags.
 */
using Blazored.LocalStorage;
using Melbenor.AuthServer.Gui.ViewModels.User;
using Melbenor.Web.Common.AuthClient;

namespace Melbenor.AuthServer.Gui.Services
{
    public interface IUserService
    {
        Task<UserListVM> GetAllUsersAsync();
        Task<UserVM> GetUserAsync(Guid id);
        Task<UserVM> GetNewUserAsync();
        Task<bool> UserEmailExistAsync(string userId, string email);
        Task<bool> UpdateUserAsync(Guid userId, UserVM user);
        Task<bool> AddUserAsync(UserVM user);
        Task<bool> DeleteUserAsync(Guid id);
    }
}
