using System.Reflection;
using AngleSharp.Dom;
using System.Runtime.CompilerServices;
using AuthServer;
using Melbenor.AuthServer.Gui;
using Melbenor.AuthServer.Gui.DependencyIniection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;

namespace Melbenor.AuthServer.Gui.Tests;

/// <summary>
/// The GUI as Program.cs joins it (App, MainLayout, AddGuiServices), its HTTP calls going to the
/// stand-in server in-process.
/// </summary>
public abstract class GuiTestContext : BunitContext
{
    private readonly WebApplicationFactory<StubStore> server = new();

    protected GuiTestContext()
    {
        // The in-process server answers slowly while the other test classes run beside it.
        DefaultWaitTimeout = TimeSpan.FromSeconds(10);
        JSInterop.Mode = JSRuntimeMode.Loose;
        // bUnit's placeholder would keep AddAuthorizationCore from adding the real service.
        Services.RemoveAll<IAuthorizationService>();
        Services.AddGuiServices(HostBuilder("http://localhost/"));
        Services.AddScoped(_ => server.CreateClient());
    }

    protected StubStore Store => server.Services.GetRequiredService<StubStore>();

    protected NavigationManager Navigation => Services.GetRequiredService<NavigationManager>();

    /// <summary>
    /// Makes the GUI's HTTP calls fail as they do when no server answers.
    /// </summary>
    protected void StopServer() =>
        Services.AddScoped(_ => new HttpClient { BaseAddress = new Uri("http://127.0.0.1:9/") });

    protected IRenderedComponent<App> RenderApp(string uri)
    {
        Navigation.NavigateTo(uri);
        return Render<App>();
    }

    protected static void LogIn(IRenderedComponent<App> app, string email, string password)
    {
        app.WaitForElement("form");
        app.FindAll("input")[0].ChangeAndWait(email);
        app.FindAll("input")[1].ChangeAndWait(password);
        app.Find("form").SubmitAndWait();
    }

    protected IRenderedComponent<App> RenderAsAdmin(string uri)
    {
        var app = RenderApp("/");
        LogIn(app, StubStore.AdminEmail, StubStore.AdminPassword);
        app.WaitForAssertion(() => Assert.Contains("Welcome to authentication server", app.Markup));
        Navigation.NavigateTo(uri);
        return app;
    }

    /// <summary>
    /// AddGuiServices reads only the host's base address; the real builder needs a browser.
    /// </summary>
    private static WebAssemblyHostBuilder HostBuilder(string baseAddress)
    {
        var builder = (WebAssemblyHostBuilder)RuntimeHelpers.GetUninitializedObject(typeof(WebAssemblyHostBuilder));
        typeof(WebAssemblyHostBuilder).GetField("<HostEnvironment>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic)!
            .SetValue(builder, new HostEnvironment(baseAddress));
        return builder;
    }

    private sealed class HostEnvironment(string baseAddress) : IWebAssemblyHostEnvironment
    {
        public string Environment => "Test";
        public string BaseAddress => baseAddress;
    }

    protected override void Dispose(bool disposing)
    {
        server.Dispose();
        base.Dispose(disposing);
    }
}

/// <summary>
/// bUnit's Change, Click and Submit return before the event is handled while a render started by
/// an HTTP answer holds the renderer; these wait until it is handled.
/// </summary>
internal static class WaitingEvents
{
    public static void ChangeAndWait(this IElement element, string value) =>
        element.ChangeAsync(new ChangeEventArgs { Value = value }).GetAwaiter().GetResult();

    public static void ClickAndWait(this IElement element) =>
        element.ClickAsync(new MouseEventArgs()).GetAwaiter().GetResult();

    public static void SubmitAndWait(this IElement form) =>
        form.SubmitAsync().GetAwaiter().GetResult();
}
