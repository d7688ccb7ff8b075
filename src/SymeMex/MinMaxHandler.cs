/*
 * Hooks the window procedure of a WPF window and rewrites the maximise limits sent before a size
 * or position change. When KioskMode is false, the maximised position and size are set to the
 * monitor's working area, so a borderless maximised window leaves areas outside it uncovered. When
 * KioskMode is true, the structure is written back unchanged and the defaults apply.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Interop;

namespace SymeMex
{
   
    public class MinMaxHandler
    {
        public static bool KioskMode;

        public static void win_SourceInitialized(object sender, EventArgs e)
        {
            // The sender must be a Window; without an HwndSource no hook is added.
            System.Windows.Interop.HwndSource hwndSource = System.Windows.Interop.HwndSource.FromHwnd(new System.Windows.Interop.WindowInteropHelper(sender as Window).Handle);
            if (hwndSource == null)
            {
                return;
            }

            //add a hook
            hwndSource.AddHook(new System.Windows.Interop.HwndSourceHook(WindowProc));
        }

        //window proc
        public static IntPtr WindowProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            switch (msg)
            {
                //WM_GETMINMAXINFO message - sent to a window before its size or position is about to change
                case 0x24:
                    WmGetMinMaxInfo(hwnd, lParam);
                    // Leaving handled false lets WPF's default processing of the message continue
                    // after the structure is adjusted.
                    handled = false; break;
            }
            return IntPtr.Zero;
        }

        public static void WmGetMinMaxInfo(System.IntPtr hwnd, System.IntPtr lParam)
        {
            MINMAXINFO mmi = (MINMAXINFO)System.Runtime.InteropServices.Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));
            Screen scrScreen = Screen.FromHandle(hwnd);
            System.Drawing.Rectangle bounds = scrScreen.Bounds;

            if (!KioskMode)
            {
                System.Drawing.Rectangle workArea = scrScreen.WorkingArea; //get current monitor size

                // The maximised position is relative to the monitor; for example, a 40-high bar at
                // the top gives y = 40, and a monitor whose left edge is at 1920 with an unshifted
                // work area gives x = 0.
                mmi.ptMaxPosition.x = Math.Abs(workArea.Left - bounds.Left); //set position to where the work area is
                mmi.ptMaxPosition.y = Math.Abs(workArea.Top - bounds.Top);

                mmi.ptMaxSize.x = Math.Abs(workArea.Right - workArea.Left); //set size to working area
                mmi.ptMaxSize.y = Math.Abs(workArea.Bottom - workArea.Top);
            }

            // The modified structure is copied back into the message's memory for the system to
            // use.
            Marshal.StructureToPtr(mmi, lParam, true);
        }
    }
}
