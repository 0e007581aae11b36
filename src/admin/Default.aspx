<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="OWA.admin.Default" %>
<!DOCTYPE html>
<html>
<head><title>Settings</title></head>
<body>
    <form id="form1" runat="server">
        User name: <asp:TextBox ID="textbox_username" runat="server" /><br />
        Password: <asp:TextBox ID="textbox_password" runat="server" /><br />
        <asp:Button ID="button_save" runat="server" Text="Save" OnClick="button_save_Click" />
    </form>
</body>
</html>
