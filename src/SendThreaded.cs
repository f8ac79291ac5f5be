/*
 * Acts as the view for a presenter that submits either one message or a list of them. Both public
 * constructors chain to the private one, which creates the presenter and the controls before the
 * messages are handed over. The presenter drives the window through the view members: topmost,
 * minimized, normal, hidden, closed, message pumping and status lines. All the sending happens
 * inside the Load handler on the window's own thread, which is why the status list forces its own
 * repaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DropFolderFaxBL;

namespace FenroRix
{
    /// <summary>
    /// The Sending window: it runs on the send thread and submits the messages while it loads,
    /// listing each recipient's result.
    /// </summary>
    public class SendThreaded : Form, ISendThreadedView
    {
        private SendThreadedPresenter presenter;
        private IContainer components;
        private ListBox listBoxStatus;
        private Button buttonClose;

        public SendThreaded(IMessage message)
            : this()
        {
            // this() has already created the presenter and the controls, so Initialize can rely on
            // both.
            presenter.Initialize(message);
        }

        public SendThreaded(List<IMessage> messages)
            : this()
        {
            presenter.Initialize(messages);
        }

        private SendThreaded()
        {
            presenter = new SendThreadedPresenter(this);
            InitializeComponent();
        }

        public bool TopLevelForm
        {
            set { TopMost = value; }
        }

        public void MinimizeForm()
        {
            WindowState = FormWindowState.Minimized;
        }

        public void NormalizeForm()
        {
            WindowState = FormWindowState.Normal;
        }

        public void HideForm()
        {
            Hide();
        }

        public void CloseForm()
        {
            Close();
        }

        /// <summary>
        /// Load does its work without returning to the message loop, so this call lets the window
        /// handle pending messages between steps.
        /// </summary>
        public void ApplicationDoEvents()
        {
            Application.DoEvents();
        }

        public void WriteStatus(string status)
        {
            listBoxStatus.Items.Add(status);
            listBoxStatus.TopIndex = listBoxStatus.Items.Count - 1;
            // Update repaints the list at once, because no idle turn of the message loop occurs
            // between statuses while Load is still running.
            listBoxStatus.Update();
        }

        /// <summary>
        /// A window put away while sending has nobody to close it, so it closes when done.
        /// </summary>
        private void SendThreaded_Load(object sender, EventArgs e)
        {
            presenter.Load();
            if (!ConfigSettings.DisplaySendDialog)
            {
                // Close is called inside Load, so a window configured not to display closes as
                // soon as the presenter's Load returns.
                Close();
            }
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            // The button does not close the form itself; the presenter decides, and it can call
            // back CloseForm.
            presenter.Close();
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
            listBoxStatus = new ListBox();
            buttonClose = new Button();
            SuspendLayout();

            listBoxStatus.HorizontalScrollbar = true;
            listBoxStatus.Location = new Point(12, 12);
            listBoxStatus.Name = "listBoxStatus";
            listBoxStatus.Size = new Size(400, 199);
            listBoxStatus.TabIndex = 0;

            buttonClose.Location = new Point(337, 220);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new Size(75, 23);
            buttonClose.TabIndex = 1;
            buttonClose.Text = "Close";
            buttonClose.Click += new EventHandler(buttonClose_Click);

            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(424, 255);
            Controls.Add(listBoxStatus);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "SendThreaded";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Sending";
            Load += new EventHandler(SendThreaded_Load);
            ResumeLayout(false);
        }
    }
}
