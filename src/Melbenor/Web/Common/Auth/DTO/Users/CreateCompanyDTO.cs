namespace Melbenor.Web.Common.Auth.DTO.Users
{
    /// <summary>
    /// Used to create a company and to update one.
    /// </summary>
    public class CreateCompanyDTO
    {
        public string Name { get; set; }
        public string Address { get; set; }
        public bool Active { get; set; }
        public bool Private { get; set; }
    }
}
