/*
 * Tests goods-in orders: creating one linked to a party order with a line from that order and an
 * added line, then listing it with a generated SYS-WI code. It also covers filtering by the state
 * text, the detail page, the coded answers for bad forms and a refused line insert. The second
 * test checks that confirming adds the quantities to stock only once, even when two confirms race,
 * and that a refused stock update leaves stock unchanged.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using Tutorial.Web.Services.WareHousingService;
using Xunit;

namespace Tutorial.Web.Tests
{
    public class WareHousingTests : IClassFixture<WebAppFactory>
    {
        private readonly WebAppFactory _factory;

        public WareHousingTests(WebAppFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task GoodsInOrderIsCreatedFromAPartyOrderListedAndDetailed()
        {
            var client = await _factory.SignedInClientAsync();
            var brick = await client.ProductAsync("Brick");
            var sand = await client.ProductAsync("Sand");
            var partyOrder = await client.PartyOrderAsync("PO-IN", await client.CompanyAsync("Quarry"), (brick, 5, 0));

            Assert.Equal("1", await client.Answer("/WareHousing/Create",
                Browser.Lines((brick, 5, 0), (sand, 2, 1)).Append(("PartyOrderId", $"{partyOrder}")).ToArray()));
            // A new order shows up under the state text searched here and not under the other one,
            // so keys also matches the state.
            var list = await client.Text("/WareHousing?keys=未处理");
            Assert.Matches(@"<td>SYS-WI-\d+</td>\s*<td>PO-IN</td>\s*<td>Quarry</td>\s*<td>未处理</td>", list);
            Assert.DoesNotContain("PO-IN", await client.Text("/WareHousing?keys=已处理"));
            var detail = await client.Text($"/WareHousing/Detail/{Browser.Id(list, "/WareHousing/Detail/")}");
            Assert.Contains("订单编号 PO-IN", detail);
            // Type 0 and Type 1 lines show different labels in their last cell.
            Assert.Matches(@"<td>Brick </td>\s*<td>kg</td>\s*<td>5.0</td>\s*<td>订单货品</td>", detail);
            Assert.Matches(@"<td>Sand </td>\s*<td>kg</td>\s*<td>2.0</td>\s*<td>新增货品</td>", detail);

            Assert.Equal("3", await client.Answer("/WareHousing/Create", ("PartyOrderId", $"{partyOrder}")));
            Assert.Equal("2", await client.Answer("/WareHousing/Create", Browser.Lines((brick, 1, 0), (sand, 0, 1))));
            await _factory.RefuseAsync("INSERT", "WareHousingOrderB", "CAST(NEW.Quantity AS REAL) = 13");
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.Post("/WareHousing/Create", Browser.Lines((sand, 13, 1)))).StatusCode);
            // The first order id in the list is unchanged, so the refused create stored nothing.
            Assert.Equal(Browser.Id(list, "/WareHousing/Detail/"), Browser.Id(await client.Text("/WareHousing"), "/WareHousing/Detail/"));
        }

        [Fact]
        public async Task ConfirmAddsTheQuantitiesToStockOnce()
        {
            var client = await _factory.SignedInClientAsync();
            var tile = await client.ProductAsync("Tile");
            Assert.Equal("1", await client.Answer("/WareHousing/Create", Browser.Lines((tile, 4, 1), (tile, 3.5m, 1))));
            var id = Browser.Id(await client.Text("/WareHousing"), "/WareHousing/Detail/");

            // Lines of 4 and 3.5 on a new product give 7.5, and stock stays there after the racing
            // confirms and after a third one.
            await Task.WhenAll(client.GetAsync($"/WareHousing/Confirm/{id}"), client.GetAsync($"/WareHousing/Confirm/{id}"));
            Assert.Equal(7.5m, await client.StockAsync("Tile"));
            await client.GetAsync($"/WareHousing/Confirm/{id}");
            Assert.Equal(7.5m, await client.StockAsync("Tile"));
            using var scope = _factory.Services.CreateScope();
            Assert.Equal(1, (await scope.ServiceProvider.GetRequiredService<IWareHousingService>().GetByIdAsync(id)).State);

            // Adding 5000 to 7.5 passes the trigger's limit of 1000, so confirming fails and stock
            // keeps 7.5.
            await _factory.RefuseAsync("UPDATE", "WareHouse", "CAST(NEW.Quantity AS REAL) > 1000");
            Assert.Equal("1", await client.Answer("/WareHousing/Create", Browser.Lines((tile, 5000, 1))));
            id = Browser.Id(await client.Text("/WareHousing"), "/WareHousing/Detail/");
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.GetAsync($"/WareHousing/Confirm/{id}")).StatusCode);
            Assert.Equal(7.5m, await client.StockAsync("Tile"));
        }
    }
}
