/*
 * Starts the WebAssembly app: mounts App on the #app element, adds HeadOutlet after head, and
 * registers the GUI services.
 */
using Melbenor.AuthServer.Gui;
using Melbenor.AuthServer.Gui.DependencyIniection;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.AspNetCore.Components.WebAssembly.Hosting;

var builder = WebAssemblyHostBuilder.CreateDefault(args);
builder.RootComponents.Add<App>("#app");
builder.RootComponents.Add<HeadOutlet>("head::after");

builder.Services.AddGuiServices(builder);

await builder.Build().RunAsync();
