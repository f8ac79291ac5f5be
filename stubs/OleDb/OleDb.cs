// A stand-in for the Jet/ACE OLE DB providers (Microsoft.Jet.OLEDB.4.0, Microsoft.ACE.OLEDB.12.0),
// which Mono lacks. It holds only the members that AddressBookCSVReader and ExcelReader call and
// reads the files through the ExcelDataReader package: the text driver (".csv"/".txt", the data
// source is the folder and the table is the file name) and Excel workbooks (".xls", ".xlsx", the
// table is the worksheet name as Jet gives it, "Sheet1$"). It understands only the SQL those
// readers send: "select * from [table]", with a header row. Every value comes back as text.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    internal class OleDbConnectionStringBuilder : DbConnectionStringBuilder
    {
        public string Provider
        {
            set { this["Provider"] = value; }
        }

        public string DataSource
        {
            set { this["Data Source"] = value; }
        }
    }

    internal static class OleDbSchemaGuid
    {
        public static readonly Guid Tables = new Guid("c8b52229-5cf3-11ce-ade5-00aa0044773d");
    }

    internal class OleDbConnection : IDisposable
    {
        private readonly DbConnectionStringBuilder settings = new DbConnectionStringBuilder();

        public OleDbConnection(string connectionString)
        {
            settings.ConnectionString = connectionString;
        }

        internal string DataSource
        {
            get { return (string)settings["Data Source"]; }
        }

        /// <summary>
        /// The text driver ("Text;...") rather than an Excel one ("Excel 8.0;...").
        /// </summary>
        internal bool IsText
        {
            get { return ExtendedProperties.StartsWith("Text", StringComparison.OrdinalIgnoreCase); }
        }

        private string ExtendedProperties
        {
            get
            {
                object value;
                return settings.TryGetValue("Extended Properties", out value) ? ((string)value).Trim() : "";
            }
        }

        public void Open()
        {
        }

        /// <summary>
        /// The worksheets in a TABLE_NAME column, named as Jet names them: "Sheet1$", and quoted
        /// when the name holds other than letters, digits and "_": "'Fax Contacts$'".
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            DataTable tables = new DataTable();
            tables.Columns.Add("TABLE_NAME");
            using (IExcelDataReader reader = OpenReader(DataSource))
            {
                do
                {
                    string name = reader.Name + "$";
                    tables.Rows.Add(Regex.IsMatch(reader.Name, @"^\w+$") ? name : "'" + name + "'");
                }
                while (reader.NextResult());
            }
            return tables;
        }

        internal IExcelDataReader OpenReader(string path)
        {
            FileStream stream = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            if (IsText)
            {
                // FMT=Delimited: the text driver's comma-separated format.
                return ExcelReaderFactory.CreateCsvReader(stream, new ExcelReaderConfiguration { AutodetectSeparators = new[] { ',' } });
            }
            return ExcelReaderFactory.CreateReader(stream);
        }

        public void Dispose()
        {
        }
    }

    internal class OleDbCommand : IDisposable
    {
        public OleDbCommand()
        {
        }

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            CommandText = commandText;
            Connection = connection;
        }

        public OleDbConnection Connection { get; set; }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        public IDataReader ExecuteReader(CommandBehavior behavior)
        {
            Match query = Regex.Match(CommandText, @"^\s*select\s+\*\s+from\s+\[([^\]]+)\]\s*$", RegexOptions.IgnoreCase);
            if (!query.Success)
            {
                throw new NotSupportedException("The OLE DB stand-in does not understand: " + CommandText);
            }
            string table = query.Groups[1].Value;

            List<string[]> rows = new List<string[]>();
            string path = Connection.IsText ? Path.Combine(Connection.DataSource, table) : Connection.DataSource;
            using (IExcelDataReader reader = Connection.OpenReader(path))
            {
                string sheet = table.Trim('\'').TrimEnd('$');
                while (!Connection.IsText && reader.Name != sheet)
                {
                    if (!reader.NextResult())
                    {
                        throw new InvalidOperationException("The worksheet '" + table + "' was not found in " + path);
                    }
                }
                while (reader.Read())
                {
                    // An empty cell or field is null; blank lines are skipped, as the text driver does.
                    string[] texts = Enumerable.Range(0, reader.FieldCount).Select(i => Convert.ToString(reader.GetValue(i))).Select(t => t == "" ? null : t).ToArray();
                    if (texts.Any(t => t != null))
                    {
                        rows.Add(texts);
                    }
                }
            }

            DataTable result = new DataTable();
            int columns = rows.Count == 0 ? 0 : rows.Max(r => r.Length);
            for (int i = 0; i < columns; i++)
            {
                // The first row names the columns (HDR=Yes); as Jet does, a blank name becomes Fn.
                string header = rows[0].Length > i ? rows[0][i] : null;
                result.Columns.Add(header ?? "F" + (i + 1));
            }
            foreach (string[] texts in rows.Skip(1))
            {
                result.Rows.Add(texts.Select(t => t ?? (object)DBNull.Value).ToArray());
            }
            return result.CreateDataReader();
        }

        public void Dispose()
        {
        }
    }
}
