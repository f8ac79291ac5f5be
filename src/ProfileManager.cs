/*
 * Reads the names of the current user's Outlook profiles from the registry.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace FenroRix
{
    public static class ProfileManager
    {
        public static string[] GetProfileList()
        {
            List<string> profileLocations = Utils.GetOutlookProfileLocations();
            RegistryKey profilesKey = null;

            // Locations are tried in list order. The first key that opens is used, and no later
            // location is checked.
            foreach (string keyLocation in profileLocations)
            {
                profilesKey = Registry.CurrentUser.OpenSubKey(keyLocation);
                if (profilesKey != null)
                    break;
            }

            if (profilesKey == null)
                throw new Exception("Unable to load profiles registry");

            // The using block disposes the opened key once its subkey names have been read and
            // returned as the profile list.
            using (profilesKey)
            {
                return profilesKey.GetSubKeyNames();
            }
        }
    }
}
