/*
 * Tracks when the user last released the left mouse button in this thread by installing a Windows
 * mouse hook. InitialiseHook registers MouseHookProc. On each left-button release, that procedure
 * records StartTime and sets Touched, unless IgnoreNext was called first. Other code reads and
 * clears these shared static values, and RemoveHook unregisters the hook.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace SymeMex
{
	public static class MouseHook
	{
		public delegate int HookProc(int nCode, IntPtr wParam, IntPtr lParam);

		static int hHook;
		/// <summary>
		/// Held in a static field so the delegate passed to native code stays reachable and is not
		/// garbage collected while the hook is installed.
		/// </summary>
		static HookProc MouseHookProcedure;

		public const int WH_MOUSE = 7;

		[DllImport("user32.dll", CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		public static extern int SetWindowsHookEx(int idHook, HookProc lpfn,
			IntPtr hInstance, int threadId);

		[DllImport("user32.dll", CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		public static extern bool UnhookWindowsHookEx(int idHook);

		[DllImport("user32.dll", CharSet = CharSet.Auto,
			CallingConvention = CallingConvention.StdCall)]
		public static extern int CallNextHookEx(int idHook, int nCode,
			IntPtr wParam, IntPtr lParam);

		[DllImport("kernel32.dll")]
		static extern int GetCurrentThreadId();

		[StructLayout(LayoutKind.Sequential)]
		public class POINT
		{
			public int x;
			public int y;
		}

		[StructLayout(LayoutKind.Sequential)]
		public class MouseHookStruct
		{
			public POINT pt;
			public int hwnd;
			public int wHitTestCode;
			public int dwExtraInfo;
		}

		const int WM_MOUSEMOVE = 0x200;
		const int WM_LBUTTONDOWN = 0x201;
		const int WM_LBUTTONUP = 0x202;
		const int WM_RBUTTONDOWN = 0x204;
		const int WM_RBUTTONUP = 0x205;

		static bool bIgnoreNext = false;
		static bool bTouched = false;

		public static void InitialiseHook()
		{
			MouseHookProcedure = new HookProc(MouseHookProc);
			// A zero module handle with the current thread id installs a thread-local hook, so
			// only mouse messages for this thread reach the procedure.
			hHook = SetWindowsHookEx(WH_MOUSE,	MouseHookProcedure, IntPtr.Zero, GetCurrentThreadId());
					
			//If SetWindowsHookEx fails.
			if (hHook == 0)
			{
				MessageBox.Show("SetWindowsHookEx Failed");
			}
		}

		public static void RemoveHook()
		{

			if (hHook != 0)
			{
				UnhookWindowsHookEx(hHook);
			}
		}

		public static int MouseHookProc(int nCode, IntPtr wParam, IntPtr lParam)
		{	
			// Negative codes must be passed straight on without any processing.
			if (nCode < 0)
			{
				return CallNextHookEx(hHook, nCode, wParam, lParam);
			}

			if(wParam.ToInt32() == WM_LBUTTONUP)
			{			
				if (!bIgnoreNext)
				{
					ResetStartTime();
					bTouched = true;
				}
				// Cleared on every left-button release, so IgnoreNext skips exactly one release.
				bIgnoreNext = false;
			}
			
			return CallNextHookEx(hHook, nCode, wParam, lParam);
		}

		public static void IgnoreNext()
		{
			bIgnoreNext = true;
		}

		public static long StartTime { get; set; }

		public static bool Touched { get { return bTouched; } set { bTouched = value; } }

		public static void ClearTouched()
		{
			bTouched = false;
		}

		public static void ResetStartTime()
		{
			// Ticks count 100-nanosecond intervals of local time.
			StartTime = System.DateTime.Now.Ticks;
		}
	}

}
