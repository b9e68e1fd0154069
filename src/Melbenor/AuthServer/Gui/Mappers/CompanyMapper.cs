/*
 * Extension methods that turn the company DTO received from the server into the GUI's view models,
 * either a lighter list row or an editable model, and turn the editable model back into the
 * payload for creating a company. Each method builds a new object and copies properties one to
 * one, with no validation or defaults.
 */
using Melbenor.AuthServer.Gui.ViewModels.Company;
using Melbenor.Web.Common.Auth.DTO.Users;
using Microsoft.AspNetCore.Components;

namespace Melbenor.AuthServer.Gui.Mappers
{
    public static class CompanyMapper
    {
        public static CompanyListItemVM ToListItem(this CompanyDTO m) => 
            new CompanyListItemVM
            {
                Id = m.Id,
                Name = m.Name,
                Address = m.Address,
                Active = m.Active,
                Private = m.Private,
            };

        public static CompanyVM ToModel(this CompanyDTO m) =>
            new CompanyVM
            {
                Id = m.Id,
                Name = m.Name,
                Address = m.Address,
                Active = m.Active,
                Private = m.Private,
            };

        /// <summary>
        /// Id is not copied, so the create payload carries only the user-editable fields: name,
        /// address and the two flags.
        /// </summary>
        public static CreateCompanyDTO ToCreateDTO(this CompanyVM m) => 
            new CreateCompanyDTO
            {
                Name = m.Name,
                Address = m.Address,
                Active = m.Active,
                Private = m.Private,
            };
    }
}
