/*
 * Exercises goods-out orders: creating one from posted lines, listing it with a generated SYS-EW
 * code, its detail page, the coded answers for bad forms, and that a refused line insert leaves no
 * order behind. The second test stocks a product through a confirmed goods-in order. It then
 * checks that confirming a goods-out order subtracts its quantities exactly once, even when two
 * confirms race, and that a refused stock update changes nothing.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using Tutorial.Web.Services.ExWareHousingService;
using Xunit;

namespace Tutorial.Web.Tests
{
    public class ExWareHousingTests : IClassFixture<WebAppFactory>
    {
        private readonly WebAppFactory _factory;

        public ExWareHousingTests(WebAppFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task GoodsOutOrderIsCreatedListedAndDetailed()
        {
            var client = await _factory.SignedInClientAsync();
            var chair = await client.ProductAsync("Chair");
            var desk = await client.ProductAsync("Desk");

            Assert.Equal("1", await client.Answer("/ExWareHousing/Create", Browser.Lines((chair, 2, 0), (desk, 1, 0)).Append(("Memo", "to shop")).ToArray()));
            var list = await client.Text("/ExWareHousing");
            Assert.Matches(@"<td>SYS-EW-\d+</td>\s*<td>to shop</td>\s*<td>未处理</td>", list);
            var detail = await client.Text($"/ExWareHousing/Detail/{Browser.Id(list, "/ExWareHousing/Detail/")}");
            Assert.Contains("备注 to shop", detail);
            Assert.Matches(@"<td>Chair </td>\s*<td>kg</td>\s*<td>2.0</td>", detail);
            Assert.Matches(@"<td>Desk </td>\s*<td>kg</td>\s*<td>1.0</td>", detail);

            Assert.Equal("3", await client.Answer("/ExWareHousing/Create", ("Memo", "empty")));
            Assert.Equal("2", await client.Answer("/ExWareHousing/Create", Browser.Lines((chair, -1, 0))));
            // The trigger aborts only a line with quantity 13, yet the whole order must be missing
            // from the list afterwards, so the header and its lines are saved together or not at
            // all.
            await _factory.RefuseAsync("INSERT", "ExWareHousingOrderB", "CAST(NEW.Quantity AS REAL) = 13");
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.Post("/ExWareHousing/Create", Browser.Lines((chair, 13, 0)).Append(("Memo", "refused")).ToArray())).StatusCode);
            Assert.DoesNotContain("refused", await client.Text("/ExWareHousing"));
        }

        [Fact]
        public async Task ConfirmTakesTheQuantitiesOutOfStockOnce()
        {
            var client = await _factory.SignedInClientAsync();
            var stool = await client.ProductAsync("Stool");
            await client.Answer("/WareHousing/Create", Browser.Lines((stool, 10, 1)));
            await client.GetAsync($"/WareHousing/Confirm/{Browser.Id(await client.Text("/WareHousing"), "/WareHousing/Detail/")}");
            Assert.Equal("1", await client.Answer("/ExWareHousing/Create", Browser.Lines((stool, 3, 0), (stool, 1, 0))));
            var id = Browser.Id(await client.Text("/ExWareHousing"), "/ExWareHousing/Detail/");

            // Stock starts at 10. Lines of 3 and 1 leave 6 after the two concurrent confirms and
            // again after the third, so only one confirm takes effect.
            await Task.WhenAll(client.GetAsync($"/ExWareHousing/Confirm/{id}"), client.GetAsync($"/ExWareHousing/Confirm/{id}"));
            Assert.Equal(6m, await client.StockAsync("Stool"));
            await client.GetAsync($"/ExWareHousing/Confirm/{id}");
            Assert.Equal(6m, await client.StockAsync("Stool"));
            using var scope = _factory.Services.CreateScope();
            Assert.Equal(1, (await scope.ServiceProvider.GetRequiredService<IExWareHousingService>().GetByIdAsync(id)).State);

            // Stock is 6, so confirming a line of 7 would make it -1; the trigger refuses that,
            // and the stock must stay at 6.
            await _factory.RefuseAsync("UPDATE", "WareHouse", "CAST(NEW.Quantity AS REAL) < 0");
            Assert.Equal("1", await client.Answer("/ExWareHousing/Create", Browser.Lines((stool, 7, 0))));
            id = Browser.Id(await client.Text("/ExWareHousing"), "/ExWareHousing/Detail/");
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.GetAsync($"/ExWareHousing/Confirm/{id}")).StatusCode);
            Assert.Equal(6m, await client.StockAsync("Stool"));
        }
    }
}
