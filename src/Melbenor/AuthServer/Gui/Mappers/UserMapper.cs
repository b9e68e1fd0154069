/*
 * Extension methods that convert between the server's user, claim, company and service DTOs and
 * the GUI's user view models. Incoming users become either a list row, where claims are flattened
 * to text, or an editable model holding nested claim and company models. Outgoing models become
 * create or admin-update payloads. In those payloads the company is chosen by parsing a string id
 * from the form.
 */
using Melbenor.AuthServer.Gui.ViewModels.Company;
using Melbenor.AuthServer.Gui.ViewModels.User;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.Auth.DTO.WhitelistIP;
using System.Security.Claims;

namespace Melbenor.AuthServer.Gui.Mappers
{
    public static class UserMapper
    {
        public static UserListItemVM ToListItem(this ApplicationUserDTO m)
        {
            // Each claim becomes one "Type.Value" string, e.g. type "role" with value "admin"
            // gives "role.admin". Claims must be non-null, because LINQ Select throws on a null
            // source.
            var claimsList = m.Claims.Select(c => $"{c.Type}.{c.Value}").ToList();

            return new UserListItemVM
            {
                Id = m.Id,
                FirstName = m.FirstName,
                LastName = m.Surname,
                Email = m.Email,
                CompanyName = m.Company?.Name,
                Claims = claimsList
            };
        }

        public static UserVM ToModel(this ApplicationUserDTO m)
        {
            return new UserVM
            {
                Id = m.Id,
                FirstName = m.FirstName,
                LastName = m.Surname,
                Email = m.Email,
                Company = m.Company?.ToUserModel(),
                Claims = m.Claims.Select(c => c.ToModel()).ToList()
            };
        }

        public static UserClaimVM ToModel(this ClaimDTO m) => new UserClaimVM
        { 
            Type = m.Type,
            Value = m.Value            
        };

        public static ClaimDTO ToDTO(this UserClaimVM m) => new ClaimDTO
        {
            Type = m.Type,
            Value = m.Value
        };

        public static UserCompanyVM ToUserModel(this CompanyDTO m) => new UserCompanyVM
        {
            Id = m.Id,
            Name = m.Name
        };        

        public static UpdateApplicationUserByAdminDTO ToUpdateByAdminDTO(this UserVM m)
        {
            // SelectedCompanyId is form text. If it is null, empty or not a GUID, TryParse fails
            // and CompanyId is sent as null. An all-zero GUID string still parses, and is sent as
            // Guid.Empty.
            var hasCompany = Guid.TryParse(m.SelectedCompanyId, out Guid companyId);

            return new UpdateApplicationUserByAdminDTO
            {
                Email = m.Email,
                FirstName = m.FirstName,
                Surname = m.LastName,
                CompanyId = hasCompany ? companyId : null
            };
        }

        /// <summary>
        /// Same company parsing as the update mapping. Only this payload also carries Password, so
        /// the admin update path never sends a password.
        /// </summary>
        public static CreateApplicationUserDTO ToCreateDTO(this UserVM m)
        {
            var hasCompany = Guid.TryParse(m.SelectedCompanyId, out Guid companyId);

            return new CreateApplicationUserDTO
            {
                Email = m.Email,
                FirstName = m.FirstName,
                Surname = m.LastName,
                Password = m.Password,
                CompanyId = hasCompany ? companyId : null
            };
        }

        /// <summary>
        /// Turns a service's claim type and its list of claim values into the model used to offer
        /// claim choices.
        /// </summary>
        public static ClaimValuesVM ToClaimsModel(this AppServiceDTO m) => new ClaimValuesVM
        {
            Type = m.ClaimType,
            Values = m.ClaimValues
        };
    }

}
