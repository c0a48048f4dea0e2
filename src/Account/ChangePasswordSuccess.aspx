<%@ Page Title="Change Password" Language="C#" MasterPageFile="~/SiteMaster.master" CodeBehind="ChangePasswordSuccess.aspx.cs" Inherits="Lucene.Account.ChangePasswordSuccess" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Your password has been changed.</p>
</asp:Content>
