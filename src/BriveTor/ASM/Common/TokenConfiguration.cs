using System;

namespace BriveTor.ASM.Common
{
	/// <summary>
	/// Holds the configuration for a single token
	/// </summary>
    [Serializable]
    public class TokenConfiguration
	{
		public TokenConfiguration()
		{
			// New tokens expire one month after creation, in UTC, matching the UtcNow check made
			// when the file is loaded.
			Expires = DateTime.UtcNow.AddMonths(1);
		}

		public string Token { get; set; }
		/// <summary>
        /// This should the one of the keys in DBConfigurations
		/// </summary>
		public string DBIdentifier { get; set; }
		public DateTime Expires { get; set; }
	}
}
