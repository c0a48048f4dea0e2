/*
 * Tests the catalogue search page end to end by pressing its buttons through Site and checking the
 * rendered table cells. Some tests also open the Lucene index that the site writes to count its
 * documents, or change the SQLite catalogue with the sqlite3 tool. The index and the database are
 * shared, and changes from one test carry into the next. That is why most tests first rebuild the
 * full index, and why Site.cs turns off parallel test runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Lucene.Net.Index;
using Lucene.Net.Store;
using Xunit;

// Sample data of src/App_Data/catalog.sql: catalogues 1-3 are OPAC, 4 is not; "laut" stands twice in the title
// of 3 and once in that of 2; "Belitung" only in a summary row of 1.
public class CatalogTests
{
    /// <summary>
    /// Climbs from the test output folder to the site's App_Data, so these paths reach the same
    /// files the running site uses.
    /// </summary>
    private static readonly string IndexPath = Path.Combine(AppContext.BaseDirectory, "../../../../src/App_Data/lucene_index");
    private static readonly string CatalogPath = Path.Combine(AppContext.BaseDirectory, "../../../../src/App_Data/catalog.db");
    private readonly Site _site = new Site();

    /// <summary>
    /// Loads the home page first so Post can read its current form and hidden fields. Buttons that
    /// need no input still post an empty search box.
    /// </summary>
    private async Task<string> Press(string button, string input = "txtSearch", string text = "")
    {
        await _site.Get("");
        return await _site.Post(button, input, text);
    }

    private Task<string> Search(string text) => Press("btnSearch", "txtSearch", text);

    /// <summary>
    /// A new reader sees the last commit. NumDocs counts live documents only, so deleted rows are
    /// left out.
    /// </summary>
    private static int IndexedRows()
    {
        using var dir = FSDirectory.Open(IndexPath);
        using var reader = DirectoryReader.Open(dir);
        return reader.NumDocs;
    }

    /// <summary>
    /// Waits for sqlite3 to exit so the change is in the database before the next page request.
    /// </summary>
    private static void RunSql(string sql)
    {
        using var sqlite = Process.Start("sqlite3", new[] { CatalogPath, sql });
        sqlite.WaitForExit();
    }

    [Fact]
    public async Task TheMasterLinksToAboutAndHome()
    {
        // Follows the href the master page renders instead of a fixed path. Group 1 holds the
        // link's address.
        var about = Regex.Match(await _site.Get(""), "id=\"ctl00_HeadAboutLink\" href=\"([^\"]*)\"").Groups[1].Value;
        Assert.Contains("<h2>About</h2>", await _site.Get(about));
        // Site.Page now holds the About page, so the home link is read from that page.
        var home = Regex.Match(_site.Page, "id=\"ctl00_HeadHomeLink\" href=\"([^\"]*)\"").Groups[1].Value;
        Assert.Contains("btnSearch", await _site.Get(home));
    }

    [Fact]
    public async Task SearchListsTheCatalogueWithItsDetails()
    {
        await Press("btnFullIndex");
        var page = await Search("pelangi");
        foreach (var cell in new[] { "Laskar Pelangi", "Andrea Hirata", "Bentang Pustaka", "Yogyakarta", "2005", "Monograf" })
            Assert.Contains("<td>" + cell + "</td>", page);
        // "laut (" is invalid query syntax, and this still finds the title through the search's
        // escaped retry.
        Assert.Contains("Lelaki Tua dan Laut", await Search("laut ("));
    }

    [Fact]
    public async Task FullIndexRebuildsTheIndexAndLogsProgress()
    {
        // Catalogue 1 is deleted first, so finding it afterwards shows the rebuild restored it.
        // The log reports 8 rows read, and 6 of them end up in the index.
        await Press("btnDeleteIndex", "txtCatalogId", "1");
        var page = await Press("btnFullIndex");
        Assert.Contains("console.log('progress : 1 - 8 , total data : 8');", page);
        Assert.Equal(6, IndexedRows());
        Assert.Contains("Laskar Pelangi", await Search("pelangi"));
    }

    [Fact]
    public async Task FullIndexReachesRowsPastTheFirstBatch()
    {
        // 10000 rows of catalogue 4, not OPAC, push a title row of catalogue 1 into the second batch of 10000.
        RunSql("WITH RECURSIVE n(i) AS (SELECT 9 UNION ALL SELECT i + 1 FROM n WHERE i < 10008) " +
            "INSERT INTO catalog_ruas SELECT i, 4, '500', ' ', ' ', 'Catatan', '3' FROM n; " +
            "INSERT INTO catalog_ruas VALUES (10009, 1, '246', '1', '0', 'Pelangi', '3');");
        try
        {
            await Press("btnFullIndex");
            // 7 is the usual 6 plus row 10009; a count of 6 would mean the second batch was never
            // read.
            Assert.Equal(7, IndexedRows());
        }
        finally
        {
            // Runs even when the test fails, so later tests see only the sample's 8 rows.
            RunSql("DELETE FROM catalog_ruas WHERE Id > 8;");
        }
    }

    [Fact]
    public async Task AddIndexBringsBackADeletedCatalogue()
    {
        await Press("btnFullIndex");
        await Press("btnDeleteIndex", "txtCatalogId", "1");
        // Adding by id must restore rows that were deleted by id.
        await Press("btnAddIndex", "txtCatalogId", "1");
        Assert.Contains("Laskar Pelangi", await Search("pelangi"));
    }

    [Fact]
    public async Task DeleteIndexHidesOnlyThatCatalogue()
    {
        await Press("btnFullIndex");
        await Press("btnDeleteIndex", "txtCatalogId", "2");
        var page = await Search("laut");
        Assert.DoesNotContain("Lelaki Tua dan Laut", page);
        // Catalogue 3 also contains "laut", so its title stays listed.
        Assert.Contains("Laut Bercerita: Laut dan Kita", page);
    }

    [Fact]
    public async Task OnlyOpacTitleRowsAreShownMostMatchesFirst()
    {
        await Press("btnFullIndex");
        // Catalogue 4 is also offered to the index directly, by id.
        await Press("btnAddIndex", "txtCatalogId", "4");
        Assert.DoesNotContain("Ronggeng", await Search("ronggeng"));
        // A match found only in a non-title row must not list that catalogue's title.
        Assert.DoesNotContain("Laskar Pelangi", await Search("belitung"));
        var page = await Search("laut");
        // This relies on a word that occurs more often in a title raising that row's score.
        Assert.True(page.IndexOf("Laut Bercerita") < page.IndexOf("Lelaki Tua dan Laut"), "more matches first");
    }

    [Fact]
    public async Task AddingAnIndexedCatalogueDoesNotDuplicateIt()
    {
        await Press("btnFullIndex");
        await Press("btnAddIndex", "txtCatalogId", "1");
        // The count stays 6 because adding replaces documents by RuasId instead of appending them.
        Assert.Equal(6, IndexedRows());
    }

    [Fact]
    public async Task BlankSearchOrMissingIndexShowsNoRows()
    {
        await Press("btnFullIndex");
        // A blank query returns no rows before the index is read.
        Assert.DoesNotContain("<td>", await Search(""));
        // With the index folder gone, the search takes its no-index branch. Later tests rebuild
        // the index first.
        System.IO.Directory.Delete(IndexPath, true);
        Assert.DoesNotContain("<td>", await Search("laut"));
    }
}
