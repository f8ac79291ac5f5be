/*
 * A Windows Forms dialog for choosing a profile from a combo box, driven by a ProfilesPresenter
 * through the IProfilesView members. The presenter supplies the list, reads and sets the
 * selection, shows warnings and closes the form. All of these members go through the combo box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    public class Profiles : Form, IProfilesView
    {
        private ProfilesPresenter presenter;
        private IContainer components;
        private ComboBox comboBoxProfiles;
        private Button buttonOk;
        private Label label1;

        public Profiles()
        {
            presenter = new ProfilesPresenter( this );
            InitializeComponent();
            // Runs only after InitializeComponent, because the view members the presenter calls
            // use controls that are null until then.
            presenter.Initialize();
        }

        public int ProfilesSelectedIndex
        {
            get
            {
                return comboBoxProfiles.SelectedIndex;
            }
            set
            {
                comboBoxProfiles.SelectedIndex = value;
            }
        }

        public string ProfilesSelectedText
        {
            get { return comboBoxProfiles.Text; }
        }


        public int FindProfileIndex()
        {
            // Returns -1 when no item exactly matches the configured profile name.
            return comboBoxProfiles.FindStringExact( ConfigSettings.MAPIProfile );
        }

        public void CloseForm()
        {
            Close();
        }

        public void ShowWarningMessage( String message ) 
        {
            MessageBox.Show( message, "WARNING", MessageBoxButtons.OK, MessageBoxIcon.Warning );
        }

        public void BindProfiles( string[] profileList )
        {
            comboBoxProfiles.DataSource = profileList;
        }

        /// <summary>
        /// buttonOk is also the form's CancelButton, so pressing Escape reaches this handler too.
        /// </summary>
        private void buttonOk_Click( object sender, EventArgs e )
        {
            presenter.Close();
        }

        protected override void Dispose( bool disposing )
        {
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager( typeof( Profiles ) );
            comboBoxProfiles = new ComboBox();
            buttonOk = new Button();
            label1 = new Label();
            SuspendLayout();

            comboBoxProfiles.FormattingEnabled = true;
            comboBoxProfiles.Location = new Point( 88, 6 );
            comboBoxProfiles.Name = "comboBoxProfiles";
            comboBoxProfiles.Size = new Size( 178, 21 );
            comboBoxProfiles.TabIndex = 0;

            buttonOk.DialogResult = DialogResult.Cancel;
            buttonOk.Location = new Point( 88, 48 );
            buttonOk.Name = "buttonOk";
            buttonOk.Size = new Size( 75, 23 );
            buttonOk.TabIndex = 4;
            buttonOk.Text = "Ok";
            buttonOk.UseVisualStyleBackColor = true;
            buttonOk.Click += new EventHandler( buttonOk_Click );

            label1.AutoSize = true;
            label1.Location = new Point( 12, 9 );
            label1.Name = "label1";
            label1.Size = new Size( 70, 13 );
            label1.TabIndex = 5;
            label1.Text = "Profile Name:";

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = buttonOk;
            ClientSize = new Size( 292, 82 );
            Controls.Add( label1 );
            Controls.Add( buttonOk );
            Controls.Add( comboBoxProfiles );
            Icon = (Icon)resources.GetObject( "$this.Icon" );
            Name = "Profiles";
            Text = "Choose Profile";
            ResumeLayout( false );
            PerformLayout();
        }
    }
}
