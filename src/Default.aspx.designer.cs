namespace OWA
{
    public partial class Default
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Button button_addressbook;

        protected global::System.Web.UI.HtmlControls.HtmlGenericControl div_lastmails;

        protected global::System.Web.UI.WebControls.HyperLink hyperlink_forw;

        protected global::System.Web.UI.WebControls.HyperLink hyperlink_back;
    }
}
