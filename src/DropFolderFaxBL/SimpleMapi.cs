/*
 * Sends one message through MAPISendMail. SendMail fills a recipient descriptor and one file
 * descriptor per attachment, copies them into unmanaged memory, makes the call and frees that
 * memory in every case. Body turns the message fields into plain text, and ErrorText turns a
 * result code into readable text. MAPILogon and MAPILogoff let a caller open a session to pass in
 * and close it afterwards.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace DropFolderFaxBL
{
    /// <summary>
    /// Simple MAPI (MAPI32.DLL): sends one message as one mail through the user's mail client.
    /// </summary>
    internal static class SimpleMapi
    {
        /// <summary>
        /// These flags can be OR-ed; for example, MAPI_LOGON_UI | MAPI_DIALOG is 0x9.
        /// </summary>
        internal const uint SUCCESS_SUCCESS = 0;
        internal const uint MAPI_LOGON_UI = 0x1;
        internal const uint MAPI_NEW_SESSION = 0x2;
        internal const uint MAPI_DIALOG = 0x8;
        /// <summary>
        /// RecipClass value for a main recipient; only SendMail uses it.
        /// </summary>
        private const uint MAPI_TO = 1;

        // The names of the Simple MAPI result codes, indexed by code.
        private static readonly string[] errorNames =
        {
            "SUCCESS_SUCCESS", "MAPI_USER_ABORT", "MAPI_E_FAILURE", "MAPI_E_LOGIN_FAILURE",
            "MAPI_E_DISK_FULL", "MAPI_E_INSUFFICIENT_MEMORY", "MAPI_E_ACCESS_DENIED", "MAPI_E_UNKNOWN",
            "MAPI_E_TOO_MANY_SESSIONS", "MAPI_E_TOO_MANY_FILES", "MAPI_E_TOO_MANY_RECIPIENTS",
            "MAPI_E_ATTACHMENT_NOT_FOUND", "MAPI_E_ATTACHMENT_OPEN_FAILURE", "MAPI_E_ATTACHMENT_WRITE_FAILURE",
            "MAPI_E_UNKNOWN_RECIPIENT", "MAPI_E_BAD_RECIPTYPE", "MAPI_E_NO_MESSAGES", "MAPI_E_INVALID_MESSAGE",
            "MAPI_E_TEXT_TOO_LARGE", "MAPI_E_INVALID_SESSION", "MAPI_E_TYPE_NOT_SUPPORTED",
            "MAPI_E_AMBIGUOUS_RECIPIENT", "MAPI_E_MESSAGE_IN_USE", "MAPI_E_NETWORK_FAILURE",
            "MAPI_E_INVALID_EDITFIELDS", "MAPI_E_INVALID_RECIPS", "MAPI_E_NOT_SUPPORTED"
        };

        /// <summary>
        /// The field order and types must match the native structure, because the DLL reads them by
        /// position. As a class it is passed to MAPISendMail as a pointer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public uint Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationID;
            public uint Flags;
            public IntPtr Originator;
            public uint RecipCount;
            public IntPtr Recips;
            public uint FileCount;
            public IntPtr Files;
        }

        /// <summary>
        /// EIDSize and EntryID stay zero here, so the recipient is given only by Name and Address.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public uint Reserved;
            public uint RecipClass;
            public string Name;
            public string Address;
            public uint EIDSize;
            public IntPtr EntryID;
        }

        /// <summary>
        /// SendMail sets only Position and PathName; FileName and FileType stay empty.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public uint Reserved;
            public uint Flags;
            public uint Position;
            public string PathName;
            public string FileName;
            public IntPtr FileType;
        }

        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        internal static extern uint MAPILogon(IntPtr uiParam, string profileName, string password,
            uint flags, uint reserved, out IntPtr session);

        [DllImport("MAPI32.DLL")]
        internal static extern uint MAPILogoff(IntPtr session, IntPtr uiParam, uint flags, uint reserved);

        /// <summary>
        /// Private, so callers go through SendMail, which owns the unmanaged memory.
        /// </summary>
        [DllImport("MAPI32.DLL")]
        private static extern uint MAPISendMail(IntPtr session, IntPtr uiParam, MapiMessage message,
            uint flags, uint reserved);

        /// <summary>
        /// Sends the message as one mail in the session (IntPtr.Zero: none) and returns the MAPI
        /// result. The address is the fax number followed by ServiceUserName; the files are
        /// attachments; every other field goes into the body.
        /// </summary>
        internal static uint SendMail(IntPtr session, IMessage message, uint flags)
        {
            // For example, FaxNumber "15551234567" and ServiceUserName "@x" give
            // "SMTP:15551234567@x", and that address is also the display name when RecipientName
            // is empty.
            string address = message.FaxNumber + message.ServiceUserName;
            MapiRecipDesc recipient = new MapiRecipDesc();
            recipient.RecipClass = MAPI_TO;
            recipient.Name = string.IsNullOrEmpty(message.RecipientName) ? address : message.RecipientName;
            recipient.Address = "SMTP:" + address;

            MapiMessage mail = new MapiMessage();
            mail.Subject = string.IsNullOrEmpty(message.CoverSubject) ? "Fax to " + message.FaxNumber : message.CoverSubject;
            mail.NoteText = Body(message);
            mail.RecipCount = 1;
            mail.Recips = ToNative(new MapiRecipDesc[] { recipient });
            // An empty FileList gives a zero-length array, so FileCount is 0.
            MapiFileDesc[] files = new MapiFileDesc[message.FileList.Count];
            for (int i = 0; i < files.Length; i++)
            {
                files[i].Position = uint.MaxValue; // -1: not placed in the text
                files[i].PathName = message.FileList[i];
            }
            mail.FileCount = (uint)files.Length;
            mail.Files = ToNative(files);
            // The finally block frees the memory even when the call throws.
            try
            {
                return MAPISendMail(session, IntPtr.Zero, mail, flags, 0);
            }
            finally
            {
                // These counts must match what ToNative wrote; otherwise strings leak or unwritten
                // memory is destroyed.
                FreeNative<MapiRecipDesc>(mail.Recips, 1);
                FreeNative<MapiFileDesc>(mail.Files, files.Length);
            }
        }

        /// <summary>
        /// The text for a failed result, e.g. "MAPI_E_ATTACHMENT_NOT_FOUND (11)".
        /// </summary>
        internal static string ErrorText(uint result)
        {
            // Codes from 0 to 26 have names; 27 or more gives, for example, "MAPI error (40)".
            string name = result < errorNames.Length ? errorNames[result] : "MAPI error";
            return string.Format("{0} ({1})", name, result);
        }

        // One "Field: value" line for each field that is set, then the cover text.
        private static string Body(IMessage message)
        {
            StringBuilder body = new StringBuilder();
            AddLine(body, "Recipient", message.RecipientName);
            AddLine(body, "Company", message.RecipientCompany);
            AddLine(body, "Fax Number", message.FaxNumber);
            AddLine(body, "Cover Page", message.CoverName);
            AddLine(body, "Cover Subject", message.CoverSubject);
            AddLine(body, "Reference Id", message.ReferenceId);
            AddLine(body, "PIN", message.ServicePassword);
            // This line is always written, because "Yes" and "No" are never empty.
            AddLine(body, "Test Mode", message.TestModeEnabled ? "Yes" : "No");
            AddLine(body, "Job Expiry", message.JobExpiryDate);
            AddLine(body, "Notification Email", message.EmailNotificationAddress);
            AddLine(body, "Sender Name", message.SenderName);
            AddLine(body, "Sender Company", message.SenderCompany);
            AddLine(body, "Sender Phone", message.SenderPhone);
            AddLine(body, "Sender Fax", message.SenderFax);
            AddLine(body, "Sender CSID", message.SenderCSID);
            // The lines above already end in CRLF, so the extra CRLF puts a blank line before the
            // cover text.
            if (!string.IsNullOrEmpty(message.CoverText))
            {
                body.Append("\r\n").Append(message.CoverText).Append("\r\n");
            }
            return body.ToString();
        }

        private static void AddLine(StringBuilder body, string field, string value)
        {
            if (!string.IsNullOrEmpty(value))
            {
                body.AppendFormat("{0}: {1}\r\n", field, value);
            }
        }

        private static IntPtr ToNative<T>(T[] items)
        {
            int size = Marshal.SizeOf(typeof(T));
            // Even with zero items, at least one element's worth of memory is allocated, so the
            // DLL and FreeNative still get a real block.
            IntPtr native = Marshal.AllocHGlobal(size * Math.Max(items.Length, 1));
            for (int i = 0; i < items.Length; i++)
            {
                // fDeleteOld is false because the block is new and holds no strings to release.
                Marshal.StructureToPtr(items[i], new IntPtr(native.ToInt64() + i * size), false);
            }
            return native;
        }

        private static void FreeNative<T>(IntPtr native, int count)
        {
            int size = Marshal.SizeOf(typeof(T));
            for (int i = 0; i < count; i++)
            {
                // DestroyStructure releases the ANSI string copies that StructureToPtr made for
                // each element, and then the block is freed.
                Marshal.DestroyStructure(new IntPtr(native.ToInt64() + i * size), typeof(T));
            }
            Marshal.FreeHGlobal(native);
        }
    }
}
