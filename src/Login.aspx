<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Login.aspx.cs" Inherits="OWA.Login" %>
<!DOCTYPE html>
<html>
<head><title>Login</title></head>
<body>
    <form id="form1" runat="server">
        User name: <asp:TextBox ID="textbox_username" runat="server" /><br />
        Password: <asp:TextBox ID="textbox_password" runat="server" TextMode="Password" /><br />
        <asp:Button ID="button_login" runat="server" Text="Login" OnClick="button_login_Click" />
    </form>
</body>
</html>
