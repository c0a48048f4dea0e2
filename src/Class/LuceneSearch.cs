/*
 * Keeps a Lucene index of catalogue rows in the site's App_Data folder, writes to it and searches
 * it. Writes go through Write, which opens the folder and an IndexWriter for each call and
 * disposes both afterwards. Adding or updating turns every public property of each CatalogsModel
 * into a stored field, keyed by RuasId. Deleting works by CatalogId or clears the whole index.
 * Search parses the query against one field and turns each stored hit back into a CatalogsModel
 * through the same property list, so both directions depend on field names matching property
 * names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Hosting;
using Lucene.Model;
using Lucene.Net.Analysis.Standard;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.QueryParsers.Classic;
using Lucene.Net.Search;
using Lucene.Net.Store;
using Lucene.Net.Util;

namespace Lucene.Class
{
    public static class LuceneSearch
    {
        private const LuceneVersion Version = LuceneVersion.LUCENE_48;

        private static FSDirectory OpenDirectory()
        {
            return FSDirectory.Open(HostingEnvironment.MapPath("~/App_Data/lucene_index"));
        }

        /// <summary>
        /// Each call opens and closes its own writer, so every public method is one separate commit
        /// that holds the index's write lock only while it runs.
        /// </summary>
        private static void Write(Action<IndexWriter> write)
        {
            using (var dir = OpenDirectory())
            using (var writer = new IndexWriter(dir, new IndexWriterConfig(Version, new StandardAnalyzer(Version))))
            {
                write(writer);
            }
        }

        public static void AddUpdateLuceneIndex(IEnumerable<CatalogsModel> records)
        {
            Write(writer =>
            {
                // The records enumerable is read here, inside the writer's lifetime, so a lazy
                // sequence is evaluated only once the lock is held.
                foreach (var record in records)
                {
                    var doc = new Document();
                    foreach (var p in typeof(CatalogsModel).GetProperties())
                    {
                        var value = Convert.ToString(p.GetValue(record));
                        // Int properties become StringFields, one untokenized term, so they can be
                        // matched exactly. All others become TextFields, split into words by
                        // StandardAnalyzer, so their words can be searched.
                        doc.Add(p.PropertyType == typeof(int)
                            ? (Field)new StringField(p.Name, value, Field.Store.YES)
                            : new TextField(p.Name, value, Field.Store.YES));
                    }
                    // UpdateDocument deletes any document holding this RuasId term before adding
                    // the new one, so indexing the same row again replaces it. That works only if
                    // RuasId was indexed as a single term, that is as an int property.
                    writer.UpdateDocument(new Term("RuasId", record.RuasId.ToString()), doc);
                }
            });
        }

        public static void ClearLuceneIndex()
        {
            Write(writer => writer.DeleteAll());
        }

        public static void ClearLuceneIndexRecord(int catalogId)
        {
            // A catalogue has several indexed rows, and this removes every one whose CatalogId
            // term equals the id.
            Write(writer => writer.DeleteDocuments(new Term("CatalogId", catalogId.ToString())));
        }

        public static IEnumerable<CatalogsModel> Search(string query, string field)
        {
            using (var dir = OpenDirectory())
            {
                // This check runs before any reader is opened, so a blank query or an index folder
                // with no index gives an empty list and no exception.
                if (string.IsNullOrWhiteSpace(query) || !DirectoryReader.IndexExists(dir))
                {
                    return new List<CatalogsModel>();
                }
                using (var reader = DirectoryReader.Open(dir))
                {
                    var searcher = new IndexSearcher(reader);
                    var parser = new QueryParser(Version, field, new StandardAnalyzer(Version));
                    Query parsed;
                    try
                    {
                        parsed = parser.Parse(query);
                    }
                    catch (ParseException)
                    {
                        // A query with broken syntax, such as "laut (", throws ParseException.
                        // Here its special characters are escaped and it is parsed again as plain
                        // words.
                        parsed = parser.Parse(QueryParser.Escape(query));
                    }
                    // Lucene requires a hit count of at least 1, so an empty index would otherwise
                    // throw. MaxDoc also counts deleted documents, so it is never below the number
                    // of live hits, and every match comes back ordered by score.
                    return searcher.Search(parsed, Math.Max(1, reader.MaxDoc)).ScoreDocs.Select(hit =>
                    {
                        var doc = searcher.Doc(hit.Doc);
                        var record = new CatalogsModel();
                        foreach (var p in typeof(CatalogsModel).GetProperties())
                        {
                            // Stored values are read back as strings and converted to each
                            // property's type, so int fields are parsed from the text written by
                            // Convert.ToString.
                            p.SetValue(record, Convert.ChangeType(doc.Get(p.Name), p.PropertyType));
                        }
                        // ToList runs the lazy Select before the reader is disposed; without it,
                        // searcher.Doc would run on a closed reader.
                        return record;
                    }).ToList();
                }
            }
        }
    }
}
