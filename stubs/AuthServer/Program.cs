// Stand-in for the auth server, not the real one: a minimal API over in-memory data that also
// hosts the GUI's files on the same origin. Start: dotnet run --project stubs/AuthServer
using System.Security.Cryptography;
using AuthServer;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.IdentityModel.Tokens;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.UseStaticWebAssets();
if (builder.Configuration["urls"] == null)
{
    builder.WebHost.UseUrls("http://127.0.0.1:5080");
}

// A new signing key at every start: tokens of an earlier run are refused.
var signingKey = new SymmetricSecurityKey(RandomNumberGenerator.GetBytes(32));
builder.Services.AddSingleton(new StubStore());
builder.Services.AddSingleton(new TokenIssuer(signingKey));
builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
{
    options.MapInboundClaims = false;
    options.TokenValidationParameters = new TokenValidationParameters
    {
        ValidateIssuer = false,
        ValidateAudience = false,
        IssuerSigningKey = signingKey,
    };
});
builder.Services.AddAuthorization(options =>
    options.AddPolicy("Admin", policy => policy.RequireClaim("AuthServer", "Admin")));

var app = builder.Build();
app.UseBlazorFrameworkFiles();
app.UseStaticFiles();
app.UseAuthentication();
app.UseAuthorization();

app.MapAuthEndpoints();
var admin = app.MapGroup("/api").RequireAuthorization("Admin");
admin.MapCompanyEndpoints();
admin.MapUserEndpoints();
admin.MapWhitelistEndpoints();

app.MapFallbackToFile("index.html");
app.Run();
