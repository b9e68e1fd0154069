using AuthServer;
using Melbenor.Web.Common.Auth.DTO.Users;

namespace Melbenor.AuthServer.Gui.Tests;

public class UserTests : GuiTestContext
{
    [Fact]
    public void List_shows_users_and_delete_removes_one_after_confirmation()
    {
        var user = new StubUser { FirstName = "Old", Surname = "User", Email = "old@example.com", Claims = { new ClaimDTO { Type = "Support", Value = "Agent" } } };
        lock (Store) Store.Users.Add(user);
        var app = RenderAsAdmin("/users/users");

        app.WaitForAssertion(() => Assert.Contains("Support.Agent", app.Find("table").TextContent));
        // The first button in that user's row opens the confirmation dialog, and the dialog's text
        // names the account.
        app.FindAll("tr").Single(r => r.TextContent.Contains("old@example.com")).QuerySelector("button")!.ClickAndWait();
        Assert.Contains("The account old@example.com will be deleted.", app.Find(".modal-body").TextContent);
        app.FindAll(".modal-footer button").Single(b => b.TextContent == "Delete").ClickAndWait();

        app.WaitForAssertion(() => Assert.DoesNotContain("old@example.com", app.Find("table").TextContent));
        // The admin row must remain, so only the chosen user was removed.
        Assert.Contains(StubStore.AdminEmail, app.Find("table").TextContent);
        lock (Store) Assert.DoesNotContain(user, Store.Users);
    }

    [Fact]
    public void Add_then_edit_saves_the_user_with_company_and_claims()
    {
        Guid companyId;
        lock (Store) companyId = Store.Companies.Single(c => c.Name == "Example Trading Ltd").Id;
        // Guid.Empty in the route opens the form for a new user.
        var app = RenderAsAdmin($"/users/addeditUser/{Guid.Empty}");
        FillUser(app, "Jane", "jane@example.com", companyId);
        AddClaim(app, "AuthServer", "Employee");
        AddClaim(app, "Support", "Agent");
        Save(app, "Jane#2026", "Jane#2026");

        app.WaitForAssertion(() => Assert.EndsWith("/users/users", Navigation.Uri));
        StubUser jane;
        lock (Store) jane = Store.FindUser("jane@example.com");
        Assert.Equal(companyId, jane.CompanyId);
        // Claims are checked in the order they were added, each written as Type.Value.
        Assert.Equal(new[] { "AuthServer.Employee", "Support.Agent" }, jane.Claims.Select(c => $"{c.Type}.{c.Value}"));

        Navigation.NavigateTo($"/users/addeditUser/{jane.Id}");
        // This waits until the loaded email fills the third input, so the name change is made on
        // the loaded form and not on an empty one.
        app.WaitForAssertion(() => Assert.Equal("jane@example.com", app.FindAll("input")[2].GetAttribute("value")));
        app.FindAll("input")[0].ChangeAndWait("Janet");
        // No passwords are set here, so an edit of an existing user saves without them.
        app.Find("form").SubmitAndWait();

        app.WaitForAssertion(() => Assert.EndsWith("/users/users", Navigation.Uri));
        lock (Store)
        {
            Assert.Equal("Janet", jane.FirstName);
            Assert.Equal(companyId, jane.CompanyId);
            // The company and both claims must survive an edit that changed only the first name.
            Assert.Equal(2, jane.Claims.Count);
        }
    }

    /// <summary>
    /// Each row adds a third claim to the two valid ones. The rows cover a claim with no value, a
    /// second Support claim, and a copy of AuthServer.Employee.
    /// </summary>
    [Theory]
    [InlineData("AuthServer", null, "None of the user's claims can be empty.")]
    [InlineData("Support", "Manager", "A user may be assigned only one Support claim.")]
    [InlineData("AuthServer", "Employee", "Some of the user's claims are duplicated.")]
    public void Claim_rules_refuse_the_save(string type, string value, string message)
    {
        var app = RenderAsAdmin($"/users/addeditUser/{Guid.Empty}");
        FillUser(app, "Jane", "jane@example.com", null);
        AddClaim(app, "AuthServer", "Employee");
        AddClaim(app, "Support", "Agent");
        AddClaim(app, type, value);
        Save(app, "Jane#2026", "Jane#2026");

        // The message is checked straight after submit, without waiting, so these rules are
        // enforced by the form before any save.
        Assert.Contains(message, app.Find(".validation-message").TextContent);
        AssertNotCreated();
    }

    [Fact]
    public void Changing_a_claims_type_clears_its_value()
    {
        var app = RenderAsAdmin($"/users/addeditUser/{Guid.Empty}");
        FillUser(app, "Jane", "jane@example.com", null);
        AddClaim(app, "AuthServer", "Employee");
        // The first select in the claims table is the claim's type. Switching it from AuthServer
        // to Support must clear the chosen value, and the empty-claim rule then refuses the save.
        app.Find(".claims-table select").ChangeAndWait("Support");
        Save(app, "Jane#2026", "Jane#2026");

        Assert.Contains("None of the user's claims can be empty.", app.Find(".validation-message").TextContent);
        AssertNotCreated();
    }

    [Theory]
    [InlineData("", "", "Password cannot be empty.")]
    [InlineData("Jane#2026", "Other#2026", "Passwords must be the same.")]
    public void Passwords_missing_or_different_are_refused_on_add(string password, string repeat, string message)
    {
        var app = RenderAsAdmin($"/users/addeditUser/{Guid.Empty}");
        FillUser(app, "Jane", "jane@example.com", null);
        Save(app, password, repeat);

        Assert.Contains(message, app.Markup);
        AssertNotCreated();
    }

    [Fact]
    public void Used_email_is_refused()
    {
        var app = RenderAsAdmin($"/users/addeditUser/{Guid.Empty}");
        // This email is refused by the server through a dialog, not by a form message.
        FillUser(app, "Jane", "ADMIN@example.com", null);
        Save(app, "Jane#2026", "Jane#2026");

        app.WaitForAssertion(() => Assert.Contains("A user with this e-mail already exists.", app.Find(".modal-body").TextContent));
        // The store must still hold a single user, so nothing was added.
        lock (Store) Assert.Single(Store.Users);
    }

    [Fact]
    public void Weak_password_shows_the_servers_messages()
    {
        var app = RenderAsAdmin($"/users/addeditUser/{Guid.Empty}");
        FillUser(app, "Jane", "jane@example.com", null);
        Save(app, "weakpass", "weakpass");

        app.WaitForAssertion(() => Assert.Contains("Add user failed!", app.Find(".modal-title").TextContent));
        Assert.Contains("at least one digit", app.Find(".modal-body").TextContent);
        AssertNotCreated();
    }

    private void AssertNotCreated()
    {
        lock (Store) Assert.Null(Store.FindUser("jane@example.com"));
    }

    private static void FillUser(IRenderedComponent<App> app, string firstName, string email, Guid? companyId)
    {
        app.WaitForElement("form");
        app.FindAll("input")[0].ChangeAndWait(firstName);
        app.FindAll("input")[1].ChangeAndWait("Doe");
        app.FindAll("input")[2].ChangeAndWait(email);
        // FillUser runs before AddClaim in each test, so the first select on the page is the
        // company picker. Passing null leaves it unchosen.
        if (companyId != null) app.Find("select").ChangeAndWait(companyId.ToString());
    }

    private static void AddClaim(IRenderedComponent<App> app, string type, string value)
    {
        app.FindAll("div.btn").Single(d => d.TextContent == "Add new claim").ClickAndWait();
        // The new claim is the last row of the table. The rows are looked up again for each
        // select, so every change reaches the row as it is currently rendered.
        int row = app.FindAll(".claims-table tr").Count - 1;
        app.FindAll(".claims-table tr")[row].QuerySelectorAll("select")[0].ChangeAndWait(type);
        // A null value leaves the claim's value unchosen, which is what the empty-claim case
        // relies on.
        if (value != null) app.FindAll(".claims-table tr")[row].QuerySelectorAll("select")[1].ChangeAndWait(value);
    }

    private static void Save(IRenderedComponent<App> app, string password, string repeat)
    {
        // The first password input is the password and the second is the repeat.
        app.Find("input[type=password]").ChangeAndWait(password);
        app.FindAll("input[type=password]")[1].ChangeAndWait(repeat);
        app.Find("form").SubmitAndWait();
    }
}
