/*
 * Wraps the user calls of the auth relay client for the user pages. Edit and new-user models are
 * filled with company and claim choices fetched by two more requests. Saving takes two requests:
 * the user's fields, then its claims. Any exception becomes null or false, except validation
 * errors, which the save methods rethrow.
 */
using Melbenor.AuthServer.Gui.Mappers;
using Melbenor.AuthServer.Gui.ViewModels.User;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.AuthClient;

namespace Melbenor.AuthServer.Gui.Services
{
    /// <summary>
    /// Screen logic for user accounts. Failures are reported as null or false, but validation
    /// problems from the server reach the caller as ApiException&lt;ValidationProblemDetails&gt;.
    /// </summary>
    public class UserService : IUserService
    {
        private IAuthRelayService AuthClient { get; set; }

        public UserService(AuthRelayService authClient)
        {
            AuthClient = authClient;
        }

        public async Task<UserListVM> GetAllUsersAsync()
        {
            try
            {
                ICollection<ApplicationUserDTO> users = await AuthClient.GetAllUsersAsync();
                return new UserListVM
                {
                    Users = users.Select(u => u.ToListItem()).OrderBy(u => u.Email.ToLower()).ToList()
                };
            }
            catch
            {
                return null;
            }
        }

        public async Task<UserVM> GetUserAsync(Guid id)
        {
            try
            {
                UserVM user = (await AuthClient.GetUserAsync(id)).ToModel();
                // Preselected, so saving without touching the choice keeps the company.
                user.SelectedCompanyId = user.Company?.Id.ToString();
                // The choices are loaded after the user; if either request fails, the whole result
                // is null.
                await FillChoicesAsync(user);
                return user;
            }
            catch
            {
                return null;
            }
        }

        public async Task<UserVM> GetNewUserAsync()
        {
            try
            {
                var user = new UserVM();
                // A new user has no company preselected and an empty claim list; only the choices
                // are filled.
                await FillChoicesAsync(user);
                return user;
            }
            catch
            {
                return null;
            }
        }

        public async Task<bool> UserEmailExistAsync(string userId, string email)
        {
            try
            {
                return await AuthClient.UserEmailExistsAsync(userId, email);
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> UpdateUserAsync(Guid userId, UserVM user)
        {
            try
            {
                // The fields go first, and the claims are sent in a second request only when the
                // first one succeeds.
                await AuthClient.UpdateUserAsync(userId, user.ToUpdateByAdminDTO());
                await SetClaimsAsync(userId, user);
                return true;
            }
            catch (ApiException<ValidationProblemDetails>)
            {
                // Validation problems pass through unchanged; without this clause the general
                // catch below would turn them into false.
                throw;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> AddUserAsync(UserVM user)
        {
            try
            {
                ApplicationUserDTO created = await AuthClient.CreateUserAsync(user.ToCreateDTO());
                // The claims request needs the id the server gave the new user, so it must follow
                // the create; the id comes back as a string and is parsed here.
                await SetClaimsAsync(Guid.Parse(created.Id), user);
                return true;
            }
            catch (ApiException<ValidationProblemDetails>)
            {
                throw;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> DeleteUserAsync(Guid id)
        {
            try
            {
                await AuthClient.DeleteUserAsync(id);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends every claim currently on the form as one list.
        /// </summary>
        private Task SetClaimsAsync(Guid userId, UserVM user) =>
            AuthClient.SetUserClaimsAsync(userId, user.Claims.Select(c => c.ToDTO()).ToList());

        /// <summary>
        /// The companies to choose from, and the claim types and values of the active app services.
        /// </summary>
        private async Task FillChoicesAsync(UserVM user)
        {
            // The two requests run one after the other. Companies are sorted by lowercased name,
            // and only active services contribute claim choices.
            ICollection<CompanyDTO> companies = await AuthClient.GetAllCompaniesAsync();
            ICollection<AppServiceDTO> services = await AuthClient.GetAllAppServicesAsync();
            user.AllCompanies = companies.Select(c => c.ToUserModel()).OrderBy(c => c.Name.ToLower()).ToList();
            user.AllClaims = services.Where(s => s.Active).Select(s => s.ToClaimsModel()).ToList();
        }
    }
}
