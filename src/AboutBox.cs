/*
 * A fixed-size dialog that shows a title, a product name and a version, all set through string
 * properties by its presenter. The single OK button is both AcceptButton and CancelButton, so
 * Enter, Escape and a click all close it with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// Shows the product name and version.
    /// </summary>
    public class AboutBox : Form, IAboutBoxView
    {
        private AboutBoxPresenter presenter;
        private Label labelProductName;
        private Label labelVersion;
        private Button buttonOk;

        public AboutBox()
        {
            presenter = new AboutBoxPresenter( this );
            InitializeComponent();
            // Initialize runs only after InitializeComponent because the label properties
            // dereference the labels, which are null until then.
            presenter.Initialize();
        }

        public string FormTitle
        {
            get { return Text; }
            set { Text = value; }
        }

        public string ProductNameLabel
        {
            get { return labelProductName.Text; }
            set { labelProductName.Text = value; }
        }

        public string ProductVersionLabel
        {
            get { return labelVersion.Text; }
            set { labelVersion.Text = value; }
        }

        private void InitializeComponent()
        {
            labelProductName = new Label();
            labelVersion = new Label();
            buttonOk = new Button();
            SuspendLayout();

            labelProductName.AutoSize = true;
            labelProductName.Location = new Point( 12, 15 );
            labelProductName.Name = "labelProductName";
            labelProductName.Size = new Size( 0, 13 );

            labelVersion.AutoSize = true;
            labelVersion.Location = new Point( 12, 38 );
            labelVersion.Name = "labelVersion";
            labelVersion.Size = new Size( 0, 13 );

            buttonOk.DialogResult = DialogResult.OK;
            buttonOk.Location = new Point( 185, 64 );
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size( 75, 23 );
            buttonOk.TabIndex = 0;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            AcceptButton = buttonOk;
            CancelButton = buttonOk;
            ClientSize = new Size( 272, 99 );
            Controls.Add( labelProductName );
            Controls.Add( labelVersion );
            Controls.Add( buttonOk );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AboutBox";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
