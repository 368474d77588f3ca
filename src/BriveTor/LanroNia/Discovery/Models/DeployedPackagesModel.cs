using System;
using System.Collections.Generic;

using BriveTor.ASM.Common.WebServices;

namespace BriveTor.LanroNia.Discovery.Models
{
	/// <summary>
	/// The packages already deployed (managed) in LanroNia, read from the service and indexed by
	/// name token, manufacturer token and grouping id for matching with discovered applications.
	/// </summary>
	public class DeployedPackagesModel
	{
		ASMMoe _moe;

		public DeployedPackagesModel(string lanronia_base_url, string user_token)
		{
			_moe = new ASMMoe(lanronia_base_url, user_token);

			Packages = new List<TokenizedDeployedPackage>();
			// Token keys match regardless of case; grouping ids must match exactly.
			PackagesByNameToken = new Dictionary<string, List<TokenizedDeployedPackage>>(StringComparer.OrdinalIgnoreCase);
			PackagesByManufacturerToken = new Dictionary<string, List<TokenizedDeployedPackage>>(StringComparer.OrdinalIgnoreCase);
			PackagesByGroupingId = new Dictionary<Guid, List<TokenizedDeployedPackage>>();
		}

		/// <summary>
		/// Reads all of the deployed packages from the service.
		/// </summary>
		public void Retrieve()
		{
			// Clearing all four collections keeps the indexes consistent with Packages, so
			// Retrieve can be called again to rebuild them.
			Packages.Clear();
			PackagesByNameToken.Clear();
			PackagesByManufacturerToken.Clear();
			PackagesByGroupingId.Clear();

			foreach (DeployedPackage package in _moe.GetDeployedPackages())
			{
				var pkg = new TokenizedDeployedPackage(package);
				Packages.Add(pkg);

				// Add appends without checking, so a package whose tokens repeat appears more than
				// once in the same list.
				foreach (var name_token in pkg.TokenizedName)
				{
					Add(PackagesByNameToken, name_token, pkg);
				}

				foreach (var manufacturer_token in pkg.TokenizedManufacturer)
				{
					Add(PackagesByManufacturerToken, manufacturer_token, pkg);
				}

				// Packages without a GroupingId appear only in the token indexes.
				if (package.GroupingId.HasValue)
				{
					Add(PackagesByGroupingId, package.GroupingId.Value, pkg);
				}
			}
		}

		private static void Add<K>(Dictionary<K, List<TokenizedDeployedPackage>> dict, K key, TokenizedDeployedPackage pkg)
		{
			List<TokenizedDeployedPackage> pkgs;

			if (!dict.TryGetValue(key, out pkgs))
			{
				pkgs = new List<TokenizedDeployedPackage>();
				dict[key] = pkgs;
			}

			pkgs.Add(pkg);
		}

		public List<TokenizedDeployedPackage> Packages { get; private set; }
		public Dictionary<string, List<TokenizedDeployedPackage>> PackagesByNameToken { get; private set; }
		public Dictionary<string, List<TokenizedDeployedPackage>> PackagesByManufacturerToken { get; private set; }
		public Dictionary<Guid, List<TokenizedDeployedPackage>> PackagesByGroupingId { get; private set; }
	}
}
