/*
 * Compose page for small screens. After the session check it takes a comma-separated recipient
 * list, a subject and a message, sends them as a plain-text mail through the local Outlook profile
 * and returns to Default.aspx; cancel returns without sending.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;



using Microsoft.Win32;

using System.Net.Mail;
using Microsoft.Office.Interop.Outlook;

namespace OWA
{
    public partial class Newmail_mobile : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // Redirect with one argument ends the request, so a visitor without the session flag
            // never reaches the send handler.
            if (Session["auth"] == null || Session["auth"].ToString() != "1")
            {
                Response.Redirect("~/Login.aspx");
            }
        }
        protected void button_cancel_Click(object sender, EventArgs e)
        {
            Response.Redirect("Default.aspx");
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Commas separate recipients here, unlike the semicolons of Default_new.aspx, and
            // empty pieces are dropped, so "a,,b," gives two recipients.
            String[] receipients = this.textbox_mailto.Text.Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            sendmail(receipients, this.textbox_subject.Text, this.textbox_mailmessage.Text, false);

            Response.Redirect("Default.aspx");
        }
        /// <summary>
        /// Each entry becomes an Outlook recipient, and html chooses HTMLBody over Body; the only
        /// caller passes false.
        /// </summary>
        private void sendmail(String[] empfaenger, String subject, String mailtext, Boolean html)
        {
            Microsoft.Office.Interop.Outlook.Application app = new ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            MAPIFolder inbox = ns.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
            MailItem mail = (MailItem)app.CreateItem(OlItemType.olMailItem);

            foreach (String empf in empfaenger)
            {
                mail.Recipients.Add(empf);
            }

            mail.Subject = subject;

            if (html)
                mail.HTMLBody = mailtext;
            else
                mail.Body = mailtext;

            mail.Send();
        }
    }
}
