/*
 * A dialog whose include flag and three text fields the presenter reads and writes through
 * properties. OK and Cancel go to the presenter, which decides when CloseForm runs. CancelledForm
 * is a flag kept for the presenter and its callers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// The simple cover page (Simple Email): whether to include one, its name, subject and body.
    /// </summary>
    public class CoverPage : Form, ICoverPageView
    {
        private CoverPagePresenter presenter;
        private CheckBox checkBoxIncludeCoverPage;
        private TextBox textBoxCoverPageName;
        private TextBox textBoxSubject;
        private TextBox textBoxBody;
        private Button buttonOk;
        private Button buttonCancel;
        private Label labelCoverPageName;
        private Label labelSubject;
        private Label labelBody;
        /// <summary>
        /// Read and written only through CancelledForm; the form never sets it, so a title-bar
        /// close, which bypasses the presenter, leaves whatever value it held.
        /// </summary>
        private bool cancelledForm;

        public CoverPage()
        {
            presenter = new CoverPagePresenter( this );
            InitializeComponent();
            // Called after InitializeComponent because every property reads or writes a control
            // that is null until then.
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

        public string CoverPageBody
        {
            get { return textBoxBody.Text; }
            set { textBoxBody.Text = value; }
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

        private void InitializeComponent()
        {
            checkBoxIncludeCoverPage = new CheckBox();
            textBoxCoverPageName = new TextBox();
            textBoxSubject = new TextBox();
            textBoxBody = new TextBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            labelCoverPageName = new Label();
            labelSubject = new Label();
            labelBody = new Label();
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

            textBoxCoverPageName.Location = new Point( 84, 38 );
            textBoxCoverPageName.Name = "textBoxCoverPageName";
            textBoxCoverPageName.Size = new Size( 288, 20 );
            textBoxCoverPageName.TabIndex = 1;

            labelSubject.AutoSize = true;
            labelSubject.Location = new Point( 12, 67 );
            labelSubject.Name = "labelSubject";
            labelSubject.Size = new Size( 46, 13 );
            labelSubject.Text = "Subject:";

            textBoxSubject.Location = new Point( 84, 64 );
            textBoxSubject.Name = "textBoxSubject";
            textBoxSubject.Size = new Size( 288, 20 );
            textBoxSubject.TabIndex = 2;

            labelBody.AutoSize = true;
            labelBody.Location = new Point( 12, 93 );
            labelBody.Name = "labelBody";
            labelBody.Size = new Size( 34, 13 );
            labelBody.Text = "Body:";

            textBoxBody.AcceptsReturn = true;
            textBoxBody.Location = new Point( 84, 90 );
            textBoxBody.Multiline = true;
            textBoxBody.Name = "textBoxBody";
            textBoxBody.ScrollBars = ScrollBars.Vertical;
            textBoxBody.Size = new Size( 288, 150 );
            textBoxBody.TabIndex = 3;

            buttonOk.Location = new Point( 216, 252 );
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size( 75, 23 );
            buttonOk.TabIndex = 4;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler( buttonOk_Click );

            buttonCancel.Location = new Point( 297, 252 );
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size( 75, 23 );
            buttonCancel.TabIndex = 5;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler( buttonCancel_Click );

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonCancel;
            ClientSize = new Size( 384, 287 );
            Controls.Add( checkBoxIncludeCoverPage );
            Controls.Add( labelCoverPageName );
            Controls.Add( textBoxCoverPageName );
            Controls.Add( labelSubject );
            Controls.Add( textBoxSubject );
            Controls.Add( labelBody );
            Controls.Add( textBoxBody );
            Controls.Add( buttonOk );
            Controls.Add( buttonCancel );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CoverPage";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Cover Page";
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
