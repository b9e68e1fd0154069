// Stand-in for the auth server: makes the signed JWT that log-in returns.
using System.Security.Claims;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace AuthServer;

public class TokenIssuer(SecurityKey signingKey)
{
    public string Issue(StubUser user) => new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
    {
        Subject = new ClaimsIdentity(user.Claims.Select(c => new Claim(c.Type, c.Value))
            .Append(new Claim("sub", user.Id.ToString()))
            .Append(new Claim("email", user.Email))),
        Expires = DateTime.UtcNow.AddHours(8),
        SigningCredentials = new SigningCredentials(signingKey, SecurityAlgorithms.HmacSha256),
    });
}
