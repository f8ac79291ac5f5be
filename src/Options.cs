/*
 * A modal dialog for the fax's PIN and reference id. Its text boxes back the Pin and ReferenceId
 * view properties, and its OK and Cancel buttons defer to OptionsPresenter, which sets
 * CancelledForm and closes the form through CloseForm.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// The PIN and reference id of the fax being prepared. The caller sets Pin and ReferenceId,
    /// shows the dialog, and reads them back unless CancelledForm is set.
    /// </summary>
    public class Options : Form, IOptionsView
    {
        private OptionsPresenter presenter;
        private TextBox textBoxPin;
        private TextBox textBoxReferenceId;
        private Button buttonOk;
        private Button buttonCancel;
        private Label labelPin;
        private Label labelReferenceId;
        private bool cancelledForm;

        public Options()
        {
            presenter = new OptionsPresenter( this );
            InitializeComponent();
            // Initialize runs after InitializeComponent so that any view property it sets finds
            // its text box already created.
            presenter.Initialize();
        }

        public string Pin
        {
            // Reads the text box live, so after the dialog closes this returns whatever was last
            // typed.
            get { return textBoxPin.Text; }
            set { textBoxPin.Text = value; }
        }

        public string ReferenceId
        {
            get { return textBoxReferenceId.Text; }
            set { textBoxReferenceId.Text = value; }
        }

        public bool CancelledForm
        {
            get { return cancelledForm; }
            set { cancelledForm = value; }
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

        /// <summary>
        /// AcceptButton and CancelButton make Enter and Esc click OK and Cancel, so the keyboard
        /// takes the same presenter path as the mouse.
        /// </summary>
        private void InitializeComponent()
        {
            textBoxPin = new TextBox();
            textBoxReferenceId = new TextBox();
            buttonOk = new Button();
            buttonCancel = new Button();
            labelPin = new Label();
            labelReferenceId = new Label();
            SuspendLayout();

            labelPin.AutoSize = true;
            labelPin.Location = new Point( 12, 15 );
            labelPin.Name = "labelPin";
            labelPin.Size = new Size( 28, 13 );
            labelPin.Text = "PIN:";

            textBoxPin.Location = new Point( 96, 12 );
            textBoxPin.Name = "textBoxPin";
            textBoxPin.Size = new Size( 180, 20 );
            textBoxPin.TabIndex = 0;

            labelReferenceId.AutoSize = true;
            labelReferenceId.Location = new Point( 12, 41 );
            labelReferenceId.Name = "labelReferenceId";
            labelReferenceId.Size = new Size( 74, 13 );
            labelReferenceId.Text = "Reference ID:";

            textBoxReferenceId.Location = new Point( 96, 38 );
            textBoxReferenceId.Name = "textBoxReferenceId";
            textBoxReferenceId.Size = new Size( 180, 20 );
            textBoxReferenceId.TabIndex = 1;

            buttonOk.Location = new Point( 120, 72 );
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size( 75, 23 );
            buttonOk.TabIndex = 2;
            buttonOk.Text = "OK";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler( buttonOk_Click );

            buttonCancel.Location = new Point( 201, 72 );
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new Size( 75, 23 );
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = "Cancel";
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler( buttonCancel_Click );

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
            ClientSize = new Size( 288, 107 );
            Controls.Add( labelPin );
            Controls.Add( textBoxPin );
            Controls.Add( labelReferenceId );
            Controls.Add( textBoxReferenceId );
            Controls.Add( buttonOk );
            Controls.Add( buttonCancel );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "Options";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Options";
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
