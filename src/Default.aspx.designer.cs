namespace Lucene
{
    public partial class _Default
    {
        protected global::System.Web.UI.WebControls.TextBox txtSearch;

        protected global::System.Web.UI.WebControls.Button btnSearch;

        protected global::System.Web.UI.WebControls.Button btnFullIndex;

        protected global::System.Web.UI.WebControls.TextBox txtCatalogId;

        protected global::System.Web.UI.WebControls.Button btnAddIndex;

        protected global::System.Web.UI.WebControls.Button btnDeleteIndex;

        protected global::System.Web.UI.WebControls.DataGrid dgData;
    }
}
