/*
 * Sends one message through Simple MAPI by copying managed structures into CoTaskMem blocks and
 * passing a pointer to them to MAPISendMail in mapi32.dll. Send fills one file descriptor and one
 * recipient descriptor and marshals each into its own block. It stores those pointers in the
 * message structure and only then marshals the message itself, because the copied message carries
 * the pointers. After the call returns or throws, each block's marshalled strings are released and
 * the three blocks are freed.
 */
using System;
using System.Runtime.InteropServices;

namespace torveTec.wdUtils
{
    /// <summary>
    /// MAPIを使用して、mapi32.dll経由でメールを送信するためのクラス
    /// </summary>
    public class wdMail
    {
        /// <summary>
        /// Simple MAPI entry point: a null session handle lets it open its own session, and it
        /// returns a result code that is zero on success.
        /// </summary>
        [DllImport("mapi32.dll")]
        public static extern int MAPISendMail(IntPtr lhSession, IntPtr ulUIParam, IntPtr lpMessage, uint flFlags, uint ulReserved);

        public const int MAPI_TO = 1; //宛先を入れるフォーム
        public const int MAPI_LOGON_UI = 1; //MAPIログオンを表示する
        public const int MAPI_DIALOG = 8; //送信確認ダイアログを表示
        public const int MAPI_E_FAILURE = 2; //MAPISendMail could not be called

        ///<summary> 
        ///MapiMailMessage 
        ///</summary> 
        /// <remarks> 
        /// MAPI 用構造体です。 
        /// </remarks> 
        internal struct MAPISTRUCT
        {
            /// <summary>
            /// Fields are laid out sequentially, so their order must match the native message
            /// structure field for field, and the LPStr fields are marshalled as ANSI strings.
            /// </summary>
            internal uint reserved;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string subject;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string noteText;

            [MarshalAs(UnmanagedType.LPStr)]
            internal string messageType;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string dateReceived;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string conversationID;
            internal uint flags;
            internal IntPtr originator;
            internal uint recipCount;
            internal IntPtr recips;
            internal uint fileCount;
            internal IntPtr files;
        }

        //MapiRecipDesc
        ///<summary> 
        ///MapiRecipDesc 
        ///</summary> 
        /// <remarks> 
        /// MAPI 用構造体です。 
        /// </remarks> 
        internal struct MAPIRECIPIENT
        {
            internal uint reserved;
            internal uint recipClass;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string name;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string address;
            internal uint eIDSize;
            internal IntPtr entryIDString;
        }

        //MapiFileDesc
        ///<summary> 
        ///MapiFileDesc 
        ///</summary> 
        /// <remarks> 
        /// MAPI 用構造体です。 
        /// </remarks> 
        internal struct MAPIFILE
        {
            internal uint reserved;
            internal uint flags;
            internal uint position;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string path;
            [MarshalAs(UnmanagedType.LPStr)]
            internal string name;
            internal IntPtr type;
        }

        /// <summary>
        /// Returns the Simple MAPI result code, or MAPI_E_FAILURE if the call throws; one recipient
        /// and exactly one attachment are always sent, so file must be a path.
        /// </summary>
        public static int Send(string to, string subject, string body, string file)
        {
            //file name 
            wdMail.MAPIFILE file1 = new wdMail.MAPIFILE();
            file1.reserved = 0;
            file1.flags = 0;
            file1.position = 0;
            file1.path = file;
            file1.name = null;
            file1.type = IntPtr.Zero;


            // Fields not set here stay zero or null, so no message type, date, conversation,
            // originator or flags are sent.
            wdMail.MAPISTRUCT MapiMailMessage = new wdMail.MAPISTRUCT();
            MapiMailMessage.subject = subject;
            MapiMailMessage.noteText = body;

            IntPtr unmanagedFiles1;
            unmanagedFiles1 = Marshal.AllocCoTaskMem(Marshal.SizeOf(file1));
            // fDeleteOld is false because the freshly allocated block holds no earlier strings to
            // free.
            Marshal.StructureToPtr(file1, unmanagedFiles1, false);
            MapiMailMessage.fileCount = 1;
            MapiMailMessage.files = unmanagedFiles1;

            MAPIRECIPIENT messageRecipient = new MAPIRECIPIENT();
            messageRecipient.reserved = 0;
            messageRecipient.recipClass = MAPI_TO;
            messageRecipient.name = to;
            messageRecipient.address = to;
            messageRecipient.eIDSize = 0;
            messageRecipient.entryIDString = IntPtr.Zero;

            IntPtr recipient;
            recipient = Marshal.AllocCoTaskMem(Marshal.SizeOf(messageRecipient));
            Marshal.StructureToPtr(messageRecipient, recipient, false);

            MapiMailMessage.recipCount = 1;
            MapiMailMessage.recips = recipient;
            // Marshalled after files and recips are assigned, since StructureToPtr copies the
            // pointer values as they are at this moment.
            IntPtr message = Marshal.AllocCoTaskMem(Marshal.SizeOf(MapiMailMessage));
            Marshal.StructureToPtr(MapiMailMessage, message, false);

            int mapiResult = 0;
            try
            {
                // The flags combine to 9, so MAPI may show a logon prompt and shows its own send
                // dialog; the zero window handle means there is no parent window.
                mapiResult = wdMail.MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, MAPI_LOGON_UI | MAPI_DIALOG, 0);
            }
            catch
            {
                // Covers exceptions from the interop call, such as mapi32.dll not being found,
                // which would otherwise skip the cleanup below.
                mapiResult = MAPI_E_FAILURE;
            }
            // DestroyStructure releases the strings marshalled by StructureToPtr, which
            // FreeCoTaskMem does not.
            Marshal.DestroyStructure(unmanagedFiles1, typeof(MAPIFILE));
            Marshal.DestroyStructure(recipient, typeof(MAPIRECIPIENT));
            Marshal.DestroyStructure(message, typeof(MAPISTRUCT));
            // Freed only after DestroyStructure, which reads the string pointers stored inside
            // each block.
            Marshal.FreeCoTaskMem(unmanagedFiles1);
            Marshal.FreeCoTaskMem(recipient);
            Marshal.FreeCoTaskMem(message);
            return mapiResult;
        }

    }
}
