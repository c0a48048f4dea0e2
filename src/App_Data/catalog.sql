CREATE TABLE worksheets (ID INTEGER PRIMARY KEY, NAME TEXT);
CREATE TABLE catalogs (Id INTEGER PRIMARY KEY, Title TEXT, Author TEXT, Publikasi TEXT, PublishLocation TEXT, PublishYear TEXT,
  Subject TEXT, CoverURL TEXT, Edition TEXT, Worksheet_Id INTEGER, Isopac INTEGER);
CREATE TABLE catalog_ruas (Id INTEGER PRIMARY KEY, CatalogId INTEGER, Tag TEXT, Indicator1 TEXT, Indicator2 TEXT, Value TEXT, Sequence TEXT);
INSERT INTO worksheets VALUES (1, 'Monograf');
INSERT INTO catalogs VALUES
  (1, 'Laskar Pelangi', 'Andrea Hirata', 'Bentang Pustaka', 'Yogyakarta', '2005', 'Fiksi', 'laskar.jpg', 'Cet. 1', 1, 1),
  (2, 'Lelaki Tua dan Laut', 'Ernest Hemingway', 'Pustaka Jaya', 'Jakarta', '1973', 'Fiksi', 'lelaki.jpg', 'Cet. 2', 1, 1),
  (3, 'Laut Bercerita: Laut dan Kita', 'Leila S. Chudori', 'Kepustakaan Populer Gramedia', 'Jakarta', '2017', 'Fiksi', 'laut.jpg', 'Cet. 3', 1, 1),
  (4, 'Ronggeng Dukuh Paruk', 'Ahmad Tohari', 'Gramedia', 'Jakarta', '1982', 'Fiksi', 'ronggeng.jpg', 'Cet. 1', 1, 0);
INSERT INTO catalog_ruas VALUES
  (1, 1, '245', '1', '0', 'Laskar Pelangi', '1'),
  (2, 1, '520', ' ', ' ', 'Kisah sepuluh anak Belitung', '2'),
  (3, 2, '245', '1', '0', 'Lelaki Tua dan Laut', '1'),
  (4, 2, '100', '1', ' ', 'Ernest Hemingway', '2'),
  (5, 3, '245', '1', '0', 'Laut Bercerita: Laut dan Kita', '1'),
  (6, 3, '650', ' ', '4', 'Sejarah Indonesia', '2'),
  (7, 4, '245', '1', '0', 'Ronggeng Dukuh Paruk', '1'),
  (8, 4, '520', ' ', ' ', 'Kisah penari dari Paruk', '2');
