/*
 * A company as the server returns it; the mappers turn it into list items, form models and user
 * choices.
 */
namespace Melbenor.Web.Common.Auth.DTO.Users
{
    public class CompanyDTO
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public string Address { get; set; }
        public bool Active { get; set; }
        public bool Private { get; set; }
    }
}
