// Stand-in for DevExpress XPO's data layer: the SQLite file that the connection string names,
// opened through Mono.Data.Sqlite. It never creates the file or its tables: the schema must exist
// (created from the add-in's Schema.sql). Reads no environment variables.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.Xpo.DB;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo.DB
{
    /// <summary>
    /// What the data layer may create. The stand-in creates nothing whatever the option: every
    /// option needs an existing database with the tables of the persistent classes.
    /// </summary>
    public enum AutoCreateOption
    {
        DatabaseAndSchema,
        SchemaOnly,
        None,
        SchemaAlreadyExists
    }

    public static class SQLiteConnectionProvider
    {
        /// <summary>
        /// "Data Source=path;" with the backslashes of <paramref name="database"/> turned into this
        /// system's directory separator.
        /// </summary>
        public static string GetConnectionString(string database)
        {
            return "Data Source=" + database.Replace('\\', Path.DirectorySeparatorChar) + ";";
        }
    }
}

namespace DevExpress.Xpo
{
    /// <summary>
    /// A data store that sessions read and write.
    /// </summary>
    public interface IDataLayer
    {
        string ConnectionString { get; }

        AutoCreateOption AutoCreateOption { get; }
    }

    /// <summary>
    /// The default data layer and session.
    /// </summary>
    public static class XpoDefault
    {
        private static Session session;

        /// <summary>
        /// The data layer of sessions created without one.
        /// </summary>
        public static IDataLayer DataLayer { get; set; }

        /// <summary>
        /// A session over DataLayer, created when first read after being cleared.
        /// </summary>
        public static Session Session
        {
            get
            {
                return session ?? (session = new Session());
            }
            set
            {
                session = value;
            }
        }

        /// <summary>
        /// A data layer over the SQLite file named by <paramref name="connectionString"/>. Throws
        /// InvalidOperationException when the file does not exist, is not a database, or lacks a
        /// table or column of a persistent class of the loaded assemblies.
        /// </summary>
        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption)
        {
            var layer = new SQLiteDataLayer(connectionString, autoCreateOption);
            layer.CheckSchema();
            return layer;
        }
    }

    internal sealed class SQLiteDataLayer : IDataLayer
    {
        private readonly string path;

        public SQLiteDataLayer(string connectionString, AutoCreateOption autoCreateOption)
        {
            if (string.IsNullOrEmpty(connectionString))
            {
                throw new ArgumentException("The connection string is empty.", nameof(connectionString));
            }
            var builder = new SqliteConnectionStringBuilder(connectionString);
            this.path = builder.DataSource;
            if (string.IsNullOrEmpty(this.path))
            {
                throw new ArgumentException("The connection string names no Data Source.", nameof(connectionString));
            }
            if (!File.Exists(this.path))
            {
                throw new InvalidOperationException($"The database '{this.path}' does not exist. Create it from Schema.sql; it is not created at run time (AutoCreateOption.{autoCreateOption}).");
            }
            // Never let a connection create a missing file.
            builder.FailIfMissing = true;
            this.ConnectionString = builder.ToString();
            this.AutoCreateOption = autoCreateOption;
        }

        public string ConnectionString { get; }

        public AutoCreateOption AutoCreateOption { get; }

        /// <summary>
        /// An open connection to the data layer's database.
        /// </summary>
        public static SqliteConnection Open(IDataLayer layer)
        {
            var connection = new SqliteConnection(layer.ConnectionString);
            try
            {
                connection.Open();
            }
            catch
            {
                connection.Dispose();
                throw;
            }
            return connection;
        }

        /// <summary>
        /// Every persistent class of the loaded assemblies that use XPO must find its table with a
        /// column for Oid and for each persistent property.
        /// </summary>
        public void CheckSchema()
        {
            var problems = new List<string>();
            try
            {
                using (var connection = Open(this))
                {
                    foreach (var type in PersistentTypes())
                    {
                        var info = ClassInfo.Get(type);
                        var columns = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        using (var command = connection.CreateCommand())
                        {
                            command.CommandText = "SELECT name FROM pragma_table_info(@p0)";
                            command.Parameters.AddWithValue("@p0", info.TableName);
                            using (var reader = command.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    columns.Add(reader.GetString(0));
                                }
                            }
                        }
                        if (columns.Count == 0)
                        {
                            problems.Add($"no table {info.TableName}");
                            continue;
                        }
                        var missing = new[] { nameof(XPObject.Oid) }.Concat(info.Members.Select(m => m.Name)).Where(c => !columns.Contains(c)).ToList();
                        if (missing.Count > 0)
                        {
                            problems.Add($"table {info.TableName} lacks {string.Join(", ", missing)}");
                        }
                    }
                }
            }
            catch (SqliteException ex)
            {
                throw new InvalidOperationException($"The database '{this.path}' cannot be read: {ex.Message}", ex);
            }
            if (problems.Count > 0)
            {
                throw new InvalidOperationException($"The database '{this.path}' does not have the expected schema ({string.Join("; ", problems)}). Create it from Schema.sql.");
            }
        }

        private static IEnumerable<Type> PersistentTypes()
        {
            var self = typeof(XPObject).Assembly;
            var selfName = self.GetName().Name;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (assembly.IsDynamic || (assembly != self && !assembly.GetReferencedAssemblies().Any(n => n.Name == selfName)))
                {
                    continue;
                }
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException ex)
                {
                    types = ex.Types.Where(t => t != null).ToArray();
                }
                foreach (var type in types)
                {
                    if (type.IsClass && !type.IsAbstract && typeof(XPObject).IsAssignableFrom(type))
                    {
                        yield return type;
                    }
                }
            }
        }
    }
}
