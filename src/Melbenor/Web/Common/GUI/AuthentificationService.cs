/*
 * Logs the user in and out of the GUI. AuthRelayService sends the credentials to the server, and
 * ApiAuthenticationStateProvider then keeps the returned token, sets the shared HttpClient's
 * bearer header and announces the new user. Logout clears that state before raising OnLogout, so
 * handlers already see a logged-out user.
 */
using Melbenor.Web.Common.Auth.Authentication;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.AuthClient;
using Microsoft.AspNetCore.Components.Authorization;

namespace Melbenor.Web.Common.GUI
{
    public class AuthentificationService : IAuthentificationService
    {
        private readonly AuthRelayService authRelayService;
        private readonly ApiAuthenticationStateProvider stateProvider;

        public event Action OnLogout;

        public AuthentificationService(AuthRelayService authRelayService, AuthenticationStateProvider stateProvider)
        {
            this.authRelayService = authRelayService;
            // The cast throws InvalidCastException unless the registered provider is
            // ApiAuthenticationStateProvider.
            this.stateProvider = (ApiAuthenticationStateProvider)stateProvider;
        }

        public async Task<ApplicationUserDTO> RelayLoginAsync(AuthenticationRequest request, bool rememberMe, CancellationToken token)
        {
            AuthenticationResponse response;
            try
            {
                response = await authRelayService.LoginAsync(request, token);
            }
            catch (ApiException e) when (e.StatusCode == 401)
            {
                // Only a 401 gives null; any other exception reaches the caller and leaves the
                // state unchanged.
                return null;
            }

            await stateProvider.MarkUserAsAuthenticatedAsync(response.Token, rememberMe);
            return response.User;
        }

        public async Task LogoutAsync()
        {
            await stateProvider.MarkUserAsLoggedOutAsync();
            OnLogout?.Invoke();
        }
    }
}
