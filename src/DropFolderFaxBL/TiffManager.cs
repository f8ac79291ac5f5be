using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace DropFolderFaxBL
{
    /// <summary>
    /// Opens a (multi-page) TIFF for previewing one page at a time.
    /// </summary>
    public class TiffManager : IDisposable
    {
        private Image image;

        public TiffManager(string fileName)
        {
            image = Image.FromFile(fileName);
        }

        /// <summary>
        /// The number of pages in the file.
        /// </summary>
        public int PageNumber
        {
            get { return image.GetFrameCount(FrameDimension.Page); }
        }

        /// <summary>
        /// Makes the zero-based page the one that GetThumbnailImage draws.
        /// </summary>
        public void SetSpecificPage(int pageNumber)
        {
            image.SelectActiveFrame(FrameDimension.Page, pageNumber);
        }

        public Image GetThumbnailImage(int width, int height)
        {
            return image.GetThumbnailImage(width, height, null, IntPtr.Zero);
        }

        public void Dispose()
        {
            image.Dispose();
        }
    }
}
