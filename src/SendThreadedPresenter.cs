/*
 * Sends a batch of fax messages and reports progress through the view. Initialize either appends
 * one message or adopts a whole list. Load sets the window's visibility from
 * ConfigSettings.DisplaySendDialog and then sends the messages one after another on the calling
 * thread, writing status lines for each. Afterwards, even on failure, it passes every message's
 * file list to Utils.CleanupFiles.
 */
using System;
using System.Collections.Generic;
using DropFolderFaxBL;
using log4net;

namespace FenroRix
{
    public class SendThreadedPresenter
    {
        private ISendThreadedView view;
        private List<IMessage> messageList = new List<IMessage>();
        private static ILog log = LogManager.GetLogger("SendThreadedPresenter"); 

        public SendThreadedPresenter(ISendThreadedView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            this.view = view;
        }

        public void Initialize(IMessage message)
        {
            messageList.Add(message);
        }

        /// <summary>
        /// The caller's list object is kept itself, replacing anything added before, so later
        /// changes to that list show up here.
        /// </summary>
        public void Initialize(List<IMessage> messages)
        {
            messageList = messages;
        }

        public void Load()
        {
            try
            {
                log.DebugFormat(">>> {0}", "SendThreaded_Load");

                if (!ConfigSettings.DisplaySendDialog)
                {
                    view.MinimizeForm();
                    view.HideForm();
                }
                else
                {
                    view.NormalizeForm();
                    view.TopLevelForm = true;
                }
                view.ApplicationDoEvents();
                view.WriteStatus("Submitting faxes");
                
                foreach (IMessage message in messageList)
                {
                    if (!string.IsNullOrEmpty(message.RecipientName))
                    {
                        view.WriteStatus("Name: " + message.RecipientName + " Fax Number: " + message.FaxNumber);
                    }
                    else
                    {
                        view.WriteStatus("Fax Number: " + message.FaxNumber);
                    }

                    // A failure is reported, and the loop moves on to the next message.
                    if (!message.Send())
                    {
                        view.WriteStatus("Fax Failed: " + message.LastError);
                    }
                    else
                    {
                        view.WriteStatus("Submitted");
                        foreach (string jobId in message.JobIdList)
                        {
                            view.WriteStatus("Job Id: " + jobId);
                        }
                    }
                }
                view.WriteStatus("Finished");
            }
            finally
            {
                // This runs even if a send throws, so every message's files reach cleanup.
                // Finished is written only when the loop completes.
                foreach (IMessage message in messageList)
                {
                    Utils.CleanupFiles(message.FileList);
                }

                log.DebugFormat("<<< {0}", "SendThreaded_Load");
            }
        }

        public void Close()
        {
            view.CloseForm();
        }
    }
}
