/*
 * Sequential layout mirrors the Win32 MINMAXINFO struct, so it can be marshalled to carry window
 * size limits.
 */
using System.Runtime.InteropServices;

namespace SymeMex
{
    [StructLayout(LayoutKind.Sequential)]
    public struct MINMAXINFO
    {
        public POINT ptReserved;
        public POINT ptMaxSize;
        public POINT ptMaxPosition;
        public POINT ptMinTrackSize;
        public POINT ptMaxTrackSize;
    };
}
