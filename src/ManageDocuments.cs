/*
 * Shows the documents of one fax as a list beside a page preview, as the view half of
 * ManageDocumentsPresenter. Every user action on the list or buttons goes straight to the
 * presenter. The presenter answers by setting the write-only view properties here (preview image,
 * page labels, button states) and by rebinding the list. The form keeps no logic of its own beyond
 * reading the current selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;
using DropFolderFaxBL;

namespace FenroRix
{
    /// <summary>
    /// Lists the documents of the fax being prepared, removes them (from the caller's collection)
    /// and previews the selected one page by page.
    /// </summary>
    public class ManageDocuments : Form, IManageDocumentsView
    {
        private ManageDocumentsPresenter presenter;
        private ListBox listBoxDocuments;
        private Button buttonRemove;
        private Panel panelPreview;
        private Button buttonPrevious;
        private Button buttonNext;
        private Label labelCurrentPage;
        private Label labelTotalPages;
        private Button buttonOk;
        private Label labelPage;
        private Label labelOf;
        private Collection<string> documentList;

        public ManageDocuments( Collection<string> documents )
        {
            // The presenter exists before the controls, but Initialize runs only after
            // InitializeComponent, because the view properties it may set dereference controls
            // that are null until then.
            presenter = new ManageDocumentsPresenter( this );
            InitializeComponent();
            presenter.Initialize( documents );
        }

        public Collection<string> DocumentList
        {
            get { return documentList; }
            set { documentList = value; }
        }

        public Image PreviewBackgroundImage
        {
            set { panelPreview.BackgroundImage = value; }
        }

        public string CurrentPage
        {
            set { labelCurrentPage.Text = value; }
        }

        public string TotalPages
        {
            set { labelTotalPages.Text = value; }
        }

        public int SelectedDocumentIndex
        {
            // This is -1 when nothing is selected, as with an empty list.
            get { return listBoxDocuments.SelectedIndex; }
        }

        public string SelectedDocumentFileAndPath
        {
            // Needs a selection: with none, SelectedItem is null and this throws, so check
            // SelectedDocumentIndex first.
            get { return ( (TifDocument)listBoxDocuments.SelectedItem ).FileNameAndPath; }
        }

        public bool PreviousEnabled
        {
            set { buttonPrevious.Enabled = value; }
        }

        public bool NextEnabled
        {
            set { buttonNext.Enabled = value; }
        }

        public void BindDocuments( List<TifDocument> list )
        {
            // DisplayMember is set before DataSource so the first binding already shows
            // DisplayName; binding can raise SelectedIndexChanged and so reach
            // presenter.DocumentIndexChanged.
            listBoxDocuments.DisplayMember = "DisplayName";
            listBoxDocuments.DataSource = list;
        }

        public void FormClose()
        {
            Close();
        }

        public void ShowMessage( string message )
        {
            MessageBox.Show( message, "INFORMATIONAL", MessageBoxButtons.OK, MessageBoxIcon.Information );
        }

        private void ManageDocuments_Load( object sender, EventArgs e )
        {
            presenter.FormLoad();
        }

        private void listBoxDocuments_SelectedIndexChanged( object sender, EventArgs e )
        {
            presenter.DocumentIndexChanged();
        }

        private void buttonRemove_Click( object sender, EventArgs e )
        {
            presenter.RemoveDocument();
        }

        private void buttonPrevious_Click( object sender, EventArgs e )
        {
            presenter.Previous();
        }

        private void buttonNext_Click( object sender, EventArgs e )
        {
            presenter.Next();
        }

        private void buttonOk_Click( object sender, EventArgs e )
        {
            presenter.Ok();
        }

        /// <summary>
        /// The four labels read left to right as "Page 2 of 5" once the presenter sets CurrentPage
        /// to 2 and TotalPages to 5; ImageLayout.None draws each page unscaled from the panel's
        /// top-left corner.
        /// </summary>
        private void InitializeComponent()
        {
            listBoxDocuments = new ListBox();
            buttonRemove = new Button();
            panelPreview = new Panel();
            buttonPrevious = new Button();
            buttonNext = new Button();
            labelCurrentPage = new Label();
            labelTotalPages = new Label();
            buttonOk = new Button();
            labelPage = new Label();
            labelOf = new Label();
            SuspendLayout();

            listBoxDocuments.FormattingEnabled = true;
            listBoxDocuments.Location = new Point( 12, 12 );
            listBoxDocuments.Name = "listBoxDocuments";
            listBoxDocuments.Size = new Size( 200, 381 );
            listBoxDocuments.TabIndex = 0;
            listBoxDocuments.SelectedIndexChanged += new EventHandler( listBoxDocuments_SelectedIndexChanged );

            buttonRemove.Location = new Point( 12, 407 );
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Size = new Size( 75, 23 );
            buttonRemove.TabIndex = 1;
            buttonRemove.Text = "Remove";
            buttonRemove.UseVisualStyleBackColor = true;
            buttonRemove.Click += new EventHandler( buttonRemove_Click );

            panelPreview.BackgroundImageLayout = ImageLayout.None;
            panelPreview.BorderStyle = BorderStyle.FixedSingle;
            panelPreview.Location = new Point( 224, 12 );
            panelPreview.Name = "panelPreview";
            panelPreview.Size = new Size( 306, 420 );

            buttonPrevious.Location = new Point( 224, 442 );
            buttonPrevious.Name = "buttonPrevious";
            buttonPrevious.Size = new Size( 75, 23 );
            buttonPrevious.TabIndex = 2;
            buttonPrevious.Text = "Previous";
            buttonPrevious.UseVisualStyleBackColor = true;
            buttonPrevious.Click += new EventHandler( buttonPrevious_Click );

            labelPage.AutoSize = true;
            labelPage.Location = new Point( 315, 447 );
            labelPage.Name = "labelPage";
            labelPage.Size = new Size( 32, 13 );
            labelPage.Text = "Page";

            labelCurrentPage.AutoSize = true;
            labelCurrentPage.Location = new Point( 350, 447 );
            labelCurrentPage.Name = "labelCurrentPage";
            labelCurrentPage.Size = new Size( 13, 13 );

            labelOf.AutoSize = true;
            labelOf.Location = new Point( 372, 447 );
            labelOf.Name = "labelOf";
            labelOf.Size = new Size( 16, 13 );
            labelOf.Text = "of";

            labelTotalPages.AutoSize = true;
            labelTotalPages.Location = new Point( 391, 447 );
            labelTotalPages.Name = "labelTotalPages";
            labelTotalPages.Size = new Size( 13, 13 );

            buttonNext.Location = new Point( 455, 442 );
            buttonNext.Name = "buttonNext";
            buttonNext.Size = new Size( 75, 23 );
            buttonNext.TabIndex = 3;
            buttonNext.Text = "Next";
            buttonNext.UseVisualStyleBackColor = true;
            buttonNext.Click += new EventHandler( buttonNext_Click );

            buttonOk.Location = new Point( 455, 480 );
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size( 75, 23 );
            buttonOk.TabIndex = 4;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler( buttonOk_Click );

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            AcceptButton = buttonOk;
            ClientSize = new Size( 542, 515 );
            Controls.Add( listBoxDocuments );
            Controls.Add( buttonRemove );
            Controls.Add( panelPreview );
            Controls.Add( buttonPrevious );
            Controls.Add( labelPage );
            Controls.Add( labelCurrentPage );
            Controls.Add( labelOf );
            Controls.Add( labelTotalPages );
            Controls.Add( buttonNext );
            Controls.Add( buttonOk );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ManageDocuments";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Manage Documents";
            Load += new EventHandler( ManageDocuments_Load );
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
