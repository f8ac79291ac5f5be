/*
 * Pairs the full path of a file with a display name that can be shown to users.
 */
using System.IO;

namespace DropFolderFaxBL
{
    public class TifDocument
    {
        private string fileNameAndPath;

        public string FileNameAndPath
        {
            get { return fileNameAndPath; }
            set { fileNameAndPath = value; }
        }

        private string displayName;

        public string DisplayName
        {
            get { return displayName; }
            set { displayName = value; }
        }

        public TifDocument(string fileNameAndPath)
        {
            // The display name starts as the file-name part of the path, so C:\in\fax1.tif gives
            // fax1.tif. It can be changed later without changing the path.
            displayName = Path.GetFileName(fileNameAndPath);
            this.fileNameAndPath = fileNameAndPath;
        }
    }
}
