/*
 * One claim as a type and value pair, both sent and received.
 */
namespace Melbenor.Web.Common.Auth.DTO.Users
{
    public class ClaimDTO
    {
        public string Type { get; set; }
        public string Value { get; set; }
    }
}
