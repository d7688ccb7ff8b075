namespace SymeMex
{
	/// <summary>
	/// Used for Mobile Manual Transfer and not loaded for each user
	/// </summary>
	public class UserInfo
	{
		/// <summary>
		/// All members are plain auto-properties with no validation.
		/// </summary>
		public string UserName { get; set; } // Encrypted
		public string EncryptedPassword { get; set; }

		public string DeviceId { get; set; }

		public int DeviceWidth { get; set; }

		public string SMAClientVersion { get; set; }
	}
}
