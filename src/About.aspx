<%@ Page Title="About" Language="C#" MasterPageFile="~/SiteMaster.master" CodeBehind="About.aspx.cs" Inherits="Lucene.About" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2>About</h2>
    <p>Full-text search of the library catalogue.</p>
</asp:Content>
