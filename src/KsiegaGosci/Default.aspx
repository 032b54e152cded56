<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="KsiegaGosci.Default" %>

<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Księga gości</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Label ID="Label1" runat="server" />
        <p>
            Nazwa użytkownika:<br />
            <asp:TextBox ID="TextBox1" runat="server" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="TextBox1"
                ErrorMessage="Podaj nazwę użytkownika" Text="*" />
            <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="TextBox1"
                ValidationExpression="^.{1,50}$" ErrorMessage="Nazwa użytkownika może mieć najwyżej 50 znaków" Text="*" />
        </p>
        <p>
            Treść wpisu:<br />
            <asp:TextBox ID="TextBox2" runat="server" TextMode="MultiLine" Rows="5" Columns="50" />
            <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="TextBox2"
                ErrorMessage="Wpisz treść wpisu" Text="*" />
        </p>
        <asp:ValidationSummary ID="ValidationSummary1" runat="server" />
        <asp:Button ID="Button1" runat="server" Text="Dodaj wpis" OnClick="Button1_Click" />
    </form>
</body>
</html>
