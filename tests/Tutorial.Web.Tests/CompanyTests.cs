/*
 * Drives the company pages through a signed-in client and checks search, paging, the company
 * choice on the party order form, and that deletion keeps a company an order uses. A second test
 * updates through ICompanyService directly and reads the change back over HTTP. Both tests share
 * one database per class, so each uses its own names.
 */
using Microsoft.Extensions.DependencyInjection;
using Tutorial.Web.Services.CompanyService;
using Xunit;

namespace Tutorial.Web.Tests
{
    public class CompanyTests : IClassFixture<WebAppFactory>
    {
        private readonly WebAppFactory _factory;

        public CompanyTests(WebAppFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task CompaniesAreSearchedPagedOfferedAndDeletedUnlessOrdered()
        {
            var client = await _factory.SignedInClientAsync();
            var first = await client.CompanyAsync("Co-First");
            var second = await client.CompanyAsync("Co-Second");
            await client.CompanyAsync("Co-Third");

            var found = await client.Text("/Company?keys=Second");
            Assert.Contains("<td>Co-Second</td>", found);
            Assert.DoesNotContain("Co-First", found);
            // With size 2, the second page holds the third company created under the Co- prefix,
            // and the first company stays on page one.
            var secondPage = await client.Text("/Company?keys=Co-&size=2&page=2");
            Assert.Contains("<td>Co-Third</td>", secondPage);
            Assert.DoesNotContain("Co-First", secondPage);
            Assert.Contains($"<option value=\"{second}\">Co-Second</option>", await client.Text("/PartyOrder/GoCreate"));

            await client.PartyOrderAsync("PO-CO", first, (await client.ProductAsync("Rope"), 1, 0));
            // The party order names the first company, so its delete is refused with Result=1,
            // while the unused second one is removed with Result=0.
            Assert.Equal("/Company?Result=1", await client.RedirectOf($"/Company/Delete/{first}"));
            Assert.Equal("/Company?Result=0", await client.RedirectOf($"/Company/Delete/{second}"));
            var left = await client.Text("/Company");
            Assert.Contains("Co-First", left);
            Assert.DoesNotContain("Co-Second", left);
        }

        [Fact]
        public async Task UpdateAsyncChangesACompanyForGood()
        {
            var id = await (await _factory.SignedInClientAsync()).CompanyAsync("Co-Update");
            using (var scope = _factory.Services.CreateScope())
            {
                var service = scope.ServiceProvider.GetRequiredService<ICompanyService>();
                var company = await service.GetByIdAsync(id);
                company.Memo = "new memo";
                await service.UpdateAsync(company);
            }
            Assert.Contains("<td>new memo</td>", await (await _factory.SignedInClientAsync()).Text("/Company?keys=Co-Update"));
        }
    }
}
