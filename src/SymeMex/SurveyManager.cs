/*
 * Sets up the application's data folder at start, lists the available surveys, and migrates data
 * files left by version 4. Initialise copies default files on a fresh install and compares
 * Version.txt with AppData.Version. On a change from a 4.x version, it converts the old settings,
 * users and statistics text files before Settings and users are loaded. GetListSurveys builds
 * entries from the survey and partials folders and orders them with CompareNatural, a digit-aware
 * comparison. The single shared instance is created on first access through Instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using CyveNex;
using SolvaTix;
using SymeMex.Platform;

namespace SymeMex
{
	public class SurveyManager : ISurveyManager
	{
		private static SurveyManager instance;

		/// <summary>
		/// Version 4 file names, read only by the upgrade methods below.
		/// </summary>
		public const string __OLD_SETTINGS_FILE = "Settings.txt";
		public const string __OLD_USERS_FILE = "Users.txt";

		public static SurveyManager Instance
		{
			get
			{
				// Created on first access and reused after that.
				if (instance == null)
				{
					instance = new SurveyManager();
				}
				return instance;
			}
		}

		public void Initialise()
		{
			// Any exception during startup is logged and swallowed, so later steps are skipped but
			// the caller continues.
			try
			{
				Logging.Instance.LogMessage("SurveyManager:Start");

				LogDeviceInfo();

				string strNewVersion = AppData.Version;
				string strDataFolder = AppData.DataFolder;

				Logging.Instance.LogMessage("VERSION:" + strNewVersion);
				Logging.Instance.LogMessage("Data Folder:" + strDataFolder);

				bool bInstall = false;

				if (!Directory.Exists(strDataFolder))
				{
					Logging.Instance.LogMessage("Directory does not exist =" + strDataFolder);
					Directory.CreateDirectory(strDataFolder);
				}
				// A data folder with no subdirectories is treated as a fresh install.
				if (Directory.GetDirectories(strDataFolder).Length == 0)
				{
					bInstall = true;
				}

				if (bInstall)
				{
					// Copy new default configuration files in
					CopyInstallFiles();
				}


				// Runs on every start, whether or not this is an install.
				CopyUpgradeFiles();

				string strVersionFile = Path.Combine(strDataFolder, "Version.txt");

				// Check whats current version number is
				if (!bInstall)
				{
					string strCurrentVersion = "";
					try
					{
						// Get Current Version number
						strCurrentVersion = System.IO.File.ReadAllText(strVersionFile);

						// Drops one leading non-digit, e.g. "v4.2" becomes "4.2", so the "4." test
						// in UpgradeSettings can match. An empty file stays empty.
						if (strCurrentVersion.Length > 0 && !char.IsDigit(strCurrentVersion[0]))
						{
							strCurrentVersion = strCurrentVersion.Remove(0, 1);
						}

					}
					catch (FileNotFoundException)
					{
						// A missing file leaves the old version empty. That differs from any
						// non-empty new version, so the version file is written and
						// UpgradeSettings runs, but it does nothing because an empty string does
						// not start with "4.".
						Logging.Instance.LogMessage("Version file not found");
					}

					if (strCurrentVersion != strNewVersion)
					{
						// Upgrade to new version if we need to
						Logging.Instance.LogMessage("UPGRADE VERSION " + strCurrentVersion + " TO " + strNewVersion + ".");
						System.IO.File.Delete(strVersionFile);
						// Version.txt is written before the upgrade, so a failing upgrade step is
						// not retried on later starts unless the version changes again.
						System.IO.File.WriteAllText(strVersionFile, strNewVersion);

						// UpgradeSettings saves imported values to Settings.xml, which the Load
						// call below reads back into Settings.Instance, so this order matters.
						UpgradeSettings(strCurrentVersion, strNewVersion);
					}
				}

				// Get Current Settings And Users
				Settings.Instance.Load();
				UsersData.Instance.Start();

				if (Settings.Instance.DemoMode)
				{
					Logging.Instance.LogMessage("GetDemoVersion:TRUE");
				}
				else
				{
					Logging.Instance.LogMessage("GetDemoVersion:FALSE");
					// User folders are set up only outside demo mode.
					FolderHelper.SetupUserFolders();
				}

				Logging.Instance.LogMessage("Survey Manager Initialise complete");
			}
			catch (Exception ex)
			{
				Logging.Instance.LogMessage("SURVEY MANAGER INITIALISE:" + ex.ToString());
			}
		}

		/// <summary>
		/// Sorts by display name with CompareNatural, so "Survey 9" comes before "Survey 10".
		/// </summary>
		public List<SurveyData> GetListSurveys()
		{
			// Now get all the primary surveys
			List<SurveyData> listSurveys = GetSurveys(FolderHelper.SurveyFolder);

			if (listSurveys.Count > 0)
			{
				try
				{
					// Sort
					listSurveys.Sort((a, b) => CompareNatural(a.displayname, b.displayname));
				}
				catch (Exception ex)
				{
					// A sorting failure is only logged, and the list is still returned.
					Logging.Instance.LogMessage("Exception while sorting surveys: " + ex);
				}
			}
			return listSurveys;
		}

		/// <summary>
		/// Builds one entry per survey folder name, whether the name comes from the given folder or
		/// from a partials subfolder that holds at least one file. Entry paths are always built
		/// under FolderHelper.SurveyFolder.
		/// </summary>
		public List<SurveyData> GetSurveys(string folder)
		{
			List<SurveyData> listSurveys = new List<SurveyData>();
			// A missing folder yields an empty list.
			if (Directory.Exists(folder))
			{
				if (!Directory.Exists(FolderHelper.PartialsFolder))
				{
					// Created so the GetDirectories call below does not fail on a missing partials
					// folder.
					Directory.CreateDirectory(FolderHelper.PartialsFolder);
				}

				// Check if there are any active or paused surveys
				List<string> dirs = new List<string>(Directory.GetDirectories(folder).Select(Path.GetFileName)
					.Union(Directory.GetDirectories(FolderHelper.PartialsFolder)
					.Where(d => Directory.GetFiles(d).Any()).Select(Path.GetFileName)));
				
				// Union compares bare folder names, so a survey with both a folder and partials
				// appears once.
				foreach (var surveyFolder in dirs)
				{
					try
					{
						if (!surveyFolder.StartsWith("~"))
						{
							bool bHasPartials = Directory.Exists(Path.Combine(FolderHelper.PartialsFolder, surveyFolder)) && Directory.GetFiles(Path.Combine(FolderHelper.PartialsFolder, surveyFolder)).Length > 0;
							bool bIsPaused = FolderHelper.SurveyPaused(Path.Combine(FolderHelper.SurveyFolder, surveyFolder));

							// A paused survey is still listed while it has saved partials.
							if (bHasPartials || !bIsPaused)
							{
								string name = surveyFolder;
								string msf = string.Empty;
								if (Directory.Exists(Path.Combine(FolderHelper.SurveyFolder, surveyFolder)))
								{
									// msf is the first *.msf file found, or null when the folder
									// has none. It stays empty when only a partials folder exists.
									msf = new List<string>(Directory.GetFiles(Path.Combine(FolderHelper.SurveyFolder, surveyFolder), "*.msf")).FirstOrDefault();
									name = FolderHelper.Name(Path.Combine(FolderHelper.SurveyFolder, surveyFolder));
									if (string.IsNullOrWhiteSpace(name))
									{
										name = surveyFolder;
									}
								}
								listSurveys.Add(new SurveyData()
								{
									folder = Path.Combine(FolderHelper.SurveyFolder, surveyFolder),
									name = name,
									displayname = SurveyManager.GetDisplayName(name),
									msf = msf,
									HasPartials = bHasPartials,
								});
							}
						}
					}
					catch(Exception ex)
					{
						// A failure on one folder is logged and that folder is left out, while the
						// rest are still processed.
						Logging.Instance.LogMessage("Exception in GetSurveys: " + ex.Message);
					}
				}
			}
			return listSurveys;
		}

		/// <summary>
		/// Drops a leading case-sensitive "sn", turns underscores into spaces and uppercases the
		/// first character, so "snCustomer_feedback" becomes "Customer feedback". Null or
		/// whitespace input is returned unchanged.
		/// </summary>
		public static string GetDisplayName(string str)
		{
			if (!string.IsNullOrWhiteSpace(str))
			{
				if (str.StartsWith("sn"))
				{
					str = str.Substring(2);
				}
				str = str.Replace('_', ' ');
				str = str[0].ToString().ToUpper() + str.Substring(1);
			}
			return str;
		}

		/// <summary>
		/// True only in demo mode when no surveys are listed. The &amp;&amp; stops GetListSurveys
		/// from reading the disk outside demo mode.
		/// </summary>
		public bool UsePackedSurveys()
		{
			bool result = false;
			if (Settings.Instance.DemoMode && GetListSurveys().Count == 0)
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Compares runs of digits by numeric value and other runs by culture, ignoring case, with
		/// a negative result meaning strA sorts first. Any exception, such as from a null argument,
		/// is logged, and the method returns the leading-zero result gathered so far, or 0.
		/// </summary>
		internal static int CompareNatural(string strA, string strB)
		{
			int iA = 0;
			int iB = 0;
			int result = 0;
			try
			{
				while (iA < strA.Length && iB < strB.Length)
				{
					bool aDigit = Char.IsDigit(strA, iA);
					bool bDigit = Char.IsDigit(strB, iB);
					if (aDigit != bDigit)
					{
						// When the strings differ in kind at their very first character, the whole
						// strings are compared by culture, so "10abc" against "abc" is an ordinary
						// text comparison.
						if (iA == 0 && iB == 0)
						{
							return string.Compare(strA, strB, StringComparison.CurrentCultureIgnoreCase);
						}
						// Past the first character, a digit sorts before a non-digit at the same
						// position.
						return aDigit ? -1 : 1;
					}

					if (!aDigit && !bDigit)
					{
						// Each non-digit run extends to its next digit or end. For "ab12" against
						// "ab7", both runs are "ab" and compare equal, which moves both indexes to
						// the digits.
						int aEnd = iA + 1;
						while (aEnd < strA.Length && !Char.IsDigit(strA, aEnd))
							++aEnd;

						int bEnd = iB + 1;
						while (bEnd < strB.Length && !Char.IsDigit(strB, bEnd))
							++bEnd;

						int cmp = string.Compare(strA.Substring(iA, aEnd - iA), strB.Substring(iB, bEnd - iB), StringComparison.CurrentCultureIgnoreCase);
						if (cmp != 0)
							return cmp;

						iA = aEnd;
						iB = bEnd;
					}
					else
					{
						// Leading zeros are skipped. An all-zero run such as "00" leaves the flag
						// false and the index past the zeros.
						bool nonZeroA = false;
						bool nonZeroB = false;
						do
						{
							if (strA[iA] != '0') nonZeroA = true;
							else iA++;
						} while (!nonZeroA && iA < strA.Length && Char.IsDigit(strA, iA));

						do
						{
							if (strB[iB] != '0') nonZeroB = true;
							else iB++;
						} while (!nonZeroB && iB < strB.Length && Char.IsDigit(strB[iB]));

						// A zero value sorts before any non-zero value, so "a0" comes before "a5".
						if (nonZeroA != nonZeroB)
							return nonZeroA ? 1 : -1;

						if (nonZeroA && nonZeroB)
						{
							int cmp = 0;
							// The single & evaluates both sides, so aDigit and bDigit are both
							// updated even when one string runs out of digits.
							while ((aDigit = iA < strA.Length && Char.IsDigit(strA[iA])) &
								   (bDigit = iB < strB.Length && Char.IsDigit(strB[iB])))
							{
								// Only the first differing digit is kept, and it decides only
								// between runs of equal length. For "a10" against "a9" it gives
								// -1, but the longer run returns 1 below.
								if (strA[iA] != strB[iB] && cmp == 0)
									cmp = strA[iA] < strB[iB] ? -1 : 1;

								iA++;
								iB++;
							}
							// The run that still has digits is longer and therefore larger.
							if (aDigit != bDigit)
								return aDigit ? 1 : -1;

							if (cmp != 0)
								return cmp;
						}
						// Equal values with different leading zeros set a tie-breaker that is used
						// only if nothing else differs. For "a007" against "a7", iA ends at 4 and
						// iB at 2, giving -1.
						if (iA != iB && result == 0)
							result = iA > iB ? -1 : 1;
					}
				}

				// Text left over after the other string is used up makes its string larger, so
				// "a1x" against "a1" returns 1.
				if (iA < strA.Length || iB < strB.Length)
					return iA < strA.Length ? 1 : -1;

			}
			catch (Exception ex)
			{
				Logging.Instance.LogMessage("Exception: Failed to compare: " + strA + ", " + strB + ": " + ex.ToString());
			}

			if (result != 0)
				return result;

			return 0;
		}

		/// <summary>
		/// Empty here, and a subclass can override it to log device details at startup.
		/// </summary>
		public virtual void LogDeviceInfo()
		{
		}

		/// <summary>
		/// Copies an asset through a fixed-size buffer into fileto. With bOnlyIfNotExist true an
		/// existing target is kept; otherwise it is replaced.
		/// </summary>
		public virtual void CopyAssetFile(string strfile, string fileto, bool bOnlyIfNotExist)
		{
			if (!File.Exists(fileto) || !bOnlyIfNotExist)
			{
				byte[] buffer = new byte[Constants.BUFFER_SIZE];
				using (Stream input = AssetManager.Open(strfile))
				{
					// The asset is opened before the old target is deleted, so a missing asset
					// throws while the existing file is still in place.
					if (File.Exists(fileto))
					{
						File.Delete(fileto);
					}
					using (BinaryWriter writer = new BinaryWriter(File.Open(fileto, FileMode.Create)))
					{
						int iRead;
						do
						{
							iRead = input.Read(buffer, 0, Constants.BUFFER_SIZE);
							writer.Write(buffer, 0, iRead);
						} while (iRead > 0);
					}
				}
			}
		}

		/// <summary>
		/// Returns false and logs the error if any copy throws.
		/// </summary>
		public virtual bool CopyInstallFiles()
		{
			bool bRetVal = false;
			try
			{
				string strFilePath = string.Empty;

				// Settings config file
				strFilePath = Path.Combine(AppData.DataFolder, SettingsWriter.__SETTINGS_FILE);
				CopyAssetFile(SettingsWriter.__SETTINGS_FILE, strFilePath, true);

				// Initialise calls this before Settings.Instance.Load, so DemoMode here is the
				// in-memory value, which is true on a fresh instance.
				if (AppData.Platform == DeviceType.Android && Settings.Instance.DemoMode)
				{
					FolderHelper.CopyAssetToData("DemoSurveys/DemoSurvey1", "DemoSurveys/DemoSurvey1");
					FolderHelper.CopyAssetToData("DemoSurveys/DemoSurvey2", "DemoSurveys/DemoSurvey2");
				}

				bRetVal = true;
			}
			catch (Exception ex)
			{
				Logging.Instance.LogMessage("Exception while copying new files: " + ex.ToString());
				bRetVal = false;
			}

			return bRetVal;
		}

		/// <summary>
		/// Converts the settings, users and statistics text files in that order. Each step catches
		/// its own errors, so one failing does not stop the next.
		/// </summary>
		void UpgradeSettings(string oldVersion, string newVersion)
		{
			// Only upgrade if we are upgrading from 4.x
			if (oldVersion.StartsWith("4."))
			{
				UpgradeSettingsFile();
				UpgradeUsersFile();
				UpgradeStatsFile();
			}
		}

		/// <summary>
		/// Runs on every Initialise. On Android it copies the help, about and statistics web pages
		/// into the data folder; elsewhere it only returns true.
		/// </summary>
		public bool CopyUpgradeFiles()
		{
			bool bRetVal = false;
			try
			{
				bRetVal = true;

				if (AppData.Platform == DeviceType.Android)
				{
					FolderHelper.CopyAssetToData("WebPages/Help", "WebPages/Help");
					FolderHelper.CopyAssetToData("WebPages/About", "WebPages/About");
					FolderHelper.CopyAssetToData("WebPages/Statistics", "WebPages/Statistics");
				}
			}
			catch (Exception ex)
			{
				Logging.Instance.LogMessage("Exception while copying new files: " + ex.ToString());
				bRetVal = false;
			}

			return bRetVal;
		}

		#region Upgrade from v4

		/// <summary>
		/// Upgrades settings file for v5
		/// </summary>
		void UpgradeSettingsFile()
		{
			try
			{
				// Only Upgrade once
				// So test if settings.txt is there and settings backup is not
				var settingsFile = Path.Combine(AppData.DataFolder, __OLD_SETTINGS_FILE);
				var backupSettingsFile = Path.Combine(AppData.DataFolder, "SettingsBackup.txt");
				if(File.Exists(settingsFile) && !File.Exists(backupSettingsFile))
				{
					// Import old settings into Settings
					var dict = ReadOldSettingsFile(settingsFile); // Read Data
					// ImportSettings saves Settings.Instance itself, so the backup copy and delete
					// below happen only after that save succeeds.
					ImportSettings(dict); // Import to new Settings

					// Save old settings file as a backup
					File.Copy(settingsFile, backupSettingsFile);

					// Delete old settings file
					File.Delete(settingsFile);
				}

			}
			catch(Exception ex)
			{
				Logging.Instance.LogMessage("Exception upgrading Settings file: " + ex.ToString());
			}
		}

		/// <summary>
		/// Parses "KEY:VALUE" lines, rejoining text after the first colon, so "a:b:c" gives key "a"
		/// and value "b:c". Lines without a colon are skipped, and a read failure returns whatever
		/// was parsed so far.
		/// </summary>
		static Dictionary<string, string> ReadOldSettingsFile(string strFile)
		{
			var dict = new Dictionary<string, string>();
			try
			{
				string strData = string.Empty;
				using (StreamReader reader = new StreamReader(strFile))
				{
					strData = reader.ReadToEnd();
				}
				Logging.Instance.LogMessage("Settings data:" + strData);

				// Normalising the platform newline to "\n" lets one split handle every line, and
				// stray "\r" characters are removed from keys and values below.
				strData = strData.Replace(Environment.NewLine, "\n");
				string[] items = strData.Split(new char[] { '\n' });

				foreach (string item in items)
				{
					string[] parts = item.Split(new char[] { ':' });
					if (parts.Length >= 2)
					{
						// Join incase it has been split
						StringBuilder sb = new StringBuilder();
						sb.Append(parts[1]);
						for (int i = 2; i < parts.Length; i++)
						{
							//Put colon back incase it has been split
							sb.Append(":");
							sb.Append(parts[i]);
						}

						// An entry under the same raw key is removed first, so a repeated line
						// replaces the earlier value.
						if (dict.ContainsKey(parts[0]))
						{
							dict.Remove(parts[0]);
						}
						string KEY = parts[0];
						KEY = KEY.Replace("\r", string.Empty);
						KEY = KEY.Replace("\n", string.Empty);

						string VALUE = sb.ToString();
						VALUE = VALUE.Replace("\r", string.Empty);
						VALUE = VALUE.Replace("\n", string.Empty);
						dict.Add(KEY, VALUE);
					}
				}
			}
			catch (Exception ex)
			{
				Logging.Instance.LogMessage("UpgradeSettings: Exception reading v4 Settings.txt file: " + ex.ToString());
			}
			return dict;
		}

		/// <summary>
		/// Maps each known v4 key onto Settings.Instance and ignores unknown keys. Flags are true
		/// only for the exact text "YES", except USESUBSSERVER, which needs "True", and
		/// DISABLEAPPTIMEOUT, which is inverted.
		/// </summary>
		static void ImportSettings(Dictionary<string, string> Items)
		{
			try
			{
				foreach (KeyValuePair<string, string> keyValuePair in Items)
				{
					switch (keyValuePair.Key)
					{
						case "URL":
						{
							string strUrl = keyValuePair.Value;
							if (strUrl.Contains("//"))
							{
								string strPath = strUrl.Substring(strUrl.IndexOf("//"));
								string strScheme = strUrl.StartsWith("https") ? "https" : "http";
								Settings.Instance.Url = strScheme + ":" + strPath;
							}
							else
							{
								Settings.Instance.Url = strUrl;
							}
							break;
						}
						case "AUTOSUBMITLAST":
						{
							Settings.Instance.AutoSubmitLast = keyValuePair.Value == "YES";
							break;
						}
						case "SUBMITPARTIAL":
						{
							Settings.Instance.SubmitPartial = keyValuePair.Value == "YES";
							break;
						}
						case "AUTOSUBMITTIME":
						{
							int iTime;
							// Unparsable numbers here and in the other time and days keys fall
							// back to 0, not to the property default.
							Settings.Instance.AutoSubmitTime = int.TryParse(keyValuePair.Value, out iTime) ? iTime : 0;
							break;
						}
						case "UPDATETIMER":
						{
							int iTime;
							// v4 stored seconds, and integer division gives minutes, so "900"
							// becomes 15 and "90" becomes 1 before the minimum applies. Unparsable
							// text becomes 600 seconds, which is 10 minutes.
							int t = int.TryParse(keyValuePair.Value, out iTime) ? iTime : 600;
							t = t / 60;
							if (t < Constants.DEFAULT_AUTOSYNC_MIN_TIME)
							{
								t = Constants.DEFAULT_AUTOSYNC_MIN_TIME;
							}
							Settings.Instance.AutoSyncTime = t;
							break;
						}
						case "TIMEOUTMESSAGETIME":
						{
							int iTime;
							Settings.Instance.TimeoutMessageTime = int.TryParse(keyValuePair.Value, out iTime) ? iTime : 0;
							break;
						}
						case "SYNCNORESPONSES":
						{
							int iCount;
							// Values below 10 are raised to 10.
							Settings.Instance.SyncNoResponses = int.TryParse(keyValuePair.Value, out iCount) ? iCount : 10;
							if (Settings.Instance.SyncNoResponses < 10)
							{
								Settings.Instance.SyncNoResponses = 10;
							}
							break;
						}
						case "SYNCBATTERY":
						{
							int iPercent;
							// The battery threshold floors at 50, so "20" becomes 50.
							Settings.Instance.BatteryPercent = int.TryParse(keyValuePair.Value, out iPercent) ? iPercent : 50;
							if (Settings.Instance.BatteryPercent < 50)
							{
								Settings.Instance.BatteryPercent = 50;
							}
							break;
						}
						case "AUTOSENDRESPONSES":
						{
							Settings.Instance.AutoSendResponses = keyValuePair.Value == "YES";
							break;
						}
						case "USESURVEYSETTINGS":
						{
							Settings.Instance.UseSurveySettings = keyValuePair.Value == "YES";
							break;
						}
						case "TIMEOUTONIDLE":
						{
							Settings.Instance.UseIdleTimeout = keyValuePair.Value == "YES" ? true: false;
							break;
						}
						case "TIMEOUTIDLETIME":
						{
							int iTime;
							Settings.Instance.IdleTimeout = int.TryParse(keyValuePair.Value, out iTime) ? iTime : 0;
							break;
						}
						case "DIFFERENTSUBMITMESSAGE":
						{
							// This and HIDESUBMITMESSAGE both set SubmitMessageType, so the last
							// one enumerated wins. A "NO" on either resets it to eDefault.
							Settings.Instance.SubmitMessageType = keyValuePair.Value == "YES" ? SubmitMessage.eCustom: SubmitMessage.eDefault;
							break;
						}
						case "HIDESUBMITMESSAGE":
						{
							Settings.Instance.SubmitMessageType = keyValuePair.Value == "YES" ?  SubmitMessage.eNone : SubmitMessage.eDefault;
							break;
						}
						case "SUBMITMESSAGE":
						{
							Settings.Instance.SubmitMessage = keyValuePair.Value;
							break;
						}
						case "TIMEOUTMESSAGE":
						{
							Settings.Instance.TimeoutMessage = keyValuePair.Value;
							break;
						}
						case "DEMOMODE":
						{
							Settings.Instance.DemoMode = keyValuePair.Value == "YES";
							break;
						}
						case "KIOSKMODE":
						{
							Settings.Instance.KioskMode = keyValuePair.Value == "YES";
							break;
						}
						case "USESUBSSERVER":
						{
							Settings.Instance.UseSubsServer = keyValuePair.Value == "True";
							break;
						}
						case "STATISTICSDAYS":
						{
							int iTime;
							Settings.Instance.StatisticsDays = int.TryParse(keyValuePair.Value, out iTime) ? iTime : 0;
							// StatsDoDelete is set whenever the key is present, even if its value
							// does not parse.
							Settings.Instance.StatsDoDelete = true;
							break;
						}
						case "DISABLEAPPTIMEOUT":
						{
							// Only the exact text "NO" keeps the app timeout enabled; any other
							// value disables it.
							Settings.Instance.EnableAppTimeout = keyValuePair.Value == "NO";
							break;
						}
						default:
						break;
					}
				}
			}
			catch (Exception ex)
			{
				Logging.Instance.LogMessage("UpgradeSettings: Exception importing new settings : " + ex.ToString());
			}
			finally
			{
				// Saving in finally persists whatever entries were applied before an exception.
				Settings.Instance.Save();
			}
		}

		/// <summary>
		/// Upgrades Users file for v5
		/// </summary>
		void UpgradeUsersFile()
		{
			// The backup file marks a finished import, and all users are added before a single
			// save.
			try
			{
				// Only Upgrade once
				// So test if users.txt is there and users backup is not
				var userFile = Path.Combine(AppData.DataFolder, __OLD_USERS_FILE);
				var backupUserFile = Path.Combine(AppData.DataFolder, "UsersBackup.txt");
				if(File.Exists(userFile) && !File.Exists(backupUserFile))
				{
					// Import old users into UsersData
					var users = LoadOldUsers(); // Read Data
					foreach (User user in users)
					{
						// Import to new users file
						UsersData.Instance.AddUser(user, false);
					}
					UsersData.Instance.SaveData(null);

					// Save old users file as a backup
					File.Copy(userFile, backupUserFile);

					// Delete old users file
					File.Delete(userFile);
				}

			}
			catch(Exception ex)
			{
				Logging.Instance.LogMessage("Exception upgrading Users File: " + ex.ToString());
			}
		}

		/// <summary>
		/// Reads comma-separated lines of at least four fields: username, hashed password, user id
		/// and encrypted password, and gives each user a new Guid. Fields five and six set Url and
		/// FromSubsServer only when the sixth parses as a boolean, and fields seven and eight add
		/// certificate data. Shorter lines are skipped, and a missing file gives an empty list.
		/// </summary>
		public List<User> LoadOldUsers()
		{
			List<User> users = new List<User>();
			try
			{
				string strUserFile = Path.Combine(AppData.DataFolder, __OLD_USERS_FILE);
				string strData = string.Empty;

				if (!File.Exists(strUserFile))
				{
					return users;
				}
				using (StreamReader reader = new StreamReader(strUserFile))
				{
					strData = reader.ReadToEnd();
				}
				Logging.Instance.LogMessage("User data length:" + strData.Length);

				strData = strData.Replace(Environment.NewLine, "\n");
				// After the platform newline is normalised, any remaining "\r" is stripped so
				// fields carry no trailing carriage return.
				strData = strData.Replace("\r", string.Empty);
				string[] items = strData.Split(new char[] { '\n' });

				foreach (string item in items)
				{

					// Get Values
					string[] values = item.Split(new char[] { ',' });
					if (values.Length >= 4)
					{
						// Create User object
						var u = new User()
						{
							Id = Guid.NewGuid(),
							Username = values[0],
							HashedPassword = values[1],  // Store in hashed format
							UserId = values[2],
							EncryptedPassword = values[3], // Store in encrypted format
							Url = string.Empty,
							FromSubsServer = null,
							CertificateSerial = string.Empty,
							CertificatePublicKey = string.Empty
						};

						// Get Extra Info if it exists
						if (values.Length >= 6)
						{
							bool bSubs;
							if (Boolean.TryParse(values[5], out bSubs))
							{
								u.FromSubsServer = bSubs;
								u.Url = values[4];
							}
						}

						if (values.Length >= 8)
						{
							u.CertificateSerial = values[6];
							u.CertificatePublicKey = values[7];
						}

						// Add into cached users
						users.Add(u);
					}
				}
			}
			catch (Exception ex)
			{
				Logging.Instance.LogMessage("Upgrade Users: Exception reading old users file: " + ex.ToString());
			}
			return users;
		}


		/// <summary>
		/// Upgrades statistics file for v5
		/// </summary>
		void UpgradeStatsFile()
		{
			try
			{
				// Only Upgrade once
				// So test if Statistics.txt is there and backup is not
				var statsFile = Path.Combine(AppData.DataFolder, "Statistics.txt");
				var backupStatsFile = Path.Combine(AppData.DataFolder, "StatsBackup.txt");
				if(File.Exists(statsFile) && !File.Exists(backupStatsFile))
				{
					// Save old stats file as a backup, before LoadOldStats deletes it
					File.Copy(statsFile, backupStatsFile);

					// Import stats into new file
					var stats = LoadOldStats(); // Read Data
					// This runs even if LoadOldStats stopped early, so only the lines parsed
					// before a bad one are imported.
					StatsFile.Write(stats);

					// Delete old stats file
					File.Delete(statsFile);
				}
			}
			catch(Exception ex)
			{
				Logging.Instance.LogMessage("Exception upgrading Stats File: " + ex.ToString());
			}
		}

		/// <summary>
		/// Each line is "date,time,user,survey,type,count". The date uses the current culture, and
		/// any type other than "C" counts as Uploaded. A bad line stops parsing and keeps the lines
		/// read so far. The file is deleted even on failure.
		/// </summary>
		public List<Statistic> LoadOldStats()
		{
			List<Statistic> stats = new List<Statistic>();
			string strStatsFile = Path.Combine(AppData.DataFolder, "Statistics.txt");
			try
			{
				if (File.Exists(strStatsFile))
				{
					string[] lines = File.ReadAllLines(strStatsFile);

					foreach (string s in lines)
					{
						// A line with fewer than six fields throws on indexing, which ends the
						// loop like any other parse error.
						string[] vals = s.Split(new char[] { ',' });
						Statistic st = new Statistic
						{
							Date = Convert.ToDateTime(vals[0] + " " + vals[1]),
							User = vals[2],
							SurveyName = vals[3],
							Type = vals[4].Trim() == "C" ? StatType.Completed : StatType.Uploaded,
							Count = Convert.ToInt32(vals[5])
						};
						stats.Add(st);
					}
				}
			}
			catch (Exception ex)
			{
				Logging.Instance.LogMessage("LoadOldStats Exception:" + ex.ToString());
			}
			finally // delete old stats file
			{
				// File.Delete ignores a missing file, so this also runs without error when
				// Statistics.txt does not exist.
				File.Delete(strStatsFile);
			}
			return stats;
		}



		#endregion
	}
}
