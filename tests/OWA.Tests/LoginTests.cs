/*
 * Checks sign-in through fresh browsers: the starting credentials reach the Inbox page, a wrong
 * password stays on Login.aspx, and each protected page sends a visitor who has not signed in to
 * the login page.
 */
using Xunit;

namespace OWA.Tests
{
    public class LoginTests : IClassFixture<AppServer>
    {
        private readonly AppServer server;

        public LoginTests(AppServer server)
        {
            this.server = server;
        }

        [Fact]
        public void FirstLoginAsUserUserGoesToTheInbox()
        {
            var browser = server.NewBrowser();
            browser.Login("user", "user");
            Assert.Equal("/Default.aspx", browser.Path);
            Assert.Contains("id=\"div_lastmails\"", browser.Page);
        }

        [Fact]
        public void WrongPasswordIsRefusedAndGivesNoSession()
        {
            var browser = server.NewBrowser();
            browser.Login("user", "wrong");
            Assert.Equal("/Login.aspx", browser.Path);
            Assert.Contains("Login incorrect", browser.Page);

            // A refused login must also leave no session, so a later protected page still
            // redirects.
            browser.Get("Default.aspx");
            Assert.Equal("/Login.aspx", browser.Path);
        }

        /// <summary>
        /// Covers both layouts and the reading, composing and admin pages; the view pages get an id
        /// so that the redirect, not a missing item, is what gets checked.
        /// </summary>
        [Theory]
        [InlineData("Default.aspx")]
        [InlineData("Default_new.aspx")]
        [InlineData("view_mobile.aspx?id=1")]
        [InlineData("viewhtmlmail.aspx?id=1")]
        [InlineData("Newmail_mobile.aspx")]
        [InlineData("admin/Default.aspx")]
        public void PagesBeforeLoginRedirectToLogin(string page)
        {
            var browser = server.NewBrowser();
            browser.Get(page);
            Assert.Equal("/Login.aspx", browser.Path);
        }
    }
}
