/*
 * Checks sign-in end to end: an anonymous client is sent to the Identity login page. A registered
 * client sees its own email on a protected page, and signing out sends it back to login.
 */
using System.Net;
using Xunit;

namespace Tutorial.Web.Tests
{
    public class AccountTests : IClassFixture<WebAppFactory>
    {
        private readonly WebAppFactory _factory;

        public AccountTests(WebAppFactory factory)
        {
            _factory = factory;
        }

        [Fact]
        public async Task StrangerIsSentToSignInAndRegisteredUserGetsInUntilSignedOut()
        {
            Assert.StartsWith("http://localhost/Identity/Account/Login", await _factory.Stranger().RedirectOf("/ProductClass"));

            var client = await _factory.SignedInClientAsync();
            var page = await client.GetStringAsync("/ProductClass");
            Assert.Contains("@test.cn</span>", page);

            // Logout posts the antiforgery token from the page just read; afterwards the same
            // protected page redirects to login again.
            var signOut = await client.Post("/Identity/Account/Logout?returnUrl=%2F", WebAppFactory.Token(page));
            Assert.Equal(HttpStatusCode.Redirect, signOut.StatusCode);
            Assert.Contains("/Identity/Account/Login", await client.RedirectOf("/ProductClass"));
        }
    }
}
