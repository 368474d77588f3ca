using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.ComponentModel;
using System.Threading;
using System.Text.RegularExpressions;

using BriveTor.ASM.Common.WebServices;

namespace BriveTor.LanroNia.Discovery.Models
{
	/// <summary>
	/// Data structure representing the list of discovered applications, plus methods
	/// to perform the discovery and to find managed packages for each discovered app.
	/// </summary>
	public class DiscoveredApplicationsModel : INotifyCollectionChanged, INotifyPropertyChanged
	{
		/// <summary>
		/// Token indexes of the discovered apps, keyed regardless of case.
		/// </summary>
		Dictionary<string, List<TokenizedDiscoveredApplication>> ApplicationsByNameToken
			= new Dictionary<string, List<TokenizedDiscoveredApplication>>(StringComparer.OrdinalIgnoreCase);

		Dictionary<string, List<TokenizedDiscoveredApplication>> ApplicationsByManufacturerToken
			= new Dictionary<string, List<TokenizedDiscoveredApplication>>(StringComparer.OrdinalIgnoreCase);

		ASMMoe _moe;

		public DiscoveredApplicationsModel(IDiscoverApplications discoverer, string lanronia_base_url, string user_token)
		{
			_moe = new ASMMoe(lanronia_base_url, user_token);
			_discoverer = discoverer;

			DiscoveredApplications = new List<TokenizedDiscoveredApplication>();
			DiscoveredApplicationsByUniqueId = new Dictionary<string, TokenizedDiscoveredApplication>();
		}

		/// <summary>
		/// Pulls batches of 100 until a shorter batch arrives. For example, 250 apps come as 100,
		/// 100 and 50; exactly 200 needs a third call that returns 0. Each batch raises
		/// CollectionChanged.
		/// </summary>
		public void Discover()
		{
			Status = "Discovering applications";
			DiscoveredApplications.Clear();
			DiscoveredApplicationsByUniqueId.Clear();
			ApplicationsByNameToken.Clear();
			ApplicationsByManufacturerToken.Clear();

			IList<IDiscoveredApplication> apps;

			do
			{
				// This batch size must equal the 100 in the loop condition, or discovery stops
				// after the first batch or never ends early.
				apps = _discoverer.GetNextApplications(100);

				var safe_apps = apps.ToList().ConvertAll(app => new TokenizedDiscoveredApplication(app));

				AddApplications(safe_apps);
			}
			while( apps != null && apps.Count == 100);
		}

		private void AddApplications(IList<TokenizedDiscoveredApplication> apps)
		{
			// Taken before AddRange, so the event reports the index of the first new item.
			var insert_pos = DiscoveredApplications.Count;

			DiscoveredApplications.AddRange(apps);
			foreach( var app in apps)
			{
				// Add the current state of the application as the (soon to be changed) deployed package state
				app.DeployedPackage = new TokenizedDeployedPackage(
					new DeployedPackage() { Manufacturer = app.Manufacturer,
											Version = app.Version,
											Package = app.Name,
											UniqueIdentifier = app.UniqueIdentifier,
											Source = _discoverer.SourceName,
											Installation = app.Name });

				// Dictionary.Add throws on a repeated UniqueIdentifier, so two rows with the same
				// name, manufacturer, version and GUIDs fail the whole discovery.
				DiscoveredApplicationsByUniqueId.Add(app.UniqueIdentifier, app);

				// Add this application to the grouped tokens
				foreach (var name_token in app.TokenizedName)
				{
					var token_apps = Dictionary_DefaultIfMissing(ApplicationsByNameToken, name_token);
					token_apps.Add(app);
				}

				foreach (var manufacturer_token in app.TokenizedManufacturer)
				{
					var token_apps = Dictionary_DefaultIfMissing(ApplicationsByManufacturerToken, manufacturer_token);
					token_apps.Add(app);
				}
			}

			var handler = CollectionChanged;
			if( handler != null)
			{
				// Raised after the token indexes are filled, so handlers see complete indexes.
				handler(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add,
					(System.Collections.IList)apps, insert_pos));
			}
		}

		private V Dictionary_DefaultIfMissing<K, V>(Dictionary<K, V> dict, K key)
			where V : class, new()
		{
			V value;

			if( !dict.TryGetValue(key, out value))
			{
				value = new V();
				dict[key] = value;
			}

			return value;
		}

		/// <summary>
		/// The current list of discovered applications, in the order returned by the discoverer.
		/// </summary>
		public List<TokenizedDiscoveredApplication> DiscoveredApplications { get; set; }

		/// <summary>
		/// Dictionary containing the discovered applications, indexed by the application unique identifier.
		/// </summary>
		public Dictionary<string, TokenizedDiscoveredApplication> DiscoveredApplicationsByUniqueId { get; set; }

		/// <summary>
		/// Links discovered applications to the deployed packages already recorded for them, then
		/// scores the likely managed package matches for each discovered application.
		/// </summary>
		public void LinkDiscoveredWithDeployed(DeployedPackagesModel deployed_apps_model)
		{
			TokenizedDiscoveredApplication app;
			List<TokenizedDeployedPackage> grp;

			Status = "Matching discovered applications with already specified Managed packages.";

			// For applications that have an exact unique ID match we know it links to the managed application.

			foreach( var pkg in deployed_apps_model.Packages)
			{
				// Some deployed packages may actually come from discovery now
				if( pkg != null
				&& pkg.Package.Source.StartsWith(_discoverer.SourceName)
				&& DiscoveredApplicationsByUniqueId.TryGetValue(pkg.Package.UniqueIdentifier, out app))
				{
					// ChangesAreFromSystem stays true only while these properties are assigned and
					// is reset afterwards.
					app.ChangesAreFromSystem = true;
					app.DeployedPackage = pkg;

					if( pkg.Package.GroupingId.HasValue
					&& app.DeployedPackage.Package.GroupingId.HasValue)
					{
						if( deployed_apps_model.PackagesByGroupingId.TryGetValue(app.DeployedPackage.Package.GroupingId.Value, out grp))
						{
							// Don't select the same package for a grouping ID as it is now being discovered
							app.ManagedPackage = grp.FirstOrDefault(grouped_pkg => !grouped_pkg.Package.Source.StartsWith(_discoverer.SourceName));
						}
					}

					app.ChangesAreFromSystem = false;
				}
			}

			// For the remainder, attempt some fuzzy matching

			Status = "Looking for likely matches for each discovered application";

			// Without this check no work item would ever reach the count, and WaitOne would block
			// forever.
			if (DiscoveredApplications.Count > 0)
			{
				using (var evt = new ManualResetEvent(false))
				{
					int complete = 0;

					foreach (var discovered_app in DiscoveredApplications)
					{
						var local_app = discovered_app;
						// The flag is set before queueing and cleared only after every work item
						// has finished.
						local_app.ChangesAreFromSystem = true;

						ThreadPool.QueueUserWorkItem(obj =>
						{
							// Runs concurrently on pool threads and only reads the deployed model,
							// which must not change until the wait ends.
							local_app.MatchedPackages = FindBestMatches(local_app, deployed_apps_model);

							// Interlocked lets exactly one work item, the last to finish, see the
							// full count. DiscoveredApplications must not change in the meantime
							// because its Count is read here.
							if (Interlocked.Increment(ref complete) == DiscoveredApplications.Count)
							{
								evt.Set();
							}
						});
					}

					evt.WaitOne();

					// Some events may have been signalled before this event; this guarantees that they are done before proceeding.
					DiscoveredApplications.ForEach(a => a.ChangesAreFromSystem = false);
				}
			}

		   Status = "Complete";
		   OperationInProgress = false;
		}

		/// <summary>
		/// Scores each non-discovered package sharing a name or manufacturer token. The whole name
		/// is 50 points, or else 25 plus the number of matched proper tokens. A version that is
		/// equal adds 10, or one that contains the other adds 1. A whole manufacturer adds 10, or
		/// else 1 per matched token. Example: same name, version "2.1" against "2.1.3", same
		/// manufacturer gives 50+1+10 = 61.
		/// </summary>
		private Dictionary<TokenizedDeployedPackage, int> FindBestMatches(TokenizedDiscoveredApplication app, DeployedPackagesModel deployed_apps_model)
		{
			var best_matches = new Dictionary<TokenizedDeployedPackage, int>();

			var deployed_matching_name = new Dictionary<TokenizedDeployedPackage, int>();
			List<TokenizedDeployedPackage> deployed_pkgs;

			// Gather a hash of all of the packages with relevant name tokens
			foreach( var name_token in app.TokenizedName)
			{
				if( deployed_apps_model.PackagesByNameToken.TryGetValue(name_token, out deployed_pkgs))
				{
					// Packages created by this discoverer are never candidates.
					foreach( var deployed_pkg in deployed_pkgs.Where(pkg => !pkg.Package.Source.StartsWith(_discoverer.SourceName)))
					{
						// Used as a set, so a package sharing several tokens is scored once.
						deployed_matching_name[deployed_pkg] = 0;
					}
				}
			}

			var deployed_matching_manufacturer = new Dictionary<TokenizedDeployedPackage, int>();

			foreach( var manufacturer_token in app.TokenizedManufacturer)
			{
				if( deployed_apps_model.PackagesByManufacturerToken.TryGetValue(manufacturer_token, out deployed_pkgs))
				{
					foreach( var deployed_pkg in deployed_pkgs.Where(pkg => !pkg.Package.Source.StartsWith(_discoverer.SourceName)))
					{
						deployed_matching_manufacturer[deployed_pkg] = 0;
					}
				}
			}
			
			// "Search" can sometimes lead to matches that are quite strange, so we must do our own
			// here.

			// First, calculate scores for all "name" matched packages.
			foreach (var deployed_pkg in deployed_matching_name.Keys)
			{
				int score = 0;

				var matching_name_tokens = new List<string>();

				foreach (var name_token in app.TokenizedName)
				{
					foreach (var deployed_name_token in deployed_pkg.TokenizedName)
					{
						// Every equal pair counts, so a token that repeats on either side adds
						// more than once.
						if (String.Compare(name_token, deployed_name_token, true) == 0)
						{
							matching_name_tokens.Add(name_token);
						}
					}
				}

				// If the only shared tokens are numbers or filler words, the token match counts
				// for nothing. For example, "Office 2016" and "Photoshop 2016" share only "2016".
				if( !HasProperToken( matching_name_tokens ))
				{
					matching_name_tokens.Clear();
				}

				if (String.Compare(deployed_pkg.Package.Package.Trim(), app.Name.Trim(), true) == 0)
				{
					score += 50;
				}
				else if (matching_name_tokens.Count > 0)
				{
					score += 25;
					score += matching_name_tokens.Count;
				}

				// The version only adds to a score the name has already earned, so a version alone
				// never creates a match.
				if (score > 0)
				{
					if (String.Compare(app.Version, deployed_pkg.Package.Version, true) == 0)
					{
						score += 10;
					}
					else if (!String.IsNullOrEmpty(app.Version) && !String.IsNullOrEmpty(deployed_pkg.Package.Version))
					{
						if (app.Version.Contains(deployed_pkg.Package.Version) || deployed_pkg.Package.Version.Contains(app.Version))
						{
							score += 1;
						}
					}
				}

				if (score > 0)
				{
					if (!best_matches.ContainsKey(deployed_pkg))
					{
						best_matches.Add(deployed_pkg, 0);
					}

					best_matches[deployed_pkg] = score;
				}
			}

			// Second, calculate similarity based on manufacturer
			foreach (var deployed_pkg in deployed_matching_manufacturer.Keys)
			{
				int score = 0;

				var matching_manufacturer_tokens = new List<string>();

				foreach (var manufacturer_token in app.TokenizedManufacturer)
				{
					foreach (var deployed_manufacturer_token in deployed_pkg.TokenizedManufacturer)
					{
						if (String.Compare(manufacturer_token, deployed_manufacturer_token, true) == 0)
						{
							matching_manufacturer_tokens.Add(manufacturer_token);
						}
					}
				}

				// The manufacturer can create a match alone, for a package found only by
				// manufacturer token.
				if (String.Compare(deployed_pkg.Package.Manufacturer.Trim(), app.Manufacturer.Trim(), true) == 0)
				{
					score += 10;
				}
				else
				{
					score += matching_manufacturer_tokens.Count;
				}

				if (score > 0)
				{
					if (!best_matches.ContainsKey(deployed_pkg))
					{
						best_matches.Add(deployed_pkg, 0);
					}

					// Adds to any name score already recorded for this package.
					best_matches[deployed_pkg] += score;
				}
			}

			// Return the best "applications"
			var sorted_best_matches = new Dictionary<TokenizedDeployedPackage, int>();
			foreach (var kvp in best_matches)
			{
				sorted_best_matches.Add(kvp.Key, kvp.Value);
			}

			// No candidates gives null rather than an empty dictionary, so MatchedPackages may be
			// null.
			if (sorted_best_matches.Count == 0)
			{
				return null;
			}
			else
			{
				return sorted_best_matches;
			}
		}

		/// <summary>
		/// Matches an all-digit token or an empty token.
		/// </summary>
		static Regex numeric_only_re = new Regex("^\\d*$");
		
		/// <summary>
		/// True when at least one matched token is neither all digits nor one of the listed filler
		/// words, compared regardless of case.
		/// </summary>
		static bool HasProperToken(List<string> matched_tokens)
		{
			foreach( var m in matched_tokens)
			{
				if (!numeric_only_re.IsMatch(m) && String.Compare(m, "Pro", true) != 0 && String.Compare(m, "the", true) != 0 && String.Compare(m, "a", true) != 0 && String.Compare(m, "software", true) != 0 && String.Compare(m, "version", true) != 0)
				{
					return true;
				}
			}

			return false;
		}

		IDiscoverApplications _discoverer;
		/// <summary>
		/// The discoverer, for which to display results.
		/// </summary>
		public IDiscoverApplications Discoverer { get { return _discoverer; } set { _discoverer = value; } }

		/// <summary>
		/// Event to notify about changed to the list (we are the ICollection).
		/// </summary>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// The apps list given were applications that were changed -- 
		/// update the service and update the local linkages between
		/// locally discovered apps and the ones created in the service.
		/// </summary>
		internal void Update(IList<TokenizedDiscoveredApplication> apps)
		{
			// Add in any new applications to the data source and then call the webservice to perform the update Ok.
			// Then re-apply the resulting deployed packages (possibly mofidied by the service)

			List<DeployedPackage> packages_to_add = new List<DeployedPackage>();
			List<DeployedPackage> packages_to_update = new List<DeployedPackage>();

			// A managed package without a grouping id gets a new one and is sent as a new deployed
			// package. The discovered package takes that grouping id, or null when there is no
			// managed package.
			foreach( var app in apps)
			{
				if( app.ManagedPackage != null)
				{
					if( !app.ManagedPackage.Package.GroupingId.HasValue )
					{
						app.ManagedPackage.Package.GroupingId = Guid.NewGuid();
						packages_to_add.Add(app.ManagedPackage.Package);
					}

					app.DeployedPackage.Package.GroupingId = app.ManagedPackage.Package.GroupingId;
				}
				else
				{
					app.DeployedPackage.Package.GroupingId = null;
				}

				packages_to_update.Add(app.DeployedPackage.Package);
			}

			var updated_apps = _moe.UpdateDiscoveredApplications(packages_to_add.ToArray(), packages_to_update.ToArray());
			
			// Results are applied by position, so the service's array is taken to be in the same
			// order as apps.
			for( int i =0; i < updated_apps.Count(); ++i)
			{
				apps[i].DeployedPackage.Package = updated_apps[i];
			}
		}

		string _status;
		/// <summary>
		/// PropertyChanged is raised only when the value actually changes.
		/// </summary>
		public string Status
		{
			get { return _status; }
			set
			{
				if( _status != value)
				{
					_status = value;
					NotifyPropertyChanged("Status");
				}
			}
		}

		bool _operationInProgress;
		public bool OperationInProgress
		{
			get { return _operationInProgress; }
			set
			{
				if( _operationInProgress != value)
				{
					_operationInProgress = value;
					NotifyPropertyChanged("OperationInProgress");
				}
			}
		}

		private void NotifyPropertyChanged (string prop_name)
		{
			if( PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(prop_name));
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
