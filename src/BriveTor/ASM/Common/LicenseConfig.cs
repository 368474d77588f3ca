/*
 * Holds licensing settings: the license server's address, the installation and license file that
 * apply, and which licensing action to take along with its target servers.
 */
using System;

namespace BriveTor.ASM.Common
{
	public sealed class LicenseConfig
	{
		/// <summary>
		/// Defaults are localhost on port 8079; the other strings start null.
		/// </summary>
		private string _licenseServerName="localhost";
		private int _licenseServerPort=8079;

		private string _installationID;
		private string _licenseFilename;
		
		public LicenseConfig()
		{
		}

		public string LicenseServerName
		{
			get { return _licenseServerName; }
			set { _licenseServerName = value; }
		}

		public int LicenseServerPort
		{
			get { return _licenseServerPort; }
			set { _licenseServerPort = value; }
		}

		public string InstallationID
		{
			get { return _installationID; }
			set { _installationID = value; }
		}

		public string LicenseFilename
		{
			get { return _licenseFilename; }
			set { _licenseFilename = value; }
		}

		/// <summary>
		/// Numbers run from Nothing 0 to AlreadyLicensed 4. The aliases reuse those numbers, so
		/// Evaluation and CreateEvaluation compare equal to AddEvaluationFile.
		/// </summary>
		public enum LicensingAction
		{
			Nothing,
			AddEvaluationFile,
			AddLicenseFile,
			ActivateAgainstPlatinum,
			// the configuration wizard's: the database keeps the license it has (not the action that no page chose)
			AlreadyLicensed,
			// the configuration wizard's names
			None = Nothing,
			Evaluation = AddEvaluationFile,
			CreateEvaluation = AddEvaluationFile,
			LicenseFile = AddLicenseFile,
			CreateLicenseFile = AddLicenseFile,
			GetAutomatically = ActivateAgainstPlatinum,
			UseExistingPlatinum = ActivateAgainstPlatinum
		}

		/// <summary>
		/// Starts as Nothing (0) unless set; PlatinumServerPort likewise starts at 0.
		/// </summary>
		public LicensingAction Action { get; set; }
		public string TargetLicenseServerName { get; set; }
		public string PlatinumServerName { get; set; }
		public int PlatinumServerPort { get; set; }
	}
}
