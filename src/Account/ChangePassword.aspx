<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/SiteMaster.master" CodeBehind="ChangePassword.aspx.cs" Inherits="Lucene.Account.ChangePassword" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:ChangePassword ID="ChangeUserPassword" runat="server" SuccessPageUrl="ChangePasswordSuccess.aspx"
        OnChangedPassword="ChangeUserPassword_ChangedPassword" />
</asp:Content>
