<%@ Page Title="Search" Language="C#" MasterPageFile="~/SiteMaster.master" CodeBehind="Default.aspx.cs" Inherits="Lucene._Default" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>
        <asp:TextBox ID="txtSearch" runat="server" />
        <asp:Button ID="btnSearch" runat="server" Text="Search" OnClick="btnSearch_Click" />
        <asp:Button ID="btnFullIndex" runat="server" Text="Full Index" OnClick="btnFullIndex_Click" />
    </p>
    <p>
        Catalog Id: <asp:TextBox ID="txtCatalogId" runat="server" />
        <asp:Button ID="btnAddIndex" runat="server" Text="Add" OnClick="btnAddIndex_Click" />
        <asp:Button ID="btnDeleteIndex" runat="server" Text="Delete" OnClick="btnDeleteIndex_Click" />
    </p>
    <asp:DataGrid ID="dgData" runat="server" AutoGenerateColumns="true" />
</asp:Content>
