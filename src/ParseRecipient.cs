using System;
using System.Collections.Generic;
using System.Linq;

namespace FenroRix
{
    /// <summary>
    /// Holds one recipient's details read from the per-recipient file that sits beside a group
    /// file.
    /// </summary>
    public class ParseRecipient
    {
        public string RecipientName;
        public string Company;
        public string FaxNumber;
        public int iFirstPage = 0;
        public int iLastPage = 0;

        /// <summary>
        /// Parses a given recipient file and sets the values of RecipientName, Company, and FaxNumber accordingly.
        /// </summary>
        /// <param name="sGRPFilename">The name of the group file</param>
        /// <param name="iRecipient">The recipient number</param>
        /// <returns>Returns false if the given recipient file does not exist</returns>
        /// <exception cref="System.ArgumentNullException">The group name is null or empty</exception>
        public bool ParseRecipientFile(string sGRPFilename, int iRecipient)
        {
            // Reset first so a false return or an exception never leaves values from an earlier
            // call.
            RecipientName = string.Empty;
            Company = string.Empty;
            FaxNumber = string.Empty;
            this.iFirstPage = 0;
            this.iLastPage = 0;

            //Get recipient information
            if (String.IsNullOrEmpty(sGRPFilename))
            {
                throw new System.ArgumentNullException("sGRPFilename");
            }

            String sRecptFilename = sGRPFilename.ToLower();
            // Lower-cased so ".GRP" also matches. For example "c:\fax\job.grp" with recipient 7
            // becomes "c:\fax\job0007.txt".
            sRecptFilename = sRecptFilename.Replace(".grp", String.Format("{0:0000}.txt", iRecipient));

            // Get the pairs, if any, we care about...
            string sPairs = IniFiles.Read.GetIniFileString(sRecptFilename, "RecipientData", "Tokens", "");
            if (String.IsNullOrEmpty(sPairs))
            {
                return false;
            }

            // An empty or non-numeric page value makes Convert.ToInt32 throw FormatException.
            this.iFirstPage = Convert.ToInt32(IniFiles.Read.GetIniFileString(sRecptFilename,
                "RecipientData", "Recipient First Page", ""));
            this.iLastPage = Convert.ToInt32(IniFiles.Read.GetIniFileString(sRecptFilename,
                "RecipientData", "Recipient Last Page", ""));

            // anything in file?
            while (sPairs.Contains("%{"))
            {
                // Each "%{" needs a closing "}"; without it iEnd is -1 and Substring throws.
                int iStart = sPairs.IndexOf("%{");
                int iEnd = sPairs.IndexOf("}", iStart + 1);
                String sName = sPairs.Substring(iStart, iEnd - iStart + 1);
                // Removing the token is what moves the loop on.
                sPairs = sPairs.Remove(iStart, iEnd - iStart + 1);
                // Keys match in any case, but values keep their case from sName.
                String lowerName = sName.ToLower();

                if (lowerName.StartsWith("%{recptname:", StringComparison.Ordinal))
                {
                    // 12 is the length of "%{recptname:", and the final 1 drops the "}". For
                    // example "%{RecptName:Ann}" gives "Ann". A repeated key keeps the last value,
                    // and unknown keys are dropped.
                    this.RecipientName = sName.Substring(12, sName.Length - 12 - 1);
                }
                else if (lowerName.StartsWith("%{company:", StringComparison.Ordinal))
                {
                    this.Company = sName.Substring(10, sName.Length - 10 - 1);
                }
                else if (lowerName.StartsWith("%{faxnumber:", StringComparison.Ordinal))
                {
                    this.FaxNumber = sName.Substring(12, sName.Length - 12 - 1);
                }
            }

            return true;
        }
    }
}
