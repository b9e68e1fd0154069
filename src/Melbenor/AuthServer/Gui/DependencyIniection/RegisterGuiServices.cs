/*
 * Registers the WebAssembly GUI's services: an HttpClient aimed at the host, an auth relay built
 * on it, local storage, auth state, localization, the data services and two claim-based
 * authorization policies.
 */
using Microsoft.AspNetCore.Components.Authorization;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;
using Microsoft.Extensions.DependencyInjection;
using Melbenor.AuthServer.Gui;
using Melbenor.AuthServer.Gui.Services;
using Blazored.LocalStorage;
using Melbenor.Web.Common.GUI;
using Melbenor.Web.Common.AuthClient;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Localization;

namespace Melbenor.AuthServer.Gui.DependencyIniection
{
    public static class RegisterGuiServices
    {
        public static IServiceCollection AddGuiServices(this IServiceCollection services, WebAssemblyHostBuilder builder)
        {
            string clientBaseAddress = builder.HostEnvironment.BaseAddress;
            // The API address is the same host base address as the client, so relayed calls go to
            // the server that served the app.
            string apiBaseAddress = builder.HostEnvironment.BaseAddress;


            // In Blazor WebAssembly, scoped services act as one instance per running app, so this
            // client is shared across the app.
            services.AddScoped(sp => new HttpClient { BaseAddress = new Uri(clientBaseAddress) });
            // The factory resolves the HttpClient registered above, so the relay and the rest of
            // the app use the same client instance.
            services.AddScoped(p => {
                var client = p.GetRequiredService<HttpClient>();
                return new AuthRelayService(apiBaseAddress, client);
            });
            

            services.AddBlazoredLocalStorage();

            // Replaces the authentication state provider with ApiAuthenticationStateProvider,
            // which supplies the user that the policies below check.
            services.AddScoped<AuthenticationStateProvider, ApiAuthenticationStateProvider>();

            services.AddLocalization(options => options.ResourcesPath = "Resources");
            services.AddScoped<IStringLocalizer<App>, StringLocalizer<App>>();

            services.AddScoped<ICompanyService, CompanyService>();
            services.AddScoped<IUserService, UserService>();
            services.AddScoped<IWhitelistIPService, WhitelistIPService>();

            services.AddScoped<IAuthentificationService, AuthentificationService>();

            services.AddAuthorizationCore(options =>
            {
                options.AddPolicy("AuthServerAdmin", policy => policy.RequireClaim("AuthServer", "Admin"));
                // Passing several values means any one of them satisfies the claim, so an Admin
                // passes both policies and an Employee passes only this one.
                options.AddPolicy("AuthServerEmployee", policy => policy.RequireClaim("AuthServer", "Admin", "Employee"));
            });

            return services;
        }
    }
}
