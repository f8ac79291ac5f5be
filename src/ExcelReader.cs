/*
 * Reads rows from one worksheet of a spreadsheet file into a DataTable through OLE DB, and lists
 * the workbook's worksheet names. It uses the ACE provider for ".xlsx" files and Jet for all
 * others. WorksheetNames opens the file once and caches the sheet list. A name from that list can
 * be passed to GetRecords, which applies the same column checks and optional "1" prefixing of fax
 * numbers as the CSV reader.
 */
using System.Data;
using System.Data.OleDb;
using System.Collections.Generic;
using System.IO;
using System;
namespace FenroRix
{
    public class ExcelReader
    {
        private string fileName = string.Empty;
        private bool fixupDomestic = false;
        /// <summary>
        /// Null until WorksheetNames is first read. Setting FileName later does not clear it, so
        /// the cached list still reflects the earlier file.
        /// </summary>
        List<string> worksheetNames = null;

        public ExcelReader()
        {

        }
        public ExcelReader(string fileName) : this()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            this.fileName = fileName;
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
        /// The first read validates the file and opens a connection, so it can throw
        /// FileNotFoundException or provider errors.
        /// </summary>
        public List<string> WorksheetNames
        {
            get
            {
                if (worksheetNames == null)
                {
                    worksheetNames = GetExcelSheetNames();
                }
                return worksheetNames;
            }
        }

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

        public DataTable GetRecords(string worksheetName, bool isFirstRowHeader)
        {
            return GetRecords(worksheetName, isFirstRowHeader, -1);
        }

        /// <summary>
        /// The worksheet name is checked before the file. Null or empty throws
        /// ArgumentNullException, and a "]" is refused because the name is quoted in square
        /// brackets in the SQL. IsFirstRowHeader maps to HDR=Yes or No. With No, the provider names
        /// the columns itself (F1, F2, ...), so the named-column checks in Validate fail for any
        /// non-empty sheet.
        /// </summary>
        public DataTable GetRecords(string worksheetName, bool IsFirstRowHeader, int rows)
        {
            if (string.IsNullOrEmpty(worksheetName))
            {
                throw new ArgumentNullException("worksheetName");
            }
            if (worksheetName.Contains("]"))
            {
                throw new ArgumentException("worksheetName contains an invalid character", "worksheetName");
            }
            DataTable records = null;
           
            ValidateFile();
            string headerOption = "No";
            string cmd = "SELECT * FROM [" + worksheetName + "]";
            if(IsFirstRowHeader)
            {
                headerOption = "Yes";                
            }

            // IMEX=1 makes the provider read columns of mixed type as text, so fax numbers stored
            // as numbers and as text come back the same way.
            string connStr = @"Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + this.fileName + @";Extended Properties=""Excel 8.0;HDR=" + headerOption + @";IMEX=1;""";

            // An ".xlsx" extension, in any case, switches to the ACE 12.0 provider. Every other
            // name uses Jet with the Excel 8.0 format.
            if(Path.GetExtension(this.fileName).ToLower() == ".xlsx")
            {
                connStr = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.fileName + @";Extended Properties=""Excel 12.0;HDR=" + headerOption + @";IMEX=1;""";
            }

            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
                // A positive rows value adds TOP; for 10 the query becomes "SELECT TOP 10 * FROM
                // [sheet]". The shorter overload passes -1 and reads every row.
                if(rows > 0)
                {
                    cmd = "SELECT TOP " + rows + " * FROM [" + worksheetName + "]";
                }
                using (OleDbCommand dataSelectCmd = new OleDbCommand(cmd, conn))
                {
                    dataSelectCmd.CommandType = CommandType.Text;
                    records = new DataTable();
                    conn.Open();
                    // CloseConnection closes the connection once Load has read to the end of the
                    // results.
                    records.Load(dataSelectCmd.ExecuteReader(CommandBehavior.CloseConnection));
                }
            }

            Validate(records);
            return records;
        }

        /// <summary>
        /// Same checks as the CSV reader: an empty table passes; otherwise the table may have at
        /// most three columns and must include all three named columns. The FixupDomestic prefixing
        /// runs last.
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
                        if (!dr["Fax Number"].ToString().StartsWith("1"))
                        {
                            dr["Fax Number"] = "1" + dr["Fax Number"].ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Asks the open connection for its table schema, and each TABLE_NAME row becomes one list
        /// entry, in the form the provider reports, so it can be passed to GetRecords as is. A null
        /// schema table yields an empty list.
        /// </summary>
        private List<string> GetExcelSheetNames()
        {

            List<string> excelWSNames = new List<string>();

            ValidateFile();
            // The Jet string here sets no HDR or IMEX; only the schema is queried.
            string connStr = @"Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + this.fileName + @";Extended Properties=Excel 8.0;";

            if (Path.GetExtension(this.fileName).ToLower() == ".xlsx")
            {
                connStr = @"Provider=Microsoft.ACE.OLEDB.12.0;Data Source=" + this.fileName + @";Extended Properties=""Excel 12.0;IMEX=1;""";
            }
            
            using (OleDbConnection conn = new OleDbConnection(connStr))
            {
                conn.Open();

                using (DataTable dt = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null))
                {
                    if (dt == null)
                    {
                        return excelWSNames;
                    }

                    foreach (DataRow row in dt.Rows)
                    {
                        excelWSNames.Add(row["TABLE_NAME"].ToString());
                    }
                }
            }

            return excelWSNames;
        }
    }
}
