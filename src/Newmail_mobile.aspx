<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Newmail_mobile.aspx.cs" Inherits="OWA.Newmail_mobile" %>
<!DOCTYPE html>
<html>
<head><title>New mail</title></head>
<body>
    <form id="form1" runat="server">
        To: <asp:TextBox ID="textbox_mailto" runat="server" /><br />
        Subject: <asp:TextBox ID="textbox_subject" runat="server" /><br />
        <asp:TextBox ID="textbox_mailmessage" runat="server" TextMode="MultiLine" Rows="10" /><br />
        <asp:Button ID="Button1" runat="server" Text="Send" OnClick="Button1_Click" />
        <asp:Button ID="button_cancel" runat="server" Text="Cancel" OnClick="button_cancel_Click" />
    </form>
</body>
</html>
