using Melbenor.Web.Common.Auth.Authentication;
using Melbenor.Web.Common.Auth.DTO.Users;

namespace Melbenor.Web.Common.GUI
{
    public interface IAuthentificationService
    {
        /// <summary>
        /// Raised after the user has been logged out.
        /// </summary>
        event Action OnLogout;

        /// <summary>
        /// Returns the logged-in user, or null when the server refuses the credentials.
        /// </summary>
        Task<ApplicationUserDTO> RelayLoginAsync(AuthenticationRequest request, bool rememberMe, CancellationToken token);

        Task LogoutAsync();
    }
}
