/*
 * Shows the address book table, which the presenter supplies, in a multi-select, full-row grid and
 * passes every click and data change back to the presenter. BindAddressBook rebinds the grid and
 * hooks the table's RowChanged and RowDeleted, which reach the presenter as RowsAdded and
 * RowsRemoved; FormClosed unhooks them. The presenter reads the chosen contacts through
 * GetSelectedRows and then GetRowValues, both working on grid row indexes. Import opens a modal
 * AddressBookImport and rebinds afterwards, while export asks for a CSV path and hands it to the
 * presenter.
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
    /// The saved address book in an editable grid; the selected rows become the recipients.
    /// </summary>
    public class AddressBook : Form, IAddressBookView
    {
        private AddressBookPresenter presenter;
        private DataGridView dataGridViewAddressBook;
        private Button buttonSelect;
        private Button buttonImport;
        private Button buttonExport;
        private Button buttonCancel;
        /// <summary>
        /// Set and read only through RecipientsRequested; the form itself never fills it.
        /// </summary>
        private DataTable recipientsRequested;
        private DataTable addressBookData;
        /// <summary>
        /// Held for the presenter through FirstLoad; nothing in the form reads it.
        /// </summary>
        private bool firstLoad;

        public AddressBook()
        {
            presenter = new AddressBookPresenter(this);
            InitializeComponent();
            presenter.Initialize();
        }

        public DataTable RecipientsRequested
        {
            get { return recipientsRequested; }
            set { recipientsRequested = value; }
        }

        public DataTable AddressBookData
        {
            set { addressBookData = value; }
        }

        public bool FirstLoad
        {
            get { return firstLoad; }
            set { firstLoad = value; }
        }

        public int SelectedRecipientRowsCount
        {
            get { return dataGridViewAddressBook.SelectedRows.Count; }
        }

        /// <summary>
        /// Binds afresh, so that the grid shows rows added to the table meanwhile (the import), and
        /// saves each row the table gains, changes or deletes.
        /// </summary>
        public void BindAddressBook()
        {
            // Clearing DataSource first makes assigning the same table again rebuild the grid's
            // rows instead of being ignored.
            dataGridViewAddressBook.DataSource = null;
            dataGridViewAddressBook.DataSource = addressBookData;
            // Removing each handler before adding it keeps a single subscription however often
            // BindAddressBook runs, so every change is saved once rather than once per bind.
            addressBookData.RowChanged -= addressBookData_RowChanged;
            addressBookData.RowChanged += addressBookData_RowChanged;
            addressBookData.RowDeleted -= addressBookData_RowDeleted;
            addressBookData.RowDeleted += addressBookData_RowDeleted;
        }

        public void GetRowValues(int rowIndex, out string name, out string company, out string faxNumber)
        {
            // rowIndex is a grid row index such as GetSelectedRows returns; the cell names must
            // match the table's columns, and Convert.ToString turns a null or DBNull cell into an
            // empty string.
            DataGridViewRow row = dataGridViewAddressBook.Rows[rowIndex];
            name = Convert.ToString(row.Cells["Name"].Value);
            company = Convert.ToString(row.Cells["Company"].Value);
            faxNumber = Convert.ToString(row.Cells["Fax Number"].Value);
        }

        /// <summary>
        /// The selected rows' indexes in the order of the address book.
        /// </summary>
        public List<int> GetSelectedRows()
        {
            List<int> rows = new List<int>();
            foreach (DataGridViewRow row in dataGridViewAddressBook.SelectedRows)
            {
                rows.Add(row.Index);
            }
            // SelectedRows is not in row order: rows picked as 5, 0 and 2 give [0, 2, 5] after the
            // sort.
            rows.Sort();
            return rows;
        }

        public void ShowMessage(string message)
        {
            MessageBox.Show(message, "INFORMATIONAL", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ClearSelectedRows()
        {
            dataGridViewAddressBook.ClearSelection();
        }

        public void CloseForm()
        {
            Close();
        }

        public void ShowAddressBookImport()
        {
            // ShowDialog blocks until the import closes and the using disposes it; only then is
            // the grid rebound to show the rows it added.
            using (AddressBookImport import = new AddressBookImport())
            {
                import.ShowDialog(this);
            }
            BindAddressBook();
        }

        public void ShowAddressBookExport()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "Export Address Book";
                dialog.Filter = "CSV files (*.csv)|*.csv";
                // A cancelled dialog hands the presenter an empty string instead of a path.
                presenter.ExportAddressBook(dialog.ShowDialog(this) == DialogResult.OK ? dialog.FileName : string.Empty);
            }
        }

        private void buttonSelect_Click(object sender, EventArgs e)
        {
            presenter.AddSelectedRecipient();
        }

        private void buttonImport_Click(object sender, EventArgs e)
        {
            presenter.Import();
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            presenter.Export();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            presenter.Cancel();
        }

        private void dataGridViewAddressBook_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e)
        {
            // The grid also raises RowsAdded while it fills during a bind, so the presenter hears
            // of each bind as well.
            presenter.RowsAdded();
        }

        /// <summary>
        /// The grid's RowsRemoved comes before the row has left the table (and Mono's grid raises
        /// no UserDeletedRow), so the removal is saved once the table has deleted the row.
        /// </summary>
        private void addressBookData_RowDeleted(object sender, DataRowChangeEventArgs e)
        {
            presenter.RowsRemoved();
        }

        /// <summary>
        /// A row edited in place reaches the table only when the user leaves it, after the grid's
        /// own events (and Mono raises no RowsAdded for a bound grid): it is saved then.
        /// </summary>
        private void addressBookData_RowChanged(object sender, DataRowChangeEventArgs e)
        {
            presenter.RowsAdded();
        }

        private void AddressBook_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Undoes BindAddressBook's subscriptions, so later changes to the table no longer
            // reach this closed form's presenter.
            addressBookData.RowChanged -= addressBookData_RowChanged;
            addressBookData.RowDeleted -= addressBookData_RowDeleted;
        }

        /// <summary>
        /// Mono selects the current row only after this event, so once the form is up the
        /// presenter is told when the binding is over.
        /// </summary>
        private void dataGridViewAddressBook_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            if (IsHandleCreated)
            {
                // BeginInvoke queues the call until the current message is handled, after the grid
                // has selected its row; it needs a window handle, so before one exists, as during
                // construction, the presenter is called at once.
                BeginInvoke(new MethodInvoker(presenter.AddressBookBindingComplete));
            }
            else
            {
                presenter.AddressBookBindingComplete();
            }
        }

        private void InitializeComponent()
        {
            dataGridViewAddressBook = new DataGridView();
            buttonSelect = new Button();
            buttonImport = new Button();
            buttonExport = new Button();
            buttonCancel = new Button();
            ((ISupportInitialize)dataGridViewAddressBook).BeginInit();
            SuspendLayout();

            // Mono's grid fails on a typed new row (OnUserAddedRow): contacts are added by the
            // Send Fax dialog and by the import.
            dataGridViewAddressBook.AllowUserToAddRows = false;
            dataGridViewAddressBook.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            dataGridViewAddressBook.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewAddressBook.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewAddressBook.Location = new Point(12, 12);
            dataGridViewAddressBook.MultiSelect = true;
            dataGridViewAddressBook.Name = "dataGridViewAddressBook";
            dataGridViewAddressBook.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewAddressBook.Size = new Size(460, 260);
            dataGridViewAddressBook.TabIndex = 0;
            dataGridViewAddressBook.RowsAdded += new DataGridViewRowsAddedEventHandler(dataGridViewAddressBook_RowsAdded);
            dataGridViewAddressBook.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(dataGridViewAddressBook_DataBindingComplete);

            buttonSelect.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonSelect.Location = new Point(12, 282);
            buttonSelect.Name = "buttonSelect";
            buttonSelect.Size = new Size(75, 23);
            buttonSelect.TabIndex = 1;
            buttonSelect.Text = "Select";
            buttonSelect.UseVisualStyleBackColor = true;
            buttonSelect.Click += new EventHandler(buttonSelect_Click);

            buttonImport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonImport.Location = new Point(93, 282);
            buttonImport.Name = "buttonImport";
            buttonImport.Size = new Size(75, 23);
            buttonImport.TabIndex = 2;
            buttonImport.Text = "Import...";
            buttonImport.UseVisualStyleBackColor = true;
            buttonImport.Click += new EventHandler(buttonImport_Click);

            buttonExport.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            buttonExport.Location = new Point(174, 282);
            buttonExport.Name = "buttonExport";
            buttonExport.Size = new Size(75, 23);
            buttonExport.TabIndex = 3;
            buttonExport.Text = "Export...";
            buttonExport.UseVisualStyleBackColor = true;
            buttonExport.Click += new EventHandler(buttonExport_Click);

            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(397, 282);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 4;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size(484, 317);
            Controls.Add(dataGridViewAddressBook);
            Controls.Add(buttonSelect);
            Controls.Add(buttonImport);
            Controls.Add(buttonExport);
            Controls.Add(buttonCancel);
            MinimizeBox = false;
            Name = "AddressBook";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Address Book";
            FormClosed += new FormClosedEventHandler(AddressBook_FormClosed);
            ((ISupportInitialize)dataGridViewAddressBook).EndInit();
            ResumeLayout(false);
        }
    }
}
