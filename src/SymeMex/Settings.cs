using System;
using System.Linq;

namespace SymeMex
{
	/// <summary>
	/// Xml serializable Settings class with singleton methods to read/write file
	/// </summary>
	public sealed class Settings
	{
		/// <summary>
		/// Static singleton instance so we dont keep going to the disk
		/// </summary>
		public static Settings Instance { get; private set; } = new Settings();

		/// <summary>
		/// No other class can construct Settings. Instance starts with the defaults below.
		/// </summary>
		private Settings(){}

		// Default Values based on Survey Settings
		#region Settings
		/// <summary>
		/// AutoSyncTime in minutes
		/// </summary>
		
		public int AutoSyncTime { get; set; } = 10;

		/// <summary>
		/// AutoSendResponses bool
		/// </summary>
		
		public bool AutoSendResponses { get; set; } = true;

		/// <summary>
		/// How many forms to wait for before starting synchronise instead of waiting for time.
		/// </summary>
		
		public int SyncNoResponses { get; set; } = 10;

		/// <summary>
		/// Minimum device battery level before sending responses
		/// </summary>
		
		public int BatteryPercent { get; set; } = 10;

		/// <summary>
		/// Is the Kiosk Mode Enabled
		/// </summary>
		
		public bool KioskMode { get; set; }

		/// <summary>
		/// Always Use Survey Settings i.e hide timeout settings
		/// </summary>
		
		public bool UseSurveySettings { get; set; } = true;

		/// <summary>
		/// Is the Idle Timeout Enabled
		/// </summary>
		
		public bool UseIdleTimeout { get; set; }

		/// <summary>
		/// Number of seconds to wait until idle timeout
		/// </summary>
		
		public int IdleTimeout { get; set; } = 10;

		/// <summary>
		/// Should auto submit end the survey
		/// </summary>
		
		public bool SubmitPartial { get; set; }

		/// <summary>
		/// Should the survey be submitted when the auto-submit triggers is completed
		/// </summary>
		public bool AutoSubmitLast { get; set; }

		/// <summary>
		/// Number of seconds to wait until the survey is submitted
		/// </summary>
		
		public int AutoSubmitTime { get; set; } = 10;

		/// <summary>
		/// Should the Submit Message be shown before submitting the survey
		/// </summary>
		
		public SubmitMessage SubmitMessageType { get; set; }

		/// <summary>
		///  Message to be shown before the survey is Submitted
		/// </summary>
		
		public string SubmitMessage { get; set; } = string.Empty;

		/// <summary>
		/// Number of seconds to show before the Timout message before Submitting the survey
		/// Used soley for the message to be shown
		/// </summary>
		
		public int TimeoutMessageTime { get; set; } = 10;

		/// <summary>
		/// Message to be shown before the survey is timeout/submitted
		/// </summary>
		
		public string TimeoutMessage { get; set; } = string.Empty;

		#endregion

		// Default others
		#region Other settings

		/// <summary>
		/// Is Demo Mode Enabled
		/// </summary>
		
		public bool DemoMode { get; set; } = true;

		/// <summary>
		/// Should we sync via SubsServer
		/// </summary>
		
		public bool UseSubsServer { get; set; }

		/// <summary>
		/// Url to connect to
		/// </summary>
		
		public string Url { get; set; } = string.Empty;

		/// <summary>
		/// Url of the subscription directory (RalteRix) used when UseSubsServer is set
		/// </summary>
		
		public string SubsServerUrl { get; set; } = string.Empty;

		/// <summary>
		/// Should we rememeber logged in user and continue after restart
		/// </summary>
		
		public bool RememberMe { get; set; }

		/// <summary>
		/// What is the current active and logged in user
		/// </summary>
		
		public Guid CurrentUser { get; set; } = Guid.Empty;

		/// <summary>
		/// How many days to keep statistics
		/// </summary>
		
		public int StatisticsDays { get; set; } = 14;

		/// <summary>
		/// Should we delete stats on next app restart.
		/// Done so we dont delete statistics during use as this would
		/// make it confusing for users
		/// </summary>
		
		public bool StatsDoDelete { get; set; }

		/// <summary>
		/// Is the Application Timeout Enabled
		/// </summary>
		
		public bool EnableAppTimeout { get; set; } = true;

		#endregion

		#region Load/Save methods
		/// <summary>
		/// Loads settings from disk, or creates new if file cannot be found/loaded
		/// </summary>
		public void Load()
		{
			// Replaces the static instance. References taken before this keep the old object and
			// its values.
			Instance = SettingsWriter.Load();
			if(Instance == null)
			{
				// A missing or unreadable file gives the defaults, with DemoMode on.
				Instance = new Settings();
			}
		}

		/// <summary>
		/// Saves settings to disk
		/// </summary>
		public void Save()
		{
			// Saves Settings.Instance, whichever instance this is called on.
			SettingsWriter.Save();
		}

		/// <summary>
		/// Does the settings config file Exists
		/// </summary>
		/// <returns></returns>
		public bool FileExists()
		{
			return SettingsWriter.FileExists();
		}
		#endregion
	}
}
