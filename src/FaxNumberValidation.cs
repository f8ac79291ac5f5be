/*
 * Works as the view for FaxNumberValidationPresenter. The presenter is created before
 * InitializeComponent, but Initialize runs only after it, so the number can go into a label that
 * already exists. The Yes and No buttons only forward to presenter.Yes and presenter.No. The
 * answer is read back through AddOneToNumber and DontWarn. Enter acts as Yes and Escape as No,
 * because of AcceptButton and CancelButton.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// Asks whether a domestic fax number that does not start with a 1 should get one.
    /// AddOneToNumber holds the answer; "don't warn me again" turns the check off.
    /// </summary>
    public class FaxNumberValidation : Form, IFaxNumberValidationView
    {
        private FaxNumberValidationPresenter presenter;
        private Label labelFaxNumber;
        private CheckBox checkBoxDontWarn;
        private Button buttonYes;
        private Button buttonNo;
        private Label labelQuestion;
        /// <summary>
        /// Stays false until something sets AddOneToNumber.
        /// </summary>
        private bool addOneToNumber;

        public FaxNumberValidation( string faxNumber )
        {
            presenter = new FaxNumberValidationPresenter( this );
            InitializeComponent();
            presenter.Initialize( faxNumber );
        }

        public bool AddOneToNumber
        {
            get { return addOneToNumber; }
            set { addOneToNumber = value; }
        }

        public bool DontWarn
        {
            get { return checkBoxDontWarn.Checked; }
        }

        public string FaxNumber
        {
            get { return labelFaxNumber.Text; }
            // The number is kept only as the label's text, so reading FaxNumber returns what was
            // shown.
            set { labelFaxNumber.Text = value; }
        }

        public void FormClose()
        {
            Close();
        }

        private void buttonYes_Click( object sender, EventArgs e )
        {
            presenter.Yes();
        }

        private void buttonNo_Click( object sender, EventArgs e )
        {
            presenter.No();
        }

        private void InitializeComponent()
        {
            labelFaxNumber = new Label();
            checkBoxDontWarn = new CheckBox();
            buttonYes = new Button();
            buttonNo = new Button();
            labelQuestion = new Label();
            SuspendLayout();

            labelQuestion.Location = new Point( 12, 9 );
            labelQuestion.Name = "labelQuestion";
            labelQuestion.Size = new Size( 300, 30 );
            labelQuestion.Text = "This fax number does not start with a 1. Add a leading 1 to it?";

            labelFaxNumber.AutoSize = true;
            labelFaxNumber.Font = new Font( Font, FontStyle.Bold );
            labelFaxNumber.Location = new Point( 12, 44 );
            labelFaxNumber.Name = "labelFaxNumber";
            labelFaxNumber.Size = new Size( 0, 13 );

            checkBoxDontWarn.AutoSize = true;
            checkBoxDontWarn.Location = new Point( 12, 68 );
            checkBoxDontWarn.Name = "checkBoxDontWarn";
            checkBoxDontWarn.Size = new Size( 136, 17 );
            checkBoxDontWarn.TabIndex = 2;
            checkBoxDontWarn.Text = "Don't warn me again";
            checkBoxDontWarn.UseVisualStyleBackColor = true;

            buttonYes.Location = new Point( 156, 96 );
            buttonYes.Name = "buttonYes";
            buttonYes.Size = new Size( 75, 23 );
            buttonYes.TabIndex = 0;
            buttonYes.Text = "Yes";
            buttonYes.UseVisualStyleBackColor = true;
            buttonYes.Click += new EventHandler( buttonYes_Click );

            buttonNo.Location = new Point( 237, 96 );
            buttonNo.Name = "buttonNo";
            buttonNo.Size = new Size( 75, 23 );
            buttonNo.TabIndex = 1;
            buttonNo.Text = "No";
            buttonNo.UseVisualStyleBackColor = true;
            buttonNo.Click += new EventHandler( buttonNo_Click );

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            AcceptButton = buttonYes;
            CancelButton = buttonNo;
            ClientSize = new Size( 324, 131 );
            Controls.Add( labelQuestion );
            Controls.Add( labelFaxNumber );
            Controls.Add( checkBoxDontWarn );
            Controls.Add( buttonYes );
            Controls.Add( buttonNo );
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "FaxNumberValidation";
            StartPosition = FormStartPosition.CenterParent;
            Text = "Fax Number";
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
