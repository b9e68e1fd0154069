/*
 * Wraps the company calls of the auth relay client for the GUI pages, mapping client models to
 * view models and back through mapper extensions. Reads give null or false and writes give false
 * when the call throws. All three writes go through SucceedsAsync.
 */
using Melbenor.AuthServer.Gui.Mappers;
using Melbenor.AuthServer.Gui.ViewModels.Company;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.AuthClient;

namespace Melbenor.AuthServer.Gui.Services
{
    /// <summary>
    /// Screen logic for companies. Failures are reported as null or false.
    /// </summary>
    public class CompanyService : ICompanyService
    {
        private IAuthRelayService AuthClient { get; set; }

        public CompanyService(AuthRelayService authClient)
        {
            AuthClient = authClient;
        }

        public async Task<CompanyListVM> GetAllCompaniesAsync()
        {
            try
            {
                ICollection<CompanyDTO> companies = await AuthClient.GetAllCompaniesAsync();
                return new CompanyListVM
                {
                    Companies = companies.Select(c => c.ToListItem()).OrderBy(c => c.Name.ToLower()).ToList()
                };
            }
            catch
            {
                return null;
            }
        }

        public async Task<bool> CanDeleteCompanyAsync(Guid id)
        {
            try
            {
                return await AuthClient.CanDeleteCompanyAsync(id);
            }
            catch
            {
                // A failed check answers false, the same as a company that may not be deleted.
                return false;
            }
        }

        /// <summary>
        /// Gives false only when the request throws; the call returns no data.
        /// </summary>
        public Task<bool> DeleteCompanyAsync(Guid id) => SucceedsAsync(() => AuthClient.DeleteCompanyAsync(id));

        public async Task<CompanyVM> GetCompanyAsync(Guid id)
        {
            try
            {
                return (await AuthClient.GetCompanyByIdAsync(id)).ToModel();
            }
            catch
            {
                return null;
            }
        }

        public async Task<bool> CompanyNameExist(Guid id, string name)
        {
            try
            {
                return await AuthClient.CompanyNameExistsAsync(id, name);
            }
            catch
            {
                return false;
            }
        }

        public Task<bool> AddCompanyAsync(CompanyVM company) =>
            SucceedsAsync(() => AuthClient.CreateCompanyAsync(company.ToCreateDTO()));

        /// <summary>
        /// An update sends the same CreateCompanyDTO as a create, with the id carried in the path.
        /// </summary>
        public Task<bool> UpdateCompanyAsync(CompanyVM company) =>
            SucceedsAsync(() => AuthClient.UpdateCompanyAsync(company.Id, company.ToCreateDTO()));

        /// <summary>
        /// Runs one write call and turns any exception, whether a transport error or a failure
        /// status, into false. Any result of the call, such as the created company, is dropped.
        /// </summary>
        private static async Task<bool> SucceedsAsync(Func<Task> call)
        {
            try
            {
                await call();
                return true;
            }
            catch
            {
                return false;
            }
        }
    }
}
