/*
 * Calls the auth server's HTTP API for login, password recovery, companies, users, app services
 * and whitelisted addresses. Each public method picks the verb, the path and, where needed, a
 * body, then hands them to SendAsync. SendAsync serializes the body as JSON, sends it and returns
 * the response text on success, and the generic overload deserializes that text into the result
 * type. A 400 answer throws the generic ApiException with parsed validation details; any other
 * failure status throws ApiException.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Melbenor.Web.Common.Auth.Authentication;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.Auth.DTO.WhitelistIP;

namespace Melbenor.Web.Common.AuthClient
{
    public class AuthRelayService : IAuthRelayService
    {
        /// <summary>
        /// Web defaults use camelCase names and case-insensitive reading. One shared instance keeps
        /// the serializer's cached type data between calls.
        /// </summary>
        private static readonly JsonSerializerOptions JsonOptions = new(JsonSerializerDefaults.Web);

        private readonly string baseUrl;
        private readonly HttpClient httpClient;

        public AuthRelayService(string baseUrl, HttpClient httpClient)
        {
            // Normalizes the base to exactly one trailing slash, so a base ending in "/auth//" or
            // in "/auth" becomes "/auth/", and each relative path joins without a missing or
            // doubled separator.
            this.baseUrl = baseUrl.TrimEnd('/') + "/";
            this.httpClient = httpClient;
        }

        /// <summary>
        /// Only login passes a cancellation token; every other call sends with the default one.
        /// </summary>
        public Task<AuthenticationResponse> LoginAsync(AuthenticationRequest request, CancellationToken cancellationToken) =>
            SendAsync<AuthenticationResponse>(HttpMethod.Post, "api/auth/login", request, cancellationToken);

        public Task StartPasswordRecoveryAsync(string email, RecoveryRequestDto request) =>
            SendAsync(HttpMethod.Post, $"api/passwordRecovery/start?email={Uri.EscapeDataString(email)}", request);

        public Task PerformPasswordRecoveryAsync(PerformPasswordRecoveryDto request) =>
            SendAsync(HttpMethod.Post, "api/passwordRecovery/perform", request);

        public Task<ICollection<CompanyDTO>> GetAllCompaniesAsync() =>
            SendAsync<ICollection<CompanyDTO>>(HttpMethod.Get, "api/companies");

        public Task<CompanyDTO> GetCompanyByIdAsync(Guid id) =>
            SendAsync<CompanyDTO>(HttpMethod.Get, $"api/companies/{id}");

        public Task<CompanyDTO> CreateCompanyAsync(CreateCompanyDTO company) =>
            SendAsync<CompanyDTO>(HttpMethod.Post, "api/companies", company);

        public Task UpdateCompanyAsync(Guid id, CreateCompanyDTO company) =>
            SendAsync(HttpMethod.Put, $"api/companies/{id}", company);

        public Task DeleteCompanyAsync(Guid id) =>
            SendAsync(HttpMethod.Delete, $"api/companies/{id}");

        public Task<bool> CanDeleteCompanyAsync(Guid id) =>
            SendAsync<bool>(HttpMethod.Get, $"api/companies/{id}/canDelete");

        /// <summary>
        /// Uri.EscapeDataString throws on null, so a null name is sent as an empty one; the Guid
        /// appears in its default hyphenated form.
        /// </summary>
        public Task<bool> CompanyNameExistsAsync(Guid id, string name) =>
            SendAsync<bool>(HttpMethod.Get, $"api/companies/nameExists?id={id}&name={Uri.EscapeDataString(name ?? "")}");

        public Task<ICollection<ApplicationUserDTO>> GetAllUsersAsync() =>
            SendAsync<ICollection<ApplicationUserDTO>>(HttpMethod.Get, "api/users");

        public Task<ApplicationUserDTO> GetUserAsync(Guid id) =>
            SendAsync<ApplicationUserDTO>(HttpMethod.Get, $"api/users/{id}");

        public Task<ApplicationUserDTO> CreateUserAsync(CreateApplicationUserDTO user) =>
            SendAsync<ApplicationUserDTO>(HttpMethod.Post, "api/users", user);

        public Task UpdateUserAsync(Guid id, UpdateApplicationUserByAdminDTO user) =>
            SendAsync(HttpMethod.Put, $"api/users/{id}", user);

        public Task SetUserClaimsAsync(Guid id, ICollection<ClaimDTO> claims) =>
            SendAsync(HttpMethod.Put, $"api/users/{id}/claims", claims);

        public Task DeleteUserAsync(Guid id) =>
            SendAsync(HttpMethod.Delete, $"api/users/{id}");

        public Task<bool> UserEmailExistsAsync(string userId, string email) =>
            SendAsync<bool>(HttpMethod.Get, $"api/users/emailExists?userId={Uri.EscapeDataString(userId ?? "")}&email={Uri.EscapeDataString(email ?? "")}");

        public Task<ICollection<AppServiceDTO>> GetAllAppServicesAsync() =>
            SendAsync<ICollection<AppServiceDTO>>(HttpMethod.Get, "api/appServices");

        public Task<ICollection<WhiteIPDTO>> GetWhitelistIPAsync() =>
            SendAsync<ICollection<WhiteIPDTO>>(HttpMethod.Get, "api/whitelistIP");

        public Task<ICollection<WhiteIPDTO>> GetCompanyWhitelistIPAsync(Guid companyId) =>
            SendAsync<ICollection<WhiteIPDTO>>(HttpMethod.Get, $"api/whitelistIP/company/{companyId}");

        public Task DeleteFromWhitelistIPAsync(ICollection<Guid> ids) =>
            SendAsync(HttpMethod.Post, "api/whitelistIP/delete", ids);

        public Task UpdateWhitelistIPAsync(ICollection<WhiteIPDTO> ips) =>
            SendAsync(HttpMethod.Put, "api/whitelistIP", ips);

        /// <summary>
        /// Deserializes the success body with the shared options; a bool result is read from a JSON
        /// literal such as true.
        /// </summary>
        private async Task<T> SendAsync<T>(HttpMethod method, string path, object body = null, CancellationToken cancellationToken = default) =>
            JsonSerializer.Deserialize<T>(await SendAsync(method, path, body, cancellationToken), JsonOptions);

        private async Task<string> SendAsync(HttpMethod method, string path, object body = null, CancellationToken cancellationToken = default)
        {
            using var request = new HttpRequestMessage(method, baseUrl + path);
            if (body != null)
            {
                // The body is serialized by its runtime type with the shared options; a null body
                // sends no content, as for the GET and DELETE calls.
                request.Content = JsonContent.Create(body, body.GetType(), options: JsonOptions);
            }

            using var response = await httpClient.SendAsync(request, cancellationToken);
            // The text is read before the status is checked so that failure bodies can go into the
            // exception; the request and the response are both disposed when the method returns.
            string text = await response.Content.ReadAsStringAsync(cancellationToken);
            if (response.IsSuccessStatusCode)
            {
                return text;
            }

            int status = (int)response.StatusCode;
            string message = $"The server answered {method} {path} with status {status}.";
            // A 400 body is parsed into ValidationProblemDetails and thrown as
            // ApiException<ValidationProblemDetails>, which UserService's save methods let through
            // by catching that type.
            if (status == 400)
            {
                throw new ApiException<ValidationProblemDetails>(message, status, text,
                    JsonSerializer.Deserialize<ValidationProblemDetails>(text, JsonOptions));
            }
            // For a 500 on DELETE api/users/{id}, the message reads "The server answered DELETE
            // api/users/{id} with status 500.", with the id's text in place of {id] and the raw
            // body kept in Response.
            throw new ApiException(message, status, text);
        }
    }
}
