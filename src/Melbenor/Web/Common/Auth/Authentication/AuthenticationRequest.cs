/*
 * Credentials sent as the JSON body of LoginAsync's POST to api/auth/login.
 */
namespace Melbenor.Web.Common.Auth.Authentication
{
    public class AuthenticationRequest
    {
        public string Email { get; set; }
        public string Password { get; set; }
    }
}
