using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using BriveTor.ASM.Common.WebServices;

namespace BriveTor.LanroNia.Discovery.Models
{
	/// <summary>
	/// A discovered application with its name and manufacturer split into word tokens, and the
	/// packages linked to it: its own deployed package record, the managed package chosen for it
	/// and the likely managed packages with their match scores.
	/// </summary>
	public class TokenizedDiscoveredApplication : IDiscoveredApplication, INotifyPropertyChanged
	{
		/// <summary>
		/// Every IDiscoveredApplication member below forwards to this wrapped application. Only the
		/// tokens and the linked packages belong to this class.
		/// </summary>
		IDiscoveredApplication _app;

		public TokenizedDiscoveredApplication(IDiscoveredApplication app)
		{
			_app = app;
			// Tokenized once, by the same rule as deployed packages so that the two sets of tokens
			// compare alike. Later changes to the wrapped name or manufacturer do not refresh
			// them.
			TokenizedName = TokenizedDeployedPackage.Tokenize(app.Name);
			TokenizedManufacturer = TokenizedDeployedPackage.Tokenize(app.Manufacturer);
		}

		public List<string> TokenizedName { get; private set; }
		public List<string> TokenizedManufacturer { get; private set; }

		/// <summary>
		/// Set while the model (rather than the user) changes the linked packages.
		/// </summary>
		public bool ChangesAreFromSystem { get; set; }

		TokenizedDeployedPackage _deployed_package;
		public TokenizedDeployedPackage DeployedPackage
		{
			get { return _deployed_package; }
			// Each setter raises PropertyChanged, on the thread that set it, even when the new
			// value is the same as the old one.
			set { _deployed_package = value; NotifyPropertyChanged("DeployedPackage"); }
		}

		TokenizedDeployedPackage _managed_package;
		public TokenizedDeployedPackage ManagedPackage
		{
			get { return _managed_package; }
			set { _managed_package = value; NotifyPropertyChanged("ManagedPackage"); }
		}

		/// <summary>
		/// Maps each likely package to its match score. It stays null until set, so readers must
		/// check for null, as SelectDeployedPackageViewModel does.
		/// </summary>
		Dictionary<TokenizedDeployedPackage, int> _matched_packages;
		public Dictionary<TokenizedDeployedPackage, int> MatchedPackages
		{
			get { return _matched_packages; }
			set { _matched_packages = value; NotifyPropertyChanged("MatchedPackages"); }
		}

		/// <summary>
		/// The managed package to install for this application, if one is linked.
		/// </summary>
		public DeployedPackage GetPackageForInstallation()
		{
			// Null when no managed package is linked.
			return ManagedPackage == null ? null : ManagedPackage.Package;
		}

		public string Manufacturer { get { return _app.Manufacturer; } }
		public string Name { get { return _app.Name; } }
		public string Version { get { return _app.Version; } }
		public int DiscoveredMachines { get { return _app.DiscoveredMachines; } }
		public int InstalledMachines { get { return _app.InstalledMachines; } }
		public int InstalledMachinesPercent { get { return _app.InstalledMachinesPercent; } }
		public int DiscoveredUsers { get { return _app.DiscoveredUsers; } }
		public int ActiveMachines { get { return _app.ActiveMachines; } }
		public int ActiveMachinesPercent { get { return _app.ActiveMachinesPercent; } }
		public int ActiveUsers { get { return _app.ActiveUsers; } }
		public int ActiveUsersPercent { get { return _app.ActiveUsersPercent; } }
		public int TotalUses { get { return _app.TotalUses; } }
		public int UsesPerYear { get { return _app.UsesPerYear; } }
		public int UsesPerMonth { get { return _app.UsesPerMonth; } }
		public int UsesPerDay { get { return _app.UsesPerDay; } }
		public DateTime? FirstUse { get { return _app.FirstUse; } }
		public DateTime? LastUse { get { return _app.LastUse; } }
		public string UniqueIdentifier { get { return _app.UniqueIdentifier; } }
		public string Source { get { return _app.Source; } }

		public Control GetDetailsControl(Control parent_control, object settings)
		{
			return _app.GetDetailsControl(parent_control, settings);
		}

		private void NotifyPropertyChanged(string prop_name)
		{
			// With no handlers attached the event is null, so nothing is raised.
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(prop_name));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
