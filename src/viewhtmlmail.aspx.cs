/*
 * Writes one inbox mail into the frame of Default_new.aspx or into a print window. The id value
 * selects the item by its one-based Outlook index. Mode html writes the HTML body through
 * HtmlSanitizer, and any other mode writes the plain body HTML-encoded. With print=1 a sender and
 * time header is written first, and a closing script opens the browser's print dialog.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Ganss.Xss;
using Microsoft.Office.Interop.Outlook;


namespace OWA
{
    public partial class viewhtmlmail : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (Session["auth"] == null || Session["auth"].ToString() != "1")
            {

                Response.Redirect("~/Login.aspx");
            }

            Microsoft.Office.Interop.Outlook.Application app = new ApplicationClass();
            Microsoft.Office.Interop.Outlook.NameSpace ns = app.GetNamespace("MAPI");
            MAPIFolder inbox = ns.GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox);

            int id;
            // TryParse leaves id at 0 for a missing or non-numeric value.
            int.TryParse(this.Request.QueryString["id"], out id);

            Microsoft.Office.Interop.Outlook.MailItem item = inbox.Items[id] as Microsoft.Office.Interop.Outlook.MailItem;

            // Items that are not mails end the handler before the clear, leaving the page's own
            // markup.
            if (item == null)
            {
                return;
            }

            this.Response.Clear();

            // The style block sets scrollbar colours for the framed view.
            Response.Write("<style>* {\r\nscrollbar-base-color:#c7d8e3;\r\nscrollbar-track-color:#c7d8e3;\r\nscrollbar-face-color:#c7d8e3;\r\nscrollbar-highlight-color:#FFFFFF;\r\nscrollbar-3d-light-color:#FFFFFF;\r\nscrollbar-shadow-color:#c7d8e3;\r\nscrollbar-arrow-color:#000000;\r\n}</style>");

            if(this.Request.QueryString["print"] != null && this.Request.QueryString["print"].ToString()=="1")
            {
                this.Response.Write("<div style=\"color:#000000;font-family:Verdana;font-weight:bold;font-size:14px;\">From: " + HttpUtility.HtmlEncode(item.SenderName + " " + item.SenderEmailAddress) + "<br />Time: " + item.ReceivedTime + "</div><br /><br /><br />");
            }

            // Mode is compared exactly as given, so only the lower-case "html" gets the HTML body.
            if (this.Request.QueryString["mode"] != null && this.Request.QueryString["mode"] == "html")
            {
                this.Response.Write(new HtmlSanitizer().Sanitize(item.HTMLBody));
            }
            else
            {
                this.Response.Write(HttpUtility.HtmlEncode(item.Body));
            }

            // The print script is written last so the dialog opens after the body is in the page.
            if (this.Request.QueryString["print"] != null && this.Request.QueryString["print"].ToString() == "1")
            {
                    this.Response.Write("<script>window.print()</script>");
            }
            
          
        }
            
        }
    }
