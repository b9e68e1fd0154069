// Stand-in for the auth server: the admin's company calls. A company cannot be deleted while a
// user is assigned to it.
using Melbenor.Web.Common.Auth.DTO.Users;

namespace AuthServer;

public static class CompanyEndpoints
{
    public static void MapCompanyEndpoints(this RouteGroupBuilder api)
    {
        api.MapGet("/companies", (StubStore store) =>
        {
            lock (store) return Results.Ok(store.Companies.ToList());
        });

        api.MapGet("/companies/{id:guid}", (Guid id, StubStore store) =>
        {
            lock (store)
            {
                var company = store.Companies.FirstOrDefault(c => c.Id == id);
                return company == null ? Results.NotFound() : Results.Ok(company);
            }
        });

        api.MapPost("/companies", (CreateCompanyDTO dto, StubStore store) =>
        {
            lock (store)
            {
                var company = new CompanyDTO { Id = Guid.NewGuid() };
                Copy(dto, company);
                store.Companies.Add(company);
                return Results.Ok(company);
            }
        });

        api.MapPut("/companies/{id:guid}", (Guid id, CreateCompanyDTO dto, StubStore store) =>
        {
            lock (store)
            {
                var company = store.Companies.FirstOrDefault(c => c.Id == id);
                if (company == null) return Results.NotFound();
                Copy(dto, company);
                return Results.Ok();
            }
        });

        api.MapDelete("/companies/{id:guid}", (Guid id, StubStore store) =>
        {
            lock (store)
            {
                var company = store.Companies.FirstOrDefault(c => c.Id == id);
                if (company == null) return Results.NotFound();
                if (InUse(store, id))
                {
                    return Results.ValidationProblem(new Dictionary<string, string[]>
                    {
                        ["Company"] = new[] { "The company is assigned to at least one user." },
                    });
                }
                store.Companies.Remove(company);
                store.WhitelistIP.RemoveAll(ip => ip.CompanyId == id);
                return Results.Ok();
            }
        });

        api.MapGet("/companies/{id:guid}/canDelete", (Guid id, StubStore store) =>
        {
            lock (store)
            {
                if (!store.HasCompany(id)) return Results.NotFound();
                return Results.Ok(!InUse(store, id));
            }
        });

        api.MapGet("/companies/nameExists", (Guid id, string name, StubStore store) =>
        {
            lock (store)
            {
                return Results.Ok(store.Companies.Any(c => c.Id != id &&
                    string.Equals(c.Name?.Trim(), name?.Trim(), StringComparison.OrdinalIgnoreCase)));
            }
        });
    }

    private static bool InUse(StubStore store, Guid companyId) => store.Users.Any(u => u.CompanyId == companyId);

    private static void Copy(CreateCompanyDTO dto, CompanyDTO company)
    {
        company.Name = dto.Name;
        company.Address = dto.Address;
        company.Active = dto.Active;
        company.Private = dto.Private;
    }
}
