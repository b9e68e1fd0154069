// Stand-in for the auth server: its data, kept in memory and seeded at start. Callers lock the
// store while they use it.
using Melbenor.Web.Common.Auth.DTO.Users;
using Melbenor.Web.Common.Auth.DTO.WhitelistIP;

namespace AuthServer;

public class StubUser
{
    public Guid Id { get; set; } = Guid.NewGuid();
    public string FirstName { get; set; }
    public string Surname { get; set; }
    public string Email { get; set; }
    public string Password { get; set; }
    public Guid? CompanyId { get; set; }
    public List<ClaimDTO> Claims { get; set; } = new();
}

public class StubStore
{
    public const string AdminEmail = "admin@example.com";
    public const string AdminPassword = "Admin#2026";

    public List<CompanyDTO> Companies { get; } = new();
    public List<StubUser> Users { get; } = new();
    public List<AppServiceDTO> AppServices { get; } = new();
    public List<WhiteIPDTO> WhitelistIP { get; } = new();
    /// <summary>
    /// Recovery request id -> the user whose password it resets.
    /// </summary>
    public Dictionary<Guid, Guid> RecoveryRequests { get; } = new();

    public StubStore()
    {
        var headOffice = new CompanyDTO { Id = Guid.NewGuid(), Name = "Head Office", Address = "1 Main Street, Springfield", Active = true, Private = true };
        Companies.Add(headOffice);
        Companies.Add(new CompanyDTO { Id = Guid.NewGuid(), Name = "Example Trading Ltd", Address = "Unit 4, Harbour Business Park, 200 Quay Road, Port Town", Active = true });

        Users.Add(new StubUser
        {
            FirstName = "Admin",
            Surname = "Administrator",
            Email = AdminEmail,
            Password = AdminPassword,
            CompanyId = headOffice.Id,
            Claims = { new ClaimDTO { Type = "AuthServer", Value = "Admin" } },
        });

        var authService = new AppServiceDTO { Id = Guid.NewGuid(), Name = "Auth Server", Active = true, ClaimType = "AuthServer", ClaimValues = { "Admin", "Employee" } };
        var supportService = new AppServiceDTO { Id = Guid.NewGuid(), Name = "Support", Active = true, ClaimType = "Support", ClaimValues = { "Agent", "Manager" } };
        AppServices.AddRange(new[] { authService, supportService,
            new AppServiceDTO { Id = Guid.NewGuid(), Name = "Legacy Portal", Active = false, ClaimType = "Legacy", ClaimValues = { "User" } } });

        WhitelistIP.Add(new WhiteIPDTO { Id = Guid.NewGuid(), CompanyId = headOffice.Id, AppServiceId = authService.Id, IPAddressBytes = new byte[] { 10, 2, 0, 0 }, IPMaskBytes = new byte[] { 255, 255, 0, 0 }, Remarks = "Office network" });
        WhitelistIP.Add(new WhiteIPDTO { Id = Guid.NewGuid(), CompanyId = headOffice.Id, AppServiceId = supportService.Id, IPAddressBytes = new byte[] { 192, 0, 2, 15 }, IPMaskBytes = new byte[] { 255, 255, 255, 255 }, Remarks = "Support desk" });
    }

    public StubUser FindUser(string email) =>
        Users.FirstOrDefault(u => string.Equals(u.Email, email, StringComparison.OrdinalIgnoreCase));

    public bool HasCompany(Guid id) => Companies.Any(c => c.Id == id);

    /// <summary>
    /// At least 8 characters with upper case, lower case, digit and non-alphanumeric; returns
    /// what the password lacks.
    /// </summary>
    public static string[] PasswordProblems(string password)
    {
        password ??= "";
        var problems = new List<string>();
        if (password.Length < 8) problems.Add("Passwords must be at least 8 characters.");
        if (!password.Any(char.IsUpper)) problems.Add("Passwords must have at least one uppercase letter ('A'-'Z').");
        if (!password.Any(char.IsLower)) problems.Add("Passwords must have at least one lowercase letter ('a'-'z').");
        if (!password.Any(char.IsDigit)) problems.Add("Passwords must have at least one digit ('0'-'9').");
        if (password.All(char.IsLetterOrDigit)) problems.Add("Passwords must have at least one non alphanumeric character.");
        return problems.ToArray();
    }
}
