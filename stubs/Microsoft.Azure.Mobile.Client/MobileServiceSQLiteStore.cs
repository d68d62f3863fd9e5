// Part of the Azure Mobile Apps client stand-in: the offline store kept in a SQLite file through
// sqlite-net. As in the real store, each defined type gets a table named after it, with one column
// per JSON property ("id" the key; lists and objects kept as JSON text). A relative file name is put
// in the device's data folder: $QUALAVIO_DATA, else ".device" under the current directory.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.WindowsAzure.MobileServices.Sync;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using SQLite;

namespace Microsoft.WindowsAzure.MobileServices.SQLiteStore
{
    public class MobileServiceSQLiteStore : IMobileServiceLocalStore
    {
        private static readonly JsonSerializer Serializer = JsonSerializer.CreateDefault();

        private readonly Dictionary<Type, TableDefinition> tables = new Dictionary<Type, TableDefinition>();
        private readonly object sync = new object();
        private SQLiteConnection connection;

        public MobileServiceSQLiteStore(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException(nameof(fileName));
            }
            DbPath = Path.IsPathRooted(fileName) ? fileName : Path.Combine(DataFolder(), fileName);
        }

        /// <summary>The full path of the SQLite file.</summary>
        public string DbPath { get; private set; }

        /// <summary>Declares a table for T; done before the sync context is initialized with the store.</summary>
        public void DefineTable<T>()
        {
            lock (sync)
            {
                if (connection != null)
                {
                    throw new InvalidOperationException("Cannot define a table after the local store has been initialized.");
                }
                // The table takes the bare name of T, and its columns come from Newtonsoft's
                // default contract resolver. The real store's DefineTable<T> instead resolves the
                // table name through the mobile client's own contract resolver, which honours a
                // DataTable attribute on the type.
                tables[typeof(T)] = new TableDefinition(typeof(T));
            }
        }

        public Task InitializeAsync()
        {
            try
            {
                lock (sync)
                {
                    if (connection == null)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(DbPath)));
                        connection = new SQLiteConnection(DbPath, SQLiteOpenFlags.ReadWrite | SQLiteOpenFlags.Create | SQLiteOpenFlags.FullMutex);
                        // Only the tables declared through DefineTable are created here. The real
                        // store also creates its own system tables for queued operations, sync
                        // errors and configuration when it is initialized.
                        foreach (var table in tables.Values)
                        {
                            CreateOrUpdateTable(table);
                        }
                    }
                }
                return Task.FromResult(true);
            }
            catch (Exception e)
            {
                var failed = new TaskCompletionSource<bool>();
                failed.SetException(e);
                return failed.Task;
            }
        }

        public void Dispose()
        {
            lock (sync)
            {
                connection?.Dispose();
                connection = null;
            }
        }

        internal void Insert<T>(T item)
        {
            var table = Table(typeof(T));
            if (table.IdValue(item) == null)
            {
                table.SetId(item, Guid.NewGuid().ToString());
            }
            Write(table, item, "INSERT");
        }

        internal void Update<T>(T item)
        {
            var table = Table(typeof(T));
            if (table.IdValue(item) == null)
            {
                throw new ArgumentException("The item must have an id to be updated.", nameof(item));
            }
            // an upsert: a row kept in place (its rowid, and so its position in reads), a new one added
            var set = string.Join(", ", table.Columns.Where(c => c != table.IdColumn).Select(c => $"{Quote(c.Name)} = excluded.{Quote(c.Name)}"));
            Write(table, item, "INSERT", $" ON CONFLICT({Quote(table.IdColumn.Name)}) DO " + (set == "" ? "NOTHING" : "UPDATE SET " + set));
        }

        internal void Delete<T>(T item)
        {
            var table = Table(typeof(T));
            var id = table.IdValue(item);
            if (id == null)
            {
                throw new ArgumentException("The item must have an id to be deleted.", nameof(item));
            }
            lock (sync)
            {
                connection.Execute($"DELETE FROM {Quote(table.Name)} WHERE {Quote(table.IdColumn.Name)} = ?", id);
            }
        }

        internal List<T> Read<T>(IEnumerable<Expression<Func<T, bool>>> predicates)
        {
            var table = Table(typeof(T));
            var args = new List<object>();
            var conditions = predicates.Select(p => new WhereTranslator(table, p.Parameters[0], args).Condition(p.Body)).ToList();
            var fields = string.Join(", ", table.Columns.Select(c => $"'{c.Name.Replace("'", "''")}', " + (c.IsJson ? $"json({Quote(c.Name)})" : Quote(c.Name))));
            var sql = $"SELECT json_object({fields}) FROM {Quote(table.Name)}"
                + (conditions.Count > 0 ? " WHERE " + string.Join(" AND ", conditions.Select(c => "(" + c + ")")) : "")
                + " ORDER BY rowid";
            List<string> rows;
            lock (sync)
            {
                rows = connection.QueryScalars<string>(sql, args.ToArray());
            }
            return rows.Select(r => JObject.Parse(r).ToObject<T>(Serializer)).ToList();
        }

        private void Write(TableDefinition table, object item, string verb, string onConflict = "")
        {
            var json = JObject.FromObject(item, Serializer);
            var values = table.Columns.Select(c => ColumnValue(c, json[c.Name])).ToArray();
            var sql = $"{verb} INTO {Quote(table.Name)} ({string.Join(", ", table.Columns.Select(c => Quote(c.Name)))}) VALUES ({string.Join(", ", table.Columns.Select(c => "?"))}){onConflict}";
            lock (sync)
            {
                connection.Execute(sql, values);
            }
        }

        private static object ColumnValue(ColumnDefinition column, JToken token)
        {
            if (token == null || token.Type == JTokenType.Null || token.Type == JTokenType.Undefined)
            {
                return null;
            }
            if (column.IsJson || token is JContainer)
            {
                return token.ToString(Formatting.None);
            }
            var value = ((JValue)token).Value;
            if (value is DateTime || value is DateTimeOffset)
            {
                return token.ToString(Formatting.None).Trim('"');
            }
            if (value is Guid || value is Uri || value is TimeSpan || value is char)
            {
                return value.ToString();
            }
            return value;
        }

        private TableDefinition Table(Type type)
        {
            lock (sync)
            {
                if (connection == null)
                {
                    throw new InvalidOperationException("The local store is not yet initialized.");
                }
                if (!tables.TryGetValue(type, out var table))
                {
                    throw new InvalidOperationException($"Table '{type.Name}' is not defined.");
                }
                return table;
            }
        }

        private void CreateOrUpdateTable(TableDefinition table)
        {
            var columns = table.Columns.Select(c => Quote(c.Name) + " " + c.SqlType + (c == table.IdColumn ? " PRIMARY KEY" : ""));
            connection.Execute($"CREATE TABLE IF NOT EXISTS {Quote(table.Name)} ({string.Join(", ", columns)})");
            var existing = new HashSet<string>(connection.GetTableInfo(table.Name).Select(c => c.Name), StringComparer.OrdinalIgnoreCase);
            foreach (var column in table.Columns.Where(c => !existing.Contains(c.Name)))
            {
                connection.Execute($"ALTER TABLE {Quote(table.Name)} ADD COLUMN {Quote(column.Name)} {column.SqlType}");
            }
        }

        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        private static string DataFolder()
        {
            var folder = Environment.GetEnvironmentVariable("QUALAVIO_DATA");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Directory.GetCurrentDirectory(), ".device");
            }
            return folder;
        }

        internal class TableDefinition
        {
            public TableDefinition(Type type)
            {
                Name = type.Name;
                var contract = Serializer.ContractResolver.ResolveContract(type) as JsonObjectContract;
                if (contract == null)
                {
                    throw new ArgumentException($"Type '{type.Name}' is not an object with properties.");
                }
                Columns = contract.Properties.Where(p => !p.Ignored && p.Readable).Select(p => new ColumnDefinition(p)).ToList();
                IdColumn = Columns.FirstOrDefault(c => string.Equals(c.Name, "id", StringComparison.OrdinalIgnoreCase));
                if (IdColumn == null)
                {
                    throw new ArgumentException($"Type '{type.Name}' has no id member.");
                }
            }

            public string Name { get; private set; }
            public List<ColumnDefinition> Columns { get; private set; }
            public ColumnDefinition IdColumn { get; private set; }

            public string IdValue(object item)
            {
                return IdColumn.Property.ValueProvider.GetValue(item)?.ToString();
            }

            public void SetId(object item, string id)
            {
                IdColumn.Property.ValueProvider.SetValue(item, id);
            }

            public ColumnDefinition ColumnOf(System.Reflection.MemberInfo member)
            {
                return Columns.FirstOrDefault(c => c.Property.UnderlyingName == member.Name);
            }
        }

        internal class ColumnDefinition
        {
            public ColumnDefinition(JsonProperty property)
            {
                Property = property;
                Name = property.PropertyName;
                var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                if (type == typeof(bool) || type == typeof(byte) || type == typeof(sbyte) || type == typeof(short) || type == typeof(ushort)
                    || type == typeof(int) || type == typeof(uint) || type == typeof(long) || type == typeof(ulong) || type.IsEnum)
                {
                    SqlType = "INTEGER";
                }
                else if (type == typeof(float) || type == typeof(double) || type == typeof(decimal))
                {
                    SqlType = "REAL";
                }
                else
                {
                    SqlType = "TEXT";
                    IsJson = !(type == typeof(string) || type == typeof(char) || type == typeof(Guid) || type == typeof(DateTime)
                        || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Uri));
                }
            }

            public JsonProperty Property { get; private set; }
            public string Name { get; private set; }
            public string SqlType { get; private set; }
            /// <summary>Lists and objects, kept as JSON text.</summary>
            public bool IsJson { get; private set; }
        }
    }
}
