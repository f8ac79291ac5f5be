/*
 * Lets the user pick a contact file, preview its records in a read-only grid and import them,
 * while the presenter does all reading. The presenter reads the chosen path, the worksheet name
 * and the fix-up checkbox, fills Records and WorksheetNames, and then shows them through
 * BindRecords and DisplayWorksheetNames. The worksheet group starts disabled and is switched
 * through WorksheetGroupEnabled. Changing the worksheet or the checkbox makes the presenter read
 * the file again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// Reads contacts from a .csv/.txt file or an Excel worksheet and adds them to the address book.
    /// </summary>
    public class AddressBookImport : Form, IAddressBookImportView
    {
        private AddressBookImportPresenter presenter;
        private TextBox textBoxFile;
        private Button buttonBrowse;
        private CheckBox checkBoxFixupDomestic;
        private GroupBox groupBoxWorksheet;
        private ComboBox comboBoxWorksheets;
        private DataGridView dataGridViewRecords;
        private Button buttonImport;
        private Button buttonCancel;
        private Label labelFile;
        private DataTable records;
        /// <summary>
        /// Filled by the presenter through WorksheetNames and shown only when DisplayWorksheetNames
        /// binds it.
        /// </summary>
        private List<string> worksheetNames;

        public AddressBookImport()
        {
            presenter = new AddressBookImportPresenter(this);
            InitializeComponent();
            presenter.Initialize();
        }

        public void ShowOpenFileDialog()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Title = "Import Address Book";
                dialog.Filter = "Contact files (*.csv;*.txt;*.xls;*.xlsx)|*.csv;*.txt;*.xls;*.xlsx";
                // A cancelled dialog clears the path, so ImportFile is then empty rather than the
                // file picked before.
                textBoxFile.Text = dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : string.Empty;
            }
        }

        public void DisplayMessage(string message)
        {
            MessageBox.Show(message, "INFORMATIONAL", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Binding a list selects its first worksheet, whose records are then shown.
        /// </summary>
        public void DisplayWorksheetNames()
        {
            // WorksheetNames must be set first; binding also raises SelectedIndexChanged, which
            // calls presenter.WorksheetSelected for the first sheet.
            comboBoxWorksheets.DataSource = worksheetNames;
        }

        public void BindRecords()
        {
            dataGridViewRecords.DataSource = records;
        }

        public string ImportFile
        {
            get { return textBoxFile.Text; }
        }

        public string WorksheetName
        {
            // The combo is a DropDownList, so Text is exactly the selected sheet's name, or empty
            // when none is selected.
            get { return comboBoxWorksheets.Text; }
        }

        public bool WorksheetGroupEnabled
        {
            set { groupBoxWorksheet.Enabled = value; }
        }

        public void CloseWindow()
        {
            Close();
        }

        public DataTable Records
        {
            get { return records; }
            set { records = value; }
        }

        public bool FixupDomestic
        {
            get { return checkBoxFixupDomestic.Checked; }
        }

        public List<string> WorksheetNames
        {
            get { return worksheetNames; }
            set { worksheetNames = value; }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            presenter.SelectFile();
        }

        private void comboBoxWorksheets_SelectedIndexChanged(object sender, EventArgs e)
        {
            presenter.WorksheetSelected();
        }

        /// <summary>
        /// The fix-up is applied as the file is read, so the chosen file is read again.
        /// </summary>
        private void checkBoxFixupDomestic_CheckedChanged(object sender, EventArgs e)
        {
            // While the worksheet group is enabled the selected sheet is read again; otherwise a
            // chosen file is read again as CSV, and with no file chosen nothing happens.
            if (groupBoxWorksheet.Enabled)
            {
                presenter.WorksheetSelected();
            }
            else if (ImportFile != string.Empty)
            {
                presenter.BindCSVRecords();
            }
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            presenter.ImportNumbers();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            presenter.Cancel();
        }

        private void InitializeComponent()
        {
            labelFile = new Label();
            textBoxFile = new TextBox();
            buttonBrowse = new Button();
            checkBoxFixupDomestic = new CheckBox();
            groupBoxWorksheet = new GroupBox();
            comboBoxWorksheets = new ComboBox();
            dataGridViewRecords = new DataGridView();
            buttonImport = new Button();
            buttonCancel = new Button();
            groupBoxWorksheet.SuspendLayout();
            ((ISupportInitialize)dataGridViewRecords).BeginInit();
            SuspendLayout();

            labelFile.AutoSize = true;
            labelFile.Location = new Point(12, 15);
            labelFile.Name = "labelFile";
            labelFile.Size = new Size(26, 13);
            labelFile.Text = "File:";

            textBoxFile.Location = new Point(44, 12);
            textBoxFile.Name = "textBoxFile";
            textBoxFile.ReadOnly = true;
            textBoxFile.Size = new Size(347, 20);
            textBoxFile.TabIndex = 0;

            buttonBrowse.Location = new Point(397, 10);
            buttonBrowse.Name = "buttonBrowse";
            buttonBrowse.Size = new Size(75, 23);
            buttonBrowse.TabIndex = 1;
            buttonBrowse.Text = "Browse...";
            buttonBrowse.UseVisualStyleBackColor = true;
            buttonBrowse.Click += new EventHandler(buttonBrowse_Click);

            checkBoxFixupDomestic.AutoSize = true;
            checkBoxFixupDomestic.Location = new Point(12, 40);
            checkBoxFixupDomestic.Name = "checkBoxFixupDomestic";
            checkBoxFixupDomestic.Size = new Size(260, 17);
            checkBoxFixupDomestic.TabIndex = 2;
            checkBoxFixupDomestic.Text = "Add a leading 1 to domestic fax numbers";
            checkBoxFixupDomestic.UseVisualStyleBackColor = true;
            checkBoxFixupDomestic.CheckedChanged += new EventHandler(checkBoxFixupDomestic_CheckedChanged);

            groupBoxWorksheet.Controls.Add(comboBoxWorksheets);
            groupBoxWorksheet.Enabled = false;
            groupBoxWorksheet.Location = new Point(12, 64);
            groupBoxWorksheet.Name = "groupBoxWorksheet";
            groupBoxWorksheet.Size = new Size(460, 50);
            groupBoxWorksheet.TabIndex = 3;
            groupBoxWorksheet.TabStop = false;
            groupBoxWorksheet.Text = "Worksheet";

            comboBoxWorksheets.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxWorksheets.Location = new Point(10, 19);
            comboBoxWorksheets.Name = "comboBoxWorksheets";
            comboBoxWorksheets.Size = new Size(440, 21);
            comboBoxWorksheets.TabIndex = 0;
            comboBoxWorksheets.SelectedIndexChanged += new EventHandler(comboBoxWorksheets_SelectedIndexChanged);

            dataGridViewRecords.AllowUserToAddRows = false;
            dataGridViewRecords.AllowUserToDeleteRows = false;
            dataGridViewRecords.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridViewRecords.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewRecords.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewRecords.Location = new Point(12, 120);
            dataGridViewRecords.Name = "dataGridViewRecords";
            dataGridViewRecords.ReadOnly = true;
            dataGridViewRecords.Size = new Size(460, 200);
            dataGridViewRecords.TabIndex = 4;

            buttonImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonImport.Location = new Point(316, 330);
            buttonImport.Name = "buttonImport";
            buttonImport.Size = new Size(75, 23);
            buttonImport.TabIndex = 5;
            buttonImport.Text = "Import";
            buttonImport.UseVisualStyleBackColor = true;
            buttonImport.Click += new EventHandler(buttonImport_Click);

            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(397, 330);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 6;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            AcceptButton = buttonImport;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(484, 365);
            Controls.Add(labelFile);
            Controls.Add(textBoxFile);
            Controls.Add(buttonBrowse);
            Controls.Add(checkBoxFixupDomestic);
            Controls.Add(groupBoxWorksheet);
            Controls.Add(dataGridViewRecords);
            Controls.Add(buttonImport);
            Controls.Add(buttonCancel);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AddressBookImport";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Import Address Book";
            groupBoxWorksheet.ResumeLayout(false);
            ((ISupportInitialize)dataGridViewRecords).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
