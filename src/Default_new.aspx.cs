/*
 * Lists the Outlook inbox ten entries at a time, shows a chosen mail in an embedded frame and
 * sends new mail through the local Outlook profile. Page_Load checks the session flag. On every
 * request it then rebuilds the list with getmailheaders, starting from the index kept in ViewState
 * under "mailstart". The prev and next handlers move that index by ten and rebuild the list again.
 * Each entry is a LinkButton whose ID is the inbox index; mailbutton_Click turns it back into a
 * mail, points the frame at viewhtmlmail.aspx and saves the index in ViewState for the print
 * handler.
 */
using System;
using System.Collections;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;



using Microsoft.Win32;

using System.Net.Mail;
using Microsoft.Office.Interop.Outlook;
using System.Collections.Generic;
using System.Drawing;

namespace OWA
{
    public partial class Default2 : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Only a session marked "1" by the login page may see this page, and Redirect with one
            // argument ends the request, so nothing below runs for anyone else.
            if (Session["auth"] == null || Session["auth"].ToString() != "1")
            {
                Response.Redirect("~/Login.aspx");
            }

            if (!this.Page.IsPostBack)
            {
                // On first load the list starts at the inbox count, which is the highest one-based
                // index, so the next button stays hidden because nothing lies above it.
                this.ViewState.Add("mailstart", getinboxmailcount());
                this.imagebutton_next10.Visible = false;
            }

            // This runs on every request, postbacks included, so the dynamic LinkButtons exist
            // again with the same IDs before event handling and their Click events can fire.
            this.getmailheaders(int.Parse(this.ViewState["mailstart"].ToString()), 10);


        }

        /// <summary>
        /// Fills maillist with up to anzahl link buttons for mail items, walking down from index
        /// from; indices are one-based, as in Outlook's Items collection.
        /// </summary>
        private void getmailheaders(int from, int anzahl)
        {
            int start = from;

            // Slots that are never filled stay 0, which no one-based index uses, so the second
            // loop skips them.
            int[] mail_indexes = new int[anzahl];
            int counter_mailindexesarray = 0;

            // Each call opens its own Outlook Application and MAPI namespace, and nothing is kept
            // between requests.
            Microsoft.Office.Interop.Outlook.Application app = new ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            MAPIFolder inbox = ns.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);
            // Moves start off an empty slot, downward while it is above 1 and upward otherwise;
            // with an empty inbox the loop does not run.
            while (inbox.Items.Count > 0 && inbox.Items[start] == null)
            {
                if (start > 1)
                {
                    start--;
                }
                else
                {
                    start++;
                }
            }

            // Collects the indices of real MailItems walking downward and skips other item types
            // until anzahl are found; for example, start 25 and anzahl 10 with item 20 not a mail
            // gives 25 to 21, then 19 to 15.
            for (int i = start; i >= 1; i--)
            {
                Microsoft.Office.Interop.Outlook.MailItem item = inbox.Items[i] as Microsoft.Office.Interop.Outlook.MailItem;


                if (item != null)
                {
                    mail_indexes[counter_mailindexesarray] = i;
                    counter_mailindexesarray++;
                }
                if (counter_mailindexesarray == anzahl) break;
            }

            // Clearing first lets this method run twice in one request, once from Page_Load and
            // once from a prev or next handler, without doubling the list.
            this.maillist.Controls.Clear();

            foreach (int i in mail_indexes)
            {
                if (i == 0) continue;

                Microsoft.Office.Interop.Outlook.MailItem item = inbox.Items[i] as Microsoft.Office.Interop.Outlook.MailItem;

                LinkButton button = new LinkButton();

                String betreff = "";

                if (item.Subject != null)
                {
                    betreff = item.Subject;
                }

                // A subject longer than 25 characters is cut to its first 25 so it fits the
                // fixed-width entry.
                if (betreff.Length > 25)
                {
                    betreff = betreff.Substring(0, 25);
                }

                // Subject and sender are HTML-encoded because the Text is rendered as markup
                // inside the link.
                button.Text = "<div style=\"width:260px;overflow:hidden;padding-top:5px;padding-bottom:5px;\"><span style=\"font-size:12px;font-family:Verdana;\">" + HttpUtility.HtmlEncode(betreff) + "</span><br /><span style=\"font-size:10px;font-family:Verdana;\">" + item.ReceivedTime.DayOfWeek + " "+ item.ReceivedTime.ToShortDateString()+" " + item.ReceivedTime.ToShortTimeString() + "<br />" + HttpUtility.HtmlEncode(item.SenderName + "(" + item.SenderEmailAddress + ")") + "</span></div>";

                if (item.UnRead)
                {
                    button.Font.Bold = true;
                }

                // The ID carries the inbox index back to mailbutton_Click, and it must match
                // between requests for the postback to reach the right button.
                button.ID = i.ToString();
                button.Click += new System.EventHandler(this.mailbutton_Click);

                maillist.Controls.Add(button);
            }
        }
        /// <summary>
        /// Shows the chosen mail by looking it up again from the index in the sender's ID, filling
        /// subject and date, highlighting the button and loading the body into the frame.
        /// </summary>
        void mailbutton_Click(Object sender, EventArgs e)
        {
            Microsoft.Office.Interop.Outlook.Application app = new ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            MAPIFolder inbox = ns.GetDefaultFolder(OlDefaultFolders.olFolderInbox);

            int mailid = int.Parse(((LinkButton)sender).ID);

            Microsoft.Office.Interop.Outlook.MailItem item = inbox.Items[mailid] as Microsoft.Office.Interop.Outlook.MailItem;

            // A null subject becomes empty so the length check below works; the header allows 50
            // characters, twice the list's 25.
            String subjet = item.Subject ?? "";

            if (subjet.Length > 50)
            {
                subjet = subjet.Substring(0, 50);
            }

            this.mailsubject.InnerHtml = "<strong>" + HttpUtility.HtmlEncode(subjet) + "</strong>";
            this.maildate.InnerHtml = item.ReceivedTime.DayOfWeek + " " + item.ReceivedTime.ToShortDateString() + " " + item.ReceivedTime.ToShortTimeString();

            // Resets every list button's colour before marking the sender black, so only the
            // chosen entry stands out.
            IEnumerator enumerator = this.maillist.Controls.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Control control = (Control)enumerator.Current;

                if (control is LinkButton)
                {
                    ((LinkButton)control).ForeColor = Color.Empty;
                }
            }

            ((LinkButton)sender).ForeColor  = Color.Black;

            // The checkbox picks the mode value that viewhtmlmail.aspx uses to choose between
            // encoded plain text and sanitised HTML.
            if (this.checkbox_mailinplaintext.Checked)
            {
                this.iframe_mail.Attributes.Add("src", "viewhtmlmail.aspx?id=" + mailid + "&mode=text");
            }
            else
            {
                this.iframe_mail.Attributes.Add("src", "viewhtmlmail.aspx?id=" + mailid + "&mode=html");
            }

            // Print becomes visible only here, after a mail has been chosen and its index saved,
            // because imagebutton_print_Click reads that index from ViewState.
            this.imagebutton_print.Visible = true;

            // save mailid for printing
            this.ViewState.Add("mailid",mailid.ToString());
      
        }// end function mailbutton_Click

        /// <summary>
        /// counts the mails in the mailfolder
        /// </summary>
        private int getinboxmailcount()
        {
            Microsoft.Office.Interop.Outlook.ApplicationClass app = new ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            MAPIFolder inbox = ns.GetDefaultFolder(OlDefaultFolders.olFolderInbox);

            return (inbox.Items.Count);
        }

        protected void imagebutton_print_Click(object sender, ImageClickEventArgs e)
        {
            // Opens viewhtmlmail.aspx in print mode in a new window; the URL has no mode value, so
            // that page writes the encoded plain-text body.
            ScriptManager.RegisterStartupScript(this.imagebutton_print, imagebutton_print.GetType(), "js", "window.open('viewhtmlmail.aspx?print=1&id=" + this.ViewState["mailid"].ToString() + "', '_blank');", true);
        }

        /// <summary>
        /// Each entry of empfaenger becomes a recipient, BCC and CC are passed on as given, and
        /// html selects HTMLBody over Body.
        /// </summary>
        private void sendmail(String[] empfaenger, String BCC, String CC, String subject, String mailtext,Boolean html)
        {
            Microsoft.Office.Interop.Outlook.Application app = new ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            MAPIFolder inbox = ns.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            MailItem mail = (MailItem)app.CreateItem(OlItemType.olMailItem);

            foreach (String empf in empfaenger)
            {
                mail.Recipients.Add(empf);
            }

            mail.BCC = BCC;
            mail.CC = CC;

            mail.Subject = subject;

            if (html)
                mail.HTMLBody = mailtext;
            else
                mail.Body = mailtext;

            mail.Send();
        }

        protected void imagebutton_prev10_Click(object sender, ImageClickEventArgs e)
        {
            // Steps the window ten indices down, for example from 45 to 35, and shows next because
            // there is now something above it.
            int newstart = int.Parse(this.ViewState["mailstart"].ToString());
            newstart -= 10;

            this.imagebutton_next10.Visible = true;

            // StateBag.Add replaces the value already stored under the key.
            this.ViewState.Add("mailstart",newstart);

            this.getmailheaders(newstart, 10);
        }

        protected void imagebutton_next10_Click(object sender, ImageClickEventArgs e)
        {
            int newstart = int.Parse(this.ViewState["mailstart"].ToString());
            newstart += 10;

            // Next is hidden once the window is back at the top index; for example, with 45 items,
            // 35 plus 10 equals the count.
            if (newstart == getinboxmailcount())
            {
                this.imagebutton_next10.Visible = false;
            }


            this.ViewState.Add("mailstart", newstart);

            this.getmailheaders(newstart, 10);
        }

        /// <summary>
        /// Opens the compose panel, which the send, abort and clear handlers below work on.
        /// </summary>
        protected void imagebutton1_Click(object sender, ImageClickEventArgs e)
        {
            this.div_newmail.Visible = true;
        }

        protected void imagebutton_send_Click(object sender, ImageClickEventArgs e)
        {
            // Semicolons separate recipients and empty pieces are dropped, so "a;;b;" gives a and
            // b; the mail goes out as plain text.
            String[] receipients = this.textbox_receipient.Text.Split(new String[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            sendmail(receipients, this.textbox_bcc.Text, this.textbox_cc.Text, this.textbox_subject.Text, this.textbox_mailessage.Text, false);

            this.div_newmail.Visible = false;
        }

        protected void button_abortnewmail_Click(object sender, EventArgs e)
        {
            this.div_newmail.Visible = false;
        }

        protected void button_newmailclearallfields_Click(object sender, EventArgs e)
        {
            this.textbox_receipient.Text = "";
            this.textbox_cc.Text = "";
            this.textbox_mailessage.Text = "";
            this.textbox_bcc.Text = "";
            this.textbox_subject.Text = "";
        }

        protected void button_checkForNewMails_Click(object sender, EventArgs e)
        {
            Microsoft.Office.Interop.Outlook.Application app = new ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            // SendAndReceive(false) runs a send and receive without its progress dialog, and the
            // redirect then reloads the page as a first visit, so mailstart is recomputed from the
            // new count.
            ns.SendAndReceive(false);
            
            Response.Redirect("Default_new.aspx");
        }
    }
}
