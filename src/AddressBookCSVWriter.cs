/*
 * Writes an address book DataTable as a quoted, comma-separated text file with the column names
 * the CSV reader accepts. WriteRecords first checks the table's columns, then recreates the file
 * at FileName. It writes a header line and one line per row, stopping early when a row limit is
 * given, and returns how many data rows it wrote.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.Text;
namespace FenroRix
{
    class AddressBookCSVWriter
    {
        string fileName = string.Empty;
        public AddressBookCSVWriter()
        { }
        public AddressBookCSVWriter(string fileName)
            : this()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ArgumentNullException("fileName");
            }
            this.fileName = fileName;
        }
        public string FileName
        {
            get
            {
                return fileName;
            }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentNullException("FileName");
                }
                fileName = value;
            }
        }

        private void ValidateFile()
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new InvalidOperationException("FileName is not set");
            }
        }

        /// <summary>
        /// Same column rules as the reader: an empty table is not checked, and a non-empty one
        /// needs Fax Number, Name and Company and no more than three columns.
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
            }
        }

        public int WriteRecords(DataTable dataTable)
        {
            return WriteRecords(dataTable, -1);
        }

        public int WriteRecords(DataTable dataTable, int rows)
        {            
            Validate(dataTable);

            // Each field is wrapped in double quotes and each line ends with the platform newline,
            // so a comma inside a value does not split the field.
            string lineFormat = "\"{0}\",\"{1}\",\"{2}\"" + Environment.NewLine;
            // The header is written even when the table has no rows, which gives a file holding
            // only column names.
            string headerLine = string.Format(lineFormat, "Name", "Company", "Fax Number");
            string line = string.Empty;
            byte[] fileText = null;
            int written = 0;
            // FileMode.Create truncates an existing file, so earlier contents are replaced, not
            // appended to.
            using (FileStream fs = File.Open(FileName, FileMode.Create, FileAccess.Write))
            {
                // ASCII encoding turns any character outside the ASCII range into a question mark,
                // both here and for each row below.
                fileText = System.Text.Encoding.ASCII.GetBytes(headerLine);
                fs.Write(fileText, 0, fileText.Length);
                foreach (DataRow dr in dataTable.Rows)
                {
                    // A positive rows count stops after that many data rows.
                    if (rows > 0 && written == rows)
                    {
                        break;
                    }
                    // A double quote inside a value is doubled, as CSV escapes it.
                    line = string.Format(lineFormat, dr["Name"].ToString().Replace("\"", "\"\""), dr["Company"].ToString().Replace("\"", "\"\""), dr["Fax Number"].ToString().Replace("\"", "\"\""));
                    fileText = System.Text.Encoding.ASCII.GetBytes(line);
                    fs.Write(fileText, 0, fileText.Length);
                    written++;
                }
            }

            // Counts data rows only, not the header; with rows set to 2 and a five-row table, two
            // lines follow the header and 2 is returned.
            return written;
        }
    }
}
