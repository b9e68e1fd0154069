using AuthServer;
using Melbenor.Web.Common.Auth.DTO.Users;

namespace Melbenor.AuthServer.Gui.Tests;

public class CompanyTests : GuiTestContext
{
    [Fact]
    public void List_shows_companies_and_delete_removes_one_after_confirmation()
    {
        // Added straight into the store with no user assigned, so the server lets it be deleted,
        // unlike Head Office, which the seeded admin belongs to.
        var unused = AddCompany("Unused Ltd");
        var app = RenderAsAdmin("/companies/companies");

        // Waiting for the seeded row means the list has loaded before the rows are searched;
        // otherwise Single could find no row and throw.
        app.WaitForAssertion(() => Assert.Contains("Head Office", app.Find("table").TextContent));
        app.FindAll("tr").Single(r => r.TextContent.Contains("Unused Ltd")).QuerySelector("button")!.ClickAndWait();
        app.WaitForAssertion(() => Assert.Contains("Do you really want to delete", app.Find(".modal-title").TextContent));
        app.FindAll(".modal-footer button").Single(b => b.TextContent == "Delete").ClickAndWait();

        app.WaitForAssertion(() => Assert.DoesNotContain("Unused Ltd", app.Find("table").TextContent));
        // Checks the server's data as well as the re-rendered table.
        lock (Store) Assert.DoesNotContain(Store.Companies, c => c.Id == unused.Id);
    }

    [Fact]
    public void Add_then_edit_saves_the_company()
    {
        // Guid.Empty as id opens the form for a new company.
        var app = RenderAsAdmin($"/companies/addeditcompany/{Guid.Empty}");
        SaveCompany(app, "Acme");
        app.WaitForAssertion(() => Assert.EndsWith("/companies/companies", Navigation.Uri));
        Guid id;
        // The GUI does not show the id, so it is read from the store; Single also proves that
        // exactly one Acme was created.
        lock (Store) id = Store.Companies.Single(c => c.Name == "Acme").Id;

        Navigation.NavigateTo($"/companies/addeditcompany/{id}");
        // Ensures the form has loaded the saved company before the name is changed.
        app.WaitForAssertion(() => Assert.Equal("Acme", app.Find("input").GetAttribute("value")));
        SaveCompany(app, "Acme Renamed");

        app.WaitForAssertion(() => Assert.EndsWith("/companies/companies", Navigation.Uri));
        lock (Store) Assert.Equal("Acme Renamed", Store.Companies.Single(c => c.Id == id).Name);
    }

    [Fact]
    public void Duplicate_name_is_refused()
    {
        var app = RenderAsAdmin($"/companies/addeditcompany/{Guid.Empty}");
        SaveCompany(app, "head office");

        app.WaitForAssertion(() => Assert.Contains("Company with this name already exists", app.Find(".modal-body").TextContent));
        lock (Store) Assert.Single(Store.Companies, c => c.Name.Equals("head office", StringComparison.OrdinalIgnoreCase));
    }

    [Fact]
    public void Company_assigned_to_a_user_is_not_deleted()
    {
        var app = RenderAsAdmin("/companies/companies");

        app.WaitForAssertion(() => Assert.Contains("Head Office", app.Find("table").TextContent));
        // Head Office belongs to the seeded admin, so the server reports it in use.
        app.FindAll("tr").Single(r => r.TextContent.Contains("Head Office")).QuerySelector("button")!.ClickAndWait();

        app.WaitForAssertion(() => Assert.Contains("Delete Company failed!", app.Find(".modal-title").TextContent));
        lock (Store) Assert.Contains(Store.Companies, c => c.Name == "Head Office");
    }

    [Fact]
    public void Load_failure_shows_cannot_load_companies()
    {
        // Registered after the real client, so the GUI's HttpClient resolves to the port where
        // nothing answers.
        StopServer();
        // Renders without logging in, since log-in would also go to the stopped server.
        var app = RenderApp("/companies/companies");

        app.WaitForAssertion(() => Assert.Equal("Cannot load companies!", app.Find(".modal-title").TextContent));
        Assert.Equal("Cannot get companies from server.", app.Find(".modal-body").TextContent.Trim());
    }

    private CompanyDTO AddCompany(string name)
    {
        var company = new CompanyDTO { Id = Guid.NewGuid(), Name = name, Active = true };
        lock (Store) Store.Companies.Add(company);
        return company;
    }

    private static void SaveCompany(IRenderedComponent<App> app, string name)
    {
        app.WaitForElement("form");
        app.Find("input").ChangeAndWait(name);
        app.Find("form").SubmitAndWait();
    }
}
