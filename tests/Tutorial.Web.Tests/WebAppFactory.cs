/*
 * WebAppFactory starts the real Program against a fresh SQLite file per factory. xUnit gives each
 * test class one factory, so tests in a class share data and use unique names. Browser extension
 * methods act like a user over HttpClient: they post forms and read pages, JSON and redirects.
 * They also build classes, products, companies and party orders through the real create pages,
 * finding each new id again by searching for its name.
 */
using System.Net;
using System.Text.Json;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Tutorial.Web.Data;
using Xunit;

namespace Tutorial.Web.Tests
{
    /// <summary>
    /// The real program over its own SQLite file, and a client that registers and signs in
    /// through the real Register page.
    /// </summary>
    public class WebAppFactory : WebApplicationFactory<Program>
    {
        /// <summary>
        /// A new Guid per factory keeps each test class on its own database file in the temp
        /// folder.
        /// </summary>
        private readonly string _database = Path.Combine(Path.GetTempPath(), $"tutorial-{Guid.NewGuid():N}.db");

        protected override void ConfigureWebHost(IWebHostBuilder builder)
        {
            // Overrides the configured connection string, so Program's AddDbContext and
            // EnsureCreated both use this file.
            builder.UseSetting("ConnectionStrings:DefaultConnection", $"Data Source={_database}");
        }

        /// <summary>
        /// Redirects are not followed, so tests can read status codes and Location headers; the
        /// client keeps cookies, which is what holds a sign-in.
        /// </summary>
        public HttpClient Stranger() => CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

        public async Task<HttpClient> SignedInClientAsync()
        {
            var client = Stranger();
            var email = $"{Guid.NewGuid():N}@test.cn";
            // The Register page's antiforgery token must be posted back. Success answers with a
            // redirect and leaves the auth cookie on the client, so the returned client is signed
            // in.
            var answer = await client.Post("/Identity/Account/Register", Token(await client.GetStringAsync("/Identity/Account/Register")),
                ("Input.Email", email), ("Input.Password", "Passw0rd!"), ("Input.ConfirmPassword", "Passw0rd!"));
            Assert.Equal(HttpStatusCode.Redirect, answer.StatusCode);
            return client;
        }

        /// <summary>Makes the database refuse a change of a table's rows, as a failing constraint would.</summary>
        public async Task RefuseAsync(string change, string table, string when)
        {
            using var scope = Services.CreateScope();
            // The SQLite trigger aborts the statement when its condition holds. It stays for the
            // rest of the factory's life, and a second call with the same change and table fails
            // because the trigger name is taken.
            await scope.ServiceProvider.GetRequiredService<DataContext>().Database.ExecuteSqlRawAsync(
                $"CREATE TRIGGER Refuse{change}{table} BEFORE {change} ON {table} WHEN {when} BEGIN SELECT RAISE(ABORT, 'refused'); END");
        }

        /// <summary>
        /// Pulls the hidden antiforgery token value from a page; a page without one gives an empty
        /// value.
        /// </summary>
        public static (string, string) Token(string page) =>
            ("__RequestVerificationToken", Regex.Match(page, "name=\"__RequestVerificationToken\" type=\"hidden\" value=\"([^\"]+)\"").Groups[1].Value);
    }

    /// <summary>
    /// What a user does in the browser: post a form, read a page's text, a JSON answer, where a
    /// redirect goes, and the setting up of classes, products, companies and party orders.
    /// </summary>
    public static class Browser
    {
        public static Task<HttpResponseMessage> Post(this HttpClient client, string url, params (string Name, string Value)[] form) =>
            client.PostAsync(url, new FormUrlEncodedContent(form.Select(x => KeyValuePair.Create(x.Name, x.Value))));

        public static async Task<string> Answer(this HttpClient client, string url, params (string, string)[] form) =>
            await (await client.Post(url, form)).Content.ReadAsStringAsync();

        /// <summary>
        /// The text is HTML-decoded, so assertions can compare plain and non-ASCII text.
        /// </summary>
        public static async Task<string> Text(this HttpClient client, string url) =>
            WebUtility.HtmlDecode(await client.GetStringAsync(url));

        public static async Task<JsonElement> Json(this HttpClient client, string url) =>
            JsonDocument.Parse(await client.GetStringAsync(url)).RootElement;

        /// <summary>
        /// A response with no Location header throws here, which fails the test.
        /// </summary>
        public static async Task<string> RedirectOf(this HttpClient client, string url) =>
            (await client.GetAsync(url)).Headers.Location!.ToString();

        /// <summary>
        /// Takes the number after the first occurrence of the link, so callers rely on the wanted
        /// row coming first on the page.
        /// </summary>
        public static int Id(string page, string link) =>
            int.Parse(Regex.Match(page, Regex.Escape(link) + @"(\d+)").Groups[1].Value);

        /// <summary>
        /// Flattens lines into indexed Lists[i] fields that MVC binds to a list. For example, (7,
        /// 3, 1) at index 0 gives Lists[0].ProductId=7, Lists[0].Quantity=3 and Lists[0].Type=1.
        /// </summary>
        public static (string, string)[] Lines(params (int ProductId, decimal Quantity, int Type)[] lines) =>
            lines.SelectMany((x, i) => new[] { ($"Lists[{i}].ProductId", $"{x.ProductId}"), ($"Lists[{i}].Quantity", $"{x.Quantity}"), ($"Lists[{i}].Type", $"{x.Type}") }).ToArray();

        public static async Task<int> ClassAsync(this HttpClient client, string name)
        {
            await client.Post("/ProductClass/Create", ("ClassName", name), ("Memo", "memo of " + name));
            return Id(await client.Text("/ProductClass?keys=" + name), "/ProductClass/Delete/");
        }

        public static async Task<int> ProductAsync(this HttpClient client, string name, int classId = 0)
        {
            // Without a class id, a class named after the product is made first.
            if (classId == 0)
            {
                classId = await client.ClassAsync("class of " + name);
            }
            await client.Post("/Product/Create", ("FirstName", name), ("LastName", ""), ("ClassId", $"{classId}"), ("UnitName", "kg"), ("Memo", ""));
            // The first JSON match is taken as the new product, so the name must match no earlier
            // product in the search.
            return (await client.Json("/Product/GetProductList?keys=" + name))[0].GetProperty("id").GetInt32();
        }

        public static async Task<int> CompanyAsync(this HttpClient client, string name)
        {
            await client.Post("/Company/Create", ("Name", name), ("Memo", "memo of " + name));
            return Id(await client.Text("/Company?keys=" + name), "/Company/Delete/");
        }

        public static async Task<int> PartyOrderAsync(this HttpClient client, string code, int companyId, params (int, decimal, int)[] lines)
        {
            var form = new[] { ("Code", code), ("FrameCode", "F-" + code), ("OrderDate", "2026-12-01"), ("CompanyId", $"{companyId}") };
            // Any answer but 1 fails the test at once.
            Assert.Equal("1", await client.Answer("/PartyOrder/Create", form.Concat(Lines(lines)).ToArray()));
            return (await client.Json("/PartyOrder/GetPartyOrderList?keys=" + code))[0].GetProperty("id").GetInt32();
        }

        /// <summary>The stock that the product list shows for a product.</summary>
        public static async Task<decimal> StockAsync(this HttpClient client, string name) =>
            decimal.Parse(Regex.Match(await client.Text("/Product?keys=" + name),
                "<td>" + Regex.Escape(name) + @" </td>(?:\s*<td>[^<]*</td>){2}\s*<td>([-\d.]+)</td>").Groups[1].Value);
    }
}
