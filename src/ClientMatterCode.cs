/*
 * A modal prompt for a client/matter code whose OK click and every close attempt both go to the
 * presenter. FormClosing cancels the close whenever presenter.Close returns true, so the window
 * stays open, even against its title-bar close, until the presenter allows it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// Asks for the client/matter code before sending; the form does not close while the code is
    /// empty.
    /// </summary>
    public class ClientMatterCode : Form, IClientMatterCodeView
    {
        private ClientMatterCodePresenter presenter;
        private TextBox textBoxClientMatterCode;
        private Button buttonOk;
        private Label labelClientMatterCode;

        public ClientMatterCode()
        {
            presenter = new ClientMatterCodePresenter( this );
            InitializeComponent();
            presenter.Initialize();
        }

        public string ClientMatterCodeString
        {
            get { return textBoxClientMatterCode.Text; }
        }

        public void CloseForm()
        {
            Close();
        }

        public void ShowMessage( string message )
        {
            MessageBox.Show( message, "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Warning );
        }

        private void buttonOk_Click( object sender, EventArgs e )
        {
            presenter.Ok();
        }

        private void ClientMatterCode_FormClosing( object sender, FormClosingEventArgs e )
        {
            // Every close passes here, including CloseForm called from presenter.Ok, so
            // presenter.Close must return false for that close to succeed.
            e.Cancel = presenter.Close();
        }

        private void InitializeComponent()
        {
            textBoxClientMatterCode = new TextBox();
            buttonOk = new Button();
            labelClientMatterCode = new Label();
            SuspendLayout();

            labelClientMatterCode.AutoSize = true;
            labelClientMatterCode.Location = new Point( 12, 15 );
            labelClientMatterCode.Name = "labelClientMatterCode";
            labelClientMatterCode.Size = new Size( 100, 13 );
            labelClientMatterCode.Text = "Client/Matter Code:";

            textBoxClientMatterCode.Location = new Point( 118, 12 );
            textBoxClientMatterCode.Name = "textBoxClientMatterCode";
            textBoxClientMatterCode.Size = new Size( 162, 20 );
            textBoxClientMatterCode.TabIndex = 0;

            buttonOk.Location = new Point( 205, 44 );
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size( 75, 23 );
            buttonOk.TabIndex = 1;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler( buttonOk_Click );

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            AcceptButton = buttonOk;
            ClientSize = new Size( 292, 79 );
            Controls.Add( labelClientMatterCode );
            Controls.Add( textBoxClientMatterCode );
            Controls.Add( buttonOk );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ClientMatterCode";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Client/Matter Code";
            FormClosing += new FormClosingEventHandler( ClientMatterCode_FormClosing );
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
