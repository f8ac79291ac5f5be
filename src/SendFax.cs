/*
 * Runs the program's main window as the view for SendFaxPresenter: thin properties over its
 * controls, and handlers that forward every click, text change, load and resize to the presenter.
 * Print jobs arrive from another process as WM_COPYDATA messages, which WndProc unpacks into
 * string packets for the presenter. Child dialogs are opened modally and handed back through their
 * view interfaces so the presenter can read what the user chose. Two flags, exiting and
 * endSessionPending, decide in FormClosing whether a close goes through or is cancelled after the
 * presenter has handled it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DropFolderFaxBL;
using Native;

namespace FenroRix
{
    /// <summary>
    /// The Send Fax dialog. It lives in the tray: printed documents arrive as WM_COPYDATA
    /// messages, and closing the dialog puts the job away; only Exit, or the end of the Windows
    /// session, ends the program.
    /// </summary>
    public class SendFax : Form, ISendFaxView
    {
        /// <summary>
        /// Standard Windows message numbers: the system asking whether the session may end, and
        /// another process handing over a block of data.
        /// </summary>
        private const int WM_QUERYENDSESSION = 0x0011;
        private const int WM_COPYDATA = 0x004A;

        /// <summary>
        /// Mirrors the Win32 COPYDATASTRUCT; Sequential layout keeps the field order so
        /// Marshal.PtrToStructure reads it correctly, and cbData counts bytes, not characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct COPYDATASTRUCT
        {
            public IntPtr dwData;
            public int cbData;
            public IntPtr lpData;
        }

        private SendFaxPresenter presenter;
        /// <summary>
        /// Set once WM_QUERYENDSESSION arrives and never cleared here; from then on FormClosing no
        /// longer cancels.
        /// </summary>
        private bool endSessionPending;
        /// <summary>
        /// Set only by ApplicationExitThread; while true, FormClosing neither calls the presenter
        /// nor cancels.
        /// </summary>
        private bool exiting;
        /// <summary>
        /// Owns the tray icon and its menu, so disposing it in Dispose takes the icon out of the
        /// tray.
        /// </summary>
        private IContainer components;
        private Label labelName;
        private Label labelCompany;
        private Label labelFaxNumber;
        private TextBox textBoxName;
        private TextBox textBoxCompany;
        private TextBox textBoxFaxNumber;
        private Button buttonAddRecipient;
        private Button buttonRemoveRecipient;
        private Button buttonAddressBook;
        private Button buttonAddToAddressBook;
        private DataGridView dataGridViewRecipients;
        private Panel panelImagePreview;
        private Button buttonCoverPage;
        private Button buttonOptions;
        private Button buttonManageDocuments;
        private Button buttonSend;
        private Button buttonCancel;
        private NotifyIcon notifyIcon;
        private ContextMenuStrip contextMenuStripTray;
        private ToolStripMenuItem toolStripMenuItemPreferences;
        private ToolStripMenuItem toolStripMenuItemAbout;
        private ToolStripMenuItem toolStripMenuItemExit;

        public SendFax()
        {
            presenter = new SendFaxPresenter(this);
            // Initialize runs after InitializeComponent because the view members it may use read
            // controls that do not exist before.
            InitializeComponent();
            presenter.Initialize();
        }

        public string RecipientNameToAdd
        {
            get { return textBoxName.Text; }
            set { textBoxName.Text = value; }
        }

        public string RecipientCompanyToAdd
        {
            get { return textBoxCompany.Text; }
            set { textBoxCompany.Text = value; }
        }

        public string RecipientFaxNumberToAdd
        {
            get { return textBoxFaxNumber.Text; }
            set { textBoxFaxNumber.Text = value; }
        }

        public bool AddRecipientEnabled
        {
            get { return buttonAddRecipient.Enabled; }
            set { buttonAddRecipient.Enabled = value; }
        }

        public bool RemoveButtonEnabled
        {
            get { return buttonRemoveRecipient.Enabled; }
            set { buttonRemoveRecipient.Enabled = value; }
        }

        public int RecipientRowCount
        {
            // AllowUserToAddRows is false, so no blank new-row placeholder is counted: with three
            // recipients this returns 3.
            get { return dataGridViewRecipients.Rows.Count; }
        }

        public bool FormMinimized
        {
            get { return WindowState == FormWindowState.Minimized; }
        }

        /// <summary>
        /// Normal and on screen: a dialog put away to the tray is not.
        /// </summary>
        public bool FormNormalized
        {
            get { return Visible && WindowState == FormWindowState.Normal; }
        }

        public bool EndSessionPending
        {
            get { return endSessionPending; }
        }

        public bool ShowApplicationInTaskBar
        {
            // Setting ShowInTaskbar on a form that already has a window makes WinForms recreate it
            // with a new Handle.
            set { ShowInTaskbar = value; }
        }

        public Image PanelImagePreviewBackgroundImage
        {
            set { panelImagePreview.BackgroundImage = value; }
        }

        public void MinimizeForm()
        {
            WindowState = FormWindowState.Minimized;
        }

        public void NormalizeForm()
        {
            WindowState = FormWindowState.Normal;
        }

        public void HideForm()
        {
            Hide();
        }

        public void ShowForm()
        {
            Show();
        }

        public void ActivateForm()
        {
            Activate();
        }

        public void SetWindowOptions()
        {
            // Reading Handle creates the window first if it does not exist yet, so this works
            // before the form is shown.
            Win32.SetProp(Handle, "FenroRixDialog", 1);
        }

        public void ApplicationExitThread()
        {
            // exiting is set before ExitThread so that any FormClosing raised while the thread
            // shuts down lets the close through; the icon is hidden first so it does not linger in
            // the tray.
            exiting = true;
            notifyIcon.Visible = false;
            Application.ExitThread();
        }

        public void BindRecipients(DataTable recipients)
        {
            // RemoveSelectedRows depends on this binding: each grid row's DataBoundItem is a
            // DataRowView only while the source is a DataTable.
            dataGridViewRecipients.DataSource = recipients;
        }

        /// <summary>
        /// The rows leave the recipients table itself, so that sending never meets a deleted row.
        /// </summary>
        public void RemoveSelectedRows()
        {
            foreach (DataGridViewRow row in dataGridViewRecipients.SelectedRows)
            {
                DataRow recipient = ((DataRowView)row.DataBoundItem).Row;
                recipient.Table.Rows.Remove(recipient);
            }
        }

        public bool ShowYesNoWarningDialog(string message)
        {
            return MessageBox.Show(message, "WARNING", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes;
        }

        public void ShowRequiredMessageBox(string message)
        {
            MessageBox.Show(message, "REQUIRED", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }

        public void ShowWarningMessageBox(string message)
        {
            MessageBox.Show(message, "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public void ShowMessageBox(string message)
        {
            MessageBox.Show(message, "INFORMATIONAL", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public ICoverPageView ShowCoverPageView(bool includeCoverPage, string coverPageName, string coverPageSubject, string coverPageBody)
        {
            // The properties are filled before ShowDialog so the dialog opens with the current
            // values; a form closed after ShowDialog is not disposed, so the presenter can still
            // read the user's edits from the returned view.
            CoverPage coverPage = new CoverPage();
            coverPage.IncludeCoverPage = includeCoverPage;
            coverPage.CoverPageName = coverPageName;
            coverPage.CoverPageSubject = coverPageSubject;
            coverPage.CoverPageBody = coverPageBody;
            coverPage.ShowDialog();
            return coverPage;
        }

        public ICoverPageHtmView ShowCoverPageHtmlView(bool includeCoverPage, string coverPageName, string coverPageSubject, string coverPageBody, string senderCompany, string senderName, string senderFax, string senderPhone)
        {
            // Works like ShowCoverPageView, with the sender's company, name, fax and phone also
            // passed in before the dialog opens.
            CoverPageHtml coverPage = new CoverPageHtml();
            coverPage.IncludeCoverPage = includeCoverPage;
            coverPage.CoverPageName = coverPageName;
            coverPage.CoverPageSubject = coverPageSubject;
            coverPage.CoverPageBody = coverPageBody;
            coverPage.SenderCompany = senderCompany;
            coverPage.SenderName = senderName;
            coverPage.SenderFax = senderFax;
            coverPage.SenderPhone = senderPhone;
            coverPage.ShowDialog();
            return coverPage;
        }

        public IFaxNumberValidationView ShowFaxNumberValidator(string faxNumber)
        {
            // The number to check goes in through the constructor; the returned view carries the
            // outcome once the dialog closes.
            FaxNumberValidation validation = new FaxNumberValidation(faxNumber);
            validation.ShowDialog();
            return validation;
        }

        public IClientMatterCodeView ShowClientMatterCode()
        {
            ClientMatterCode clientMatterCode = new ClientMatterCode();
            clientMatterCode.ShowDialog();
            return clientMatterCode;
        }

        public IAddressBookView ShowAddressBook()
        {
            AddressBook addressBook = new AddressBook();
            addressBook.ShowDialog();
            return addressBook;
        }

        public IPreferencesView ShowPreferences()
        {
            Preferences preferences = new Preferences();
            preferences.ShowDialog();
            return preferences;
        }

        public void ShowManageDocuments(Collection<string> documents)
        {
            // Nothing is returned because the dialog works on the collection passed in, so the
            // caller sees any removals in that same object.
            new ManageDocuments(documents).ShowDialog();
        }

        public void ShowAbout()
        {
            new AboutBox().ShowDialog();
        }

        /// <summary>
        /// Runs on the send thread: the Sending window sends while it loads.
        /// </summary>
        public void SendThreadedMessage(IMessage message)
        {
            new SendThreaded(message).ShowDialog();
        }

        public void SendThreadedMessages(List<IMessage> messages)
        {
            new SendThreaded(messages).ShowDialog();
        }

        public void SendMergeMessage(string groupFileName)
        {
            new SendMerge(groupFileName).ShowDialog();
        }

        /// <summary>
        /// WM_COPYDATA from the printer carries Unicode text whose packets are separated by NUL
        /// characters, e.g. "1\01\0C:\spool\job.tif" (see the README).
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            if (m.Msg == WM_COPYDATA)
            {
                // The structure lives in the sender's memory only while this message is being
                // handled, so it is copied out and its text read before returning.
                COPYDATASTRUCT data = (COPYDATASTRUCT)Marshal.PtrToStructure(m.LParam, typeof(COPYDATASTRUCT));
                // cbData is in bytes and UTF-16 uses two per character, so 44 bytes give 22
                // characters; if the sender counted a trailing NUL, Split yields one more, empty,
                // element.
                string text = Marshal.PtrToStringUni(data.lpData, data.cbData / 2);
                // Splitting the example above on NUL gives the three packets "1", "1" and
                // "C:\spool\job.tif".
                presenter.ProcessWindowCopyDataMessages(text.Split('\0'));
                // A non-zero Result tells the sending process the data was accepted; returning
                // here keeps the message away from base.WndProc.
                m.Result = (IntPtr)1;
                return;
            }
            if (m.Msg == WM_QUERYENDSESSION)
            {
                // The flag is set before base.WndProc, where the form raises FormClosing for this
                // message, so the handler already sees it; the message still goes on so Windows
                // gets the default answer.
                endSessionPending = true;
            }
            base.WndProc(ref m);
        }

        private void SendFax_Load(object sender, EventArgs e)
        {
            presenter.Load();
        }

        private void SendFax_Resize(object sender, EventArgs e)
        {
            // Resize also fires when WindowState changes, so minimizing and restoring reach the
            // presenter here too.
            presenter.Resize();
        }

        /// <summary>
        /// Only Exit and the end of the Windows session end the program; any other close puts
        /// the job away to the tray, or keeps the dialog when the user declines.
        /// </summary>
        private void SendFax_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Example: the user clicks the title-bar close box while exiting is false, so
            // presenter.Closing runs and e.Cancel becomes true and the form stays;
            // presenter.Closing runs even when the session is ending.
            if (!exiting)
            {
                presenter.Closing();
                e.Cancel = !endSessionPending;
            }
        }

        private void textBoxName_TextChanged(object sender, EventArgs e)
        {
            presenter.RecipientNameChanged();
        }

        private void textBoxCompany_TextChanged(object sender, EventArgs e)
        {
            presenter.RecipientCompanyChanged();
        }

        private void textBoxFaxNumber_TextChanged(object sender, EventArgs e)
        {
            presenter.RecipientFaxNumberChanged();
        }

        private void buttonAddRecipient_Click(object sender, EventArgs e)
        {
            presenter.AddRecipient();
        }

        private void buttonRemoveRecipient_Click(object sender, EventArgs e)
        {
            presenter.RemoveRecipient();
        }

        private void buttonAddressBook_Click(object sender, EventArgs e)
        {
            presenter.AddressBook();
        }

        private void buttonAddToAddressBook_Click(object sender, EventArgs e)
        {
            presenter.AddToAddressBook();
        }

        private void buttonCoverPage_Click(object sender, EventArgs e)
        {
            presenter.CoverPage();
        }

        private void buttonOptions_Click(object sender, EventArgs e)
        {
            presenter.Options();
        }

        private void buttonManageDocuments_Click(object sender, EventArgs e)
        {
            presenter.ManageDocuments();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            presenter.SendFax();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            presenter.Cancel();
        }

        private void notifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // The tray icon and its menu stay visible apart from the form, so this handler and the
            // menu items reach the presenter even while the form is hidden.
            presenter.TaskBarDoubleClick();
        }

        private void toolStripMenuItemPreferences_Click(object sender, EventArgs e)
        {
            presenter.Preferences();
        }

        private void toolStripMenuItemAbout_Click(object sender, EventArgs e)
        {
            presenter.ShowAbout();
        }

        private void toolStripMenuItemExit_Click(object sender, EventArgs e)
        {
            presenter.Exit();
        }

        protected override void Dispose(bool disposing)
        {
            // components is null only if InitializeComponent never ran; otherwise disposing it
            // removes the tray icon along with its menu.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Add Recipient and Remove Recipient start disabled until the presenter enables them; the
        /// tray icon takes the form's Icon as it stands at this point, and BeginInit/EndInit defer
        /// the grid's setup until all its properties are set.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            labelName = new Label();
            labelCompany = new Label();
            labelFaxNumber = new Label();
            textBoxName = new TextBox();
            textBoxCompany = new TextBox();
            textBoxFaxNumber = new TextBox();
            buttonAddRecipient = new Button();
            buttonRemoveRecipient = new Button();
            buttonAddressBook = new Button();
            buttonAddToAddressBook = new Button();
            dataGridViewRecipients = new DataGridView();
            panelImagePreview = new Panel();
            buttonCoverPage = new Button();
            buttonOptions = new Button();
            buttonManageDocuments = new Button();
            buttonSend = new Button();
            buttonCancel = new Button();
            notifyIcon = new NotifyIcon(components);
            contextMenuStripTray = new ContextMenuStrip(components);
            toolStripMenuItemPreferences = new ToolStripMenuItem();
            toolStripMenuItemAbout = new ToolStripMenuItem();
            toolStripMenuItemExit = new ToolStripMenuItem();
            ((ISupportInitialize)dataGridViewRecipients).BeginInit();
            SuspendLayout();

            labelName.AutoSize = true;
            labelName.Location = new Point(12, 15);
            labelName.Name = "labelName";
            labelName.Text = "Name:";

            labelCompany.AutoSize = true;
            labelCompany.Location = new Point(12, 41);
            labelCompany.Name = "labelCompany";
            labelCompany.Text = "Company:";

            labelFaxNumber.AutoSize = true;
            labelFaxNumber.Location = new Point(12, 67);
            labelFaxNumber.Name = "labelFaxNumber";
            labelFaxNumber.Text = "Fax Number:";

            textBoxName.Location = new Point(90, 12);
            textBoxName.Name = "textBoxName";
            textBoxName.Size = new Size(200, 20);
            textBoxName.TabIndex = 0;
            textBoxName.TextChanged += new EventHandler(textBoxName_TextChanged);

            textBoxCompany.Location = new Point(90, 38);
            textBoxCompany.Name = "textBoxCompany";
            textBoxCompany.Size = new Size(200, 20);
            textBoxCompany.TabIndex = 1;
            textBoxCompany.TextChanged += new EventHandler(textBoxCompany_TextChanged);

            textBoxFaxNumber.Location = new Point(90, 64);
            textBoxFaxNumber.Name = "textBoxFaxNumber";
            textBoxFaxNumber.Size = new Size(200, 20);
            textBoxFaxNumber.TabIndex = 2;
            textBoxFaxNumber.TextChanged += new EventHandler(textBoxFaxNumber_TextChanged);

            buttonAddRecipient.Enabled = false;
            buttonAddRecipient.Location = new Point(300, 10);
            buttonAddRecipient.Name = "buttonAddRecipient";
            buttonAddRecipient.Size = new Size(130, 23);
            buttonAddRecipient.TabIndex = 3;
            buttonAddRecipient.Text = "Add Recipient";
            buttonAddRecipient.Click += new EventHandler(buttonAddRecipient_Click);

            buttonRemoveRecipient.Enabled = false;
            buttonRemoveRecipient.Location = new Point(300, 36);
            buttonRemoveRecipient.Name = "buttonRemoveRecipient";
            buttonRemoveRecipient.Size = new Size(130, 23);
            buttonRemoveRecipient.TabIndex = 4;
            buttonRemoveRecipient.Text = "Remove Recipient";
            buttonRemoveRecipient.Click += new EventHandler(buttonRemoveRecipient_Click);

            buttonAddressBook.Location = new Point(300, 62);
            buttonAddressBook.Name = "buttonAddressBook";
            buttonAddressBook.Size = new Size(130, 23);
            buttonAddressBook.TabIndex = 5;
            buttonAddressBook.Text = "Address Book";
            buttonAddressBook.Click += new EventHandler(buttonAddressBook_Click);

            buttonAddToAddressBook.Location = new Point(300, 88);
            buttonAddToAddressBook.Name = "buttonAddToAddressBook";
            buttonAddToAddressBook.Size = new Size(130, 23);
            buttonAddToAddressBook.TabIndex = 6;
            buttonAddToAddressBook.Text = "Add to Address Book";
            buttonAddToAddressBook.Click += new EventHandler(buttonAddToAddressBook_Click);

            dataGridViewRecipients.AllowUserToAddRows = false;
            dataGridViewRecipients.AllowUserToDeleteRows = false;
            dataGridViewRecipients.ReadOnly = true;
            dataGridViewRecipients.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridViewRecipients.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            dataGridViewRecipients.Location = new Point(12, 120);
            dataGridViewRecipients.Name = "dataGridViewRecipients";
            dataGridViewRecipients.Size = new Size(418, 194);
            dataGridViewRecipients.TabIndex = 7;

            panelImagePreview.BackgroundImageLayout = ImageLayout.Stretch;
            panelImagePreview.BorderStyle = BorderStyle.FixedSingle;
            panelImagePreview.Location = new Point(442, 120);
            panelImagePreview.Name = "panelImagePreview";
            panelImagePreview.Size = new Size(150, 194);

            buttonCoverPage.Location = new Point(442, 10);
            buttonCoverPage.Name = "buttonCoverPage";
            buttonCoverPage.Size = new Size(150, 23);
            buttonCoverPage.TabIndex = 8;
            buttonCoverPage.Text = "Cover Page";
            buttonCoverPage.Click += new EventHandler(buttonCoverPage_Click);

            buttonOptions.Location = new Point(442, 36);
            buttonOptions.Name = "buttonOptions";
            buttonOptions.Size = new Size(150, 23);
            buttonOptions.TabIndex = 9;
            buttonOptions.Text = "Options";
            buttonOptions.Click += new EventHandler(buttonOptions_Click);

            buttonManageDocuments.Location = new Point(442, 62);
            buttonManageDocuments.Name = "buttonManageDocuments";
            buttonManageDocuments.Size = new Size(150, 23);
            buttonManageDocuments.TabIndex = 10;
            buttonManageDocuments.Text = "Manage Documents";
            buttonManageDocuments.Click += new EventHandler(buttonManageDocuments_Click);

            buttonSend.Location = new Point(436, 326);
            buttonSend.Name = "buttonSend";
            buttonSend.Size = new Size(75, 23);
            buttonSend.TabIndex = 11;
            buttonSend.Text = "Send";
            buttonSend.Click += new EventHandler(buttonSend_Click);

            buttonCancel.Location = new Point(517, 326);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size(75, 23);
            buttonCancel.TabIndex = 12;
            buttonCancel.Text = "Cancel";
            buttonCancel.Click += new EventHandler(buttonCancel_Click);

            toolStripMenuItemPreferences.Name = "toolStripMenuItemPreferences";
            toolStripMenuItemPreferences.Text = "Preferences";
            toolStripMenuItemPreferences.Click += new EventHandler(toolStripMenuItemPreferences_Click);

            toolStripMenuItemAbout.Name = "toolStripMenuItemAbout";
            toolStripMenuItemAbout.Text = "About";
            toolStripMenuItemAbout.Click += new EventHandler(toolStripMenuItemAbout_Click);

            toolStripMenuItemExit.Name = "toolStripMenuItemExit";
            toolStripMenuItemExit.Text = "Exit";
            toolStripMenuItemExit.Click += new EventHandler(toolStripMenuItemExit_Click);

            contextMenuStripTray.Items.AddRange(new ToolStripItem[] { toolStripMenuItemPreferences, toolStripMenuItemAbout, toolStripMenuItemExit });
            contextMenuStripTray.Name = "contextMenuStripTray";

            notifyIcon.ContextMenuStrip = contextMenuStripTray;
            notifyIcon.Icon = Icon;
            notifyIcon.Text = "Send Fax";
            notifyIcon.Visible = true;
            notifyIcon.DoubleClick += new EventHandler(notifyIcon_DoubleClick);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(604, 361);
            Controls.Add(labelName);
            Controls.Add(labelCompany);
            Controls.Add(labelFaxNumber);
            Controls.Add(textBoxName);
            Controls.Add(textBoxCompany);
            Controls.Add(textBoxFaxNumber);
            Controls.Add(buttonAddRecipient);
            Controls.Add(buttonRemoveRecipient);
            Controls.Add(buttonAddressBook);
            Controls.Add(buttonAddToAddressBook);
            Controls.Add(dataGridViewRecipients);
            Controls.Add(panelImagePreview);
            Controls.Add(buttonCoverPage);
            Controls.Add(buttonOptions);
            Controls.Add(buttonManageDocuments);
            Controls.Add(buttonSend);
            Controls.Add(buttonCancel);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            Name = "SendFax";
            Text = "Send Fax";
            Load += new EventHandler(SendFax_Load);
            Resize += new EventHandler(SendFax_Resize);
            FormClosing += new FormClosingEventHandler(SendFax_FormClosing);
            ((ISupportInitialize)dataGridViewRecipients).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
