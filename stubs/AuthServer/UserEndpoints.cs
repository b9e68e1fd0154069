// Stand-in for the auth server: the admin's user calls and the app services. E-mails are
// unique, and a new user's password must pass the password rule.
using Melbenor.Web.Common.Auth.DTO.Users;

namespace AuthServer;

public static class UserEndpoints
{
    public static void MapUserEndpoints(this RouteGroupBuilder api)
    {
        api.MapGet("/users", (StubStore store) =>
        {
            lock (store) return Results.Ok(store.Users.Select(u => ToDTO(store, u)).ToList());
        });

        api.MapGet("/users/{id:guid}", (Guid id, StubStore store) =>
        {
            lock (store)
            {
                var user = store.Users.FirstOrDefault(u => u.Id == id);
                return user == null ? Results.NotFound() : Results.Ok(ToDTO(store, user));
            }
        });

        api.MapPost("/users", (CreateApplicationUserDTO dto, StubStore store) =>
        {
            lock (store)
            {
                var errors = Problems(store, null, dto.Email, dto.CompanyId);
                var passwordProblems = StubStore.PasswordProblems(dto.Password);
                if (passwordProblems.Length > 0) errors["Password"] = passwordProblems;
                if (errors.Count > 0) return Results.ValidationProblem(errors);

                var user = new StubUser { Password = dto.Password };
                Copy(dto.Email, dto.FirstName, dto.Surname, dto.CompanyId, user);
                store.Users.Add(user);
                return Results.Ok(ToDTO(store, user));
            }
        });

        api.MapPut("/users/{id:guid}", (Guid id, UpdateApplicationUserByAdminDTO dto, StubStore store) =>
        {
            lock (store)
            {
                var user = store.Users.FirstOrDefault(u => u.Id == id);
                if (user == null) return Results.NotFound();
                var errors = Problems(store, user, dto.Email, dto.CompanyId);
                if (errors.Count > 0) return Results.ValidationProblem(errors);
                Copy(dto.Email, dto.FirstName, dto.Surname, dto.CompanyId, user);
                return Results.Ok();
            }
        });

        api.MapPut("/users/{id:guid}/claims", (Guid id, List<ClaimDTO> claims, StubStore store) =>
        {
            lock (store)
            {
                var user = store.Users.FirstOrDefault(u => u.Id == id);
                if (user == null) return Results.NotFound();
                user.Claims = claims;
                return Results.Ok();
            }
        });

        api.MapDelete("/users/{id:guid}", (Guid id, StubStore store) =>
        {
            lock (store)
            {
                return store.Users.RemoveAll(u => u.Id == id) == 0 ? Results.NotFound() : Results.Ok();
            }
        });

        api.MapGet("/users/emailExists", (string userId, string email, StubStore store) =>
        {
            lock (store)
            {
                var user = store.FindUser(email);
                return Results.Ok(user != null && user.Id.ToString() != userId);
            }
        });

        api.MapGet("/appServices", (StubStore store) =>
        {
            lock (store) return Results.Ok(store.AppServices.ToList());
        });
    }

    public static ApplicationUserDTO ToDTO(StubStore store, StubUser user) => new ApplicationUserDTO
    {
        Id = user.Id.ToString(),
        FirstName = user.FirstName,
        Surname = user.Surname,
        Email = user.Email,
        Company = store.Companies.FirstOrDefault(c => c.Id == user.CompanyId),
        Claims = user.Claims.ToList(),
    };

    /// <summary>
    /// The e-mail must be given and not used by another user; a company, when given, must exist.
    /// </summary>
    private static Dictionary<string, string[]> Problems(StubStore store, StubUser user, string email, Guid? companyId)
    {
        var errors = new Dictionary<string, string[]>();
        var owner = store.FindUser(email);
        if (string.IsNullOrWhiteSpace(email)) errors["Email"] = new[] { "The e-mail is required." };
        else if (owner != null && owner != user) errors["Email"] = new[] { $"The e-mail '{email}' is already taken." };
        if (companyId != null && !store.HasCompany(companyId.Value)) errors["CompanyId"] = new[] { "The company does not exist." };
        return errors;
    }

    private static void Copy(string email, string firstName, string surname, Guid? companyId, StubUser user)
    {
        user.Email = email;
        user.FirstName = firstName;
        user.Surname = surname;
        user.CompanyId = companyId;
    }
}
