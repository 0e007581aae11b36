<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="OWA.Default" %>
<!DOCTYPE html>
<html>
<head><title>Inbox</title></head>
<body>
    <form id="form1" runat="server">
        <a href="Default.aspx?action=snr">Send and receive</a>
        <a href="Newmail_mobile.aspx">New mail</a>
        <asp:Button ID="button_addressbook" runat="server" Text="Address book" OnClick="button_addressbook_Click" />
        <div id="div_lastmails" runat="server"></div>
        <asp:HyperLink ID="hyperlink_back" runat="server" Text="Older mails" />
        <asp:HyperLink ID="hyperlink_forw" runat="server" Text="Newer mails" />
    </form>
</body>
</html>
