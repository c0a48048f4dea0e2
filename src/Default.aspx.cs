/*
 * Serves a search page and admin buttons over a Lucene index built from Oracle catalog data.
 * Search asks LuceneSearch for hits and shapes them for a grid. The index buttons read
 * catalog_ruas rows joined to their Catalogs record, map each row into a CatalogsModel and pass
 * the list to LuceneSearch. FullIndex clears the index and reloads it in row-number batches,
 * AddIndex reindexes one catalog, and delete removes one catalog's records. Only rows whose
 * catalog has isopac = 1 are read for indexing.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Collections.Generic;
using Lucene.Model;
using Lucene.Class;
using System.Data.Common;
using Oracle.DataAccess.Client;

namespace Lucene
{
    public partial class _Default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {

            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
            var r = LuceneSearch.Search(this.txtSearch.Text, "Value");
            // Only hits whose Tag exactly equals one of these strings are shown, so "245" matches
            // but " 245" does not.
            var myInClause = new[] { "240", "245", "246", "440","740"};
            // Regex.Escape makes the search text match literally and case is ignored, so input
            // such as "C++" counts that exact text rather than acting as a pattern.
            var re = new Regex(Regex.Escape(this.txtSearch.Text), RegexOptions.IgnoreCase);
            // Hits are ranked by how often the search text occurs in the title; searching "data"
            // scores the title "Data and database" 2. They are then filtered to the listed tags
            // and projected to catalog columns only. Every row of one catalog carries the same
            // catalog columns, and Distinct compares anonymous objects by value, so this leaves
            // one grid row per catalog.
            this.dgData.DataSource = r.OrderByDescending(p => re.Matches(p.Title).Count).Where(p => myInClause.Contains(p.Tag)).Select(p => new { p.CatalogId, p.Title, p.Author, p.Publisher, p.PublishLocation, p.PublishYear, p.Subject, p.Edition, p.CoverURL, p.Worksheet_id, p.Worksheet }).Distinct();
            this.dgData.DataBind();
        }

        /// <summary>
        /// Reindexes one catalog. It reads all of that catalog's catalog_ruas rows with the catalog
        /// columns attached and passes them to LuceneSearch.AddUpdateLuceneIndex. The id is bound
        /// as a parameter. A catalog with no rows, or with isopac other than 1, yields an empty
        /// list.
        /// </summary>
        private void AddIndex(string catalogId)
        {
            var connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["LuceneConnection"].ConnectionString;
            OracleConnection conn = new OracleConnection(connectionString);
            conn.Open();
            DataSet ds = new DataSet();
            // Create DataAdapter load the Data from the Tables  
            var query = @"select * from (select (select C.Isopac from Catalogs C where C.Id = CR.CatalogId) AS Isopac, (select C.Title from Catalogs C where C.Id = CR.CatalogId) AS Title, (select C.Author from Catalogs C where C.Id = CR.CatalogId) AS Author, (select C.Publikasi from Catalogs C where C.Id = CR.CatalogId) AS Publisher, (select C.PublishLocation from Catalogs C where C.Id = CR.CatalogId) AS PublishLocation, (select C.PublishYear from Catalogs C where C.Id = CR.CatalogId) AS PublishYear, (select C.Subject from Catalogs C where C.Id = CR.CatalogId) AS Subject, (select C.CoverURL from Catalogs C where C.Id = CR.CatalogId) AS CoverURL,(select C.Edition from Catalogs C where C.Id = CR.CatalogId) AS Edition, (select C.Worksheet_Id from Catalogs C where C.Id = CR.CatalogId) AS Worksheet_Id, (SELECT NAME FROM worksheets w WHERE w.ID = (select C.Worksheet_Id from Catalogs C where C.Id = CR.CatalogId)) AS Worksheet, CR.* from (SELECT ROWNUM rnum , Id RuasId , CatalogId , Tag , Indicator1 , Indicator2 , Value , Sequence FROM catalog_ruas) CR  ) where CatalogId = :catalogId and isopac = 1";
            OracleCommand cmd = new OracleCommand(query, conn);
            cmd.Parameters.Add(new OracleParameter("catalogId", catalogId));
            OracleDataAdapter da = new OracleDataAdapter(cmd);
            // The adapter and connection are released in finally even when Fill or parsing throws.
            try
            {
                da.Fill(ds);
                IList<CatalogsModel> data = new List<CatalogsModel>();
                foreach (DataRow d in ds.Tables[0].Rows)
                {
                    CatalogsModel item = new CatalogsModel();
                    // CatalogId and RuasId go through int.Parse, which throws on a null column
                    // because DBNull.ToString gives an empty string. The text columns just become
                    // empty strings.
                    item.CatalogId = int.Parse(d["CatalogId"].ToString());
                    item.Title = d["Title"].ToString();
                    item.Author = d["Author"].ToString();
                    item.Publisher = d["Publisher"].ToString();
                    item.PublishLocation = d["PublishLocation"].ToString();
                    item.PublishYear = d["PublishYear"].ToString();
                    item.Subject = d["Subject"].ToString();
                    item.Edition = d["Edition"].ToString();
                    item.Worksheet_id = d["Worksheet_id"].ToString();
                    item.Worksheet = d["Worksheet"].ToString();
                    item.CoverURL = d["CoverURL"].ToString();
                    item.RuasId = int.Parse(d["RuasId"].ToString());
                    item.Tag = d["Tag"].ToString();
                    item.Indicator1 = d["Indicator1"].ToString();
                    item.Indicator2 = d["Indicator2"].ToString();
                    item.Value = d["Value"].ToString();
                    item.Sequence = d["Sequence"].ToString();
                    data.Add(item);
                }
                LuceneSearch.AddUpdateLuceneIndex(data);
            }
            finally
            {
                da.Dispose();
                conn.Close();
                conn.Dispose();
            }
        }

        /// <summary>
        /// Rebuilds the whole index. It clears the index, counts catalog_ruas, then pages through
        /// ROWNUM ranges of 10000 and indexes each batch the same way AddIndex does for one
        /// catalog.
        /// </summary>
        private void FullIndex()
        {
            // Clearing comes first, so if a later batch throws, the index holds only the batches
            // already added.
            LuceneSearch.ClearLuceneIndex();
            var connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["LuceneConnection"].ConnectionString;
            OracleConnection conn = new OracleConnection(connectionString);
            conn.Open();
            try
            {
                OracleCommand cmdCount = new OracleCommand(@"select count(1) from catalog_ruas", conn);
                // The count covers every catalog_ruas row, including rows later dropped by the
                // isopac filter. It therefore bounds the ROWNUM ranges rather than the number of
                // rows indexed.
                var totalDatas = int.Parse(cmdCount.ExecuteScalar().ToString());
                var limit = 10000;
                // This step and the increment of limit are both 10000 and must stay equal. With
                // 25000 rows the batches are 1-10000, 10001-20000 and 20001-30000, and the loop
                // ends at i = 30001; with 0 rows it never runs.
                for (int i = 1; i <= totalDatas; i += 10000)
                {
                    DataSet ds = new DataSet();
                    // Create DataAdapter load the Data from the Tables  
                    var query = @"select * from (select (select C.Isopac from Catalogs C where C.Id = CR.CatalogId) AS Isopac, (select C.Title from Catalogs C where C.Id = CR.CatalogId) AS Title, (select C.Author from Catalogs C where C.Id = CR.CatalogId) AS Author, (select C.Publikasi from Catalogs C where C.Id = CR.CatalogId) AS Publisher, (select C.PublishLocation from Catalogs C where C.Id = CR.CatalogId) AS PublishLocation, (select C.PublishYear from Catalogs C where C.Id = CR.CatalogId) AS PublishYear, (select C.Subject from Catalogs C where C.Id = CR.CatalogId) AS Subject, (select C.CoverURL from Catalogs C where C.Id = CR.CatalogId) AS CoverURL,(select C.Edition from Catalogs C where C.Id = CR.CatalogId) AS Edition, (select C.Worksheet_Id from Catalogs C where C.Id = CR.CatalogId) AS Worksheet_Id, (SELECT NAME FROM worksheets w WHERE w.ID = (select C.Worksheet_Id from Catalogs C where C.Id = CR.CatalogId)) AS Worksheet, CR.* from (SELECT ROWNUM rnum , Id RuasId , CatalogId , Tag , Indicator1 , Indicator2 , Value , Sequence FROM catalog_ruas) CR  where rnum  BETWEEN " + i + " AND " + limit + ") where isopac = 1";
                    OracleCommand cmd = new OracleCommand(query, conn);
                    OracleDataAdapter da = new OracleDataAdapter(cmd);
                    da.Fill(ds);                
                
                    IList<CatalogsModel> data = new List<CatalogsModel>();
                    foreach (DataRow d in ds.Tables[0].Rows)
                    {
                        CatalogsModel item = new CatalogsModel();
                        item.CatalogId = int.Parse(d["CatalogId"].ToString());
                        item.Title = d["Title"].ToString();
                        item.Author = d["Author"].ToString();
                        item.Publisher = d["Publisher"].ToString();
                        item.PublishLocation = d["PublishLocation"].ToString();
                        item.PublishYear = d["PublishYear"].ToString();
                        item.Subject = d["Subject"].ToString();
                        item.Edition = d["Edition"].ToString();
                        item.Worksheet_id = d["Worksheet_id"].ToString();
                        item.Worksheet = d["Worksheet"].ToString();
                        item.CoverURL = d["CoverURL"].ToString();
                        item.RuasId = int.Parse(d["RuasId"].ToString());
                        item.Tag = d["Tag"].ToString();
                        item.Indicator1 = d["Indicator1"].ToString();
                        item.Indicator2 = d["Indicator2"].ToString();
                        item.Value = d["Value"].ToString();
                        item.Sequence = d["Sequence"].ToString();
                        data.Add(item);
                    }
                    LuceneSearch.AddUpdateLuceneIndex(data);
                    // Each batch queues a startup script under its own key, "Logs" plus i, so
                    // every message is kept. They run in the browser only after the whole loop
                    // ends and the response arrives. The upper bound shown drops to totalDatas
                    // once the total is under limit, so the last of 25000 rows logs "20001 -
                    // 25000".
                    ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "Logs" + i, "console.log('progress : " + i + " - " + ((totalDatas < limit) ? totalDatas : limit) + " , total data : " + totalDatas + "');", true);
                    limit += 10000;
                    da.Dispose();
                }
            }
            finally
            {
                conn.Close();
                conn.Dispose();
            }
        }

        protected void btnFullIndex_Click(object sender, EventArgs e)
        {
            FullIndex();
        }

        protected void btnAddIndex_Click(object sender, EventArgs e)
        {
            // The text is passed unchecked; AddIndex binds it as the catalogId parameter.
            AddIndex(this.txtCatalogId.Text);
        }

        protected void btnDeleteIndex_Click(object sender, EventArgs e)
        {
            int catalogId;
            // Non-numeric input is ignored without any message; a number is passed to
            // LuceneSearch.ClearLuceneIndexRecord.
            if (int.TryParse(this.txtCatalogId.Text, out catalogId))
            {
                LuceneSearch.ClearLuceneIndexRecord(catalogId);
            }
        }
        
    }
}
