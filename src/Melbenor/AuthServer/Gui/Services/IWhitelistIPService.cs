/*
 * Contract for IP whitelist data: one overload loads all entries, the other loads one company's
 * entries for editing, and save writes them back.
 */
using Blazored.LocalStorage;
using Melbenor.AuthServer.Gui.Common.Helpers;
using Melbenor.AuthServer.Gui.Mappers;
using Melbenor.AuthServer.Gui.ViewModels.WhitelistIP;
using Melbenor.Web.Common.AuthClient;

namespace Melbenor.AuthServer.Gui.Services
{
    public interface IWhitelistIPService
    {
        Task<WhitelistIPListVM> GetWhitelistIPAsync();
        Task<WhitelistIPEditVM> GetWhitelistIPAsync(Guid companyId);
        Task SaveWhitelistIPAsync(Guid companyId, WhitelistIPEditVM model);
    }
}
