/*
 * Reads and writes the Settings singleton as Settings.xml in the application data folder with
 * XmlSerializer. Load returns null when the file is missing or unreadable, and Settings.Load
 * replaces null with defaults. Save writes Settings.Instance.
 */
using System;
using System.IO;
using System.Xml.Serialization;

namespace SymeMex
{
	public static class SettingsWriter
	{
		public const string __SETTINGS_FILE = "Settings.xml";

		public static bool FileExists()
		{
			return File.Exists(Path.Combine(SolvaTix.AppData.DataFolder, __SETTINGS_FILE));
		}

		public static Settings Load()
		{
			Settings settings = null;
			try
			{
				string strFile = Path.Combine(SolvaTix.AppData.DataFolder, __SETTINGS_FILE);

				if (File.Exists(strFile))
				{
					XmlSerializer ser = new XmlSerializer(typeof(Settings));
					using (var reader = new StreamReader(strFile))
					{
						settings = (Settings)ser.Deserialize(reader);
					}
				}
			}
			catch (Exception e)
			{
				// Any read or parse failure is logged and swallowed, so the caller receives null.
				SolvaTix.Logging.Instance.LogMessage("Exception reading users file: " + e.ToString());
			}
			return settings;
		}

		public static bool Save()
		{
			var folder = SolvaTix.AppData.DataFolder;
			if(!Directory.Exists(folder))
			{
				Directory.CreateDirectory(folder);
			}
			string strFile = Path.Combine(folder, __SETTINGS_FILE);

			// Exceptions from here on are not caught and reach the caller.
			if (File.Exists(strFile))
			{
				File.Delete(strFile);
			}

			XmlSerializer ser = new XmlSerializer(typeof(Settings));
			System.IO.FileStream fs = File.Create(strFile);
			ser.Serialize(fs, Settings.Instance);
			fs.Close();		

			return true;
		}

	}
}
