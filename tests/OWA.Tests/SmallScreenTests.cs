/*
 * Exercises the small-screen pages Default.aspx, view_mobile.aspx and Newmail_mobile.aspx, which
 * move between items through links and query strings, along with the settings page in a class of
 * its own. The inbox tests seed files in the store folders and read the HTML back, and sending is
 * checked through the .eml files left in Outbox and Sent. SettingsTests gets its own AppServer
 * instance, because xUnit creates a class fixture for each test class.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace OWA.Tests
{
    public class SmallScreenTests : LoggedInTests
    {
        public SmallScreenTests(AppServer server) : base(server)
        {
        }

        /// <summary>
        /// The &lt;b&gt; in each subject checks that the list encodes it, and :00 pads the number
        /// so that 3 reads as Mail 03.
        /// </summary>
        private static string Subject(int n) => $"Mail {n:00} <b>";

        [Fact]
        public void InboxListsTheTenNewestMailsAndPagesBack()
        {
            server.WriteTwelveMailsAndAMeeting(Subject, Day);

            string page = browser.Get("Default.aspx");
            // The ten newest mails, 03 to 12, are on the first page.
            for (int n = 3; n <= 12; n++)
            {
                Assert.Contains(WebUtility.HtmlEncode(Subject(n)), page);
            }
            Assert.DoesNotContain("Mail 02", page);
            Assert.InRange(page.IndexOf("Mail 12"), 0, page.IndexOf("Mail 11"));
            Assert.Contains("Alice &lt;i&gt;Sender&lt;/i&gt; (alice@example.org)", page);
            Assert.Contains(Day.AddMinutes(11).ToString("HH:mm MM/dd/yyyy"), page);
            // Splitting on <table keeps each bold check inside the one table that holds that mail:
            // Mail 12 is read and Mail 11 is unread.
            string[] tables = page.Split("<table");
            Assert.DoesNotContain("font-weight:bold", tables.Single(t => t.Contains("Mail 12")));
            Assert.Contains("<tr style=\"font-weight:bold;\">", tables.Single(t => t.Contains("Mail 11")));
            // Each mail offers an html link and a text link to view_mobile.aspx, keyed by its
            // 1-based item index.
            Assert.Contains("href=\"view_mobile.aspx?id=13&amp;mode=html\"", page);
            Assert.Contains("href=\"view_mobile.aspx?id=13&amp;mode=text\"", page);
            Assert.DoesNotContain("id=8&amp;", page);
            // With 13 items, the back link from the first page is page=3, that is 13 - 10, and the
            // forward link from page 3 is page=13, that is 3 + 10; the newest page has no forward
            // link and the oldest has no back link.
            Assert.Contains("<a id=\"hyperlink_back\" href=\"Default.aspx?page=3\"", page);
            Assert.DoesNotContain("<a id=\"hyperlink_forw\" href", page);

            page = browser.Get("Default.aspx?page=3");
            Assert.Contains("Mail 01", page);
            Assert.Contains("Mail 02", page);
            Assert.DoesNotContain("Mail 04", page);
            Assert.Contains("<a id=\"hyperlink_forw\" href=\"Default.aspx?page=13\"", page);
            Assert.DoesNotContain("<a id=\"hyperlink_back\" href", page);
        }

        [Fact]
        public void SendAndReceiveMovesOutboxToSentAndIncomingIntoTheInbox()
        {
            server.WriteMail("Inbox", "01.eml", "Old mail", Day);
            // A file in Outbox is what MailItem.Send leaves behind, and SendAndReceive moves it to
            // Sent under the same file name.
            server.WriteMail("Outbox", "out.eml", "Outgoing", Day);
            server.WriteMail("Incoming", "02.eml", "Just arrived", Day.AddHours(1));

            // action=snr runs send and receive: Incoming moves into Inbox, and the mail an hour
            // newer lists above the old one.
            string page = browser.Get("Default.aspx?action=snr");
            Assert.InRange(page.IndexOf("Just arrived"), 0, page.IndexOf("Old mail"));
            Assert.Empty(server.Files("Outbox"));
            Assert.Equal("out.eml", Path.GetFileName(server.Files("Sent").Single()));
        }

        [Fact]
        public void ReadingShowsSenderTimeAndTheChosenBody()
        {
            server.WriteMail("Inbox", "01.eml", "Read me", Day, body: "plain <words>", html: "<p>rich words</p><script>alert(1)</script>");
            // The .ics file becomes item 2, which Items returns as a FileInfo instead of a
            // MailItem, so viewing it yields an empty page.
            server.WriteMeeting("02.ics");

            // Html mode shows the HTML part without its script and none of the plain part.
            string page = browser.Get("view_mobile.aspx?id=1&mode=html");
            Assert.Contains("From: Alice &lt;i&gt;Sender&lt;/i&gt; alice@example.org<br />Time: " + Day.ToString("MM/dd/yyyy HH:mm:ss"), page);
            Assert.Contains("<p>rich words</p>", page);
            Assert.DoesNotContain("<script", page);
            Assert.DoesNotContain("plain", page);

            // Text mode shows the plain part, encoded, and none of the HTML part.
            page = browser.Get("view_mobile.aspx?id=1&mode=text");
            Assert.Contains("plain &lt;words&gt;", page);
            Assert.DoesNotContain("rich words", page);

            Assert.Equal("", browser.Get("view_mobile.aspx?id=2&mode=html"));
            // Without an id the page is empty too.
            Assert.Equal("", browser.Get("view_mobile.aspx"));
        }

        [Fact]
        public void WritingSendsToEachRecipientAndCancelSendsNothing()
        {
            browser.Get("Newmail_mobile.aspx");
            // Recipients on this form are comma-separated; the empty entry between the two commas
            // must be skipped, which leaves two To addresses.
            browser.Post(("textbox_mailto", "bob@example.org,,carol@example.org"), ("textbox_subject", "Greetings"),
                ("textbox_mailmessage", "See you soon"), ("Button1", "Send"));
            Assert.Equal("/Default.aspx", browser.Path);
            // Single confirms that one send wrote exactly one file.
            string sent = File.ReadAllText(server.Files("Outbox").Single());
            Assert.Contains("To: bob@example.org, carol@example.org", sent);
            Assert.Contains("Subject: Greetings", sent);
            Assert.Contains("See you soon", sent);

            browser.Get("Newmail_mobile.aspx");
            // Cancel returns to the inbox, and Outbox still holds only the first mail.
            browser.Post(("textbox_mailto", "dave@example.org"), ("button_cancel", "Cancel"));
            Assert.Equal("/Default.aspx", browser.Path);
            Assert.Single(server.Files("Outbox"));
        }
    }

    public class SettingsTests : IClassFixture<AppServer>
    {
        private readonly AppServer server;

        public SettingsTests(AppServer server)
        {
            this.server = server;
        }

        [Fact]
        public void SettingsShowAndChangeTheLogin()
        {
            var browser = server.NewBrowser();
            browser.Login("user", "user");
            string page = browser.Get("admin/Default.aspx");
            // The settings page comes prefilled with the current login.
            Assert.Contains("<input type=\"text\" value=\"user\" name=\"textbox_username\"", page);
            Assert.Contains("<input type=\"text\" value=\"user\" name=\"textbox_password\"", page);
            // Save replaces the login, so the old pair must fail in a new browser and the new pair
            // must reach the Inbox page.
            browser.Post(("textbox_username", "anna"), ("textbox_password", "secret"), ("button_save", "Save"));

            var old = server.NewBrowser();
            old.Login("user", "user");
            Assert.Contains("Login incorrect", old.Page);
            var renewed = server.NewBrowser();
            renewed.Login("anna", "secret");
            Assert.Equal("/Default.aspx", renewed.Path);
        }
    }
}
