/*
 * Checks the login form against a user name and password stored under a per-user registry key,
 * seeding both with "user" when no user name exists yet. A match sets the session value "auth" to
 * "1", which the other pages require, and redirects to Default.aspx; otherwise a short failure
 * message is written.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Net.Mail;
using Microsoft.Office.Interop.Outlook;


using Microsoft.Win32;

namespace OWA
{
    public partial class Login : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void button_login_Click(object sender, EventArgs e)
        {
            // CreateSubKey opens the key when it already exists, so this path runs on every login
            // without error.
            RegistryKey registry = Registry.CurrentUser.CreateSubKey("Software");
            registry.CreateSubKey("vendor.example");
            registry = registry.CreateSubKey("vendor.example\\OWI");

            if(registry.GetValue("username") == null)
            {
                registry.SetValue("username","user", RegistryValueKind.String);
                registry.SetValue("password","user", RegistryValueKind.String);
            }

            String username, password;

            username = Registry.CurrentUser.OpenSubKey("Software\\vendor.example\\OWI").GetValue("username").ToString();
            password = Registry.CurrentUser.OpenSubKey("Software\\vendor.example\\OWI").GetValue("password").ToString();

            // Both comparisons are exact and case-sensitive.
            if( username == this.textbox_username.Text  &&  password == this.textbox_password.Text)
            {

                Session.Add("auth", "1");

                Response.Redirect("Default.aspx");

            }
            else
            {
                Response.Write("<br />Login incorrect<br />");
            }

        }
    }
}
