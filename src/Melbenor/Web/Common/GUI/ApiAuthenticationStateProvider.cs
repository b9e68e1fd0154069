using System.Net.Http.Headers;
using System.Security.Claims;
using Blazored.LocalStorage;
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.IdentityModel.JsonWebTokens;

namespace Melbenor.Web.Common.GUI
{
    /// <summary>
    /// Keeps the JWT in memory, and in local storage when the user asked to be remembered; the
    /// user's claims are read from it and the shared HttpClient sends it as bearer token.
    /// </summary>
    public class ApiAuthenticationStateProvider : AuthenticationStateProvider
    {
        private const string TokenKey = "authToken";

        private readonly HttpClient httpClient;
        private readonly ILocalStorageService localStorage;
        private string token;

        public ApiAuthenticationStateProvider(HttpClient httpClient, ILocalStorageService localStorage)
        {
            this.httpClient = httpClient;
            this.localStorage = localStorage;
        }

        public override async Task<AuthenticationState> GetAuthenticationStateAsync()
        {
            token ??= await localStorage.GetItemAsync<string>(TokenKey);
            return BuildState();
        }

        public async Task MarkUserAsAuthenticatedAsync(string token, bool rememberMe)
        {
            this.token = token;
            if (rememberMe)
            {
                await localStorage.SetItemAsync(TokenKey, token);
            }
            NotifyAuthenticationStateChanged(Task.FromResult(BuildState()));
        }

        public async Task MarkUserAsLoggedOutAsync()
        {
            token = null;
            await localStorage.RemoveItemAsync(TokenKey);
            NotifyAuthenticationStateChanged(Task.FromResult(BuildState()));
        }

        private AuthenticationState BuildState()
        {
            var jwt = string.IsNullOrEmpty(token) ? null : new JsonWebToken(token);
            // An expired token, kept from an earlier visit, counts as logged out.
            if (jwt == null || jwt.ValidTo < DateTime.UtcNow)
            {
                httpClient.DefaultRequestHeaders.Authorization = null;
                return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity()));
            }

            httpClient.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", token);
            return new AuthenticationState(new ClaimsPrincipal(new ClaimsIdentity(jwt.Claims, "jwt")));
        }
    }
}
