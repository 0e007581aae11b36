/*
 * Lists the default Outlook Inbox through COM interop, rendering one small table per mail item
 * into div_lastmails. Page_Load first checks the session flag and may trigger a send/receive. It
 * then picks a 1-based item position, by default the last item, and getmailheaders walks backwards
 * from it. Forward and back links move that position by ten. Each helper creates its own Outlook
 * Application and MAPI namespace instead of sharing one.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Microsoft.Office.Interop.Outlook;
using System.Drawing;

namespace OWA
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only a session value whose string form is exactly "1" counts as signed in; a missing
            // value goes to the login page.
            if (Session["auth"] == null || Session["auth"].ToString() != "1")
            {
                // The single-argument Redirect ends the response, so nothing below runs for an
                // unauthenticated request.
                Response.Redirect("~/Login.aspx");
            }

            // With action=snr, Outlook's send/receive is started before the listing; false asks
            // for no progress dialog.
            if (Request.QueryString["action"] != null && Request.QueryString["action"].ToString() == "snr")
            {
                Microsoft.Office.Interop.Outlook.Application app = new Microsoft.Office.Interop.Outlook.ApplicationClass();
                Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");

                ns.SendAndReceive(false);
            }

            int mails_per_page = 10;
            // The "page" value is a starting item position, not a page number, so the default is
            // the last item in the Inbox.
            int start_at_mail_index = getinboxmailcount();

            if (Request.QueryString["page"] != null)
            {
                start_at_mail_index = Convert.ToInt32(Request.QueryString["page"].ToString());
            }

            // Example with 25 items: the start is 25, back_to is 15 and forw_to is 35, so only the
            // back link is set. Following it gives 5 and 25, and both links are set.
            int back_to = start_at_mail_index - mails_per_page;
            int forw_to = start_at_mail_index + mails_per_page;

            getmailheaders(start_at_mail_index, mails_per_page);
            if (forw_to <= getinboxmailcount())
            {
                hyperlink_forw.NavigateUrl = "Default.aspx?page=" + forw_to.ToString();
            }
            if (back_to >= 1)
            {
                hyperlink_back.NavigateUrl = "Default.aspx?page=" + back_to.ToString();
            }

        }

        /// <summary>
        /// Takes up to anzahl mail items, starting at position from and going down towards 1.
        /// Non-mail entries are skipped, so positions can have gaps.
        /// </summary>
        private void getmailheaders(int from, int anzahl)
        {
            Microsoft.Office.Interop.Outlook.Application app = new Microsoft.Office.Interop.Outlook.ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            Microsoft.Office.Interop.Outlook.MAPIFolder inbox = ns.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

            // Slots that stay 0 mean fewer than anzahl mails were found; the render loop skips
            // them.
            int[] mail_indexes = new int[anzahl];
            int counter_mailindexesarray = 0;

            // Outlook Items are 1-based, so the loop stops at 1 and never reads index 0.
            for (int i = from; i >= 1; i--)
            {
                // The as-cast yields null for items that are not MailItem; those are not
                // collected.
                Microsoft.Office.Interop.Outlook.MailItem mail = inbox.Items[i] as Microsoft.Office.Interop.Outlook.MailItem;

                if (mail != null)
                {
                    mail_indexes[counter_mailindexesarray] = i;
                    counter_mailindexesarray++;
                }
                if (counter_mailindexesarray == anzahl)
                {
                    break;
                }
            }

            foreach (int index in mail_indexes)
            {
                if (index < 1)
                {
                    continue;
                }

                // The item is fetched again by position. This relies on the Inbox not changing
                // between the two loops.
                Microsoft.Office.Interop.Outlook.MailItem mail = inbox.Items[index] as Microsoft.Office.Interop.Outlook.MailItem;

                // Layout: row 1 holds the sender across two columns, row 2 holds the subject and
                // the received time, and row 3 holds the view links.
                Table header_table = new Table();
                TableRow headerrow1 = new TableRow();
                TableRow headerrow2 = new TableRow();
                TableRow headerrow3 = new TableRow();

                TableCell headercell11 = new TableCell();
                headercell11.ColumnSpan = 2;

                TableCell headercell31 = new TableCell();
                headercell31.ColumnSpan = 2;

                TableCell headercell21 = new TableCell();
                TableCell headercell22 = new TableCell();

                headerrow1.Cells.Add(headercell11);

                headerrow2.Cells.Add(headercell21);
                headerrow2.Cells.Add(headercell22);

                headerrow3.Cells.Add(headercell31);

                header_table.Rows.Add(headerrow1);
                header_table.Rows.Add(headerrow2);
                header_table.Rows.Add(headerrow3);

                header_table.Style.Add("border-bottom", "1px solid black");

                // The sender and subject are HTML-encoded because they come from the message. The
                // date text is built locally and is not encoded.
                headercell11.Text = HttpUtility.HtmlEncode(mail.SenderName + " (" + mail.SenderEmailAddress + ")");
                headercell21.Text = HttpUtility.HtmlEncode(mail.Subject);
                headercell22.Text = mail.ReceivedTime.ToShortTimeString() + " " + mail.ReceivedTime.ToShortDateString();

                // Unread mails have their sender and subject rows in bold; the link row is not
                // bolded.
                if (mail.UnRead)
                {
                    headerrow1.Font.Bold = true;
                    headerrow2.Font.Bold = true;
                }

                HyperLink view_mail_html = new HyperLink();
                // The id passed on is the Inbox Items position, not a message identifier.
                view_mail_html.NavigateUrl = "view_mobile.aspx?id=" + index + "&mode=html";
                view_mail_html.Text = "HTML";

                Label space_under_links = new Label();
                space_under_links.Text = "&nbsp;&nbsp;&nbsp;";

                HyperLink view_mail_text = new HyperLink();
                view_mail_text.NavigateUrl = "view_mobile.aspx?id=" + index + "&mode=text";
                view_mail_text.Text = "Text";

                headercell31.Controls.Add(view_mail_html);
                headercell31.Controls.Add(space_under_links);
                headercell31.Controls.Add(view_mail_text);

                div_lastmails.Controls.Add(header_table);
            }
        }

        /// <summary>
        /// Collects the newest lastmailcount mail items, using the same backward walk as
        /// getmailheaders, and builds a date, time and subject row for each.
        /// </summary>
        private void setlastmails(int lastmailcount)
        {
            Microsoft.Office.Interop.Outlook.Application app = new Microsoft.Office.Interop.Outlook.ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            Microsoft.Office.Interop.Outlook.MAPIFolder inbox = ns.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);


            int[] mail_indexes = new int[lastmailcount];
            int counter_mailindexesarray = 0;

            for (int i = getinboxmailcount(); i >= 1; i--)
            {
                Microsoft.Office.Interop.Outlook.MailItem mail = inbox.Items[i] as Microsoft.Office.Interop.Outlook.MailItem;

                if (mail != null)
                {
                    mail_indexes[counter_mailindexesarray] = i;
                    counter_mailindexesarray++;
                }
                if (counter_mailindexesarray == lastmailcount)
                {
                    break;
                }
            }

            foreach (int index in mail_indexes)
            {
                if (index < 1)
                {
                    continue;
                }

                Microsoft.Office.Interop.Outlook.MailItem mail = inbox.Items[index] as Microsoft.Office.Interop.Outlook.MailItem;

                TableRow tablerow = new TableRow();
                TableCell datecell = new TableCell();
                TableCell timecell = new TableCell();
                TableCell subjectcell = new TableCell();

                // The day name comes from the DayOfWeek enum name, so Monday becomes "Mo" whatever
                // the culture.
                datecell.Text = mail.ReceivedTime.DayOfWeek.ToString().Substring(0, 2) + " " + mail.ReceivedTime.ToShortDateString();
                timecell.Text = mail.ReceivedTime.ToShortTimeString();
                subjectcell.Text = HttpUtility.HtmlEncode(mail.Subject);

                tablerow.Cells.Add(datecell);
                tablerow.Cells.Add(timecell);
                tablerow.Cells.Add(subjectcell);

                if (mail.UnRead)
                {
                    tablerow.Font.Bold = true;
                }
            }
        }

        private int getinboxmailcount()
        {
            Microsoft.Office.Interop.Outlook.Application app = new Microsoft.Office.Interop.Outlook.ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            Microsoft.Office.Interop.Outlook.MAPIFolder inbox = ns.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

            // The count includes non-mail items, so it can exceed the number of mails
            // getmailheaders can show.
            return inbox.Items.Count;

        }

        protected void button_addressbook_Click(object sender, EventArgs e)
        {
        }
    }
}
