/*
 * Reads values, key names and section names from INI files by calling the kernel32 profile-string
 * functions and splitting the returned text on NUL characters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace IniFiles
{
    public static class Read
    {
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW",
              SetLastError = true,
              CharSet = CharSet.Unicode, ExactSpelling = true,
              CallingConvention = CallingConvention.StdCall)]
        private static extern int GetPrivateProfileString(
              string lpAppName,
              string lpKeyName,
              string lpDefault,
              string lpReturnString,
              int nSize,
              string lpFilename);
        
        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileStringW",
              SetLastError = true,
              CharSet = CharSet.Unicode, ExactSpelling = true,
              CallingConvention = CallingConvention.StdCall)]
        private static extern int WritePrivateProfileString(
              string lpAppName,
              string lpKeyName,
              string lpString,
              string lpFilename);
        
        public static string GetIniFileString(
              string iniFile,
              string category,
              string key,
              string defaultValue)
        {
            // A 1024-character string of spaces serves as the receive buffer; the text after the
            // first NUL is leftover padding and is dropped.
            string returnString = new string(' ', 1024);
            GetPrivateProfileString(category, key, 
                defaultValue, returnString, 1024, iniFile);
            return returnString.Split('\0')[0];
        }

        // Returns a list of Keys under a Category
        public static List<string> GetKeys(string iniFile, string category)
        {
            // With a null key, the call fills the buffer with every key name in the section, each
            // ending in NUL, plus one extra NUL after the last name.
            string returnString = new string(' ', 32768);
            GetPrivateProfileString(category, null, null, 
                returnString, 32768, iniFile);
            List<string> result = new 
                List<string>(returnString.Split('\0'));
            // For keys a and b, the buffer splits into "a", "b", an empty string and the trailing
            // padding, so removing the last two entries leaves just a and b.
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }
        
        public static List<string> GetCategories(string iniFile)
        {
            string returnString = new string(' ', 65536);
            // A null section name makes the call list the file's section names in the same
            // NUL-separated layout, which is trimmed the same way below.
            GetPrivateProfileString(null, null, null, 
                returnString, 65536, iniFile);
            List<string> result = new 
                List<string>(returnString.Split('\0'));
            result.RemoveRange(result.Count - 2, 2);
            return result;
        }
    }

}
