/*
 * Lets a signed-in user view and change the stored login name and password. On first load both
 * text boxes are filled from the per-user registry key that Login.aspx reads, and save writes both
 * boxes back to it.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

using Microsoft.Win32;

namespace OWA.admin
{
    public partial class Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

            if (Session["auth"] == null || Session["auth"].ToString() != "1")
            {
                Response.Redirect("~/Login.aspx");
            }

            // These four headers tell browsers and proxies not to cache the page: the expiry lies
            // in the past and the modification time in the future.
            Response.AddHeader("Expires", "Mon, 26 Jul 1997 05:00:00 GMT");

            // always modified
            Response.AddHeader("Last-Modified", "Mon, 26 Jul 2050 05:00:00 GMT");

            // HTTP 1.1
            Response.AddHeader("Cache-Control", "no-store, no-cache, must-revalidate");

            // HTTP 1.0
            Response.AddHeader("Pragma", "no-cache");

            // Filling only on first load keeps the edited values on the save postback; otherwise
            // they would be overwritten before button_save_Click reads them.
            if (!this.Page.IsPostBack)
            {
                textbox_username.Text = Registry.CurrentUser.OpenSubKey("Software\\vendor.example\\OWI").GetValue("username").ToString();
                textbox_password.Text = Registry.CurrentUser.OpenSubKey("Software\\vendor.example\\OWI").GetValue("password").ToString();
            }
        }

        protected void button_save_Click(object sender, EventArgs e)
        {
            // CreateSubKey also opens an existing key, so saving works whether or not Login.aspx
            // has created it yet.
            RegistryKey registry = Registry.CurrentUser.CreateSubKey("Software");
            registry.CreateSubKey("vendor.example");
            registry = registry.CreateSubKey("vendor.example\\OWI");

            registry.SetValue("username", this.textbox_username.Text, RegistryValueKind.String);
            registry.SetValue("password", this.textbox_password.Text, RegistryValueKind.String);
         
        }
    }
}
