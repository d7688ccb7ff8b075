/*
 * Data shapes shared by a small HTTP server and a native survey interviewer. END_SURVEY_RESULT,
 * EmailAlertForMarshall and SURVEY_DATA match native C structures field for field, and hold
 * unmanaged string and byte pointers that are read through the Marshal class. HTTPRequestStruct
 * and HTTPResponseStruct carry a parsed request and a response being built. RState names the
 * stages of request parsing, and RespState names the status codes. InterviewerCodes lists the
 * numeric results of interviewer navigation and error events.
 */
using System;
using System.Collections;
using System.IO;
using SymeMex;
using System.Runtime.InteropServices;

namespace WebServer
{
    /// <summary>
    /// Native result block. Each IntPtr points to unmanaged data, and m_pEmailAlerts points to
    /// m_NumEmailAlerts consecutive EmailAlertForMarshall records. Field order must match the
    /// native struct exactly.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct END_SURVEY_RESULT
    {
        /// <summary>
        /// SysUInt gives each pointer the native pointer width, 4 bytes in a 32-bit process and 8
        /// in a 64-bit one, so the struct size depends on process bitness.
        /// </summary>
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_EmailMsg; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_RdfData; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_SeededData; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_PanelData; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_TextFile; // pointer to string

        /// <summary>
        /// I4 keeps the count at 32 bits on every platform. In a 64-bit process, sequential layout
        /// pads it so the next pointer stays 8-byte aligned.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int m_NumEmailAlerts;
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_pEmailAlerts; // pointer to EmailAlert[]
    }

    // This is what is embedded in the END_SURVEY_RESULT
    // C#s equiv to C's char* is an IntPtr.
    [Serializable]
    public struct EmailAlertForMarshall
    {
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_Address; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_Subject; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_Body; // pointer to string
        /// <summary>
        /// UnmanagedType.Bool marshals as a 4-byte Win32 BOOL, not a 1-byte C bool.
        /// </summary>
        [MarshalAs(UnmanagedType.Bool)]
        public bool m_IsHtml;
    }

    /// <summary>
    /// Fields follow RState's parsing stages. BodySize gives the number of bytes expected in
    /// BodyData.
    /// </summary>
    public struct HTTPRequestStruct
    {
        public string Method;
        public string URL;
        public string Version;
        public Hashtable Args;
        public bool Execute;
        public Hashtable Headers;
        public int BodySize;
        public byte[] BodyData;
    }

    /// <summary>
    /// status is a plain int, so RespState values need a cast when assigned to it.
    /// </summary>
    public struct HTTPResponseStruct
    {
        public int status;
        public string version;
        public Hashtable Headers;
        public int BodySize;
        public byte[] BodyData;
        public FileStream fs;
    }

    /// <summary>
    /// Stages follow the layout of an HTTP request: the request line (method, URL with parameter
    /// name and value pairs, version), then header key and value pairs, then the body, then OK.
    /// Values run from 0 to 8.
    /// </summary>
    enum RState
    {
        METHOD,
        URL,
        URLPARM,
        URLVALUE,
        VERSION,
        HEADERKEY,
        HEADERVALUE,
        BODY,
        OK
    };

    /// <summary>
    /// Values are the standard HTTP status codes. Because each is set explicitly, the out-of-order
    /// declaration does not change any number.
    /// </summary>
    enum RespState
    {
        OK = 200,
        BAD_REQUEST = 400,
        NOT_FOUND = 404,
        Continue = 100,
        Accepted = 202,
        No_Content = 204,
        Found = 302, // "Redirect" historically
        Not_Modified = 304
    };

    // Serves the purpose of C's unsigned char * (pointer == entity which holds address in memory)
    public struct SURVEY_DATA
    {
        /// <summary>
        /// Sequential by default, like every C# struct. All pointer fields use native pointer
        /// width, and the four flags after them are fixed 32-bit ints.
        /// </summary>
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_FileName;  // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_Response;  // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_InterviewerData; // pointer to bytes
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_RawData; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_UserId;  // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_SiteId; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_Password; // pointer to string
        [MarshalAs(UnmanagedType.SysUInt)]
        public IntPtr m_PanelData; // pointer to string
        [MarshalAs(UnmanagedType.I4)]
        public int m_FmsFlags;
        [MarshalAs(UnmanagedType.I4)]
        public int m_ForcedSubmit;
        [MarshalAs(UnmanagedType.I4)]
        public int m_AutoSubmitTimeout;
        /// <summary>
        /// This is an int field, not a bool, so it marshals as a 4-byte integer.
        /// </summary>
        [MarshalAs(UnmanagedType.I4)]
        public int m_bUseSurveySettings;
    };

    /// <summary>
    /// Navigation and error result codes from 20000 to 20030. No constant uses 20026.
    /// </summary>
    public static class InterviewerCodes
    {
        public const int ID_NAVIGATE_BACK = 20000;
        public const int ID_NAVIGATE_RESET = 20001;
        public const int ID_NAVIGATE_NEXT = 20002;
        public const int ID_NAVIGATE_CLOSE = 20003;
        public const int ID_NAVIGATE_SAVE = 20004;
        public const int ID_NAVIGATE_RESET_PAGE = 20005;
        public const int ID_NAVIGATE_PRINT = 20006;
        public const int ID_NAVIGATE_ERROR = 20007;
        public const int ID_NAVIGATE_NO_ACTION = 20008;
        public const int ID_NAVIGATE_QUOTA_FAILED = 20009;
        public const int ID_NAVIGATE_USER_ID = 20010;
        public const int ID_NAVIGATE_SYSTEM_ID = 20011;
        public const int ID_NAVIATE_USER_AND_SYSTEM_IDS = 20012;
        public const int ID_NAVIGATE_LOAD_DATA_FAILED = 20013;
        public const int ID_NAVIGATE_LOAD_RAW_FAILED = 20014;
        public const int ID_NAVIGATE_FILE_NOT_FOUND = 20015;
        public const int ID_NAVIGATE_FILE_TOO_LARGE = 20016;
        public const int ID_NAVIGATE_NOT_A_SURVEY_FILE = 20017;
        public const int ID_NAVIGATE_INVALID_PUBLISH_TYPE = 20018;
        public const int ID_NAVIGATE_OLD_SURVEY = 20019;
        public const int ID_NAVIGATE_QUOTAS_FULL = 20020;
        public const int ID_NAVIGATE_INVALID_QUESTION = 20021;
        public const int ID_NAVIGATE_FATAL_ERROR = 20022;
        public const int ID_NAVIGATE_TRANSFER = 20023;
        public const int ID_NAVIGATE_REDRAW_PAGE = 20024;
        public const int ID_NAVIGATE_DISPLAY_ERROR = 20025;
        public const int ID_NAVIGATE_INTERVIEWER_ID = 20027;
        public const int ID_NAVIGATE_INTERVIEWER_AND_USER_IDS = 20028;
        public const int ID_NAVIGATE_INTERVIEWER_AND_SYSTEM_IDS = 20029;
        public const int ID_NAVIGATE_ALL_THREE_IDS = 20030;
    }
}
