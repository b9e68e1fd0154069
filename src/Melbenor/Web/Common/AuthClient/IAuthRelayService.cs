using Melbenor.Web.Common.Auth.Authentication;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.Auth.DTO.WhitelistIP;

namespace Melbenor.Web.Common.AuthClient
{
    /// <summary>
    /// The auth server's HTTP API. Every call throws ApiException for an answer that is not a
    /// success; a transport failure stays an HttpRequestException.
    /// </summary>
    public interface IAuthRelayService
    {
        Task<AuthenticationResponse> LoginAsync(AuthenticationRequest request, CancellationToken cancellationToken);
        Task StartPasswordRecoveryAsync(string email, RecoveryRequestDto request);
        Task PerformPasswordRecoveryAsync(PerformPasswordRecoveryDto request);

        Task<ICollection<CompanyDTO>> GetAllCompaniesAsync();
        Task<CompanyDTO> GetCompanyByIdAsync(Guid id);
        Task<CompanyDTO> CreateCompanyAsync(CreateCompanyDTO company);
        Task UpdateCompanyAsync(Guid id, CreateCompanyDTO company);
        Task DeleteCompanyAsync(Guid id);
        Task<bool> CanDeleteCompanyAsync(Guid id);
        Task<bool> CompanyNameExistsAsync(Guid id, string name);

        Task<ICollection<ApplicationUserDTO>> GetAllUsersAsync();
        Task<ApplicationUserDTO> GetUserAsync(Guid id);
        Task<ApplicationUserDTO> CreateUserAsync(CreateApplicationUserDTO user);
        Task UpdateUserAsync(Guid id, UpdateApplicationUserByAdminDTO user);
        Task SetUserClaimsAsync(Guid id, ICollection<ClaimDTO> claims);
        Task DeleteUserAsync(Guid id);
        Task<bool> UserEmailExistsAsync(string userId, string email);
        Task<ICollection<AppServiceDTO>> GetAllAppServicesAsync();

        Task<ICollection<WhiteIPDTO>> GetWhitelistIPAsync();
        Task<ICollection<WhiteIPDTO>> GetCompanyWhitelistIPAsync(Guid companyId);
        Task DeleteFromWhitelistIPAsync(ICollection<Guid> ids);
        /// <summary>
        /// Creates the entries whose ids are unknown and updates the others.
        /// </summary>
        Task UpdateWhitelistIPAsync(ICollection<WhiteIPDTO> ips);
    }
}
