namespace Melbenor.Web.Common.Auth.DTO.Users
{
    /// <summary>
    /// A service that relies on the auth server, with the claim type and values it grants.
    /// </summary>
    public class AppServiceDTO
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public bool Active { get; set; }
        public string ClaimType { get; set; }
        public ICollection<string> ClaimValues { get; set; } = new List<string>();
    }
}
