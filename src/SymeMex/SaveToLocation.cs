/*
 * Asks the user where to save an HTML statistics report, showing a Windows Forms save dialog owned
 * by the WPF main window.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace SymeMex
{
	public class SaveToLocation : ISaveToLocation
	{
		public bool ExportAllData()
		{
			throw new NotSupportedException();
		}

		public bool ExportAllData(string strLocation)
		{
			throw new NotSupportedException();
		}

		public bool GetSaveLocation(out string strLocation)
		{
			throw new NotSupportedException();
		}

		public bool GetStatsFileLocation(out string strLocation)
		{
			strLocation = string.Empty;

			SaveFileDialog dialog = new SaveFileDialog();
			dialog.Filter = "html files (*.html)|*.html|All files (*.*)|*.*";
			dialog.FilterIndex = 1;
			dialog.RestoreDirectory = true;
			// The default name embeds the current local time as yyyyMMddHHmmss, so each export
			// suggests a distinct file name.
			dialog.FileName = "SymeMexStatistics." + DateTime.Now.ToString("yyyyMMddHHmmss") + ".html";
			// The WPF main window's native handle is wrapped in OldWindow so the dialog can use it
			// as owner and stay modal to it.
			var handle = (PresentationSource.FromVisual(System.Windows.Application.Current.MainWindow) as System.Windows.Interop.HwndSource).Handle;

			if (DialogResult.OK != dialog.ShowDialog(new OldWindow(handle)))
			{
				return false;
			}
			strLocation = dialog.FileName;
			// A whitespace-only name is rejected even though the dialog returned OK, and
			// strLocation then still holds that name.
			if (string.IsNullOrWhiteSpace(strLocation))
			{
				return false;
			}
			return true;
		}

		private class OldWindow : IWin32Window
		{
			private IntPtr _handle;
			public OldWindow(IntPtr handle)
			{
				_handle = handle;
			}
			IntPtr System.Windows.Forms.IWin32Window.Handle
			{
				get { return _handle; }
			}
		}
	}
}
