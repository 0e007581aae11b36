namespace OWA
{
    public partial class Default2
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.ScriptManager ScriptManager1;
        protected global::System.Web.UI.UpdatePanel UpdatePanel1;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_newmail;
        protected global::System.Web.UI.WebControls.ImageButton imagebutton_send;
        protected global::System.Web.UI.WebControls.TextBox textbox_receipient;
        protected global::System.Web.UI.WebControls.TextBox textbox_cc;
        protected global::System.Web.UI.WebControls.TextBox textbox_bcc;
        protected global::System.Web.UI.WebControls.Button button_abortnewmail;
        protected global::System.Web.UI.WebControls.TextBox textbox_subject;
        protected global::System.Web.UI.WebControls.TextBox textbox_mailessage;
        protected global::System.Web.UI.WebControls.Button button_newmailclearallfields;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl prev10;
        protected global::System.Web.UI.WebControls.ImageButton imagebutton_prev10;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl next10;
        protected global::System.Web.UI.WebControls.ImageButton imagebutton_next10;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl button_print;
        protected global::System.Web.UI.WebControls.ImageButton imagebutton_print;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl button_newmail;
        protected global::System.Web.UI.WebControls.ImageButton imagebutton_newmail;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mailsubject;
        protected global::System.Web.UI.WebControls.TextBox textbox_newreceipients;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl maildate;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl maillist;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl mailcontent;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl iframe_mail;
        protected global::System.Web.UI.WebControls.TextBox textbox_newmailsubject;
        protected global::System.Web.UI.WebControls.TextBox textbox_newmailtext;
        protected global::System.Web.UI.WebControls.Button button_checkForNewMails;
        protected global::System.Web.UI.WebControls.CheckBox checkbox_mailinplaintext;
    }
}
