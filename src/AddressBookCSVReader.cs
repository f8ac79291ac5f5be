/*
 * Loads a comma-delimited address book file into a DataTable through the OLE DB Jet text driver,
 * then checks that it has exactly the expected fax columns. A path is set through a constructor or
 * FileName. GetRecords validates that path, queries the file as a table and passes the loaded rows
 * to Validate, which can also rewrite fax numbers when FixupDomestic is on. Nothing is cached
 * between calls, so each GetRecords reads the file anew.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace FenroRix
{
    public class AddressBookCSVReader
    {
        /// <summary>
        /// Empty until a constructor or the FileName setter supplies a path; ValidateFile rejects
        /// GetRecords calls made while it is still empty.
        /// </summary>
        private string fileName = string.Empty;
        /// <summary>
        /// When true, Validate adds a leading "1" to each loaded fax number that does not already
        /// start with one.
        /// </summary>
        private bool fixupDomestic = false;

        public AddressBookCSVReader()
        {

        }

        public AddressBookCSVReader(string fileName)
            : this()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            this.fileName = fileName;
        }
        public AddressBookCSVReader(string fileName, bool fixupDomestic)
            : this(fileName)
        {
            this.fixupDomestic = fixupDomestic;
        }

        public string FileName
        {
            get { return fileName; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("FileName");
                }
                fileName = value;
            }
        }

        public bool FixupDomestic
        {
            get { return fixupDomestic; }
            set { fixupDomestic = value; }
        }

        /// <summary>
        /// Reports an unset path as InvalidOperationException and a path with no file behind it as
        /// FileNotFoundException, before any connection is opened.
        /// </summary>
        private void ValidateFile()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new InvalidOperationException("FileName is not set");
            }

            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException(string.Format("FileName {0} supplied does not exist", this.fileName));
            }
        }

        /// <summary>
        /// -1 is not positive, so the query gets no TOP clause and every row is read.
        /// </summary>
        public DataTable GetRecords()
        {
            return GetRecords(-1);
        }

        public DataTable GetRecords(int rows)
        {
            DataTable records = null;

            ValidateFile();
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder();
            builder.Provider = "Microsoft.Jet.OLEDB.4.0";
            // The text driver treats the folder as the database and each file in it as a table, so
            // the path is split: the directory goes here and the file name goes into the query
            // below.
            builder.DataSource = Path.GetDirectoryName(fileName);
            // HDR=YES makes the first line supply the column names, which Validate then looks up
            // by name.
            builder.Add("Extended Properties", "Text;HDR=YES;FMT=Delimited;");                       
            string fileToRead = Path.GetFileName(fileName);
            // The file name is quoted in square brackets in the SQL, so a "]" would end the quoted
            // name early; such a name is refused instead.
            if (fileToRead.Contains("]"))
            {
                throw new ArgumentException("FileName contains an invalid character");
            }

            string SQL = "select * from [" + fileToRead + "]";
            // Zero or a negative count reads the whole file; for 25 the query becomes "select top
            // 25 * from [name]".
            if (rows > 0)
            {
                SQL = "select top " + rows + " * from [" + fileToRead + "]";
            }
            using (OleDbConnection cnn = new OleDbConnection(builder.ConnectionString))
            using (OleDbCommand cmd = new OleDbCommand())
            {
                cmd.Connection = cnn;
                cmd.CommandText = SQL;
                cnn.Open();

                records = new DataTable();
                // CloseConnection ties the connection's lifetime to the reader, so the connection
                // closes once Load has read all rows.
                records.Load(cmd.ExecuteReader(CommandBehavior.CloseConnection));
            }

            Validate(records);
            return records;
        }

        /// <summary>
        /// An empty table passes untouched. Otherwise the table may have at most three columns and
        /// must include Fax Number, Name and Company, or a general Exception names the first
        /// missing one. The fixup runs only after all these checks pass.
        /// </summary>
        private void Validate(DataTable dataTable)
        {
            if (dataTable != null && dataTable.Rows.Count > 0)
            {
                if (dataTable.Columns.Count > 3)
                {
                    throw new Exception("More columns than expected found. Please ensure you only have Fax Number,Name,Company in your CSV File");
                }
                if (!dataTable.Columns.Contains("Fax Number"))
                {
                    throw new Exception("Fax Number column required was not found");
                }
                if (!dataTable.Columns.Contains("Name"))
                {
                    throw new Exception("Name column required was not found");
                }
                if (!dataTable.Columns.Contains("Company"))
                {
                    throw new Exception("Company column required was not found");
                }

                if (FixupDomestic == true)
                {
                    foreach (DataRow dr in dataTable.Rows)
                    {
                        // A number such as "234" becomes "1234"; one already starting with "1" is
                        // left alone, so a second pass adds nothing more.
                        if (!dr["Fax Number"].ToString().StartsWith("1"))
                        {
                            dr["Fax Number"] = "1" + dr["Fax Number"].ToString();
                        }
                    }
                }

            }
        }
    }
}
