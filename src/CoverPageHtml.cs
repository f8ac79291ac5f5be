/*
 * Follows CoverPage's pattern and adds five sender fields in a group box, all exposed as plain
 * text properties with no checking of their content. The presenter works only through these
 * properties and CloseForm, and it receives the OK and Cancel clicks. Unlike in CoverPage, every
 * close, including one from the title bar, also calls presenter.Closing. The handler never
 * cancels, so the form always closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// The advanced cover page (Extended Email, web service): the simple cover page's fields plus
    /// the sender's company, name, fax, phone and CSID.
    /// </summary>
    public class CoverPageHtml : Form, ICoverPageHtmView
    {
        private CoverPageHtmlPresenter presenter;
        private CheckBox checkBoxIncludeCoverPage;
        private TextBox textBoxCoverPageName;
        private TextBox textBoxSubject;
        private TextBox textBoxBody;
        private GroupBox groupBoxSender;
        private TextBox textBoxSenderCompany;
        private TextBox textBoxSenderName;
        private TextBox textBoxSenderFax;
        private TextBox textBoxSenderPhone;
        private TextBox textBoxSenderCSID;
        private Button buttonOk;
        private Button buttonCancel;
        private Label labelCoverPageName;
        private Label labelSubject;
        private Label labelBody;
        private Label labelSenderCompany;
        private Label labelSenderName;
        private Label labelSenderFax;
        private Label labelSenderPhone;
        private Label labelSenderCSID;
        /// <summary>
        /// Read and written only through CancelledForm; the form never sets it itself.
        /// </summary>
        private bool cancelledForm;

        public CoverPageHtml()
        {
            presenter = new CoverPageHtmlPresenter( this );
            InitializeComponent();
            // Runs after InitializeComponent because the properties dereference text boxes and the
            // checkbox, which are null until then.
            presenter.Initialize();
        }

        public bool CancelledForm
        {
            get { return cancelledForm; }
            set { cancelledForm = value; }
        }

        public bool IncludeCoverPage
        {
            get { return checkBoxIncludeCoverPage.Checked; }
            set { checkBoxIncludeCoverPage.Checked = value; }
        }

        public string CoverPageName
        {
            get { return textBoxCoverPageName.Text; }
            set { textBoxCoverPageName.Text = value; }
        }

        public string CoverPageSubject
        {
            get { return textBoxSubject.Text; }
            set { textBoxSubject.Text = value; }
        }

        /// <summary>
        /// The body is multiline with AcceptsReturn, so it can hold line breaks; the form sets no
        /// AcceptButton, so Enter never triggers OK from any box.
        /// </summary>
        public string CoverPageBody
        {
            get { return textBoxBody.Text; }
            set { textBoxBody.Text = value; }
        }

        public string SenderCompany
        {
            get { return textBoxSenderCompany.Text; }
            set { textBoxSenderCompany.Text = value; }
        }

        public string SenderName
        {
            get { return textBoxSenderName.Text; }
            set { textBoxSenderName.Text = value; }
        }

        public string SenderFax
        {
            get { return textBoxSenderFax.Text; }
            set { textBoxSenderFax.Text = value; }
        }

        public string SenderPhone
        {
            get { return textBoxSenderPhone.Text; }
            set { textBoxSenderPhone.Text = value; }
        }

        public string SenderCSID
        {
            get { return textBoxSenderCSID.Text; }
            set { textBoxSenderCSID.Text = value; }
        }

        public void CloseForm()
        {
            Close();
        }

        private void buttonOk_Click( object sender, EventArgs e )
        {
            presenter.Ok();
        }

        private void buttonCancel_Click( object sender, EventArgs e )
        {
            presenter.Cancel();
        }

        private void CoverPageHtml_FormClosing( object sender, FormClosingEventArgs e )
        {
            // Runs for every close, after presenter.Ok or Cancel when they close through CloseForm
            // and also for a title-bar close that skips both; e.Cancel is left false, so this
            // cannot keep the form open.
            presenter.Closing();
        }

        private void InitializeComponent()
        {
            checkBoxIncludeCoverPage = new CheckBox();
            textBoxCoverPageName = new TextBox();
            textBoxSubject = new TextBox();
            textBoxBody = new TextBox();
            groupBoxSender = new GroupBox();
            textBoxSenderCompany = new TextBox();
            textBoxSenderName = new TextBox();
            textBoxSenderFax = new TextBox();
            textBoxSenderPhone = new TextBox();
            textBoxSenderCSID = new TextBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            labelCoverPageName = new Label();
            labelSubject = new Label();
            labelBody = new Label();
            labelSenderCompany = new Label();
            labelSenderName = new Label();
            labelSenderFax = new Label();
            labelSenderPhone = new Label();
            labelSenderCSID = new Label();
            groupBoxSender.SuspendLayout();
            SuspendLayout();

            checkBoxIncludeCoverPage.AutoSize = true;
            checkBoxIncludeCoverPage.Location = new Point( 12, 12 );
            checkBoxIncludeCoverPage.Name = "checkBoxIncludeCoverPage";
            checkBoxIncludeCoverPage.Size = new Size( 122, 17 );
            checkBoxIncludeCoverPage.TabIndex = 0;
            checkBoxIncludeCoverPage.Text = "Include cover page";
            checkBoxIncludeCoverPage.UseVisualStyleBackColor = true;

            labelCoverPageName.AutoSize = true;
            labelCoverPageName.Location = new Point( 12, 41 );
            labelCoverPageName.Name = "labelCoverPageName";
            labelCoverPageName.Size = new Size( 66, 13 );
            labelCoverPageName.Text = "Cover page:";

            textBoxCoverPageName.Location = new Point( 96, 38 );
            textBoxCoverPageName.Name = "textBoxCoverPageName";
            textBoxCoverPageName.Size = new Size( 276, 20 );
            textBoxCoverPageName.TabIndex = 1;

            labelSubject.AutoSize = true;
            labelSubject.Location = new Point( 12, 67 );
            labelSubject.Name = "labelSubject";
            labelSubject.Size = new Size( 46, 13 );
            labelSubject.Text = "Subject:";

            textBoxSubject.Location = new Point( 96, 64 );
            textBoxSubject.Name = "textBoxSubject";
            textBoxSubject.Size = new Size( 276, 20 );
            textBoxSubject.TabIndex = 2;

            labelBody.AutoSize = true;
            labelBody.Location = new Point( 12, 93 );
            labelBody.Name = "labelBody";
            labelBody.Size = new Size( 34, 13 );
            labelBody.Text = "Body:";

            textBoxBody.AcceptsReturn = true;
            textBoxBody.Location = new Point( 96, 90 );
            textBoxBody.Multiline = true;
            textBoxBody.Name = "textBoxBody";
            textBoxBody.ScrollBars = ScrollBars.Vertical;
            textBoxBody.Size = new Size( 276, 120 );
            textBoxBody.TabIndex = 3;

            labelSenderCompany.AutoSize = true;
            labelSenderCompany.Location = new Point( 6, 22 );
            labelSenderCompany.Name = "labelSenderCompany";
            labelSenderCompany.Size = new Size( 54, 13 );
            labelSenderCompany.Text = "Company:";

            textBoxSenderCompany.Location = new Point( 84, 19 );
            textBoxSenderCompany.Name = "textBoxSenderCompany";
            textBoxSenderCompany.Size = new Size( 270, 20 );
            textBoxSenderCompany.TabIndex = 0;

            labelSenderName.AutoSize = true;
            labelSenderName.Location = new Point( 6, 48 );
            labelSenderName.Name = "labelSenderName";
            labelSenderName.Size = new Size( 38, 13 );
            labelSenderName.Text = "Name:";

            textBoxSenderName.Location = new Point( 84, 45 );
            textBoxSenderName.Name = "textBoxSenderName";
            textBoxSenderName.Size = new Size( 270, 20 );
            textBoxSenderName.TabIndex = 1;

            labelSenderFax.AutoSize = true;
            labelSenderFax.Location = new Point( 6, 74 );
            labelSenderFax.Name = "labelSenderFax";
            labelSenderFax.Size = new Size( 27, 13 );
            labelSenderFax.Text = "Fax:";

            textBoxSenderFax.Location = new Point( 84, 71 );
            textBoxSenderFax.Name = "textBoxSenderFax";
            textBoxSenderFax.Size = new Size( 270, 20 );
            textBoxSenderFax.TabIndex = 2;

            labelSenderPhone.AutoSize = true;
            labelSenderPhone.Location = new Point( 6, 100 );
            labelSenderPhone.Name = "labelSenderPhone";
            labelSenderPhone.Size = new Size( 41, 13 );
            labelSenderPhone.Text = "Phone:";

            textBoxSenderPhone.Location = new Point( 84, 97 );
            textBoxSenderPhone.Name = "textBoxSenderPhone";
            textBoxSenderPhone.Size = new Size( 270, 20 );
            textBoxSenderPhone.TabIndex = 3;

            labelSenderCSID.AutoSize = true;
            labelSenderCSID.Location = new Point( 6, 126 );
            labelSenderCSID.Name = "labelSenderCSID";
            labelSenderCSID.Size = new Size( 35, 13 );
            labelSenderCSID.Text = "CSID:";

            textBoxSenderCSID.Location = new Point( 84, 123 );
            textBoxSenderCSID.Name = "textBoxSenderCSID";
            textBoxSenderCSID.Size = new Size( 270, 20 );
            textBoxSenderCSID.TabIndex = 4;

            groupBoxSender.Controls.Add( labelSenderCompany );
            groupBoxSender.Controls.Add( textBoxSenderCompany );
            groupBoxSender.Controls.Add( labelSenderName );
            groupBoxSender.Controls.Add( textBoxSenderName );
            groupBoxSender.Controls.Add( labelSenderFax );
            groupBoxSender.Controls.Add( textBoxSenderFax );
            groupBoxSender.Controls.Add( labelSenderPhone );
            groupBoxSender.Controls.Add( textBoxSenderPhone );
            groupBoxSender.Controls.Add( labelSenderCSID );
            groupBoxSender.Controls.Add( textBoxSenderCSID );
            groupBoxSender.Location = new Point( 12, 220 );
            groupBoxSender.Name = "groupBoxSender";
            groupBoxSender.Size = new Size( 360, 152 );
            groupBoxSender.TabIndex = 4;
            groupBoxSender.TabStop = false;
            groupBoxSender.Text = "Sender";

            buttonOk.Location = new Point( 216, 384 );
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size( 75, 23 );
            buttonOk.TabIndex = 5;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler( buttonOk_Click );

            buttonCancel.Location = new Point( 297, 384 );
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size( 75, 23 );
            buttonCancel.TabIndex = 6;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler( buttonCancel_Click );

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size( 384, 419 );
            Controls.Add( checkBoxIncludeCoverPage );
            Controls.Add( labelCoverPageName );
            Controls.Add( textBoxCoverPageName );
            Controls.Add( labelSubject );
            Controls.Add( textBoxSubject );
            Controls.Add( labelBody );
            Controls.Add( textBoxBody );
            Controls.Add( groupBoxSender );
            Controls.Add( buttonOk );
            Controls.Add( buttonCancel );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CoverPageHtml";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Cover Page";
            FormClosing += new FormClosingEventHandler( CoverPageHtml_FormClosing );
            groupBoxSender.ResumeLayout( false );
            groupBoxSender.PerformLayout();
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
