/*
 * Body of the user create request; CompanyId is nullable, so a user can be sent without a company.
 */
namespace Melbenor.Web.Common.Auth.DTO.Users
{
    public class CreateApplicationUserDTO
    {
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string Surname { get; set; }
        public string Password { get; set; }
        public Guid? CompanyId { get; set; }
    }
}
