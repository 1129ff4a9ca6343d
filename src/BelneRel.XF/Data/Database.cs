/*
 * Runs SQL against one SQLite file. Each public method opens its own unpooled connection, binds
 * the properties of an argument object as parameters and disposes everything, so no connection is
 * shared between calls. Query maps rows either to a single-column value or to objects whose
 * writable properties match the column names. A missing file is created from an embedded schema
 * script. Copying and deleting a cruise each cover every table whose definition declares "CruiseID
 * TEXT", inside one transaction.
 */
using Microsoft.Data.Sqlite;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace BelneRel.XF.Data
{
    public class Database
    {
        public Database(string path)
        {
            Path = path;
            if (!File.Exists(path))
            {
                Create(path);
            }
        }

        public string Path { get; }

        public static void Create(string path)
        {
            // GetFullPath makes a bare file name resolve against the current directory, so there
            // is always a directory to create.
            Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
            // The schema is a resource named after this type's namespace plus ".Schema.sql"; the
            // whole script runs as a single command.
            using var schema = new StreamReader(typeof(Database).Assembly.GetManifestResourceStream(typeof(Database).Namespace + ".Schema.sql"));
            using var connection = Open(path);
            Run(connection, schema.ReadToEnd(), null);
        }

        public List<T> Query<T>(string sql, object args = null)
        {
            using var connection = Open(Path);
            using var command = CreateCommand(connection, sql, args);
            using var reader = command.ExecuteReader();
            var list = new List<T>();
            var type = typeof(T);
            // Primitives, strings and nullable types read only the first column. For example,
            // Query<string> over "SELECT SaleNumber" gives a list of sale numbers.
            var isValue = type.IsPrimitive || type == typeof(string) || Nullable.GetUnderlyingType(type) != null;
            while (reader.Read())
            {
                if (isValue)
                {
                    list.Add((T)ConvertValue(reader.GetValue(0), type));
                    continue;
                }
                // Other types need a parameterless constructor. Columns are matched to properties
                // by exact, case-sensitive name, and columns with no writable match are ignored.
                var item = Activator.CreateInstance<T>();
                for (var i = 0; i < reader.FieldCount; i++)
                {
                    var property = type.GetProperty(reader.GetName(i));
                    if (property != null && property.CanWrite)
                    {
                        property.SetValue(item, ConvertValue(reader.GetValue(i), property.PropertyType));
                    }
                }
                list.Add(item);
            }
            return list;
        }

        /// <summary>
        /// Returns null, or the type's default, when there are no rows; all rows are still read.
        /// </summary>
        public T QueryFirst<T>(string sql, object args = null) => Query<T>(sql, args).FirstOrDefault();

        public int Execute(string sql, object args = null)
        {
            using var connection = Open(Path);
            using var command = CreateCommand(connection, sql, args);
            return command.ExecuteNonQuery();
        }

        // copies one cruise (its sale and every row that carries its CruiseID) from one database file into another,
        // replacing that cruise's rows there: import and export both use it
        public static void CopyCruise(string fromPath, string toPath, string cruiseID)
        {
            // Constructing a Database creates the target file from the schema if it does not exist
            // yet.
            using var connection = Open(new Database(toPath).Path);
            // The source is attached as "src" before the transaction starts, so single statements
            // can copy between the two files.
            CreateCommand(connection, "ATTACH DATABASE @fromPath AS src", new { fromPath }).ExecuteNonQuery();
            using var transaction = connection.BeginTransaction();
            var args = new { cruiseID };
            // The sale has no CruiseID column, so it is matched through the source cruise row and
            // replaced by its key.
            Run(connection, "INSERT OR REPLACE INTO main.Sale SELECT * FROM src.Sale WHERE SaleID = (SELECT SaleID FROM src.Cruise WHERE CruiseID = @cruiseID)", args);
            foreach (var table in CruiseTables(connection))
            {
                // Deleting before inserting makes a repeated import replace the cruise's rows
                // rather than add duplicates; SELECT * relies on both files sharing the same
                // column order.
                Run(connection, $"DELETE FROM main.{table} WHERE CruiseID = @cruiseID", args);
                Run(connection, $"INSERT INTO main.{table} SELECT * FROM src.{table} WHERE CruiseID = @cruiseID", args);
            }
            // If anything before this throws, disposing the transaction rolls back every copied
            // table.
            transaction.Commit();
        }

        public void DeleteCruise(string cruiseID)
        {
            using var connection = Open(Path);
            using var transaction = connection.BeginTransaction();
            foreach (var table in CruiseTables(connection))
            {
                Run(connection, $"DELETE FROM {table} WHERE CruiseID = @cruiseID", new { cruiseID });
            }
            transaction.Commit();
        }

        private static List<string> CruiseTables(SqliteConnection connection)
        {
            // Tables are chosen by matching their CREATE text, so only tables whose CruiseID
            // column is declared as "CruiseID TEXT" are included.
            using var command = CreateCommand(connection, "SELECT name FROM main.sqlite_master WHERE type = 'table' AND sql LIKE '%CruiseID TEXT%'", null);
            using var reader = command.ExecuteReader();
            var tables = new List<string>();
            while (reader.Read())
            {
                tables.Add(reader.GetString(0));
            }
            return tables;
        }

        private static void Run(SqliteConnection connection, string sql, object args)
        {
            using var command = CreateCommand(connection, sql, args);
            command.ExecuteNonQuery();
        }

        private static SqliteConnection Open(string path)
        {
            // With pooling off, disposing a connection closes the file, so it can be deleted or
            // shared right after a call.
            var connection = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            connection.Open();
            return connection;
        }

        private static SqliteCommand CreateCommand(SqliteConnection connection, string sql, object args)
        {
            var command = connection.CreateCommand();
            command.CommandText = sql;
            // Each public property becomes a parameter named "@" plus the property name, and null
            // is sent as DBNull. new { _saleID } binds @_saleID.
            foreach (var property in args?.GetType().GetProperties() ?? Array.Empty<System.Reflection.PropertyInfo>())
            {
                command.Parameters.AddWithValue("@" + property.Name, property.GetValue(args) ?? DBNull.Value);
            }
            return command;
        }

        private static object ConvertValue(object value, Type type)
        {
            if (value is DBNull)
            {
                // A SQL NULL gives 0 or false for non-nullable value types and null for everything
                // else.
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            // Other values are converted with the invariant culture: a stored integer 1 read into
            // a bool gives true, and 64-bit integers fit int properties.
            return type == typeof(object) ? value : Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }
    }
}
