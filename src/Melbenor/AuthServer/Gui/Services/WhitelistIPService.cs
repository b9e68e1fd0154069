/*
 * Builds view models for the IP whitelist screens from data fetched through the auth relay client,
 * and sends edits back through it. The list view pairs all companies with every whitelisted IP,
 * while the edit view loads one company's entries plus the active services. Each read helper turns
 * any exception into null, and the public getters return null when any helper does, so callers
 * must treat null as a failed load. Saving deletes removed entries first, then sends the remaining
 * ones as one update, and its errors are not caught here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Melbenor.AuthServer.Gui.Mappers;
using Melbenor.AuthServer.Gui.ViewModels.WhitelistIP;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.Auth.DTO.WhitelistIP;
using Melbenor.Web.Common.AuthClient;

namespace Melbenor.AuthServer.Gui.Services
{
    public class WhitelistIPService : IWhitelistIPService
    {
        #region properties

        private IAuthRelayService AuthClient { get; set; }

        #endregion properties

        #region ctors

        public WhitelistIPService(AuthRelayService authClient)
        {
            AuthClient = authClient;
        }

        #endregion ctors

        #region public

        public async Task<WhitelistIPListVM> GetWhitelistIPAsync()
        {
            List<WhitelistCompanyVM> companies = await GetAllCompaniesAsync();
            // A failed company load ends the call before the IP list is fetched.
            if (companies == null) return null;

            try
            {
                ICollection<WhiteIPDTO> ips = await AuthClient.GetWhitelistIPAsync();

                // With no companies, SelectedCompanyId falls back to Guid.Empty; otherwise it is
                // the first company in the sorted order, which is a private one if any exists.
                return new WhitelistIPListVM()
                {
                    SelectedCompanyId = companies.FirstOrDefault()?.Id ?? Guid.Empty,
                    AllCompanies = companies,
                    IPs = ips.Select(ip => ip.ToModel()).ToList()
                };
            }
            catch
            {
                return null;
            }
        }

        public async Task<WhitelistIPEditVM> GetWhitelistIPAsync(Guid companyId)
        {
            List<AppServiceVM> services = await GetAllServicesAsync();
            CompanyDTO company = await GetCompanyAsync(companyId);
            // Both lookups run before this check, so the services request is made even when the
            // company lookup fails.
            if (services == null || company == null) return null;

            try
            {
                ICollection<WhiteIPDTO> ips = await AuthClient.GetCompanyWhitelistIPAsync(companyId);

                return new WhitelistIPEditVM()
                {
                    AllServices = services,
                    CompanyName = company.Name,
                    Items = ips.Select(ip => ip.ToEditModel()).ToList()
                };
            }
            catch
            {
                return null;
            }
        }

        public async Task SaveWhitelistIPAsync(Guid companyId, WhitelistIPEditVM model)
        {
            //remove deleted ips
            List<Guid> toRemove = model.Items.Where(ip => ip.Deleted && !ip.New).Select(ip => ip.Id).ToList();
            // Items marked New were never stored, so only existing deleted items are sent for
            // removal; an empty list skips the call.
            if (toRemove.Any()) await AuthClient.DeleteFromWhitelistIPAsync(toRemove);

            //update ips
            List<WhitelistIPEditItemVM> ips = model.Items.Where(ip => !ip.Deleted).ToList();
            // Deleted items, new or not, are left out; new and kept existing items go together in
            // one update, which the helper tags with companyId.
            if (ips.Any()) await UpdateWhiteIPs(companyId, ips);
        }

        #endregion public

        #region private

        private async Task UpdateWhiteIPs(Guid companyId, List<WhitelistIPEditItemVM> ips)
        {
            List<WhiteIPDTO> dtos = ips.Select(ip => ip.ToDTO(companyId)).ToList();
            await AuthClient.UpdateWhitelistIPAsync(dtos);
        }

        private async Task<List<WhitelistCompanyVM>> GetAllCompaniesAsync()
        {
            try
            {
                ICollection<CompanyDTO> companies = await AuthClient.GetAllCompaniesAsync();

                // Sorting by lowercase name and then by Private descending works because LINQ
                // ordering is stable: private companies come first and each group stays
                // alphabetical, so C (public), b (private), a (public) gives b, a, C.
                return companies.Select(c => c.ToWhitelistModel())
                                .OrderBy(c => c.Name.ToLower())
                                .OrderByDescending(c => c.Private)
                                .ToList();
            }
            catch
            {
                return null;
            }
        }

        private async Task<List<AppServiceVM>> GetAllServicesAsync()
        {
            try
            {
                ICollection<AppServiceDTO> services = await AuthClient.GetAllAppServicesAsync();

                // Inactive services are dropped before mapping, so the edit view offers only
                // active ones, sorted case-insensitively by name.
                return services.Where(s => s.Active)
                               .Select(s => s.ToModel())
                               .OrderBy(s => s.Name.ToLower())
                               .ToList();
            }
            catch
            {
                return null;
            }
        }

        private async Task<CompanyDTO> GetCompanyAsync(Guid id)
        {
            try
            {
                // An exception here becomes null, which makes the edit getter return null.
                return await AuthClient.GetCompanyByIdAsync(id);
            }
            catch
            {
                return null;
            }
        }

        #endregion private
    }
}
