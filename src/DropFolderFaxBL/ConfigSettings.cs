namespace DropFolderFaxBL
{
    /// <summary>
    /// Values the business layer takes from the program at start.
    /// </summary>
    public static class ConfigSettings
    {
        public static string ApplicationPath { get; set; }

        /// <summary>
        /// Sent with every web service fax, e.g. "P2F1.0.0.0".
        /// </summary>
        public static string SoftwareClientVersion { get; set; }
    }
}
