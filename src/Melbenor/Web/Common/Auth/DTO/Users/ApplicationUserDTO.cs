/*
 * A user as the server returns it, with its company and claims. Claims starts as an empty list, so
 * a missing JSON field leaves it empty rather than null.
 */
namespace Melbenor.Web.Common.Auth.DTO.Users
{
    public class ApplicationUserDTO
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string Surname { get; set; }
        public string Email { get; set; }
        public CompanyDTO Company { get; set; }
        public ICollection<ClaimDTO> Claims { get; set; } = new List<ClaimDTO>();
    }
}
