using Melbenor.Web.Common.Auth.DTO.Users;

namespace Melbenor.Web.Common.Auth.DTO.WhitelistIP
{
    /// <summary>
    /// One whitelisted address of a company for one service; a zero mask byte is a wildcard.
    /// </summary>
    public class WhiteIPDTO
    {
        public Guid Id { get; set; }
        public Guid CompanyId { get; set; }
        public Guid AppServiceId { get; set; }
        public AppServiceDTO Service { get; set; }
        public byte[] IPAddressBytes { get; set; }
        public byte[] IPMaskBytes { get; set; }
        public string Remarks { get; set; }
    }
}
