/*
 * Turns one merged print job into a separate fax for each recipient. Initialize stores the group
 * file path and builds shared TIFF encoder settings. Load reads the recipient count from the group
 * file's INI data and starts the view's timer. Each TimerTick handles exactly one recipient: it
 * parses that recipient's fax details and page range, copies those pages from the printed image
 * into a new CCITT Group 4 TIFF, and sends it over the configured transport. Initialize must run
 * before Load, and Load before the first tick.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using DropFolderFaxBL;
using System.IO;
using System.Drawing.Imaging;
using log4net;

namespace FenroRix
{
    public class SendMergePresenter
    {
        private ISendMergeView view;
        private int recipients;
        private int recipient;
        public string groupFileName;
        /// <summary>
        /// The encoder fields are static, so all instances share them and every Initialize call
        /// rebuilds them.
        /// </summary>
        private static ImageCodecInfo imageCodecInfo;
        private static Encoder encoder;
        private static Encoder encoderSaveFlag;
        private static EncoderParameter encoderParameterMultiFrame;
        private static EncoderParameter encoderParameterFrameDimensionPage;
        private static EncoderParameter encoderParameterFlush;
        private static EncoderParameter encoderParameterCompression;
        private static EncoderParameters encoderParametersPage1;
        private static EncoderParameters encoderParametersPageX;
        private static EncoderParameters encoderParametersPageLast;
        private static ILog log = LogManager.GetLogger("SendMergePresenter");

        public SendMergePresenter(ISendMergeView view)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }
            this.view = view;
        }

        /// <summary>
        /// Stores the group file name and prepares the TIFF encoder parameters.
        /// </summary>
        public void Initialize(string groupFileName)
        {
            this.groupFileName = groupFileName;
            // Get the tiff encoder information.
            ImageCodecInfo[] encoders = ImageCodecInfo.GetImageEncoders();
            // If several encoders report image/tiff, the last one listed is kept.
            foreach (ImageCodecInfo ici in encoders)
            {
                if (ici.MimeType == "image/tiff")
                {
                    imageCodecInfo = ici;
                }
            }

            encoderSaveFlag = Encoder.SaveFlag;
            encoder = Encoder.Compression;

            // LIST AS 20
            encoderParameterFlush = new EncoderParameter(encoderSaveFlag, (long)EncoderValue.Flush);
            // LIST AS 23
            encoderParameterFrameDimensionPage = new EncoderParameter(encoderSaveFlag, (long)EncoderValue.FrameDimensionPage);
            // LIST AS 18
            encoderParameterMultiFrame = new EncoderParameter(encoderSaveFlag, (long)EncoderValue.MultiFrame);
            // LIST AS 4
            encoderParameterCompression = new EncoderParameter(encoder, (long)EncoderValue.CompressionCCITT4);

            // There are three parameter sets, all with CCITT Group 4 compression. MultiFrame
            // starts a multi-page file, FrameDimensionPage appends a page, and Flush closes the
            // file after the last page.
            encoderParametersPage1 = new EncoderParameters(2);
            encoderParametersPage1.Param[0] = encoderParameterMultiFrame;
            encoderParametersPage1.Param[1] = encoderParameterCompression;

            encoderParametersPageX = new EncoderParameters(2);
            encoderParametersPageX.Param[0] = encoderParameterFrameDimensionPage;
            encoderParametersPageX.Param[1] = encoderParameterCompression;

            encoderParametersPageLast = new EncoderParameters(2);
            encoderParametersPageLast.Param[0] = encoderParameterFlush;
            encoderParametersPageLast.Param[1] = encoderParameterCompression;
        }

        public void Load()
        {
            // The count comes from the Recipients In Document key; a missing key gives 1, and the
            // value must fit in a 16-bit integer. Recipients are numbered from 1, and that number
            // goes to ParseRecipientFile and into the output file name.
            recipients = Convert.ToInt16(IniFiles.Read.GetIniFileString(groupFileName, "Blice Printer", "Recipients In Document", "1"));
            recipient = 1;
            // Placeholder {1} takes the count and {0} the group file path.
            string mergeInfo = string.Format("Initializing {1} recipients, with {0}", groupFileName, recipients);
            view.WriteRecipientStatus(mergeInfo);
            view.WriteSendStatus(mergeInfo);
            view.StartTimer(10);
        }


        /// <summary>
        /// Processes the current recipient and then advances the counter. With a count of 3,
        /// successive ticks handle recipients 1, 2 and 3, and the third tick stops the timer.
        /// </summary>
        public void TimerTick()
        {
            ParseRecipient parseRecipient = new ParseRecipient();
            parseRecipient.ParseRecipientFile(groupFileName, recipient);
            string mergeInfo = string.Format("Merging {0} of {1}", recipient, recipients);
            view.WriteRecipientStatus(mergeInfo);
            string faxToInformation = string.Format("Processing fax to: {0}", parseRecipient.FaxNumber);
            view.WriteSendStatus(faxToInformation);

            // The message implementation follows the configured transport type; only the EMAPI and
            // web service kinds get extra credentials below.
            IMessage message = MessageFactory.GetMessageInstance(Utils.ConvertToMessageType(ConfigSettings.TransportType));
            message.RecipientName = parseRecipient.RecipientName;
            message.RecipientCompany = parseRecipient.Company;
            message.FaxNumber = parseRecipient.FaxNumber;
            //all c2b faxes expire at 12 hours
            message.JobExpiryDate = DateTime.Now.AddHours(12).ToString("o");  
            message.TestModeEnabled = ConfigSettings.TestModeEnabled;
            if (message is DropFolderFaxBL.EMapiMessage)
            {
                message.ServiceUserName = ConfigSettings.ServiceUserName;
            }
            else if (message is DropFolderFaxBL.WebServiceMessage)
            {
                message.ServiceUserName = ConfigSettings.WebServiceUsername;
                message.ServicePassword = ConfigSettings.WebServicePassword;
                message.ServiceLocation = ConfigSettings.WebServiceUrl;
                message.EmailNotificationAddress = ConfigSettings.WebServiceNotificationEmailAddress;
                ((DropFolderFaxBL.WebServiceMessage)message).IncludeDeliveredImage = ConfigSettings.IncludeDeliveredImageWithNotificationEmail;
            }
            // This is the printed image holding every recipient's pages, named in the same group
            // INI data.
            string imageFile = IniFiles.Read.GetIniFileString(groupFileName, "Print Page Appended", "Image File Name", @"C:\?.?");
            string fileToSend = groupFileName.ToLower();
            // For recipient 3, C:\Jobs\Merge.GRP becomes c:\jobs\mergeR0003.tif. Lowercasing first
            // makes the .grp match case-insensitive, while the inserted R stays uppercase.
            fileToSend = fileToSend.Replace(".grp", string.Format("R{0:0000}.tif", recipient));

            Image img = Image.FromFile(imageFile);
            FrameDimension dimension = new FrameDimension(img.FrameDimensionsList[0]);
            // The image's frame count does not limit the loop, so an iLastPage beyond its frames
            // fails in SelectActiveFrame.
            int iFrame = parseRecipient.iFirstPage;
            Image pageImage = null;
            try
            {
                while (iFrame <= parseRecipient.iLastPage)
                {
                    // select and copy the frame you want
                    MemoryStream ms = new MemoryStream();
                    // Page numbers are 1-based, so page 1 is frame 0. With iFirstPage 4 and
                    // iLastPage 6, frames 3, 4 and 5 become a three-page file.
                    img.SelectActiveFrame(dimension, iFrame - 1);
                    // Each frame is re-encoded alone into memory and then reloaded, giving a
                    // single-page image that can be saved or appended.
                    img.Save(ms, imageCodecInfo, encoderParametersPage1);
                    if (iFrame == parseRecipient.iFirstPage)
                    {
                        // This first page becomes the multi-page target. Its stream stays open
                        // because an image from Image.FromStream needs its stream for as long as
                        // the image lives.
                        pageImage = Image.FromStream(ms);
                        // save the first page
                        pageImage.Save(fileToSend, imageCodecInfo, encoderParametersPage1);
                    }
                    else
                    {
                        Image rotatedImage = Image.FromStream(ms);
                        // The page is appended with FrameDimensionPage, after which the temporary
                        // page image and its stream are released.
                        pageImage.SaveAdd(rotatedImage, encoderParametersPageX);
                        rotatedImage.Dispose();
                        ms.Dispose();
                    }

                    // flush after the last page
                    if (iFrame == parseRecipient.iLastPage)
                    {
                        // Flush completes the multi-page TIFF before the file is attached.
                        pageImage.SaveAdd(encoderParametersPageLast);
                        pageImage.Dispose();
                    }
                    iFrame++;
                }
            }
            finally
            {
                // Released even when a frame fails, so neither image file stays open.
                if (pageImage != null)
                {
                    pageImage.Dispose();
                }
                img.Dispose();
            }
            // The file is attached only after the finally block has released both images.
            message.FileList.Add(fileToSend);
            // A failed send is reported but does not halt the merge; the counter still advances.
            if (!message.Send())
            {
                view.WriteSendStatus("Fax Failed: " + message.LastError);
            }
            else
            {
                foreach (string jobId in message.JobIdList)
                {
                    view.WriteSendStatus("Returned Job Id: " + jobId);
                }
            }
            recipient++;
            if (recipient > recipients)
            {
                // Stopping the timer is the only end condition. Calling Load again resets to
                // recipient 1 and restarts the timer.
                view.StopTimer();
                view.WriteSendStatus("All recipients have completed merging");
            }
        }

        /// <summary>
        /// Always returns false and reads no presenter state.
        /// </summary>
        public bool Closing()
        {
            return false;
        }
    }
}
