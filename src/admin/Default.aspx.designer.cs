namespace OWA.admin
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox textbox_username;
        protected global::System.Web.UI.WebControls.TextBox textbox_password;
        protected global::System.Web.UI.WebControls.Button button_save;
    }
}
