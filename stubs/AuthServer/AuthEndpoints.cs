// Stand-in for the auth server: log-in and password recovery, open to every caller. The reset
// link is written to the console in place of an e-mail.
using Melbenor.Web.Common.Auth.Authentication;
using Melbenor.Web.Common.AuthClient;
using Microsoft.AspNetCore.WebUtilities;

namespace AuthServer;

public static class AuthEndpoints
{
    public static void MapAuthEndpoints(this IEndpointRouteBuilder app)
    {
        app.MapPost("/api/auth/login", (AuthenticationRequest request, StubStore store, TokenIssuer issuer) =>
        {
            lock (store)
            {
                var user = store.FindUser(request.Email);
                if (user == null || user.Password != request.Password) return Results.Unauthorized();
                return Results.Ok(new AuthenticationResponse { Token = issuer.Issue(user), User = UserEndpoints.ToDTO(store, user) });
            }
        });

        app.MapPost("/api/passwordRecovery/start", (string email, RecoveryRequestDto request, StubStore store) =>
        {
            lock (store)
            {
                // The answer is the same for an unknown e-mail, so it tells nobody who has an account.
                var user = store.FindUser(email);
                if (user == null) return Results.Ok();
                var requestId = Guid.NewGuid();
                store.RecoveryRequests[requestId] = user.Id;
                string link = QueryHelpers.AddQueryString(request.Uri.ToString(), "recoveryId", requestId.ToString());
                Console.WriteLine($"Password reset link for {user.Email}: {link}");
                return Results.Ok();
            }
        });

        app.MapPost("/api/passwordRecovery/perform", (PerformPasswordRecoveryDto request, StubStore store) =>
        {
            lock (store)
            {
                if (!store.RecoveryRequests.TryGetValue(request.RequestId, out Guid userId)) return Results.NotFound();
                var problems = StubStore.PasswordProblems(request.NewPassword);
                if (problems.Length > 0)
                {
                    return Results.ValidationProblem(new Dictionary<string, string[]> { ["NewPassword"] = problems });
                }
                if (!request.DryRun)
                {
                    store.Users.First(u => u.Id == userId).Password = request.NewPassword;
                    store.RecoveryRequests.Remove(request.RequestId);
                }
                return Results.Ok();
            }
        });
    }
}
