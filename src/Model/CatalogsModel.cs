/*
 * Holds one catalog field row joined with its parent catalog's descriptive columns. It is filled
 * by the index-building queries and handed to LuceneSearch, and its members are read back from
 * search hits. The catalog-level properties repeat across every row of the same catalog, while
 * RuasId, Tag, the indicators, Value and Sequence differ per row. Every property is a plain
 * get/set over a private field with no validation, so a string is empty when its source column was
 * null.
 */
namespace Lucene.Model
{
    public class CatalogsModel
    {
        private int _catalogId;
        private string _title;
        private string _author;
        private string _publisher;
        private string _publishLocation;
        private string _publishYear;
        private string _subject;
        private string _coverURL;
        private string _worksheetId;
        private string _worksheet;
        private string _edition;
        private int _ruasId;
        private string _tag;
        private string _indicator1;
        private string _indicator2;
        private string _value;
        private string _sequence;

        public int CatalogId
        {
            // Parsed from the query's CatalogId column. The same number is what the delete button
            // passes to clear one catalog's records.
            get { return _catalogId; }
            set { _catalogId = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }

        public string Author
        {
            get { return _author; }
            set { _author = value; }
        }

        public string Publisher
        {
            get { return _publisher; }
            set { _publisher = value; }
        }

        public string PublishLocation
        {
            get { return _publishLocation; }
            set { _publishLocation = value; }
        }

        public string PublishYear
        {
            // Kept as text, so a year value is never parsed when rows are loaded.
            get { return _publishYear; }
            set { _publishYear = value; }
        }

        public string Subject
        {
            get { return _subject; }
            set { _subject = value; }
        }

        public string CoverURL
        {
            get { return _coverURL; }
            set { _coverURL = value; }
        }

        public string Worksheet_id
        {
            // Kept as a string even though the query reads it from a numeric id column.
            get { return _worksheetId; }
            set { _worksheetId = value; }
        }
        public string Worksheet
        {
            get { return _worksheet; }
            set { _worksheet = value; }
        }
        public string Edition
        {
            get { return _edition; }
            set { _edition = value; }
        }
        
        //From CatalogRuas
        public int RuasId
        {
            // Parsed with int.Parse from the catalog_ruas Id, so a null value there stops the
            // load.
            get { return _ruasId; }
            set { _ruasId = value; }
        }

        public string Tag
        {
            // The search handler shows only hits whose Tag is in its fixed list of codes.
            get { return _tag; }
            set { _tag = value; }
        }

        public string Indicator1
        {
            get { return _indicator1; }
            set { _indicator1 = value; }
        }

        public string Indicator2
        {
            get { return _indicator2; }
            set { _indicator2 = value; }
        }

        public string Value
        {
            // This row's text. The search handler passes "Value" as the second argument to
            // LuceneSearch.Search.
            get { return _value; }
            set { _value = value; }
        }

        public string Sequence
        {
            // Kept as text, so nothing here sorts rows by it numerically.
            get { return _sequence; }
            set { _sequence = value; }
        }
    }
}
