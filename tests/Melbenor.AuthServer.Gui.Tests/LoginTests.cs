/*
 * Drives the rendered App through the login form and checks the page text for three outcomes: a
 * successful admin login followed by logout, a refused password, and a stopped server. Each test
 * renders its own App from the root path.
 */
using AuthServer;

namespace Melbenor.AuthServer.Gui.Tests;

public class LoginTests : GuiTestContext
{
    [Fact]
    public void Admin_logs_in_and_sees_welcome_and_menu_then_logs_out()
    {
        var app = RenderApp("/");
        LogIn(app, StubStore.AdminEmail, StubStore.AdminPassword);

        app.WaitForAssertion(() => Assert.Contains("Welcome to authentication server", app.Markup));
        Assert.Contains("Companies", app.Find("nav").TextContent);
        Assert.Contains("Whitelist IP", app.Find("nav").TextContent);

        // This is a relative address. The logout message, together with a nav that no longer lists
        // Companies, shows that the session ended.
        Navigation.NavigateTo("logout");

        app.WaitForAssertion(() => Assert.Contains("You've been Successfully Logged Out.", app.Markup));
        Assert.DoesNotContain("Companies", app.Find("nav").TextContent);
    }

    [Fact]
    public void Wrong_password_is_refused()
    {
        var app = RenderApp("/");
        LogIn(app, StubStore.AdminEmail, "Wrong#2026");

        app.WaitForAssertion(() => Assert.Contains("Incorrect email or password.", app.Markup));
        Assert.DoesNotContain("Welcome to authentication server", app.Markup);
    }

    [Fact]
    public void Unreachable_server_shows_the_no_response_dialog()
    {
        // The server is stopped before rendering, so the login call gets no reply. The no-response
        // dialog must appear instead of the credentials error.
        StopServer();
        var app = RenderApp("/");
        LogIn(app, StubStore.AdminEmail, StubStore.AdminPassword);

        app.WaitForAssertion(() => Assert.Contains("No response.", app.Find(".modal-title").TextContent));
        Assert.DoesNotContain("Incorrect email or password.", app.Markup);
    }
}
