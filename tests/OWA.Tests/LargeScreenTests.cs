/*
 * Exercises the wide mail view: the tests seed .eml and .ics files into store folders through the
 * server fixture, then drive Default_new.aspx, its postbacks and viewhtmlmail.aspx through the
 * browser and check the HTML that comes back. Items reads a folder sorted by file name, so the
 * file names the tests choose decide each item's 1-based id. A file without the .eml extension
 * becomes an item that is not a mail. Sending is checked in the Outbox files that MailItem.Send
 * writes, and receiving through the move from Incoming into Inbox.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using Xunit;

namespace OWA.Tests
{
    public class LargeScreenTests : LoggedInTests
    {
        public LargeScreenTests(AppServer server) : base(server)
        {
        }

        [Fact]
        public void ListShowsTheTenNewestAndPagesBackAndForth()
        {
            // While the Inbox is still empty, the list container renders with no rows.
            Assert.Contains("id=\"maillist\"></div>", browser.Get("Default_new.aspx"));
            server.WriteTwelveMailsAndAMeeting(n => $"Mail {n:00} of the twelve test mails", Day);

            string page = browser.Get("Default_new.aspx");
            // The list cuts subjects to 25 characters, so "Mail 12 of the twelve test mails" shows
            // as "Mail 12 of the twelve tes" and the full text never appears.
            Assert.Contains("Mail 12 of the twelve tes</span>", page);
            Assert.DoesNotContain("twelve test", page);
            Assert.Contains("Mail 03", page);
            // A page holds only ten entries, so Mail 02 and older wait on the previous page.
            Assert.DoesNotContain("Mail 02", page);
            Assert.InRange(page.IndexOf("Mail 12"), 0, page.IndexOf("Mail 11"));
            // The sender's display name is HTML-encoded, and on this layout the address follows it
            // in parentheses with no space between.
            Assert.Contains("Tuesday 12/01/2026 08:11<br />Alice &lt;i&gt;Sender&lt;/i&gt;(alice@example.org)", page);
            // Each row is a postback link whose id is the item's 1-based index in the sorted
            // folder; this row carries no bold style.
            Assert.Contains("<a id=\"13\" href=\"javascript:__doPostBack(&#39;13&#39;,&#39;&#39;)\"><div", page);
            // Bold marks an unread item, and MailItem.UnRead is false only when the Status header
            // contains R.
            Assert.Contains("<a id=\"12\" href=\"javascript:__doPostBack(&#39;12&#39;,&#39;&#39;)\" style=\"font-weight:bold;\">", page);
            // The newest page offers no way to newer mail.
            Assert.DoesNotContain("imagebutton_next10", page);

            // The previous-ten button reaches the older page, and only from there does a next-ten
            // button appear.
            page = browser.Click("imagebutton_prev10");
            Assert.Contains("Mail 01", page);
            Assert.DoesNotContain("Mail 04", page);
            Assert.Contains("name=\"imagebutton_next10\"", page);

            // Next-ten returns to the newest page, which again has no next-ten button.
            page = browser.Click("imagebutton_next10");
            Assert.Contains("Mail 12", page);
            Assert.DoesNotContain("Mail 02", page);
            Assert.DoesNotContain("imagebutton_next10", page);
        }

        [Fact]
        public void ClickOnAMailShowsItInTheReadingPane()
        {
            // The subject holds markup and runs past fifty characters, so both the 25-character
            // list cut and the 50-character reading-pane cut are checked, each HTML-encoded.
            string subject = "A <b>subject</b> that runs on for more than fifty characters in all";
            server.WriteMail("Inbox", "01.eml", subject, Day, body: "plain <words>", html: "<p>rich words</p><script>alert(1)</script>");
            // A mail with no subject, plus a .ics file that Items returns as a FileInfo rather
            // than a MailItem, cover the cases with nothing to show.
            server.WriteMail("Inbox", "02.eml", null, Day);
            server.WriteMeeting("03.ics");
            browser.Get("Default_new.aspx");
            // The print button appears only once a mail is selected.
            Assert.DoesNotContain("imagebutton_print", browser.Page);
            Assert.Contains(WebUtility.HtmlEncode(subject.Substring(0, 25)) + "</span>", browser.Page);

            // Posting __EVENTTARGET=1 does what the row link's __doPostBack does: it selects item
            // 1, the file 01.eml.
            string page = browser.Post(("__EVENTTARGET", "1"));
            Assert.Contains($"<strong>{WebUtility.HtmlEncode(subject.Substring(0, 50))}</strong>", page);
            Assert.Contains("Tuesday 12/01/2026 08:00", page);
            // The reading pane does not carry the body itself; it points at viewhtmlmail.aspx, in
            // html mode unless the plain-text checkbox is posted.
            Assert.Contains("src=\"viewhtmlmail.aspx?id=1&amp;mode=html\"", page);
            Assert.Contains("name=\"imagebutton_print\"", page);

            page = browser.Post(("__EVENTTARGET", "1"), ("checkbox_mailinplaintext", "on"));
            Assert.Contains("src=\"viewhtmlmail.aspx?id=1&amp;mode=text\"", page);

            page = browser.Get("viewhtmlmail.aspx?id=1&mode=html");
            Assert.Contains("<p>rich words</p>", page);
            // The HTML view keeps the markup but drops the script, and it has no From header,
            // unlike the print view.
            Assert.DoesNotContain("<script", page);
            Assert.DoesNotContain("From:", page);
            // Text mode shows the plain part encoded, so its angle brackets stay literal.
            Assert.Contains("plain &lt;words&gt;", browser.Get("viewhtmlmail.aspx?id=1&mode=text"));

            browser.Get("Default_new.aspx");
            // A null subject renders as empty tags rather than failing.
            Assert.Contains("<strong></strong>", browser.Post(("__EVENTTARGET", "2")));
            // Item 3 is the .ics file, not a MailItem, and a request without an id has no item at
            // all; both give an empty page.
            Assert.Equal("", browser.Get("viewhtmlmail.aspx?id=3&mode=html"));
            Assert.Equal("", browser.Get("viewhtmlmail.aspx?mode=html"));
        }

        [Fact]
        public void PrintOpensThePrintableMail()
        {
            server.WriteMail("Inbox", "01.eml", "Print me", Day, body: "plain words");
            browser.Get("Default_new.aspx");
            browser.Post(("__EVENTTARGET", "1"));

            // The print button only emits a script that opens the printable view in a new window.
            string page = browser.Click("imagebutton_print");
            Assert.Contains("window.open('viewhtmlmail.aspx?print=1&id=1', '_blank');", page);

            page = browser.Get("viewhtmlmail.aspx?print=1&id=1");
            // The printable view puts the encoded sender, the address and the received time ahead
            // of the body.
            int from = page.IndexOf("From: Alice &lt;i&gt;Sender&lt;/i&gt; alice@example.org<br />Time: " + Day.ToString("MM/dd/yyyy HH:mm:ss"));
            Assert.InRange(from, 0, page.IndexOf("plain words"));
            // The page ends by calling window.print, so printing starts once its script runs.
            Assert.EndsWith("<script>window.print()</script>", page);
        }

        [Fact]
        public void NewMailFormSendsAbortsAndClears()
        {
            server.WriteMail("Inbox", "01.eml", "Old mail", Day);
            browser.Get("Default_new.aspx");
            // The compose fields exist only after the new-mail button is clicked.
            Assert.DoesNotContain("textbox_receipient", browser.Page);
            Assert.Contains("name=\"textbox_receipient\"", browser.Click("imagebutton_newmail"));
            // The trailing semicolon in the To field leaves an empty piece, which must be dropped
            // rather than parsed as an address.
            string page = browser.Click("imagebutton_send", ("textbox_receipient", "bob@example.org;carol@example.org;"),
                ("textbox_cc", "cc@example.org"), ("textbox_bcc", "bcc@example.org"), ("textbox_subject", "Wide"),
                ("textbox_mailessage", "From the big screen"));
            Assert.DoesNotContain("textbox_receipient", page);
            // Send writes one .eml into Outbox, named by UTC timestamp and a GUID, so Single finds
            // exactly that file; Bcc is checked as it was written there.
            string sent = File.ReadAllText(server.Files("Outbox").Single());
            Assert.Contains("To: bob@example.org, carol@example.org", sent);
            Assert.Contains("Cc: cc@example.org", sent);
            Assert.Contains("Bcc: bcc@example.org", sent);
            Assert.Contains("Subject: Wide", sent);
            Assert.Contains("From the big screen", sent);

            browser.Click("imagebutton_newmail");
            // Abort closes the compose form.
            Assert.DoesNotContain("textbox_receipient", browser.Post(("button_abortnewmail", "Abort")));

            browser.Click("imagebutton_newmail");
            // Clear keeps the form open but empties every field, so neither posted value comes
            // back.
            page = browser.Post(("textbox_receipient", "dave@example.org"), ("textbox_subject", "Draft"), ("button_newmailclearallfields", "Clear"));
            Assert.Contains("name=\"textbox_receipient\"", page);
            Assert.DoesNotContain("dave@example.org", page);
            Assert.DoesNotContain("Draft", page);
        }

        [Fact]
        public void CheckForNewMailReceivesAndReloads()
        {
            server.WriteMail("Inbox", "01.eml", "Old mail", Day);
            // The new mail waits in Incoming, which the list does not read, and is an hour newer
            // than the old one.
            server.WriteMail("Incoming", "02.eml", "Just arrived", Day.AddHours(1));
            browser.Get("Default_new.aspx");
            Assert.DoesNotContain("Just arrived", browser.Page);

            // The check must move Incoming into Inbox, as NameSpace.SendAndReceive does, and end
            // on Default_new.aspx, where the newer mail is listed first.
            string page = browser.Post(("button_checkForNewMails", "Check for new mail"));
            Assert.Equal("/Default_new.aspx", browser.Path);
            Assert.InRange(page.IndexOf("Just arrived"), 0, page.IndexOf("Old mail"));
        }
    }
}
