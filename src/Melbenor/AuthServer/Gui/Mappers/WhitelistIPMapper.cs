/*
 * Converts whitelist entries between server DTOs and view models. An IP is held as address bytes
 * plus mask bytes, and any byte with a zero mask is shown as a "*" wildcard. ToDTO turns "*" back
 * into a zero mask and zero address byte, and every other part into a full 255 mask.
 */
using Melbenor.AuthServer.Gui.ViewModels.WhitelistIP;
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.Auth.DTO.WhitelistIP;

namespace Melbenor.AuthServer.Gui.Mappers
{
    public static class WhitelistIPMapper
    {
        public static WhitelistCompanyVM ToWhitelistModel(this CompanyDTO m)
        {
            return new WhitelistCompanyVM
            {
                Id = m.Id,
                Name = m.Name,
                Active = m.Active,
                Private = m.Private
            };
        }

        public static AppServiceVM ToModel(this AppServiceDTO m)
        {
            return new AppServiceVM
            {
                Id = m.Id,
                Name = m.Name
            };
        }

        /// <summary>
        /// Deleted starts as false, since every entry loaded from the server exists.
        /// </summary>
        public static WhitelistIPEditItemVM ToEditModel(this WhiteIPDTO m)
        {
            return new WhitelistIPEditItemVM()
            {
                Id = m.Id,
                IPAddress = GetIPStringList(m),
                SelectedServiceId = m.AppServiceId,
                Remarks = m.Remarks,
                Deleted = false
            };
        }

        public static WhitelistIPListItemVM ToModel(this WhiteIPDTO m)
        {
            return new WhitelistIPListItemVM
            {
                CompanyId = m.CompanyId,
                Service = m.Service?.Name,
                IPAddress = GetIPString(m),
                Remarks = m.Remarks
            };
        }

        /// <summary>
        /// For address {192,168,1,5} with mask {255,255,255,0}, the parts are "192","168","1","*",
        /// joined as "192.168.1.*".
        /// </summary>
        private static string GetIPString(WhiteIPDTO m)
        {
            var parts = GetIPStringList(m).Select(p => p.Value);
            return String.Join(".", parts);
        }

        /// <summary>
        /// The loop runs over the mask length and reads the address byte at the same index, so the
        /// address array must be at least as long as the mask.
        /// </summary>
        private static List<IPPartVM> GetIPStringList(WhiteIPDTO m)
        {
            List<IPPartVM> partsList = new List<IPPartVM>();
            for (int i = 0; i < m.IPMaskBytes.Length; i++)
            {
                // Only a zero mask byte becomes "*"; any nonzero mask byte shows the full address
                // byte, so partial masks are not displayed as such.
                if(m.IPMaskBytes[i] == 0)
                {
                    partsList.Add(new IPPartVM(i, "*"));
                }
                else
                {
                    partsList.Add(new IPPartVM(i, m.IPAddressBytes[i].ToString()));
                }
            }
            return partsList;
        }

        /// <summary>
        /// The edit item has no company, so the caller supplies companyId.
        /// </summary>
        public static WhiteIPDTO ToDTO(this WhitelistIPEditItemVM m, Guid companyId)
        {
            var maskBytes = m.IPAddress.Select(p => p.Value == "*" ? Convert.ToByte(0) : Convert.ToByte(255)).ToArray();
            var addressBytes = m.IPAddress.Select(p => {
                if (p.Value == "*") return Convert.ToByte(0);
                // UInt32.Parse throws on empty, non-numeric or negative text and on values beyond
                // its range; 256 up to that range reaches the explicit exception, and any failure
                // aborts before a DTO is built.
                var value = UInt32.Parse(p.Value);
                if (value > 255) throw new Exception("Incorrect IP address");
                return Convert.ToByte(value); }).ToArray();
            return new WhiteIPDTO
            {
                Id = m.Id,
                CompanyId = companyId,
                AppServiceId = m.SelectedServiceId,
                IPAddressBytes = addressBytes,
                IPMaskBytes = maskBytes,
                Remarks = m.Remarks
            };
        }
    }
}
