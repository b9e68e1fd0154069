/*
 * Contract for company operations in the GUI: listing, loading one company, a name check, and add,
 * update and delete calls returning success flags.
 */
using Melbenor.AuthServer.Gui.Common.Helpers;
using Melbenor.AuthServer.Gui.ViewModels.Company;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.AuthClient;

namespace Melbenor.AuthServer.Gui.Services
{
    /// <summary>
    /// It has no access modifier, so it is internal to this assembly.
    /// </summary>
    interface ICompanyService
    {
        Task<CompanyListVM> GetAllCompaniesAsync();
        Task<bool> CanDeleteCompanyAsync(Guid id);
        Task<bool> DeleteCompanyAsync(Guid id);
        Task<CompanyVM> GetCompanyAsync(Guid id);
        Task<bool> CompanyNameExist(Guid id, string name);
        Task<bool> AddCompanyAsync(CompanyVM company);
        Task<bool> UpdateCompanyAsync(CompanyVM company);
    }
}
