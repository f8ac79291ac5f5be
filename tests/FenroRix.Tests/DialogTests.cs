/*
 * Shows the document manager, the About box and the splash modally, acting on them as a user
 * would. Modal runs the given actions once the dialog is up, and Seen holds window texts. The
 * document test writes two small greyscale TIFFs by hand. Each page has its own shade, so one
 * preview pixel shows which page is being displayed. After every click the test records the listed
 * names, page labels and preview, then compares the whole sequence at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace FenroRix.Tests
{
    /// <summary>
    /// The Send Fax window's Manage Documents dialog, the About box and the splash, each shown
    /// modally and answered as a user would.
    /// </summary>
    public class DialogTests
    {
        private static void Click(Form form, string button)
        {
            Modal.Find<Button>(form, button).PerformClick();
        }

        [Fact]
        public void ManageDocuments_ListsRemovesAndPagesThroughTheSelectedDocument()
        {
            string folder = Path.Combine(Path.GetTempPath(), "FenroRixDialogTests");
            Directory.CreateDirectory(folder);
            string first = Path.Combine(folder, "first.tif");
            string second = Path.Combine(folder, "second.tif");
            // first.tif has three pages shaded 0x20, 0x80 and 0xE0, and second.tif has one page
            // shaded 0x50.
            WriteTiff(first, 0x20, 0x80, 0xE0);
            WriteTiff(second, 0x50);
            Collection<string> documents = new Collection<string> { first, second };

            // Each step records "listed names|page|of|preview shade" of the dialog at that moment.
            List<string> seen = new List<string>();
            Action<Form> record = f =>
            {
                ListBox list = Modal.Find<ListBox>(f, "listBoxDocuments");
                Bitmap preview = (Bitmap)Modal.Find<Panel>(f, "panelPreview").BackgroundImage;
                seen.Add(string.Join(",", list.Items.Cast<DropFolderFaxBL.TifDocument>().Select(d => d.DisplayName))
                    + "|" + Modal.Find<Label>(f, "labelCurrentPage").Text + "|" + Modal.Find<Label>(f, "labelTotalPages").Text
                    + "|" + preview.Size.Width + "x" + preview.Size.Height + ":" + preview.GetPixel(150, 200).R.ToString("X2"));
            };
            ManageDocuments dialog = new ManageDocuments(documents);
            using (new Modal((Action<Form>)(f =>
            {
                record(f);
                // Following the expected list: Previous on page 1 stays on page 1, two Nexts reach
                // page 3, a third Next stays on 3, and Previous returns to 2.
                foreach (string button in new[] { "buttonPrevious", "buttonNext", "buttonNext", "buttonNext", "buttonPrevious" })
                {
                    Click(f, button);
                    record(f);
                }
                // Selecting the second document restarts at page 1 of its single page, shade 0x50.
                Modal.Find<ListBox>(f, "listBoxDocuments").SelectedIndex = 1;
                record(f);
                // Remove drops the selected second document, and the view returns to page 1 of
                // first.tif.
                Click(f, "buttonRemove");
                record(f);
                Click(f, "buttonOk");
            })))
            {
                dialog.ShowDialog();
            }
            Directory.Delete(folder, true);

            Assert.Equal(new[]
            {
                "first.tif,second.tif|1|3|304x418:20",
                "first.tif,second.tif|1|3|304x418:20",
                "first.tif,second.tif|2|3|304x418:80",
                "first.tif,second.tif|3|3|304x418:E0",
                "first.tif,second.tif|3|3|304x418:E0",
                "first.tif,second.tif|2|3|304x418:80",
                "first.tif,second.tif|1|1|304x418:50",
                "first.tif|1|3|304x418:20",
            }, seen);
            // After OK the collection passed to the dialog holds only the remaining document, so
            // the dialog edits it in place.
            Assert.Equal(new[] { first }, documents);
        }

        [Fact]
        public void AboutAndSplash_ShowProductAndVersion()
        {
            using (Modal modal = new Modal("OK"))
            {
                new AboutBox().ShowDialog();
                // The About box's control texts, joined with '|', end with an empty text, hence
                // the trailing bar.
                Assert.Equal("FenroRix|Version 1.0.0.0|About FenroRix|", modal.Seen.Single());
            }

            FenroRixSplash splash = new FenroRixSplash();
            string shown = null;
            // The texts are captured when the splash is first shown, before it closes.
            splash.Shown += (s, e) => shown = string.Join("|", Modal.AllControls(splash).Select(c => c.Text));
            Stopwatch clock = Stopwatch.StartNew();
            using (Timer watchdog = new Timer { Interval = 6000 })
            {
                watchdog.Tick += (s, e) => splash.Close();
                watchdog.Start();
                splash.ShowDialog();
            }
            Assert.Equal("FenroRix|Version 1.0.0.0", shown);
            // The watchdog closes the splash after 6000 ms only if it is still open. The elapsed
            // time must fall between 1500 and 5000 ms, so the splash has to close itself within
            // that window.
            Assert.InRange(clock.ElapsedMilliseconds, 1500, 5000);
        }

        /// <summary>
        /// Writes an uncompressed 8-bit grey TIFF, one page per shade (libgdiplus cannot save
        /// multi-page TIFFs).
        /// </summary>
        private static void WriteTiff(string path, params byte[] shades)
        {
            // Each page is 20x30 pixels of one byte each, 600 bytes.
            const int width = 20, height = 30, size = width * height;
            using (BinaryWriter w = new BinaryWriter(File.Create(path)))
            {
                // "II" marks little-endian byte order, which matches BinaryWriter's output, and 42
                // is the TIFF identifier.
                w.Write((ushort)0x4949);
                w.Write((ushort)42);
                // Each page is its pixels then its directory; the header and each directory point
                // at the next directory.
                w.Write(8u + size);
                for (int page = 0; page < shades.Length; page++)
                {
                    uint start = (uint)w.BaseStream.Position;
                    w.Write(Enumerable.Repeat(shades[page], size).ToArray());
                    // Each entry is a tag, a type (3 is SHORT, 4 is LONG) and a value. The tags
                    // give width, height, 8 bits per sample, no compression, black as zero, the
                    // strip offset, one sample per pixel, rows per strip and the strip's byte
                    // count.
                    uint[,] entries =
                    {
                        { 256, 3, width }, { 257, 3, height }, { 258, 3, 8 }, { 259, 3, 1 }, { 262, 3, 1 },
                        { 273, 4, start }, { 277, 3, 1 }, { 278, 3, height }, { 279, 4, size },
                    };
                    int count = entries.GetLength(0);
                    w.Write((ushort)count);
                    for (int i = 0; i < count; i++)
                    {
                        w.Write((ushort)entries[i, 0]);
                        w.Write((ushort)entries[i, 1]);
                        // Every entry has a count of one. Its value fills the 4-byte field, and
                        // SHORT values sit in the low two bytes because the file is little-endian.
                        w.Write(1u);
                        w.Write(entries[i, 2]);
                    }
                    bool last = page == shades.Length - 1;
                    // The next directory follows this 4-byte pointer and the next page's pixels.
                    // For example, page 0's directory starts at 608 and spans 2 + 9 × 12 = 110
                    // bytes, ending at 718, so the pointer is 718 + 4 + 600 = 1322. The last page
                    // writes 0 to end the chain.
                    w.Write(last ? 0u : (uint)w.BaseStream.Position + 4 + size);
                }
            }
        }
    }
}
