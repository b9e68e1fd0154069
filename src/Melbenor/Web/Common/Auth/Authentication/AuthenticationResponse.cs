using Melbenor.Web.Common.Auth.DTO.Users;

namespace Melbenor.Web.Common.Auth.Authentication
{
    public class AuthenticationResponse
    {
        /// <summary>
        /// A signed JWT carrying the user's claims.
        /// </summary>
        public string Token { get; set; }
        public ApplicationUserDTO User { get; set; }
    }
}
