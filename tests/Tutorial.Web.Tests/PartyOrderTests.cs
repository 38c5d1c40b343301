/*
 * Covers party orders end to end: creation with decimal quantities, the date-filtered list, the
 * detail page and its JSON line feed, the numbered answers for bad forms, and that a refused line
 * insert saves no order. Other tests delete an order and update one through IPartyOrderService,
 * checking the result in a fresh scope.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using Tutorial.Web.Data;
using Tutorial.Web.Services.PartyOrderService;
using Tutorial.Web.ViewModels.PartyOrder;
using Xunit;

namespace Tutorial.Web.Tests
{
    public class PartyOrderTests : IClassFixture<WebAppFactory>
    {
        private readonly WebAppFactory _factory;

        public PartyOrderTests(WebAppFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task OrderIsCreatedListedDetailedAndPickedAndWrongFormsAreRefused()
        {
            var client = await _factory.SignedInClientAsync();
            var company = await client.CompanyAsync("Supplier");
            var cable = await client.ProductAsync("Cable");
            var plug = await client.ProductAsync("Plug");
            var id = await client.PartyOrderAsync("PO-100", company, (cable, 5, 0), (plug, 2.5m, 0));

            var today = DateTime.Now.ToString("yyyy-MM-dd");
            // The range covers only today while PartyOrderAsync posts a fixed order date, so the
            // filter matches on when the order was created. The list prints that order date with
            // an unpadded day.
            Assert.Matches(@"<td>PO-100</td>\s*<td>F-PO-100</td>\s*<td>SYS-PO-\d+</td>\s*<td>Supplier</td>\s*<td>2026-12-1</td>",
                await client.Text($"/PartyOrder?keys=PO-1&beginDate={today}&endDate={today}"));
            Assert.DoesNotContain("PO-100", await client.Text("/PartyOrder?keys=PO-1&beginDate=2020-01-01&endDate=2020-12-31"));
            var detail = await client.Text($"/PartyOrder/Detail/{id}");
            Assert.Contains("<td>Cable </td>", detail);
            Assert.Contains("<td>Plug </td>", detail);
            // The JSON lines come back in the order they were posted, with camelCase property
            // names.
            var lines = await client.Json($"/PartyOrder/GetPartyOrderProduct/{id}");
            Assert.Equal(new[] { (cable, 5m), (plug, 2.5m) },
                lines.EnumerateArray().Select(x => (x.GetProperty("productId").GetInt32(), x.GetProperty("quantity").GetDecimal())));

            // The count taken before the bad posts lets the last check prove that none of them
            // stored an order.
            var stored = (await client.Json("/PartyOrder/GetPartyOrderList?size=100")).GetArrayLength();
            var order = new[] { ("Code", "PO-BAD"), ("CompanyId", $"{company}") };
            Assert.Equal("2", await client.Answer("/PartyOrder/Create", Browser.Lines((cable, 1, 0)).Append(("Code", " ")).ToArray()));
            Assert.Equal("3", await client.Answer("/PartyOrder/Create", order.Concat(Browser.Lines((cable, 1, 0), (plug, 0, 0))).ToArray()));
            Assert.Equal("4", await client.Answer("/PartyOrder/Create", order));
            await _factory.RefuseAsync("INSERT", "PartyOrderB", "CAST(NEW.Quantity AS REAL) = 13");
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.Post("/PartyOrder/Create", order.Concat(Browser.Lines((cable, 13, 0))).ToArray())).StatusCode);
            Assert.Equal(stored, (await client.Json("/PartyOrder/GetPartyOrderList?size=100")).GetArrayLength());
        }

        [Fact]
        public async Task DeleteRemovesTheOrder()
        {
            var client = await _factory.SignedInClientAsync();
            var id = await client.PartyOrderAsync("PO-DEL", await client.CompanyAsync("Gone"), (await client.ProductAsync("Lamp"), 1, 0));

            // A redirect to the root lands on the party order list, which is the default route in
            // Program.
            Assert.Equal("/", await client.RedirectOf($"/PartyOrder/Delete/{id}"));
            Assert.DoesNotContain("PO-DEL", await client.Text("/PartyOrder"));
        }

        [Fact]
        public async Task UpdateAsyncChangesTheCodeALineAndAddsALine()
        {
            var client = await _factory.SignedInClientAsync();
            var bulb = await client.ProductAsync("Bulb");
            var fuse = await client.ProductAsync("Fuse");
            var id = await client.PartyOrderAsync("PO-OLD", await client.CompanyAsync("Bright"), (bulb, 1, 0));

            using (var scope = _factory.Services.CreateScope())
            {
                var service = scope.ServiceProvider.GetRequiredService<IPartyOrderService>();
                var line = (await service.Detail(id)).Single();
                // The line that keeps its Id is changed to quantity 9, while the line with no Id
                // is added as a new row.
                await service.UpdateAsync(new UpdateParam
                {
                    Id = id,
                    Code = "PO-NEW",
                    OrderDate = new DateTime(2026, 11, 30),
                    Lists = new List<PartyOrderB>
                    {
                        new PartyOrderB { Id = line.Id, ProductId = bulb, Quantity = 9 },
                        new PartyOrderB { ProductId = fuse, Quantity = 4 }
                    }
                });
            }
            // A new scope gives a fresh DataContext, so the checks read what was saved rather than
            // entities still tracked.
            using (var scope = _factory.Services.CreateScope())
            {
                var service = scope.ServiceProvider.GetRequiredService<IPartyOrderService>();
                Assert.Equal("PO-NEW", (await service.GetByIdAsync(id)).Code);
                Assert.Equal(new[] { (bulb, 9m), (fuse, 4m) }, (await service.Detail(id)).Select(x => (x.ProductId, x.Quantity)));
            }
        }
    }
}
