using Melbenor.Web.Common.Auth.DTO.WhitelistIP;

namespace Melbenor.AuthServer.Gui.Tests;

public class WhitelistIPTests : GuiTestContext
{
    [Fact]
    public void List_shows_the_chosen_companys_addresses()
    {
        Guid tradingId;
        lock (Store)
        {
            tradingId = Store.Companies.Single(c => c.Name == "Example Trading Ltd").Id;
            Store.WhitelistIP.Add(new WhiteIPDTO { Id = Guid.NewGuid(), CompanyId = tradingId, AppServiceId = Store.AppServices[1].Id, IPAddressBytes = new byte[] { 203, 0, 113, 7 }, IPMaskBytes = new byte[] { 255, 255, 255, 255 }, Remarks = "Trading" });
        }
        var app = RenderAsAdmin("/whitelistip/whitelistip");

        // Before a company is chosen, the table holds the 10.2.*.* entry and not the Trading one.
        app.WaitForAssertion(() => Assert.Contains("10.2.*.*", app.Find("table").TextContent));
        Assert.DoesNotContain("203.0.113.7", app.Find("table").TextContent);

        app.Find("select").ChangeAndWait(tradingId.ToString());

        Assert.Contains("203.0.113.7", app.Find("tbody").TextContent);
        Assert.Contains("Support", app.Find("tbody").TextContent);
        Assert.DoesNotContain("10.2.*.*", app.Find("tbody").TextContent);
        // The edit link must carry the chosen company's id.
        Assert.EndsWith($"editwhitelistip/{tradingId}", app.Find("a.ml-2").GetAttribute("href"));
    }

    [Fact]
    public void Edit_adds_changes_and_deletes_addresses()
    {
        Guid companyId, supportId;
        WhiteIPDTO first, second;
        lock (Store)
        {
            companyId = Store.Companies.Single(c => c.Name == "Head Office").Id;
            supportId = Store.AppServices.Single(s => s.Name == "Support").Id;
            // The page's two rows are taken to match Store.WhitelistIP[0] and [1], in that order.
            first = Store.WhitelistIP[0];
            second = Store.WhitelistIP[1];
        }
        var app = RenderAsAdmin($"/whitelistip/editwhitelistip/{companyId}");
        app.WaitForAssertion(() => Assert.Equal(2, app.FindAll("tbody tr").Count));

        app.FindAll("tbody tr")[0].QuerySelector("input.form-control")!.ChangeAndWait("Changed");
        // The first button in the second row deletes that address.
        app.FindAll("tbody tr")[1].QuerySelector("button")!.ClickAndWait();
        AddAddress(app, new[] { "198", "51", "100", "*" }, supportId);
        app.Find("form").SubmitAndWait();

        app.WaitForAssertion(() => Assert.EndsWith("/whitelistip/whitelistip", Navigation.Uri));
        lock (Store)
        {
            Assert.Equal("Changed", Store.WhitelistIP.Single(ip => ip.Id == first.Id).Remarks);
            Assert.DoesNotContain(Store.WhitelistIP, ip => ip.Id == second.Id);
            var added = Store.WhitelistIP.Single(ip => ip.Id != first.Id);
            Assert.Equal(new byte[] { 198, 51, 100, 0 }, added.IPAddressBytes);
            Assert.Equal(new byte[] { 255, 255, 255, 0 }, added.IPMaskBytes);
            Assert.Equal(supportId, added.AppServiceId);
        }
    }

    /// <summary>
    /// The value 300 does not fit in a byte, so the address is invalid. In the second row, 100 is
    /// valid but the service is left unchosen.
    /// </summary>
    [Theory]
    [InlineData("300", true, "Some IP addresses are invalid.")]
    [InlineData("100", false, "A service is not selected for some addresses.")]
    public void Invalid_part_or_missing_service_is_refused(string part, bool chooseService, string message)
    {
        var (companyId, supportId) = HeadOfficeAndSupport();
        var app = RenderAsAdmin($"/whitelistip/editwhitelistip/{companyId}");
        AddAddress(app, new[] { "198", "51", part, "*" }, chooseService ? supportId : null);
        app.Find("form").SubmitAndWait();

        Assert.Contains(message, app.Find(".modal-body").TextContent);
        // The count is still two, so the refused submit changed nothing.
        lock (Store) Assert.Equal(2, Store.WhitelistIP.Count);
    }

    [Fact]
    public void Deleted_new_address_is_never_sent()
    {
        var (companyId, _) = HeadOfficeAndSupport();
        var app = RenderAsAdmin($"/whitelistip/editwhitelistip/{companyId}");
        // The new row is row 2, after the two existing ones. It is left empty and deleted before
        // submit, and it must neither reach the store nor block the save.
        AddAddress(app, new[] { "", "", "", "" }, null);
        app.FindAll("tbody tr")[2].QuerySelector("button")!.ClickAndWait();
        app.Find("form").SubmitAndWait();

        app.WaitForAssertion(() => Assert.EndsWith("/whitelistip/whitelistip", Navigation.Uri));
        lock (Store) Assert.Equal(2, Store.WhitelistIP.Count);
    }

    private (Guid CompanyId, Guid SupportId) HeadOfficeAndSupport()
    {
        lock (Store) return (Store.Companies.Single(c => c.Name == "Head Office").Id, Store.AppServices.Single(s => s.Name == "Support").Id);
    }

    private static void AddAddress(IRenderedComponent<App> app, string[] parts, Guid? serviceId)
    {
        app.WaitForElement("form");
        app.FindAll("button").Single(b => b.TextContent == "Add").ClickAndWait();
        // The rows are looked up again for each part, so every change reaches the input as it is
        // currently rendered.
        int row = app.FindAll("tbody tr").Count - 1;
        for (int i = 0; i < parts.Length; i++)
        {
            app.FindAll("tbody tr")[row].QuerySelectorAll("input.ip-part")[i].ChangeAndWait(parts[i]);
        }
        if (serviceId != null) app.FindAll("tbody tr")[row].QuerySelector("select")!.ChangeAndWait(serviceId.ToString());
    }
}
