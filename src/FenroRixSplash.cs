/*
 * Shows the product name and version from Utils in a borderless window. The timer starts in Load
 * rather than in the constructor, so the 2000 ms count begins when the window first appears.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// The start-up splash: product name and version, closing itself about two seconds after it
    /// is shown.
    /// </summary>
    public class FenroRixSplash : Form
    {
        private IContainer components;
        private Label labelProductName;
        private Label labelVersion;
        private Timer timerClose;

        public FenroRixSplash()
        {
            InitializeComponent();
            labelProductName.Text = Utils.AssemblyProduct;
            labelVersion.Text = string.Format( "Version {0}", Utils.AssemblyVersion );
        }

        private void FenroRixSplash_Load( object sender, EventArgs e )
        {
            timerClose.Start();
        }

        private void timerClose_Tick( object sender, EventArgs e )
        {
            // The timer is stopped before Close so that Tick fires only once.
            timerClose.Stop();
            Close();
        }

        protected override void Dispose( bool disposing )
        {
            // components owns the timer, so disposing it also releases the timer.
            if ( disposing && components != null )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        private void InitializeComponent()
        {
            components = new Container();
            labelProductName = new Label();
            labelVersion = new Label();
            timerClose = new Timer( components );
            SuspendLayout();

            labelProductName.Font = new Font( Font.FontFamily, 20F, FontStyle.Bold );
            labelProductName.Location = new Point( 12, 30 );
            labelProductName.Name = "labelProductName";
            labelProductName.Size = new Size( 336, 40 );
            labelProductName.TextAlign = ContentAlignment.MiddleCenter;

            labelVersion.Location = new Point( 12, 80 );
            labelVersion.Name = "labelVersion";
            labelVersion.Size = new Size( 336, 20 );
            labelVersion.TextAlign = ContentAlignment.MiddleCenter;

            timerClose.Interval = 2000;
            timerClose.Tick += new EventHandler( timerClose_Tick );

            AutoScaleDimensions = new SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = Color.White;
            ClientSize = new Size( 360, 130 );
            Controls.Add( labelProductName );
            Controls.Add( labelVersion );
            FormBorderStyle = FormBorderStyle.None;
            Name = "FenroRixSplash";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "FenroRix";
            Load += new EventHandler( FenroRixSplash_Load );
            ResumeLayout( false );
        }
    }
}
