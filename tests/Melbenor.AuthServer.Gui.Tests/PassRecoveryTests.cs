/*
 * Exercises password recovery on both of its pages. The request page must add exactly one
 * RecoveryRequests entry, keyed by a new id, whose value is the user's Id. The reset page is
 * reached with that id as recoveryId in the query. NewRecoveryRequest plants such an entry in
 * Store directly, so the reset tests do not pass through the request page. SetPasswords fills the
 * two password inputs in order and submits. Store is read and written under lock (Store).
 */
using AuthServer;

namespace Melbenor.AuthServer.Gui.Tests;

public class PassRecoveryTests : GuiTestContext
{
    [Fact]
    public void Forgot_password_makes_a_recovery_request_and_goes_on()
    {
        var app = RenderApp("/passRecovery");
        app.Find("input").ChangeAndWait(StubStore.AdminEmail);
        app.Find("form").SubmitAndWait();

        app.WaitForAssertion(() => Assert.EndsWith("/afterPassRecovery", Navigation.Uri));
        app.WaitForAssertion(() => Assert.Contains("Reset password link was sent", app.Markup));
        lock (Store) Assert.Equal(Store.FindUser(StubStore.AdminEmail).Id, Assert.Single(Store.RecoveryRequests).Value);
    }

    [Fact]
    public void Reset_password_returns_to_login_and_the_new_password_logs_in()
    {
        var app = RenderApp($"/passRecovery/recover?recoveryId={NewRecoveryRequest()}");
        SetPasswords(app, "New#Pass2026", "New#Pass2026");

        // The root address means the reset finished. Logging in with the new password then proves
        // that the new password was stored.
        app.WaitForAssertion(() => Assert.Equal("http://localhost/", Navigation.Uri));
        LogIn(app, StubStore.AdminEmail, "New#Pass2026");
        app.WaitForAssertion(() => Assert.Contains("Welcome to authentication server", app.Markup));
    }

    [Fact]
    public void Passwords_that_differ_are_refused_before_any_request()
    {
        var id = NewRecoveryRequest();
        var app = RenderApp($"/passRecovery/recover?recoveryId={id}");
        SetPasswords(app, "New#Pass2026", "Other#Pass2026");

        Assert.Contains("Passwords must be the same.", app.Find(".validation-message").TextContent);
        // The entry is still in the store, so the mismatch was caught on the page and the request
        // id was left untouched.
        lock (Store) Assert.True(Store.RecoveryRequests.ContainsKey(id));
    }

    [Fact]
    public void Weak_password_shows_the_servers_messages()
    {
        var app = RenderApp($"/passRecovery/recover?recoveryId={NewRecoveryRequest()}");
        SetPasswords(app, "weakpass", "weakpass");

        app.WaitForAssertion(() => Assert.Contains("Reset password failed!", app.Find(".modal-title").TextContent));
        var body = app.Find(".modal-body").TextContent;
        Assert.Contains("uppercase", body);
        Assert.Contains("digit", body);
        Assert.Contains("non alphanumeric", body);
    }

    /// <summary>
    /// The second row is a well-formed GUID that is absent from RecoveryRequests. A malformed id
    /// and an unknown one must give the same dialog.
    /// </summary>
    [Theory]
    [InlineData("not-a-guid")]
    [InlineData("6f9619ff-8b86-d011-b42d-00cf4fc964ff")]
    public void Malformed_or_unknown_recovery_id_shows_incorrect_reset_link(string recoveryId)
    {
        var app = RenderApp($"/passRecovery/recover?recoveryId={recoveryId}");
        SetPasswords(app, "New#Pass2026", "New#Pass2026");

        app.WaitForAssertion(() => Assert.Contains("Incorrect reset link!", app.Find(".modal-title").TextContent));
    }

    private Guid NewRecoveryRequest()
    {
        var id = Guid.NewGuid();
        lock (Store) Store.RecoveryRequests[id] = Store.FindUser(StubStore.AdminEmail).Id;
        return id;
    }

    /// <summary>
    /// Input 0 is taken as the password and input 1 as the repeat. The wait covers the form
    /// appearing after the recovery page loads.
    /// </summary>
    private static void SetPasswords(IRenderedComponent<App> app, string password, string repeat)
    {
        app.WaitForElement("form");
        app.FindAll("input")[0].ChangeAndWait(password);
        app.FindAll("input")[1].ChangeAndWait(repeat);
        app.Find("form").SubmitAndWait();
    }
}
