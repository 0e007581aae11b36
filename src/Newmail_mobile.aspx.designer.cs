namespace OWA
{
    public partial class Newmail_mobile
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox textbox_mailto;
        protected global::System.Web.UI.WebControls.TextBox textbox_subject;
        protected global::System.Web.UI.WebControls.TextBox textbox_mailmessage;
        protected global::System.Web.UI.WebControls.Button Button1;
        protected global::System.Web.UI.WebControls.Button button_cancel;
    }
}
