/*
 * Acts as the view for a presenter that sends a merge job one recipient per timer tick. The
 * presenter is built before the controls and given the group file name after them. On load the
 * presenter takes over and calls back through the view's members to start or stop the timer and to
 * write status. A label holds the current recipient's status and a list collects every send
 * result. Closing asks the presenter whether the window may close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FenroRix
{
    /// <summary>
    /// The Send Merge window: splits a printed multi-recipient job and sends one fax per
    /// recipient, one recipient a tick of its timer.
    /// </summary>
    public class SendMerge : Form, ISendMergeView
    {
        private static log4net.ILog log = log4net.LogManager.GetLogger("SendMerge");
        private SendMergePresenter presenter;
        private IContainer components;
        private Label labelRecipientStatus;
        private ListBox listBoxSendStatus;
        private Timer timerMerge;

        public SendMerge(string groupFileName)
        {
            presenter = new SendMergePresenter(this);
            InitializeComponent();
            // Initialize runs only after InitializeComponent, so any view call it makes finds the
            // label, list and timer already created.
            presenter.Initialize(groupFileName);
        }

        public void WriteRecipientStatus(string status)
        {
            labelRecipientStatus.Text = status;
        }

        public void WriteSendStatus(string status)
        {
            listBoxSendStatus.Items.Add(status);
            // Scrolling to the last index keeps the newest result in view once the list holds more
            // lines than fit.
            listBoxSendStatus.TopIndex = listBoxSendStatus.Items.Count - 1;
        }

        public void StartTimer(int interval)
        {
            timerMerge.Interval = interval;
            timerMerge.Start();
        }

        public void StopTimer()
        {
            timerMerge.Stop();
        }

        private void SendMerge_Load(object sender, EventArgs e)
        {
            presenter.Load();
        }

        /// <summary>
        /// A recipient that fails to merge stops the run, so the timer does not repeat the
        /// failure every tick.
        /// </summary>
        private void timerMerge_Tick(object sender, EventArgs e)
        {
            try
            {
                presenter.TimerTick();
            }
            catch (Exception ex)
            {
                log.Error("Merging failed", ex);
                StopTimer();
                // The failure is written after the timer stops, so the message appears once as the
                // final line of the run.
                WriteSendStatus("Merging failed: " + ex.Message);
            }
        }

        private void SendMerge_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Cancel takes the presenter's answer directly: a true result keeps the window open.
            e.Cancel = presenter.Closing();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            labelRecipientStatus = new Label();
            listBoxSendStatus = new ListBox();
            timerMerge = new Timer(components);
            SuspendLayout();

            labelRecipientStatus.AutoSize = true;
            labelRecipientStatus.Location = new Point(12, 9);
            labelRecipientStatus.Name = "labelRecipientStatus";

            listBoxSendStatus.HorizontalScrollbar = true;
            listBoxSendStatus.Location = new Point(12, 32);
            listBoxSendStatus.Name = "listBoxSendStatus";
            listBoxSendStatus.Size = new Size(400, 199);
            listBoxSendStatus.TabIndex = 0;

            timerMerge.Tick += new EventHandler(timerMerge_Tick);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(424, 243);
            Controls.Add(labelRecipientStatus);
            Controls.Add(listBoxSendStatus);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "SendMerge";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Send Merge";
            Load += new EventHandler(SendMerge_Load);
            FormClosing += new FormClosingEventHandler(SendMerge_FormClosing);
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
