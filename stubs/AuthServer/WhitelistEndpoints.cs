// Stand-in for the auth server: the admin's whitelist IP calls. The update call creates the
// entries whose ids are unknown and updates the others.
using Melbenor.Web.Common.Auth.DTO.WhitelistIP;

namespace AuthServer;

public static class WhitelistEndpoints
{
    public static void MapWhitelistEndpoints(this RouteGroupBuilder api)
    {
        api.MapGet("/whitelistIP", (StubStore store) =>
        {
            lock (store) return Results.Ok(store.WhitelistIP.Select(ip => WithService(store, ip)).ToList());
        });

        api.MapGet("/whitelistIP/company/{companyId:guid}", (Guid companyId, StubStore store) =>
        {
            lock (store)
            {
                if (!store.HasCompany(companyId)) return Results.NotFound();
                return Results.Ok(store.WhitelistIP.Where(ip => ip.CompanyId == companyId).Select(ip => WithService(store, ip)).ToList());
            }
        });

        api.MapPost("/whitelistIP/delete", (List<Guid> ids, StubStore store) =>
        {
            lock (store)
            {
                store.WhitelistIP.RemoveAll(ip => ids.Contains(ip.Id));
                return Results.Ok();
            }
        });

        api.MapPut("/whitelistIP", (List<WhiteIPDTO> ips, StubStore store) =>
        {
            lock (store)
            {
                var errors = new Dictionary<string, string[]>();
                if (ips.Any(ip => !store.HasCompany(ip.CompanyId))) errors["CompanyId"] = new[] { "The company does not exist." };
                if (ips.Any(ip => store.AppServices.All(s => s.Id != ip.AppServiceId))) errors["AppServiceId"] = new[] { "The service does not exist." };
                if (ips.Any(ip => ip.IPAddressBytes?.Length != 4 || ip.IPMaskBytes?.Length != 4)) errors["IPAddress"] = new[] { "An address has four parts." };
                if (errors.Count > 0) return Results.ValidationProblem(errors);

                foreach (var ip in ips)
                {
                    store.WhitelistIP.RemoveAll(known => known.Id == ip.Id);
                    ip.Service = null;
                    store.WhitelistIP.Add(ip);
                }
                return Results.Ok();
            }
        });
    }

    private static WhiteIPDTO WithService(StubStore store, WhiteIPDTO ip) => new WhiteIPDTO
    {
        Id = ip.Id,
        CompanyId = ip.CompanyId,
        AppServiceId = ip.AppServiceId,
        Service = store.AppServices.FirstOrDefault(s => s.Id == ip.AppServiceId),
        IPAddressBytes = ip.IPAddressBytes,
        IPMaskBytes = ip.IPMaskBytes,
        Remarks = ip.Remarks,
    };
}
