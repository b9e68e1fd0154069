/*
 * Body of the admin update of a user; it carries no password, and claims are sent separately.
 */
namespace Melbenor.Web.Common.Auth.DTO.Users
{
    public class UpdateApplicationUserByAdminDTO
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string Surname { get; set; }
        public Guid? CompanyId { get; set; }
    }
}
