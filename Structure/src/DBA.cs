/*
 * Reads luminaires and their parts from a SQLite catalogue through one connection, which
 * OpenDBConnection must open before any query. Every query goes through Query, which copies the
 * whole result into a DataTable of object columns. GetLuminaireUsingFileCache builds an Article
 * from many tables by calling the private readers, which reuse the open connection and never close
 * it. When UseCatalogueCache is set, two least-used caches return the same Article and File
 * objects on later reads. Public methods that take closeConnection pass their result through
 * Closing, which closes the connection once the result is computed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Dial.Data.OleDatabases;
using GeometricUtilities;
using Microsoft.Data.Sqlite;

namespace Structure
{
    /// <summary>
    /// Reads one catalogue database, Catalogue.dxb. The original is an OLE DB (Access) file; here it
    /// is SQLite under the same name, with the tables of Catalogue.sql. The trailing closeConnection
    /// argument closes the connection after the call; the caller opens it first.
    /// </summary>
    public class DBA
    {
        /// <summary>
        /// LeastUsed is the only strategy.
        /// </summary>
        public enum CacheStrategy
        {
            /// <summary>
            /// A full cache drops the entry that was asked for the least often.
            /// </summary>
            LeastUsed
        }

        private readonly string _databaseFilePath;
        /// <summary>
        /// The key pairs node id with lcid, because the texts read depend on the language; one node
        /// read in two languages makes two entries.
        /// </summary>
        private readonly LeastUsedCache<(int NodeId, int Lcid), Article> _articleCache = new LeastUsedCache<(int, int), Article>();
        /// <summary>
        /// Reduced is part of the key because a picture and its reduced copy share the same FileID.
        /// </summary>
        private readonly LeastUsedCache<(int FileId, bool Reduced), File> _fileCache = new LeastUsedCache<(int, bool), File>();
        /// <summary>
        /// Null until OpenDBConnection; State then reports Closed.
        /// </summary>
        private SqliteConnection _connection;

        /// <summary>
        /// Keeps read articles (by node and language) and files, so that a second read returns the
        /// same objects.
        /// </summary>
        public bool UseCatalogueCache { get; set; }
        /// <summary>
        /// Passed to the cache on each Add; ItemCacheLimit is the one used for files.
        /// </summary>
        public int ArticleCacheLimit { get; set; }
        public CacheStrategy ArticleCacheStrategy { get; set; }
        public int ItemCacheLimit { get; set; }
        public CacheStrategy ItemCacheStrategy { get; set; }

        /// <summary>
        /// Reports Closed both before the first open and after closing.
        /// </summary>
        public ConnectionState State => _connection?.State ?? ConnectionState.Closed;

        public DBA(string databaseFilePath)
        {
            _databaseFilePath = databaseFilePath;
        }

        /// <summary>
        /// Read only; a missing file throws rather than making an empty database.
        /// </summary>
        public void OpenDBConnection()
        {
            var connectionString = new SqliteConnectionStringBuilder
            {
                DataSource = _databaseFilePath,
                Mode = SqliteOpenMode.ReadOnly,
                // Without pooling, closing releases the file, so that the updater can replace it.
                Pooling = false
            };
            // Each call makes a new connection object.
            _connection = new SqliteConnection(connectionString.ToString());
            _connection.Open();
        }

        public void CloseDBConnection()
        {
            // Does nothing before the first open; the object is kept, so State stays readable.
            _connection?.Close();
        }

        /// <summary>
        /// One row per luminaire.
        /// </summary>
        public DataTable GetLuminaireTable(bool closeConnection)
        {
            // SELECT * returns every column, typed as SQLite gave it.
            return Closing(Query("SELECT * FROM Luminaires"), closeConnection);
        }

        public bool AreReducedImagesAvailable()
        {
            // SQLite returns COUNT(*) as a 64-bit integer; this method never closes the
            // connection.
            return Convert.ToInt64(Query("SELECT COUNT(*) FROM ReducedImages").Rows[0][0]) > 0;
        }

        public object GetDatabaseStatus(string name, bool closeConnection)
        {
            // An unknown name yields no row, so Rows[0] throws.
            return Closing(Query("SELECT Value FROM DatabaseStatus WHERE Name = @name", ("@name", name)).Rows[0][0], closeConnection);
        }

        /// <summary>
        /// Empty when the type has no name in that language.
        /// </summary>
        public string GetMountingTypeName(int mountingType, bool dialDefined, int lcid, bool closeConnection)
        {
            // Microsoft.Data.Sqlite binds the bool as the integer 1 or 0.
            var rows = Query("SELECT Name FROM MountingTypeNames WHERE MountingType = @type AND DialDefined = @dialDefined AND LCID = @lcid",
                ("@type", mountingType), ("@dialDefined", dialDefined), ("@lcid", lcid)).Rows;
            // When several rows match, the first is used.
            return Closing(rows.Count > 0 ? (string)rows[0][0] : string.Empty, closeConnection);
        }

        /// <summary>
        /// Runs the SQL as given; each parameter's placeholder, e.g. "[AttributeID:]", becomes an
        /// SQLite parameter.
        /// </summary>
        public DataTable ExecuteDBQuery(string sql, OleDatabaseCommandParameterCollection<OleDatabaseCommandParameter> parameters, bool closeConnection)
        {
            // Example: placeholders "[AttributeID:]" and "[LCID:]" become @p0 and @p1; Replace
            // changes every occurrence, so a placeholder used twice binds one value.
            var values = new List<(string Name, object Value)>();
            foreach (var parameter in parameters)
            {
                var name = "@p" + values.Count;
                sql = sql.Replace(parameter.Name, name);
                values.Add((name, parameter.Value));
            }

            return Closing(Query(sql, values.ToArray()), closeConnection);
        }

        /// <summary>
        /// An unknown id throws.
        /// </summary>
        public File GetFile(int fileId, bool useFileCache, bool closeConnection)
        {
            // Caching needs both useFileCache and UseCatalogueCache.
            return Closing(ReadFile(fileId, false, "SELECT FileName, Content FROM Files WHERE FileID = @id", useFileCache), closeConnection);
        }

        /// <summary>
        /// The smaller copy of a picture; throws when the picture has none.
        /// </summary>
        public File GetReducedImageFile(int fileId, bool useFileCache, bool closeConnection)
        {
            // The file name comes from Files, the smaller content from ReducedImages; the inner
            // join gives no row, and so a throw, when no reduced copy exists.
            const string sql = "SELECT f.FileName, r.Content FROM ReducedImages r JOIN Files f ON f.FileID = r.FileID WHERE r.FileID = @id";
            return Closing(ReadFile(fileId, true, sql, useFileCache), closeConnection);
        }

        /// <summary>
        /// The luminaire with its texts in lcid and in the default language 0, its groups, design
        /// categories, mountings and light-emitting objects with their lamp data and files. An
        /// unknown id throws.
        /// </summary>
        public Article GetLuminaireUsingFileCache(int nodeId, int lcid)
        {
            // A cache hit returns the same object as before; a caller that changes it should use
            // Article.Clone.
            if (UseCatalogueCache && _articleCache.TryGet((nodeId, lcid), out var cached))
            {
                return cached;
            }

            var row = Query("SELECT * FROM Luminaires WHERE ArticleNodeID = @id", ("@id", nodeId)).Rows[0];
            // Nested reads pass closeConnection false so the connection stays open for the later
            // queries.
            var article = new Article
            {
                ID = nodeId,
                LangDepInfos = GetTexts(nodeId, lcid),
                IkRating = row["IkRating"] as string,
                Picture = row["PictureFileID"] is DBNull ? null : GetFile(Convert.ToInt32(row["PictureFileID"]), true, false),
                MountingNode = row["MountingType"] is DBNull ? null : ReadMounting(row)
            };

            // Optional mountings use the same reader as MountingNode, which is null when
            // MountingType is DBNull.
            foreach (DataRow mounting in Query("SELECT MountingType, DialDefined FROM OptionalMountings WHERE ArticleNodeID = @id", ("@id", nodeId)).Rows)
            {
                article.MountingOptionalsNode.Mountings.Add(ReadMounting(mounting));
            }

            const string categoriesSql = "SELECT c.NodeID, c.Kind, c.NodeSubType FROM Categories c JOIN ArticleCategories a ON a.NodeID = c.NodeID WHERE a.ArticleNodeID = @id";
            foreach (DataRow category in Query(categoriesSql, ("@id", nodeId)).Rows)
            {
                var id = Convert.ToInt32(category["NodeID"]);
                var subType = Convert.ToInt32(category["NodeSubType"]);
                // Only the exact Kind "Group" makes a group; any other kind becomes a design
                // category.
                if ((string)category["Kind"] == "Group")
                {
                    article.Groups.Add(new Group { ID = id, NodeSubType = subType, LangDepInfos = GetTexts(id, lcid) });
                }
                else
                {
                    article.DesignCategories.Add(new DesignCategory { ID = id, NodeSubType = subType, LangDepInfos = GetTexts(id, lcid) });
                }
            }

            // ORDER BY LeoID keeps GeometryCombis, and so GetLampData, in stored order.
            foreach (DataRow leo in Query("SELECT * FROM Leos WHERE ArticleNodeID = @id ORDER BY LeoID", ("@id", nodeId)).Rows)
            {
                article.GeometryCombis.Add(new GeometryCombi { Leo = ReadLeo(leo, lcid) });
            }

            // The article is cached only once fully built; a throw on the way leaves nothing
            // cached.
            if (UseCatalogueCache)
            {
                _articleCache.Add((nodeId, lcid), article, ArticleCacheLimit);
            }

            return article;
        }

        private LEO ReadLeo(DataRow row, int lcid)
        {
            var leo = new LEO
            {
                Photometry = row["PhotometryFileID"] is DBNull ? null : GetFile(Convert.ToInt32(row["PhotometryFileID"]), true, false),
                Dimensions = new Vector3D(Convert.ToDouble(row["SizeX"]), Convert.ToDouble(row["SizeY"]), Convert.ToDouble(row["SizeZ"]))
            };
            // Convert.ToBoolean turns the stored integer 0 or 1 into a bool.
            leo.LightEmittingSurface.Emergency = Convert.ToBoolean(row["Emergency"]);

            // Rows with Optional false set LampData; when there are several, the last one read
            // stays, and with none it remains null.
            foreach (DataRow lampDataRow in Query("SELECT * FROM LampData WHERE LeoID = @id", ("@id", row["LeoID"])).Rows)
            {
                var lampData = new LampData
                {
                    Equip = GetEquipment(lampDataRow["EquipmentID"]),
                    Lamp = lampDataRow["LampNodeID"] is DBNull ? null : GetLamp(lampDataRow["LampNodeID"], lcid),
                    Module = lampDataRow["ModuleNodeID"] is DBNull ? null : GetModule(lampDataRow["ModuleNodeID"], lcid)
                };
                if (Convert.ToBoolean(lampDataRow["Optional"]))
                {
                    leo.LampDataOptionals.Add(lampData);
                }
                else
                {
                    leo.LampData = lampData;
                }
            }

            return leo;
        }

        private Equipment GetEquipment(object equipmentId)
        {
            var row = Query("SELECT NoLamps, TotalLoad FROM Equipments WHERE EquipmentID = @id", ("@id", equipmentId)).Rows[0];
            return new Equipment { ID = Convert.ToInt32(equipmentId), NoLamps = Convert.ToInt32(row["NoLamps"]), TotalLoad = Convert.ToDouble(row["TotalLoad"]) };
        }

        private LampGeometry GetLamp(object lampNodeId, int lcid)
        {
            // ColorTemperature is null when the column holds no text.
            var row = Query("SELECT Flux, Power, ColorTemperature FROM Lamps WHERE LampNodeID = @id", ("@id", lampNodeId)).Rows[0];
            var id = Convert.ToInt32(lampNodeId);
            return new LampGeometry
            {
                ID = id,
                LangDepInfos = GetTexts(id, lcid),
                LampData = new LampTechnicalData
                {
                    Flux = Convert.ToDouble(row["Flux"]),
                    Power = Convert.ToDouble(row["Power"]),
                    ColorTemperature = row["ColorTemperature"] as string
                }
            };
        }

        private Module GetModule(object moduleNodeId, int lcid)
        {
            var id = Convert.ToInt32(moduleNodeId);
            var module = new Module
            {
                ID = id,
                LangDepInfos = GetTexts(id, lcid),
                TotalLoad = Convert.ToDouble(Query("SELECT TotalLoad FROM Modules WHERE ModuleNodeID = @id", ("@id", id)).Rows[0][0])
            };
            // Each channel reads its own equipment and lamp, so a lamp used twice gives two
            // separate objects.
            foreach (DataRow channel in Query("SELECT LampNodeID, EquipmentID FROM ModuleChannels WHERE ModuleNodeID = @id", ("@id", id)).Rows)
            {
                module.Channels.Add(new ModuleChannel { Equipment = GetEquipment(channel["EquipmentID"]), Lamp = GetLamp(channel["LampNodeID"], lcid) });
            }

            return module;
        }

        /// <summary>
        /// Reads only MountingType and DialDefined, so it fits both Luminaires rows and
        /// OptionalMountings rows.
        /// </summary>
        private static Mounting ReadMounting(DataRow row)
        {
            return new Mounting { MountingType = Convert.ToInt32(row["MountingType"]), DialDefined = Convert.ToBoolean(row["DialDefined"]) };
        }

        private List<LanguageDependentInformation> GetTexts(int nodeId, int lcid)
        {
            // Keyed by Kind, so rows in lcid and in 0 merge: Kind "Name" in 1031 and 0 gives one
            // entry with Contents[1031] and Contents[0].
            var texts = new Dictionary<string, LanguageDependentInformation>();
            foreach (DataRow row in Query("SELECT Kind, LCID, Content FROM Texts WHERE NodeID = @id AND LCID IN (@lcid, 0)", ("@id", nodeId), ("@lcid", lcid)).Rows)
            {
                var kind = (string)row["Kind"];
                if (!texts.TryGetValue(kind, out var text))
                {
                    texts[kind] = text = new LanguageDependentInformation { Kind = kind };
                }

                text.Contents[Convert.ToInt32(row["LCID"])] = row["Content"] as string;
            }

            return texts.Values.ToList();
        }

        private File ReadFile(int fileId, bool reduced, string sql, bool useFileCache)
        {
            // Both switches must be on to read or fill the file cache.
            var useCache = UseCatalogueCache && useFileCache;
            if (useCache && _fileCache.TryGet((fileId, reduced), out var cached))
            {
                return cached;
            }

            var row = Query(sql, ("@id", fileId)).Rows[0];
            var file = new File { ID = fileId, FileName = row["FileName"] as string, BinaryContent = (byte[])row["Content"] };
            if (useCache)
            {
                _fileCache.Add((fileId, reduced), file, ItemCacheLimit);
            }

            return file;
        }

        /// <summary>
        /// The argument is evaluated before the call, so the connection closes only after the
        /// result has been read.
        /// </summary>
        private T Closing<T>(T result, bool closeConnection)
        {
            if (closeConnection)
            {
                CloseDBConnection();
            }

            return result;
        }

        private DataTable Query(string sql, params (string Name, object Value)[] parameters)
        {
            // The whole result is read and the reader disposed before returning, so callers can
            // run further queries while looping over the rows.
            using (var command = _connection.CreateCommand())
            {
                command.CommandText = sql;
                foreach (var parameter in parameters)
                {
                    // A null value is bound as SQL NULL.
                    command.Parameters.AddWithValue(parameter.Name, parameter.Value ?? DBNull.Value);
                }

                var table = new DataTable();
                using (var reader = command.ExecuteReader())
                {
                    for (var i = 0; i < reader.FieldCount; i++)
                    {
                        // Object-typed columns keep SQLite's own types (long, double, string,
                        // byte[]), which is why the readers convert every value.
                        table.Columns.Add(reader.GetName(i), typeof(object));
                    }

                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        reader.GetValues(values);
                        table.Rows.Add(values);
                    }
                }

                return table;
            }
        }
    }
}
