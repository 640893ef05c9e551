/*
 * Builds a throwaway installed catalogue on disk for tests. The constructor makes a unique folder
 * under the temp path, writes the info JSON and the search-table XML, and then creates an SQLite
 * database from the schema script embedded with Structure.DBA and fills it row by row. Dispose
 * deletes the whole root, so each instance owns its folder. Change lets a test alter the database
 * afterwards through the same Run helper. The constants are node and file ids shared by the
 * database rows and the XML's NodeId, Picture and Ldc attributes, so both views describe the same
 * luminaires.
 */
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using SkiaSharp;

namespace Dial.Tests.Catalogue
{
    /// <summary>
    /// An installed catalogue in a temp folder: Root/Indoor holds DatabaseInfo.json, the search table
    /// SearchTable(1031) and Catalogue.dxb with three luminaires: a cuboid panel (lamp, fixed
    /// mounting), a cylinder downlight (two-channel module, optional mounting) and one whose
    /// photometry is broken. Texts are in the default language 0 and in German, 1031.
    /// </summary>
    public sealed class TestCatalogue : IDisposable
    {
        /// <summary>
        /// Used for the search table's file name and for the German Texts and MountingTypeNames
        /// rows, so those stay in step when it changes.
        /// </summary>
        public const int Lcid = 1031;
        /// <summary>
        /// Article node ids used as keys in Luminaires, Leos, Texts, ArticleCategories and
        /// LS_AttributeValues. The SearchTable XML spells 101, 102 and 103 out literally, so
        /// changing a constant means changing the XML too.
        /// </summary>
        public const int Cuboid = 101, Cylinder = 102, Broken = 103;
        /// <summary>
        /// Ids in the Files table: Picture is also the ReducedImages key and every luminaire's
        /// picture, and CuboidPhotometry is the file of leo 301. The files 203 and 204 are written
        /// as literals below and in the XML's Ldc attributes.
        /// </summary>
        public const int Picture = 201, CuboidPhotometry = 202;

        /// <summary>
        /// The initializer runs once per instance, so every derived path stays fixed for the
        /// instance's lifetime. The GUID gives each instance its own folder, so tests running side
        /// by side never share files.
        /// </summary>
        public string Root { get; } = Path.Combine(Path.GetTempPath(), "TestCatalogue" + Guid.NewGuid());
        public string Folder => Path.Combine(Root, "Indoor");
        public string DatabasePath => Path.Combine(Folder, "Catalogue.dxb");
        /// <summary>
        /// For example, this is "SearchTable(1031)" inside the Indoor folder.
        /// </summary>
        public string SearchTablePath => Path.Combine(Folder, $"SearchTable({Lcid})");

        public TestCatalogue()
        {
            // One call creates both Root and its Indoor subfolder.
            Directory.CreateDirectory(Folder);
            // InternalName matches the folder name, and the labels are keyed by language id, one
            // of them Lcid.
            System.IO.File.WriteAllText(Path.Combine(Folder, "DatabaseInfo.json"), @"{ ""InternalName"": ""Indoor"", ""DatabaseLabel"": { ""2057"": ""Indoor lights"", ""1031"": ""Innenleuchten"" } }");
            System.IO.File.WriteAllText(SearchTablePath, SearchTable);
            // This runs last because SQLite creates the database file but not its folder.
            WriteDatabase();
        }

        public void Dispose()
        {
            // The recursive delete removes the JSON, the XML and the database. The connections use
            // Pooling=False, so no pooled connection keeps the file open while it is deleted.
            Directory.Delete(Root, true);
        }

        /// <summary>
        /// Fills a size × size bitmap with one colour and encodes it as a PNG at quality 100. The
        /// bitmap is disposed after encoding, and ToArray copies the encoded bytes out. Here it
        /// gives the 16-pixel picture and its 4-pixel reduced image.
        /// </summary>
        public static byte[] Png(int size)
        {
            using (var bitmap = new SKBitmap(size, size))
            {
                bitmap.Erase(SKColors.SteelBlue);
                return bitmap.Encode(SKEncodedImageFormat.Png, 100).ToArray();
            }
        }

        /// <summary>
        /// Reads a photometry file copied under Data/Core beside the test assembly. A missing file
        /// throws, so the constructor fails.
        /// </summary>
        private static byte[] Photometry(string name) => System.IO.File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "Data", "Core", name));

        private void WriteDatabase()
        {
            // With pooling off, closing the connection releases the file, which Dispose and Change
            // depend on.
            using (var connection = new SqliteConnection($"Data Source={DatabasePath};Pooling=False"))
            {
                connection.Open();
                // The schema comes from a manifest resource in the Structure assembly. If the
                // resource is missing, the stream is null and the StreamReader throws
                // ArgumentNullException.
                using (var schema = typeof(Structure.DBA).Assembly.GetManifestResourceStream("Structure.Catalogue.sql"))
                {
                    // The whole script runs as one command text, and Microsoft.Data.Sqlite
                    // executes each statement in it in turn.
                    Run(connection, new StreamReader(schema!).ReadToEnd());
                }

                // The values are positional, so their order must match the table's column order in
                // the schema. Only the values are bound as parameters; the table name is pasted
                // into the SQL.
                void Insert(string table, params object?[] values)
                {
                    using (var command = connection.CreateCommand())
                    {
                        var names = new string[values.Length];
                        for (var i = 0; i < values.Length; i++)
                        {
                            names[i] = "@p" + i;
                            // A null becomes DBNull.Value so that it is stored as SQL NULL.
                            command.Parameters.AddWithValue(names[i], values[i] ?? DBNull.Value);
                        }

                        // For example, three values give "INSERT INTO Files VALUES (@p0,@p1,@p2)".
                        command.CommandText = $"INSERT INTO {table} VALUES ({string.Join(",", names)})";
                        command.ExecuteNonQuery();
                    }
                }

                Insert("Files", Picture, "picture.png", Png(16));
                Insert("ReducedImages", Picture, Png(4));
                Insert("Files", CuboidPhotometry, "c0c180.ldt", Photometry("c0c180.ldt"));
                Insert("Files", 203, "rotational.ldt", Photometry("rotational.ldt"));
                // Three bytes that are no photometry format serve as the data of the broken
                // luminaire's leo.
                Insert("Files", 204, "broken.ldt", new byte[] { 1, 2, 3 });
                Insert("DatabaseStatus", "DBTimestamp", "20261213");

                // "08" and "06" match the IkRating attributes in the XML, and the broken luminaire
                // has an empty string there. Only the cuboid fills the last two columns.
                Insert("Luminaires", Cuboid, "08", Picture, 1, 1);
                Insert("Luminaires", Cylinder, "06", Picture, null, null);
                Insert("Luminaires", Broken, "", Picture, null, null);
                Insert("OptionalMountings", Cylinder, 2, 1);
                // Ceiling has a German row ("Decke", the cuboid's MountingType in the XML).
                // Pendant has only a language-0 row.
                Insert("MountingTypeNames", 1, 1, 0, "Ceiling");
                Insert("MountingTypeNames", 1, 1, Lcid, "Decke");
                Insert("MountingTypeNames", 2, 1, 0, "Pendant");

                // 11 and 14 are manufacturer groups, 12 is an exclusive partner group, and 13 an
                // IP rating category whose name text is "44"; the XML shows that category as
                // DCProtection Value "IP44".
                Insert("Categories", 11, "Group", (int)Structure.NodeSubType.eBT_MANUFACTURERGROUP);
                Insert("Categories", 12, "Group", (int)Structure.NodeSubType.eBT_EXCLUSIVEPARTNERGROUP);
                Insert("Categories", 13, "DesignCategory", (int)Structure.NodeSubType.eBT_IP_PROTECTION_RATING);
                Insert("Categories", 14, "Group", (int)Structure.NodeSubType.eBT_MANUFACTURERGROUP);
                // The cuboid is in 11, 12 and 13, the cylinder in 14 and 12, and the broken
                // luminaire in 11. The XML's Group1 lists only 11 for the cuboid and 14 for the
                // cylinder.
                foreach (var (article, category) in new[] { (Cuboid, 11), (Cuboid, 12), (Cuboid, 13), (Cylinder, 14), (Cylinder, 12), (Broken, 11) })
                {
                    Insert("ArticleCategories", article, category);
                }

                // Texts are keyed by node id, kind and language, and cover articles, categories
                // 11–14, lamps 501–503 and module 601. Only the cuboid has German texts, which is
                // why the XML uses its German name and the cylinder's default one.
                foreach (var (node, kind, lcid, content) in new[]
                {
                    (Cuboid, "Name", 0, "Cube panel"), (Cuboid, "Name", Lcid, "Würfelleuchte"), (Cuboid, "Number", 0, "CP-600"),
                    (Cuboid, "Description", 0, "Cuboid panel"), (Cuboid, "Description", Lcid, "Quaderleuchte"),
                    (Cylinder, "Name", 0, "Round downlight"), (Cylinder, "Number", 0, "RD-200"), (Broken, "Name", 0, "Broken light"),
                    (11, "Name", 0, "Panels"), (11, "Name", Lcid, "Paneele"), (12, "Name", 0, "Partner line"), (13, "Name", 0, "44"),
                    (14, "Name", 0, "Downlights"), (501, "Name", 0, "LED 24W"), (502, "Name", 0, "LED warm"), (503, "Name", 0, "LED cold"),
                    (601, "Name", 0, "Tunable module")
                })
                {
                    Insert("Texts", node, kind, lcid, content);
                }

                // Each leo links an article to its photometry file and carries three sizes. The
                // cuboid's 0.6, 0.3 and 0.06 match its LS_AttributeValues and the XML's
                // "600x300x60". Only the broken leo has 1 in the fourth column, and only its XML
                // Leos has IsEmergency="true".
                Insert("Leos", 301, Cuboid, CuboidPhotometry, 0, 0.6, 0.3, 0.06);
                Insert("Leos", 302, Cylinder, 203, 0, 0.2, 0.2, 0.05);
                Insert("Leos", 303, Broken, 204, 1, 0.1, 0.1, 0.1);
                // For each leo, exactly one of the last two columns is set: 301 and 303 use lamp
                // 501, and 302 uses module 601 instead of a lamp.
                Insert("LampData", 301, 0, 401, 501, null);
                Insert("LampData", 302, 0, 402, null, 601);
                Insert("LampData", 303, 0, 405, 501, null);
                // 403 and 404 are used only by the module channels, and their loads of 2.5 and 5.0
                // equal the powers of channel lamps 502 and 503.
                Insert("Equipments", 401, 1, 24.0);
                Insert("Equipments", 402, 1, 12.0);
                Insert("Equipments", 403, 1, 2.5);
                Insert("Equipments", 404, 1, 5.0);
                Insert("Equipments", 405, 1, 24.0);
                // Each lamp has a flux, a power and a colour temperature as text. Lamps 502 and
                // 503 add up to 900 lm and 7.5 W, which are the cylinder's Flux, Power and
                // TotalLoad in the XML.
                Insert("Lamps", 501, 2000.0, 24.0, "4000");
                Insert("Lamps", 502, 300.0, 2.5, "2700");
                Insert("Lamps", 503, 600.0, 5.0, "6500");
                Insert("Modules", 601, 0.0);
                // Each channel pairs a lamp with an equipment: 502 with 403 and 503 with 404.
                Insert("ModuleChannels", 601, 502, 403);
                Insert("ModuleChannels", 601, 503, 404);

                // Length, width, height and diameter, as the datasheet asks for them.
                Insert("LS_Attribute", 1, "4ff360bf30b2442ea7046b50ac672eb3");
                Insert("LS_Attribute", 2, "f541a542d25944b695e494d970e1c7d9");
                Insert("LS_Attribute", 3, "3e76e2c678d54090ad506d147a37df5e");
                Insert("LS_Attribute", 4, "9e40b171b6f840afa4bb35c3de401aa3");
                // The values are invariant-format text in metres. The cylinder has only attributes
                // 3 and 4, like the Height and Diameter in its XML.
                Insert("LS_AttributeValues", Cuboid, 1, "0.6");
                Insert("LS_AttributeValues", Cuboid, 2, "0.3");
                Insert("LS_AttributeValues", Cuboid, 3, "0.06");
                Insert("LS_AttributeValues", Cylinder, 3, "0.05");
                Insert("LS_AttributeValues", Cylinder, 4, "0.2");
            }
        }

        /// <summary>
        /// Runs SQL on the written database, as a test's change to the catalogue.
        /// </summary>
        public void Change(string sql)
        {
            // Each call opens its own unpooled connection, so the file is released afterwards.
            // Statements run in the order they are written, and a failing one throws
            // SqliteException.
            using (var connection = new SqliteConnection($"Data Source={DatabasePath};Pooling=False"))
            {
                connection.Open();
                Run(connection, sql);
            }
        }

        private static void Run(SqliteConnection connection, string sql)
        {
            // The command runs as a non-query, so any rows a statement returns are discarded.
            using (var command = connection.CreateCommand())
            {
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The search table for language Lcid, mirroring the database. Both articles are in region
        /// 1, only the cylinder is also in region 2, and the broken article has no region, no
        /// Number and no sizes. The cylinder's light comes from Modules with two channels whose
        /// Flux and Power add up to the article's totals.
        /// </summary>
        private const string SearchTable = """
            <SearchTable>
              <Region Id="1" Name="EU" />
              <Region Id="2" Name="US" />
              <Article NodeId="101" SortNo="1" Name="Würfelleuchte" Number="CP-600" DescriptionText="Quaderleuchte" Picture="201" Ldc="202"
                       Flux="2000" TotalFlux="2000" Power="24" Length="0.6" Width="0.3" Height="0.06" NrDataItems="1"
                       FirstDataItemWithLeoSizeInMillimeter="600x300x60" IkRating="08">
                <Region Id="1" />
                <Group Key="Group1"><Element Id="11" Name="Paneele" SortNo="1" /></Group>
                <MountingTypes MountingType="Decke" />
                <ProductTypeName>Panel</ProductTypeName>
                <DCProtection Id="13" Value="IP44" />
                <Lamps DCLampType="LED" Socket="LED" ColorTemperature="4000" ColorIndex="80" Flux="2000" Power="24" />
                <Equipments SortNo="0"><Lamps DCLampType="LED" Socket="LED" ColorTemperature="4000" ColorIndex="80" Flux="2000" Power="24" /></Equipments>
                <Leos IsEmergency="false" />
              </Article>
              <Article NodeId="102" SortNo="2" Name="Round downlight" Number="RD-200" Picture="201" Ldc="203"
                       Flux="900" TotalFlux="900" Power="7.5" Height="0.05" Diameter="0.2" NrDataItems="1" IkRating="06">
                <Region Id="1" />
                <Region Id="2" />
                <Group Key="Group1"><Element Id="14" Name="Downlights" SortNo="2" /></Group>
                <Modules TotalLoad="7.5">
                  <Channels><Lamp ColorTemperature="2700" Flux="300" Power="2.5" /></Channels>
                  <Channels><Lamp ColorTemperature="6500" Flux="600" Power="5" /></Channels>
                </Modules>
                <Leos IsEmergency="false" />
              </Article>
              <Article NodeId="103" SortNo="3" Name="Broken light" Picture="201" Ldc="204">
                <Leos IsEmergency="true" />
              </Article>
            </SearchTable>
            """;
    }
}
