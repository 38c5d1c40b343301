/*
 * Tests product classes and products through the web pages: class search, and class deletion only
 * when no product is in the class. It also covers product listing by class with paging and stock,
 * the JSON search, deletion blocked by an order, and that a product whose stock row is refused is
 * not saved. The last test renames a product through IProductService.
 */
using System.Net;
using Microsoft.Extensions.DependencyInjection;
using Tutorial.Web.Services.ProductService;
using Xunit;

namespace Tutorial.Web.Tests
{
    public class ProductTests : IClassFixture<WebAppFactory>
    {
        private readonly WebAppFactory _factory;

        public ProductTests(WebAppFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task ClassesAreSearchedAndDeletedOnlyWhenEmpty()
        {
            var client = await _factory.SignedInClientAsync();
            var fruit = await client.ClassAsync("Fruit");
            var tools = await client.ClassAsync("Tools");

            var found = await client.Text("/ProductClass?keys=Fru");
            Assert.Contains("<td>Fruit</td>", found);
            Assert.DoesNotContain("<td>Tools</td>", found);

            await client.ProductAsync("Apple", fruit);
            // Fruit holds Apple, so its delete is refused with Result=1; the empty Tools class is
            // removed with Result=0.
            Assert.Equal("/ProductClass?Result=1", await client.RedirectOf($"/ProductClass/Delete/{fruit}"));
            Assert.Equal("/ProductClass?Result=0", await client.RedirectOf($"/ProductClass/Delete/{tools}"));
            var left = await client.Text("/ProductClass");
            Assert.Contains("<td>Fruit</td>", left);
            Assert.DoesNotContain("<td>Tools</td>", left);
        }

        [Fact]
        public async Task ProductsAreListedByClassPagedPickedAndDeletedUnlessOrdered()
        {
            var client = await _factory.SignedInClientAsync();
            var bolts = await client.ClassAsync("Bolts");
            var nail = await client.ProductAsync("Nail", bolts);
            var screw = await client.ProductAsync("Screw", bolts);
            await client.ProductAsync("Glue");

            // The name cell is FirstName, a space and the empty LastName; the row then shows
            // class, unit and a stock that starts at 0.
            Assert.Matches(@"<td>Nail </td>\s*<td>Bolts</td>\s*<td>kg</td>\s*<td>0", await client.Text($"/Product?classId={bolts}"));
            Assert.DoesNotContain("Glue", await client.Text($"/Product?classId={bolts}"));
            Assert.Equal(0m, await client.StockAsync("Nail"));
            // Size 2 puts the two latest products, Glue and Screw, on page one and Nail on page
            // two, so the list runs newest first.
            var firstPage = await client.Text("/Product?size=2");
            var secondPage = await client.Text("/Product?size=2&page=2");
            Assert.Contains("Glue", firstPage);
            Assert.Contains("Screw", firstPage);
            Assert.Contains("Nail", secondPage);
            Assert.DoesNotContain("Glue", secondPage);
            Assert.Equal("Nail", (await client.Json("/Product/GetProductList?keys=Nai"))[0].GetProperty("firstName").GetString());

            await client.PartyOrderAsync("PO-NAIL", await client.CompanyAsync("Hardware"), (nail, 5, 0));
            Assert.Equal("/Product?Result=1", await client.RedirectOf($"/Product/Delete/{nail}"));
            Assert.Equal("/Product?Result=0", await client.RedirectOf($"/Product/Delete/{screw}"));
            var left = await client.Text("/Product");
            Assert.Contains("Nail", left);
            Assert.DoesNotContain("Screw", left);

            // The trigger refuses the WareHouse row added for a product named Rivet. The create
            // fails with a server error and the product must not be found afterwards, so a product
            // and its stock row are saved together.
            await _factory.RefuseAsync("INSERT", "WareHouse", "(SELECT FirstName FROM Product WHERE Id = NEW.ProductId) = 'Rivet'");
            Assert.Equal(HttpStatusCode.InternalServerError, (await client.Post("/Product/Create", ("FirstName", "Rivet"), ("ClassId", $"{bolts}"))).StatusCode);
            Assert.Equal(0, (await client.Json("/Product/GetProductList?keys=Rivet")).GetArrayLength());
        }

        [Fact]
        public async Task UpdateAsyncChangesAProductForGood()
        {
            var id = await (await _factory.SignedInClientAsync()).ProductAsync("Hammer");
            using (var scope = _factory.Services.CreateScope())
            {
                var service = scope.ServiceProvider.GetRequiredService<IProductService>();
                var product = await service.GetByIdAsync(id);
                product.FirstName = "Mallet";
                await service.UpdateAsync(product);
            }
            // Read back in a new scope, so the name comes from the database rather than the entity
            // changed above.
            using (var scope = _factory.Services.CreateScope())
            {
                Assert.Equal("Mallet", (await scope.ServiceProvider.GetRequiredService<IProductService>().GetByIdAsync(id)).FirstName);
            }
        }
    }
}
