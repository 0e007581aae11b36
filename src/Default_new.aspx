<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default_new.aspx.cs" Inherits="OWA.Default2" %>
<!DOCTYPE html>
<html>
<head><title>Inbox</title></head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <div id="button_newmail" runat="server"><asp:ImageButton ID="imagebutton_newmail" runat="server" AlternateText="New mail" OnClick="imagebutton1_Click" /></div>
                <div id="button_print" runat="server"><asp:ImageButton ID="imagebutton_print" runat="server" AlternateText="Print" Visible="false" OnClick="imagebutton_print_Click" /></div>
                <asp:Button ID="button_checkForNewMails" runat="server" Text="Check for new mail" OnClick="button_checkForNewMails_Click" />
                <asp:CheckBox ID="checkbox_mailinplaintext" runat="server" Text="Plain text" />
                <div id="div_newmail" runat="server" visible="false">
                    To: <asp:TextBox ID="textbox_receipient" runat="server" /><br />
                    CC: <asp:TextBox ID="textbox_cc" runat="server" /><br />
                    BCC: <asp:TextBox ID="textbox_bcc" runat="server" /><br />
                    Subject: <asp:TextBox ID="textbox_subject" runat="server" /><br />
                    <asp:TextBox ID="textbox_mailessage" runat="server" TextMode="MultiLine" Rows="10" /><br />
                    <asp:ImageButton ID="imagebutton_send" runat="server" AlternateText="Send" OnClick="imagebutton_send_Click" />
                    <asp:Button ID="button_abortnewmail" runat="server" Text="Abort" OnClick="button_abortnewmail_Click" />
                    <asp:Button ID="button_newmailclearallfields" runat="server" Text="Clear" OnClick="button_newmailclearallfields_Click" />
                </div>
                <div id="maillist" runat="server"></div>
                <div id="prev10" runat="server"><asp:ImageButton ID="imagebutton_prev10" runat="server" AlternateText="Previous 10" OnClick="imagebutton_prev10_Click" /></div>
                <div id="next10" runat="server"><asp:ImageButton ID="imagebutton_next10" runat="server" AlternateText="Next 10" OnClick="imagebutton_next10_Click" /></div>
                <div id="mailsubject" runat="server"></div>
                <div id="maildate" runat="server"></div>
                <div id="mailcontent" runat="server"><iframe id="iframe_mail" runat="server" width="100%" height="500"></iframe></div>
            </ContentTemplate>
        </asp:UpdatePanel>
    </form>
</body>
</html>
