/*
 * Lets the user map imported Active Directory and SCCM groups onto the program's own application
 * groups or suites. The left tree lists those groups and loads them lazily. The right side lists
 * AD/SCCM groups as a tree or a grid, and the lower pane shows the deployed packages and linked
 * applications of the selected AD/SCCM group. Create, Add, Remove and Delete, or dragging an
 * AD/SCCM node onto the left tree, turn the check boxes and selections into small plan objects.
 * Each plan is run by a BackgroundWorker subclass handed to a modal ServiceCallForm, and
 * afterwards the UI thread patches the tree from flags the worker set, such as Deleted or the
 * created ApplicationGroup. The Tag objects on tree nodes (ApplicationGroup, Application,
 * DummyNode, MoeGroupInfo) are the shared state that most steps branch on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using BriveTor.ASM.Common;
using System.ComponentModel;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using Infragistics.Win;
using BriveTor.ASM.Applications.Controls;
using BriveTor.ASM.Common.Controls;

namespace BriveTor.ASM.Integration
{
	using ASM = BriveTor.ASM.Common.WebServices;

	partial class AdSccmGroupsForm : BaseForm
	{
		/// <summary>
		/// Import timestamp that PopulateMoeGroups compares against so a non-forced load can be
		/// skipped. It starts at DateTime.MinValue, so the first comparison is made against that
		/// value.
		/// </summary>
		private DateTime _latest_import = DateTime.MinValue;

		/// <summary>
		/// Builds the column schema of the three in-memory data sources before binding them. The
		/// Bands[0].Columns lookups below rely on the band that exists only once DataSource is set.
		/// </summary>
		public AdSccmGroupsForm() : base(UIHelper.HelpMapping.AdSccmGroupsForm)
		{
			InitializeComponent();

			// configure retrieved data grid
			uDataSourceMoeGroups.Band.Columns.Add("Id", typeof(long));
			uDataSourceMoeGroups.Band.Columns.Add("Name", typeof(string));
			uDataSourceMoeGroups.Band.Columns.Add("Type", typeof(string));
			uDataSourceMoeGroups.Band.Columns.Add("Source", typeof(string));
			uDataSourceMoeGroups.Band.Columns.Add("Installations", typeof(int));
			uDataSourceMoeGroups.Band.Columns.Add("Applications", typeof(int));
			uDataSourceMoeGroups.Band.Columns.Add("App Groups", typeof(int));
			// The grid and the tree show the same group records; only one of them is visible at a
			// time, chosen by chkShowAsTree.
			gridMoeGroups.DataSource = uDataSourceMoeGroups;
			// Id stays hidden but is read back as a long by GetSelectedMoeGroups,
			// CreateGroupInfo(row) and gridMoeGroups_AfterRowActivate, so the column type must
			// stay long.
			gridMoeGroups.DisplayLayout.Bands[0].Columns["Id"].Hidden = true;

			uDataSourceApps.Band.Columns.Add("Id", typeof(int));
			uDataSourceApps.Band.Columns.Add("Name", typeof(string));
			uDataSourceApps.Band.Columns.Add("Path", typeof(string));
			uDataSourceApps.Band.Columns.Add("Manufacturer", typeof(string));
			uDataSourceApps.Band.Columns.Add("Version", typeof(string));
			uDataSourceApps.Band.Columns.Add("Date Imported", typeof(string));
			uDataSourceApps.Band.Columns.Add("Imported By", typeof(string));
			uDataSourceApps.Band.Columns.Add("Status", typeof(string));
			// Holds the whole Application object for each row, hidden from view.
			uDataSourceApps.Band.Columns.Add("App", typeof(BriveTor.ASM.Common.WebServices.Application));
			gridApps.DataSource = uDataSourceApps;
			gridApps.DisplayLayout.Bands[0].Columns["Id"].Hidden = true;
			gridApps.DisplayLayout.Bands[0].Columns["App"].Hidden = true;
			gridApps.DisplayLayout.Bands[0].Override.AllowRowFiltering = DefaultableBoolean.False;

			uDataSourcePackages.Band.Columns.Add("InstallationId", typeof(long));
			uDataSourcePackages.Band.Columns.Add("Package", typeof(string));
			uDataSourcePackages.Band.Columns.Add("Installation", typeof(string));
			uDataSourcePackages.Band.Columns.Add("Manufacturer", typeof(string));
			uDataSourcePackages.Band.Columns.Add("Version", typeof(string));
			uDataSourcePackages.Band.Columns.Add("Path", typeof(string));
			uDataSourcePackages.Band.Columns.Add("Command", typeof(string));
			uDataSourcePackages.Band.Columns.Add("Source", typeof(string));
			uDataSourcePackages.Band.Columns.Add("Instance", typeof(string));
			uDataSourcePackages.Band.Columns.Add("Users", typeof(int));
			uDataSourcePackages.Band.Columns.Add("Computers", typeof(int));
			gridPackages.DataSource = uDataSourcePackages;
			// Row filtering is switched off for the packages and apps bands even though the
			// designer enables it on all three grids, so only the AD/SCCM groups grid keeps its
			// filter row.
			gridPackages.DisplayLayout.Bands[0].Override.AllowRowFiltering = DefaultableBoolean.False;
		}

		/// <summary>
		/// Starts in tree mode. If the box was unchecked, setting Checked raises
		/// chkShowAsTree_CheckedChanged, which applies the same show and hide again.
		/// </summary>
		private void AdSccmGroupsForm_Load(object sender, EventArgs e)
		{
			treeMoeGroups.Show();
			gridMoeGroups.Hide();
			chkShowAsTree.Checked = true;
			EnableDisableButtons();
		}

		/// <summary>
		/// Runs each time the form is activated. The left tree is rebuilt from scratch every time,
		/// while PopulateMoeGroups(false) may return early when the latest import time is
		/// unchanged.
		/// </summary>
		public override void Activated()
		{
			base.Activated();
			PopulateAppGroups();
			PopulateMoeGroups(false);
		}

		/// <summary>
		/// Tag of an item node in the AD/SCCM tree. One node can stand for several group records
		/// that share a Type and UniqueName, so Ids collects all their ids and the two counts are
		/// running sums across them.
		/// </summary>
		class MoeGroupInfo
		{
			private string _name;
			private long[] _ids;
			private int _appcount;
			private int _instcount;

			/// <summary>
			/// Name starts as the first record's name and can be replaced later by an
			/// ActiveDirectory record.
			/// </summary>
			public MoeGroupInfo(string name)
			{
				_name = name;
			}

			public string Name
			{
				get { return _name; }
				set { _name = value; }
			}

			public long[] Ids
			{
				get { return _ids; }
				set { _ids = value; }
			}

			public int AppCount
			{
				get { return _appcount; }
				set { _appcount = value; }
			}

			public int InstCount
			{
				get { return _instcount; }
				set { _instcount = value; }
			}
		}

		/// <summary>
		/// Fetches the latest import time and then, if forced or changed, all AD/SCCM groups, and
		/// rebuilds both the flat grid and the grouped tree from that one array. force is true from
		/// the Refresh button and false on activation.
		/// </summary>
		private void PopulateMoeGroups(bool force)
		{
			try
			{
                ASM.MoeGroup[] groups = null;
				using (BriveTor.ASM.Facades.ASMMoe asm_moe = new BriveTor.ASM.Facades.ASMMoe())
				{
					// The same progress dialog is shown twice, once for each asynchronous call.
					// Any result other than OK counts as a cancel and abandons the whole load
					// before anything is cleared.
					using (BriveTor.ASM.Common.Controls.ServiceCallForm form = new BriveTor.ASM.Common.Controls.ServiceCallForm("Retrieving groups", true))
					{
						IAsyncResult res = asm_moe.BeginGetLatestImport(UserProfile.Instance.Session, form.ServiceFinished, null);
						if (form.ShowDialog(ParentForm, res) != DialogResult.OK)
						{
							// the user pressed cancel
							asm_moe.CancelAsync(null);
							btnRefresh.Enabled = true;
							return;
						}
						DateTime latest_import = asm_moe.EndGetLatestImport(res);
						// Equal timestamps on a non-forced call leave both the grid and the tree
						// exactly as they were.
						if (!force && latest_import == _latest_import)
						{
							// no need to refetch same latest import (as it's the default when the user clicks the tab)
							btnRefresh.Enabled = true;
							return;
						}
                        res = asm_moe.BeginGetGroups(UserProfile.Instance.Session, form.ServiceFinished, null);
						if (form.ShowDialog(ParentForm, res) != DialogResult.OK)
						{
							// the user pressed cancel
							asm_moe.CancelAsync(null);
							btnRefresh.Enabled = true;
							return;
						}
						groups = asm_moe.EndGetGroups(res);
					}
				}
				// group_map resolves ParentIds to records while the tree is built. ad_domain_map
				// maps the first part of an AD instance, compared case-insensitively, to the rest
				// of it.
				Dictionary<long,ASM.MoeGroup> group_map = new Dictionary<long,ASM.MoeGroup>();
				Dictionary<string,string> ad_domain_map = new Dictionary<string,string>(StringComparer.OrdinalIgnoreCase);

				gridMoeGroups.SuspendLayout();
				// add grid data
				uDataSourceMoeGroups.Rows.Clear();
				foreach (ASM.MoeGroup mg in groups)
				{
					UltraDataRow row = uDataSourceMoeGroups.Rows.Add();
					row["Id"] = mg.Id;
					row["Name"] = mg.Name;
					// The Source column reads "S/I" for source S with instance I, and plain "S"
					// when the instance is null or empty.
					if (!string.IsNullOrEmpty(mg.Instance))
						row["Source"] = mg.Source + "/" + mg.Instance;
					else
						row["Source"] = mg.Source;
					row["Type"] = mg.Type;
					row["Installations"] = mg.Installations;
					row["Applications"] = mg.Applications;
					// A null ApplicationGroups array counts as zero app groups.
					row["App Groups"] = mg.ApplicationGroups == null ? 0 : mg.ApplicationGroups.Length;

					// If an id occurs twice, the later record replaces the earlier one in the map.
					group_map[mg.Id] = mg;

					// Work out the canonical AD domain for the group based on the instance
					// The trouble is that SOMs and Groups may have different instances, yet
					// whithin an BriveTor folder we need to keep them all in a single domain.
					// To do this, use the instance from an AD group
                    if (mg.Source == "ActiveDirectory")
					{
						// Splitting with a limit of 2 keeps everything after the first '/'
						// together, so "A/B/C" gives key "A" and value "B/C". An instance without
						// '/' yields one part and is skipped. The first instance seen for a key
						// wins.
						string[] s = mg.Instance.Split(new char[] { '/' }, 2);
						if (s.Length == 2 && !ad_domain_map.ContainsKey(s[0]))
							ad_domain_map[s[0]] = s[1];
					}
				}
				gridMoeGroups.ResumeLayout();

				// populate tree
				treeMoeGroups.SuspendLayout();
				treeMoeGroups.Nodes.Clear();
				// Keeps one dictionary of item nodes per group Type, keyed case-insensitively by
				// UniqueName. This is what merges several records of one type and name into a
				// single tree node.
				Dictionary<string,Dictionary<string,TreeNode>> type_map = new Dictionary<string,Dictionary<string,TreeNode>>();
				foreach (ASM.MoeGroup mg in groups)
				{
					Dictionary<string,TreeNode> item_nodes = null;
					if (type_map.ContainsKey(mg.Type))
						item_nodes = type_map[mg.Type];
					else
					{
						item_nodes = new Dictionary<string,TreeNode>(StringComparer.OrdinalIgnoreCase);
						type_map[mg.Type] = item_nodes;
					}

					// These defaults apply to types not listed below: the top-level node is named
					// after the source and the folder after the raw type.
					string group_name = mg.Source;
					string folder_name = mg.Type;
					string domain = mg.Domain;
					switch (mg.Type)
					{
						case "AdGroup":
							group_name = "Active Directory";
							folder_name = "Groups";
							// When the record's Domain matches a map key, the canonical domain is
							// used instead. For example, an AdGroup with Domain "a" and the entry
							// "A" → "B" files under "Active Directory: B".
							if (ad_domain_map.ContainsKey(mg.Domain))
								domain = ad_domain_map[mg.Domain];
							break;
						case "AdSom":
							group_name = "Active Directory";
							folder_name = "Organizational Units";
							if (ad_domain_map.ContainsKey(mg.Domain))
								domain = ad_domain_map[mg.Domain];
							break;
						case "SccmCollection":
							folder_name = "Collections";
							group_name = "SCCM";
							break;
					}
					// An empty domain leaves the plain name, such as "SCCM"; otherwise the result
					// is like "SCCM: D".
					if (!string.IsNullOrEmpty(domain))
						group_name += ": " + domain;

					// The top-level node is keyed by its display name. The second level is keyed
					// by the raw Type but labelled with folder_name, so ContainsKey tests the type
					// while the user sees, for example, "Collections".
					TreeNode parent = treeMoeGroups.Nodes.ContainsKey(group_name) ? treeMoeGroups.Nodes[group_name] : treeMoeGroups.Nodes.Add(group_name, group_name);
					parent = parent.Nodes.ContainsKey(mg.Type) ? parent.Nodes[mg.Type] : parent.Nodes.Add(mg.Type, folder_name);

					TreeNode item_node = null;
					// A node may already be here from an earlier record with the same UniqueName,
					// or as an empty placeholder created when a child named it as a parent.
					if (item_nodes.ContainsKey(mg.UniqueName))
						item_node = item_nodes[mg.UniqueName];
					else
					{
						item_node = new TreeNode();
						item_nodes[mg.UniqueName] = item_node;
					}
					MoeGroupInfo mgi = item_node.Tag as MoeGroupInfo;
					if (mgi == null)
					{
						mgi = new MoeGroupInfo(mg.Name);
						item_node.Tag = mgi;
					}
					// Placeholders made for parents have empty Text, so they get their real name
					// here when their own record arrives.
					if (String.IsNullOrEmpty(item_node.Text) || mg.Source == "ActiveDirectory")
					{
						// the node has not yet been added or we're getting a better name
						// from AD so update the name associated with the node
						mgi.Name = mg.Name;
						item_node.Text = mg.Name;
						item_node.Name = mg.Name;
						item_node.ToolTipText = mg.Name;
					}
					// Ids grows by one per merged record, so records 7 then 9 give {7, 9}.
					// Array.Resize works on the local copy, which is why the result is written
					// back to mgi.Ids.
					if (mgi.Ids == null)
						mgi.Ids = new long[1] { mg.Id };
					else
					{
						long[] ids = mgi.Ids;
						Array.Resize<long>(ref ids, ids.Length + 1);
						ids[ids.Length - 1] = mg.Id;
						mgi.Ids = ids;
					}
					mgi.AppCount += mg.Applications;
					mgi.InstCount += mg.Installations;
					// The suffix uses the accumulated counts but is added only when this record
					// has any. Records with 3 and then 2 applications give "Name [5 Applications]"
					// after the second, and a count of 1 gives the singular. When this record has
					// neither count, Text keeps whatever it held before this point.
					string text = "";
					if (mg.Applications > 0)
					{
						text += string.Format("{0}{1} Application{2}",
							string.IsNullOrEmpty(text) ? "" : ", ",
							mgi.AppCount,
							mgi.AppCount > 1 ? "s" : "");
					}
					if (mg.Installations > 0)
					{
						text += string.Format("{0}{1} Installation{2}",
							string.IsNullOrEmpty(text) ? "" : ", ",
							mgi.InstCount,
							mgi.InstCount > 1 ? "s" : "");
					}
					if (!string.IsNullOrEmpty(text))
						item_node.Text = string.Format("{0} [{1}]", item_node.Name, text);

					// some folders may have sub folders - putting them in the right place is a bit of a problem
					// because while item_node may be processed multiple times the data it holds is the same
					// so we end up with mulitple nodes, each holding archive specific sub folders.
					// Completely ignore any node that has already been given a parent as it should not change
					if (item_node.Parent == null || item_node.Parent == parent)
					{
						TreeNode parent_to_use = null;
                        // Only OUs and collections are nested through ParentIds. Other types, and
                        // records without ParentIds, go straight under their type folder.
                        if ((mg.Type == "AdSom" || mg.Type == "SccmCollection") && mg.ParentIds != null)
						{
							// If several ParentIds match, the last one wins. Ids missing from this
							// load or of another type are ignored, which leaves parent_to_use null
							// so the node is not attached on this pass.
							foreach (long id in mg.ParentIds)
							{
								if (group_map.ContainsKey(id))
								{
									ASM.MoeGroup pmg = group_map[id];
									if (pmg.Type != mg.Type)
										continue;	// can't have different types referencing each other - bogus data

									// find the parent node
									if (item_nodes.ContainsKey(pmg.UniqueName))
										parent_to_use = item_nodes[pmg.UniqueName];
									else
									{
										// The parent has not been seen yet, so an unnamed,
										// unattached placeholder is created for the child to hang
										// under. The parent's own record later names it and
										// attaches it.
										parent_to_use = new TreeNode();
										item_nodes[pmg.UniqueName] = parent_to_use;
									}
								}
							}
						}
						else
							parent_to_use = parent;
						if (parent_to_use != null)
						{
							// The node is detached from its old parent before being re-added,
							// because a TreeNode can belong to only one collection.
							if (item_node.Parent == null || item_node.Parent != parent_to_use)
							{
								if (item_node.Parent != null)
									item_node.Parent.Nodes.Remove(item_node);
								parent_to_use.Nodes.Add(item_node);
							}
						}
					}
				}
				// Sorting runs once after all nodes are placed, which also orders the placeholders
				// filled in during the loop.
				treeMoeGroups.Sort();
				treeMoeGroups.ResumeLayout();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while populating AD/SCCM groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// Reads the Groups/Suites radio pair and throws if neither is checked. Lazy expansion,
		/// clash checks and group creation all use this value, so a radio switch, which repopulates
		/// the tree, changes what every later call works on.
		/// </summary>
		private ASM.ApplicationGroupType GroupType()
		{
			if (radGroups.Checked)
				return ASM.ApplicationGroupType.Group;
			if (radSuites.Checked)
				return ASM.ApplicationGroupType.Suite;
			throw new Exception("No group type selected");
		}

		/// <summary>
		/// Marker type for the placeholder child that gives an unloaded group node an expand
		/// button. treeLanroNiaGroups_BeforeExpand swaps it for real children, and GetAppsToRemove
		/// reads its presence as "never expanded".
		/// </summary>
		class DummyNode
		{
			public DummyNode()
			{
			}
		}

		/// <summary>
		/// Application nodes use the application id as Name, which AddMoeGroups checks with
		/// Nodes.ContainsKey to avoid adding duplicates. Text starts with a space and shows name,
		/// version and manufacturer.
		/// </summary>
		private TreeNode InitAppGroupNode(TreeNode node, ASM.Application app, bool ischecked)
		{
			node.Text = string.Format(" {0} - {1} - {2}", app.Name, app.VersionString, app.Manufacturer);
			node.Name = app.Id.ToString();
			node.Tag = app;
			node.Checked = ischecked;
			return node;
		}

		/// <summary>
		/// Group nodes use the group id as Name, the key CreateGroups passes to Nodes.Find to
		/// locate a parent picked in CreateGroupDialog. Blue text sets groups apart from
		/// applications, and the check state is passed in so new nodes follow their parent.
		/// </summary>
		private static TreeNode InitAppGroupNode(TreeNode node, ASM.ApplicationGroup group, bool ischecked)
		{
			node.Text = group.Name;
			node.Name = group.Id.ToString();
			node.Tag = group;
			node.ToolTipText = group.Description;
			node.ForeColor = Color.Blue;
			node.Checked = ischecked;
			return node;
		}

		/// <summary>
		/// Resets the left tree to a single untagged root labelled with the enum name plus "s", for
		/// example Group gives "Groups". The root's dummy child makes Expand run BeforeExpand,
		/// which loads the top-level groups with a null parent id.
		/// </summary>
		private void PopulateAppGroups()
		{
			try
			{
                // This result only gates the rebuild: a null array keeps the old tree. Otherwise
                // its contents go unused, because the expansion below fetches the same groups
                // again.
                ASM.ApplicationGroup[] groups = ApplicationFacade.GetAllChildGroups(GroupType(), null);
				if (groups == null)
					return;
				treeLanroNiaGroups.Nodes.Clear();
				TreeNode root = treeLanroNiaGroups.Nodes.Add(GroupType().ToString() + "s");
				TreeNode dummy = new TreeNode();
				dummy.Tag = new DummyNode();
				root.Nodes.Add(dummy);
				root.Expand();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while populating BriveTor groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

        /// <summary>
        /// Loads the deployed packages of one or more AD/SCCM group ids into the packages grid, and
        /// the distinct applications they are linked to into the apps grid. Tree selection passes
        /// every merged id of a node; grid activation passes a single id.
        /// </summary>
        private void PopulateApps(long[] group_ids)
        {
            try
            {
                ASM.DeployedPackage[] packages = null;
                using (BriveTor.ASM.Facades.ASMMoe asm_moe = new BriveTor.ASM.Facades.ASMMoe())
                {
                    using (BriveTor.ASM.Common.Controls.ServiceCallForm form = new BriveTor.ASM.Common.Controls.ServiceCallForm("Retrieving applications", true))
                    {
                        IAsyncResult res = asm_moe.BeginGetDeployedPackagesByGroup(UserProfile.Instance.Session, group_ids, form.ServiceFinished, null);
                        if (form.ShowDialog(ParentForm, res) != DialogResult.OK)
                        {
                            // the user pressed cancel
                            asm_moe.CancelAsync(null);
                            btnRefresh.Enabled = true;
                            return;
                        }
                        packages = asm_moe.EndGetDeployedPackagesByGroup(res);
                    }
                }

                // Used as a set of distinct StickyApplicationId values. Packages without one
                // appear only in the packages grid.
                Dictionary<int, bool> app_ids = new Dictionary<int, bool>();

                // add grid data
                uDataSourcePackages.Rows.Clear();
                foreach (ASM.DeployedPackage package in packages)
                {
                    UltraDataRow row = uDataSourcePackages.Rows.Add();
                    row["InstallationId"] = package.InstallationId;
                    row["Package"] = package.Package;
                    row["Installation"] = package.Installation;
                    row["Manufacturer"] = package.Manufacturer;
                    row["Version"] = package.Version;
                    row["Path"] = package.Path;
                    row["Command"] = package.Command;
                    // With an instance and a non-empty SourceType, Source reads "Source:
                    // InstanceVersion". Instance becomes "Instance: SourceType" whenever
                    // SourceType is non-empty.
                    if (package.Instance != null && package.SourceType != null && package.SourceType.Length > 0)
                        row["Source"] = string.Format("{0}: {1}", package.Source, package.InstanceVersion);
                    else
                        row["Source"] = package.Source;
                    if (package.SourceType != null && package.SourceType != null && package.SourceType.Length > 0)
                        row["Instance"] = string.Format("{0}: {1}", package.Instance, package.SourceType);
                    else
                        row["Instance"] = package.Instance;
                    row["Users"] = package.TargetedUsers;
                    row["Computers"] = package.TargetedComputers;
                    if (package.StickyApplicationId != null)
                        app_ids[(int)package.StickyApplicationId] = true;
                }

                // add grid data
                uDataSourceApps.Rows.Clear();
                // Each application is fetched by its own synchronous GetApplication call on the UI
                // thread, one call per distinct id.
                foreach (int id in app_ids.Keys)
                {
                    UltraDataRow row = uDataSourceApps.Rows.Add();
                    ASM.Application app = BriveTor.ASM.Facades.ApplicationFacade.GetApplication(id);
                    row["Id"] = app.Id;
                    row["Name"] = app.Name;
                    row["Path"] = app.SourceFile;
                    row["Manufacturer"] = app.Manufacturer;
                    row["Version"] = app.VersionString;
                    row["Date Imported"] = app.DateLoaded;
                    row["Imported By"] = app.LoadedBy;
                    row["Status"] = app.State;
                    row["App"] = app;
                }
            }
            catch (Exception ex)
            {
                ex = WebServiceFactory.unwrap_and_log_exception(ex);
                using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while populating Applications.", ex.Message))
                    mb.ShowDialog(this);
            }
        }

		/// <summary>
		/// Depth-first collection of checked group nodes. A checked group is taken and its subtree
		/// is not searched, since DeleteGroupAndChildren removes descendants on the server.
		/// Unchecked groups and the untagged root are searched further.
		/// </summary>
		private void GetGroupsToDelete(TreeNode node, List<DeleteGroupInfo> groups)
		{
			if (node == null)
				return;
            if (node.Tag is ASM.ApplicationGroup && node.Checked)
			{
				groups.Add(new DeleteGroupInfo(node));
				return;
			}
			foreach (TreeNode n in node.Nodes)
				GetGroupsToDelete(n, groups);
		}

		/// <summary>
		/// Carries one group to delete over to the worker thread and brings back whether it went,
		/// so the UI thread can remove the matching node.
		/// </summary>
		class DeleteGroupInfo
		{
            private TreeNode _node;
            private ASM.ApplicationGroup _group;
			private bool _deleted;

			public DeleteGroupInfo(TreeNode node)
			{
                // Node is kept only when the Tag is a group; DeleteGroups skips entries whose node
                // is null.
                _group = node.Tag as ASM.ApplicationGroup;
                if (_group != null)
                    _node = node;
			}

			public TreeNode Node
			{
				get { return _node; }
			}

            public ASM.ApplicationGroup Group
			{
				get { return _group; }
			}

			public bool Deleted
			{
				get { return _deleted; }
				set { _deleted = value; }
			}
		}

		/// <summary>
		/// A BackgroundWorker whose work is the overridden OnDoWork. It uses only the plan objects
		/// and the facade, never the tree, and reports back through the Deleted flags and the
		/// Errors string.
		/// </summary>
		class DeleteGroupsTask : BackgroundWorker
		{
			private List<DeleteGroupInfo> _groups;
            private string _errors;

			public DeleteGroupsTask(List<DeleteGroupInfo> groups)
			{
				WorkerSupportsCancellation = true;
				_groups = groups;
			}

            /// <summary>
            /// Each successful delete sets GroupsInvalidated. A false return appends one line
            /// naming the group to _errors.
            /// </summary>
            private bool DeleteGroup(ASM.ApplicationGroup group)
			{
				bool success = true;
                if (ApplicationFacade.DeleteGroupAndChildren(group.Id))
                    ApplicationFacade.GroupsInvalidated = true;
				else
				{
					success = false;
					_errors += "Failed to delete group: " + group.Name + ".\n";
				}
				return success;
			}

			// runs on the worker thread
            protected override void OnDoWork(DoWorkEventArgs e)
			{
				e.Result = true;
				// user is allowed to cancel this task
				foreach (DeleteGroupInfo gi in _groups)
				{
					// Cancellation is checked only between groups, so a delete already sent goes
					// through. Stopping early leaves e.Result true.
					if (CancellationPending)
						return;
					if (!DeleteGroup(gi.Group))
						e.Result = false;
					else
						gi.Deleted = true;
				}
			}

			public string Errors
			{
				get { return _errors; }
			}
		}

		/// <summary>
		/// Shows only exceptions thrown out of OnDoWork; partial failures come back through Errors
		/// instead.
		/// </summary>
		private void DeleteGroupsTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Exception ex = WebServiceFactory.unwrap_and_log_exception(e.Error);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while deleting groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// Collects the checked groups from the root and asks for confirmation. It then hands the
		/// delete task to the progress dialog and afterwards removes only the nodes the worker
		/// marked Deleted.
		/// </summary>
		private void DeleteGroups()
		{
			List<DeleteGroupInfo> groups = new List<DeleteGroupInfo>();
			GetGroupsToDelete(treeLanroNiaGroups.Nodes[0], groups);
			if (groups.Count == 0)
			{
				MessageBox.Show("There are no groups selected for deletion.", "Group deletion", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			// The confirmation lists at most 20 names. With 25 groups, the first 20 are listed and
			// "..." is appended when the 21st is reached. The title part reads "25 groups", or
			// just "group" when there is only one.
			int i = 0;
			string names = "";
			foreach (DeleteGroupInfo gi in groups)
			{
				if (i++ < 20)
					names += gi.Group.Name + "\n";
				else
				{
					names += "...";
					break;
				}
			}
			if (MessageBox.Show(string.Format("Are you sure you wish to delete the following {0} and any child groups:\n\n{1}", 
				groups.Count > 1 ? groups.Count + " groups" : "group", names), "Group deletion", 
				MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
				return;

			try
			{
				this.Cursor = Cursors.WaitCursor;
				DeleteGroupsTask task = new DeleteGroupsTask(groups);
				task.RunWorkerCompleted += DeleteGroupsTask_RunWorkerCompleted;
				using (ServiceCallForm form = new ServiceCallForm("Please wait while the groups are deleted.", true))
				{
					// A Cancel result becomes a cancellation request, which the worker checks
					// between groups.
					if (form.ShowDialog(ParentForm, task) == DialogResult.Cancel)
						task.CancelAsync();
				}
				// Nodes are removed on the UI thread after the dialog closes, and only for entries
				// flagged Deleted.
				foreach (DeleteGroupInfo gi in groups)
				{
					if (gi.Node != null && gi.Deleted)
						gi.Node.Remove();
				}
				if (!string.IsNullOrEmpty(task.Errors))
				{
					using (ThemedMessageBox mb = new ThemedMessageBox("Error", "Not all groups could be removed.", task.Errors))
						mb.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				// After an exception the left tree is rebuilt from the server, because the shown
				// nodes may no longer match it.
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while deleting groups.", ex.Message))
					mb.ShowDialog(this);
				PopulateAppGroups();
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Turns check boxes under a node into removal plans. Checked application children of a
		/// group go into one RemoveAppInfo per group, created on first need. A dummy child means
		/// the group was never expanded, so a checked group gets a RemoveAll plan instead. Any
		/// other child is a subgroup and is searched recursively. Under the untagged root, group is
		/// null, so nothing there is collected directly.
		/// </summary>
		private void GetAppsToRemove(TreeNode node, List<RemoveAppInfo> remove_info)
		{
			if (node == null)
				return;
            ASM.ApplicationGroup group = node.Tag as ASM.ApplicationGroup;
			RemoveAppInfo rai = null;
			foreach (TreeNode n in node.Nodes)
			{
                if (n.Tag is ASM.Application)
				{
					if (n.Checked && group != null)
					{
						if (rai == null)
						{
							rai = new RemoveAppInfo(group, false);
							remove_info.Add(rai);
						}
						rai.Apps.Add(new RemoveAppInfo.AppInfo(n));
					}
				}
				else if (n.Tag is DummyNode)
				{
					if (node.Checked && group != null)
					{
						remove_info.Add(new RemoveAppInfo(group, true));
					}
				}
				else
				{
					GetAppsToRemove(n, remove_info);
				}
			}
		}

		/// <summary>
		/// Removal plan for one group: either RemoveAll, which clears the group and its descendants
		/// on the worker, or an explicit Apps list taken from checked nodes. The group's type, id
		/// and name are copied so the worker needs no access to the tree.
		/// </summary>
		class RemoveAppInfo
		{
            /// <summary>
            /// One checked application node plus the id read from its Tag. Id and Node stay at
            /// their defaults when the Tag is not an Application.
            /// </summary>
            public class AppInfo
            {
                private int _id;
                private TreeNode _node;
                private bool _deleted;

                public AppInfo(TreeNode node)
                {
                    ASM.Application app = node.Tag as ASM.Application;
                    if (app != null)
                    {
                        _node = node;
                        _id = app.Id;
                    }
                }

                public int Id
                {
                    get { return _id; }
                    set { _id = value; }
                }

                public TreeNode Node
                {
                    get { return _node; }
                    set { _node = value; }
                }

                public bool Deleted
                {
                    get { return _deleted; }
                    set { _deleted = value; }
                }
            }

			private ASM.ApplicationGroupType _group_type;
			private string _group_name;
            private int _group_id;
            private bool _remove_all;
            private List<AppInfo> _apps = new List<AppInfo>();

			public RemoveAppInfo(ASM.ApplicationGroup group, bool remove_all)
			{
                _group_type = group.GroupType;
                _group_id = group.Id;
                _group_name = group.Name;
                _remove_all = remove_all;
			}

			public ASM.ApplicationGroupType GroupType
			{
				get { return _group_type; }
			}

			public string GroupName
			{
				get { return _group_name; }
			}

			public int GroupId
			{
				get { return _group_id; }
			}

            public bool RemoveAll
            {
                get { return _remove_all; }
            }

			public List<AppInfo> Apps
			{
				get { return _apps; }
			}
		}

		/// <summary>
		/// Worker for RemoveApps. It runs each plan in order, checks for cancellation between
		/// plans, and reports through AppInfo.Deleted and Errors.
		/// </summary>
		class RemoveAppsTask : BackgroundWorker
		{
			private List<RemoveAppInfo> _remove_infos;
			private string _errors;

			public RemoveAppsTask(List<RemoveAppInfo> remove_infos)
			{
				WorkerSupportsCancellation = true;
				_remove_infos = remove_infos;
			}

			/// <summary>
			/// Removes every application of the group in one call, then recurses into each child
			/// group fetched from the server. A collapsed checked group is therefore cleared down
			/// to its leaves without building tree nodes. A failure is recorded for its group but
			/// does not stop the recursion.
			/// </summary>
			private void RemoveAllApps(ASM.ApplicationGroupType group_type, int group_id, string group_name)
			{
                ASM.Application[] apps = ApplicationFacade.GetGroupApplications(group_id);
                if (apps.Length > 0)
                {
                    int[] app_ids = new int[apps.Length];
                    int i = 0;
                    foreach (ASM.Application app in apps)
                        app_ids[i++] = app.Id;
                    if (!ApplicationFacade.RemoveAppsFromGroup(group_id, app_ids))
                        _errors += "Failed to remove apps from group " + group_name + "\n";
                }

				// if the caller wanted us to remove child groups too, ignore the expansion state as if we expanded
				// all of the children we'd use up a lot of resources. Instead we'll do the query on a background thread

                foreach (ASM.ApplicationGroup g in ApplicationFacade.GetAllChildGroups(group_type, group_id))
				{
					RemoveAllApps(g.GroupType, g.Id, g.Name);
				}
			}

			// runs on the worker thread
			protected override void OnDoWork(DoWorkEventArgs e)
			{
				e.Result = true;
				// user is allowed to cancel this task
				foreach (RemoveAppInfo rai in _remove_infos)
				{
					if (CancellationPending)
						return;
					// RemoveAll plans mark no AppInfo as deleted, so their tree nodes are left as
					// they were after the task.
					if (rai.RemoveAll)
					{
                        RemoveAllApps(rai.GroupType, rai.GroupId, rai.GroupName);
					}
					else if (rai.Apps != null)
					{
						// Ids are copied only for entries that kept a node, and each group gets
						// one RemoveAppsFromGroup call. Success flags every entry of that group as
						// Deleted.
						int[] app_ids = new int[rai.Apps.Count];
						int i = 0;
						foreach (RemoveAppInfo.AppInfo id in rai.Apps)
						{
                            if (id.Node != null)
                                app_ids[i++] = id.Id;
						}
                        if (ApplicationFacade.RemoveAppsFromGroup(rai.GroupId, app_ids))
                        {
                            foreach (RemoveAppInfo.AppInfo ai in rai.Apps)
                                ai.Deleted = true;
						}
						else
						{
                            e.Result = false;
                            _errors += "Could not remove apps from group: " + rai.GroupName + ".\n";
						}
					}
				}
			}

			public string Errors
			{
				get { return _errors; }
			}
		}

		/// <summary>
		/// Same flow as DeleteGroups, but without a confirmation prompt: plan from the check boxes,
		/// hand the task to the progress dialog, then drop the nodes flagged Deleted.
		/// </summary>
		private void RemoveApps()
		{
			List<RemoveAppInfo> groups = new List<RemoveAppInfo>();
			GetAppsToRemove(treeLanroNiaGroups.Nodes[0], groups);
			if (groups.Count == 0)
			{
				MessageBox.Show("There are no applications selected for removal.", "Application Removal", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}
			try
			{
				this.Cursor = Cursors.WaitCursor;
				RemoveAppsTask task = new RemoveAppsTask(groups);
				task.RunWorkerCompleted += RemoveAppTask_RunWorkerCompleted;
				using (ServiceCallForm form = new ServiceCallForm("Please wait while the applications are removed.", true))
				{
					if (form.ShowDialog(ParentForm, task) == DialogResult.Cancel)
						task.CancelAsync();
				}
				foreach (RemoveAppInfo rai in groups)
				{
					foreach (RemoveAppInfo.AppInfo ai in rai.Apps)
					{
						if (ai.Deleted && ai.Node != null)
							ai.Node.Remove();
					}
				}
				if (!string.IsNullOrEmpty(task.Errors))
				{
					using (ThemedMessageBox mb = new ThemedMessageBox("Error", "Not all applications could be removed.", task.Errors))
						mb.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while removing applications.", ex.Message))
					mb.ShowDialog(this);
				PopulateAppGroups();
			}
			finally
			{
				this.Cursor = Cursors.Default;
			}
		}

		private void RemoveAppTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Exception ex = WebServiceFactory.unwrap_and_log_exception(e.Error);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while removing applications from groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		class MoeGroupAddInfo
		{
			private TreeNode _node;
			private long[] _group_ids;

			public TreeNode Node
			{
				get { return _node; }
				set { _node = value; }
			}

			public long[] GroupIds
			{
				get { return _group_ids; }
				set { _group_ids = value; }
			}
		}

		/// <summary>
		/// Worker for AddMoeGroups. It gathers the distinct sticky application ids of all packages
		/// deployed to the given AD/SCCM groups, adds them to the target group in one call, then
		/// fetches each Application so the UI thread can add nodes. Apps stays null when no ids
		/// were found or the add call failed.
		/// </summary>
		class AddAppsTask : BackgroundWorker
		{
			private int _app_group_id;
            private long[] _moe_group_ids;
            private ASM.Application[] _apps;
			private string _errors;

			public AddAppsTask(int app_group_id, long[] moe_group_ids)
			{
				WorkerSupportsCancellation = true;
				_app_group_id = app_group_id;
				_moe_group_ids = moe_group_ids;
			}

			// runs on the worker thread
			protected override void OnDoWork(DoWorkEventArgs e)
			{
				e.Result = true;
				// get all sticky ids
				Dictionary<int, bool> app_ids = new Dictionary<int, bool>();
				using (BriveTor.ASM.Facades.ASMMoe asm_moe = new BriveTor.ASM.Facades.ASMMoe())
				{
					ASM.DeployedPackage[] packages = asm_moe.GetDeployedPackagesByGroup(UserProfile.Instance.Session, _moe_group_ids);
					foreach (ASM.DeployedPackage package in packages)
					{
						if (package.StickyApplicationId != null)
							app_ids[(int)package.StickyApplicationId] = true;
					}
				}
				if (app_ids.Count == 0)
					return;

				// Copies the set's keys into an array. The same key order is walked again below,
				// so ids[k] and _apps[k] refer to the same application.
				int[] ids = new int[app_ids.Count];
				int i = 0;
				foreach (int id in app_ids.Keys)
					ids[i++] = id;
				if (!ApplicationFacade.AddApplicationsToGroup(_app_group_id, ids))
					return;

				// get the app data so the UI can be updated
				_apps = new ASM.Application[app_ids.Count];
				i = 0;
				foreach (int id in app_ids.Keys)
					_apps[i++] = ApplicationFacade.GetApplication(id);
			}

			public ASM.Application[] Apps
			{
				get { return _apps; }
			}

			public string Errors
			{
				get { return _errors; }
			}
		}

		private void AddAppsTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Exception ex = WebServiceFactory.unwrap_and_log_exception(e.Error);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while adding applications to BriveTor group.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// Adds the sticky applications of the selected AD/SCCM groups to the selected left-tree
		/// group. It needs a group node, not the root or an application, and at least one AD/SCCM
		/// id.
		/// </summary>
		private void AddMoeGroups(TreeNode parent, long[] moe_group_ids)
		{
			if (parent == null || !(parent.Tag is ASM.ApplicationGroup))
			{
				MessageBox.Show("Please highlight the BriveTor group or suite into which you want to add the applications.", "Add applications", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			if (moe_group_ids == null || moe_group_ids.Length == 0)
			{
				MessageBox.Show("Please highlight the AD/SCCM group whos associated applications you want to add to the BriveTor group or suite.", 
					"Add applications", MessageBoxButtons.OK, MessageBoxIcon.Information);
				return;
			}

			// check that the group contains some apps
			using (BriveTor.ASM.Facades.ASMMoe asm_moe = new BriveTor.ASM.Facades.ASMMoe())
			{
				// This pre-check runs synchronously on the UI thread and fetches the same packages
				// the worker fetches again. It only decides whether any package has a sticky
				// application id.
				ASM.DeployedPackage[] packages = asm_moe.GetDeployedPackagesByGroup(UserProfile.Instance.Session, moe_group_ids);
				bool hasSticky = false;
				foreach (ASM.DeployedPackage dp in packages)
				{
					if (dp.StickyApplicationId != null)
					{
						hasSticky = true;
						break;
					}
				}
				if (!hasSticky)
				{
                    MessageBox.Show("The highlighetd AD/SCCM group has no applications associated with it to add to the BriveTor group.\n\n" +
						"To associate applications with the AD/SCCM group, import the deployed packages or link them with applications " +
						"already imported into BriveTor.\nPress F1 for more information", "Add applications", MessageBoxButtons.OK, MessageBoxIcon.Information);
					return;
				}
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;

                ASM.ApplicationGroup group = parent.Tag as ASM.ApplicationGroup;
				// Expanding first loads the group's existing children through BeforeExpand, so the
				// ContainsKey check below sees applications already in the group and adds no
				// duplicates.
				parent.Expand();
				AddAppsTask task = new AddAppsTask(group.Id, moe_group_ids);
				task.RunWorkerCompleted += AddAppsTask_RunWorkerCompleted;
				using (ServiceCallForm form = new ServiceCallForm("Please wait while the applications are added.", true))
				{
					if (form.ShowDialog(ParentForm, task) == DialogResult.Cancel)
						task.CancelAsync();
				}
                if (task.Apps != null)
                {
				    foreach (ASM.Application app in task.Apps)
				    {
					    // New application nodes are keyed by application id and take the parent's
					    // check state.
					    if (app != null)
						    if (!parent.Nodes.ContainsKey(app.Id.ToString()))
							    parent.Nodes.Add(InitAppGroupNode(new TreeNode(), app, parent.Checked));
				    }
                }
				if (!string.IsNullOrEmpty(task.Errors))
				{
					using (ThemedMessageBox mb = new ThemedMessageBox("Error", "Not all groups could be created.", task.Errors))
						mb.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while adding applications to application group.", ex.Message))
					mb.ShowDialog(this);
				PopulateAppGroups();
			}
			finally
			{
				// Sorting runs in finally, so the tree is reordered on both success and failure.
				treeLanroNiaGroups.Sort();
				this.Cursor = Cursors.Default;
			}
		}

		/// <summary>
		/// Returns the ids behind the current AD/SCCM selection, or null in tree mode when the
		/// selected node is a top-level or type folder. In grid mode the array is sized for all
		/// selected rows and then trimmed to rows with a non-negative Index, so three selected rows
		/// with one at Index -1 give two ids.
		/// </summary>
		private long[] GetSelectedMoeGroups()
		{
			long[] ids = null;
			if (chkShowAsTree.Checked)
			{
				if (treeMoeGroups.SelectedNode != null && treeMoeGroups.SelectedNode.Tag is MoeGroupInfo)
				{
					TreeNode node = treeMoeGroups.SelectedNode;
					ids = (node.Tag as MoeGroupInfo).Ids;
				}
			}
			else
			{
				ids = new long[gridMoeGroups.Selected.Rows.Count];
				int i = 0;
				foreach (UltraGridRow row in gridMoeGroups.Selected.Rows)
				{
					if (row.Index >= 0)
					{
						ids[i++] = (long)row.Cells["Id"].Value;
					}
				}
				Array.Resize<long>(ref ids, i);
			}
			return ids;
		}

		/// <summary>
		/// Plan for one group to create: name, description, the AD/SCCM ids whose sticky
		/// applications go into it, and optional children. Validation adds the parent id and parent
		/// tree node, and the worker fills ApplicationGroup with the created group.
		/// </summary>
		class CreateGroupInfo
		{
			private int? _parent_group_id = null;
			private TreeNode _parent_app_node;
			private string _name;
			private string _description;
            private ASM.ApplicationGroup _application_group;
			private TreeNode _app_node;
			private long[] _moe_group_ids;
			private List<CreateGroupInfo> _children;

			/// <summary>
			/// Empty plan whose Name is null, so CreateGroups sends it straight to
			/// CreateGroupDialog.
			/// </summary>
			public CreateGroupInfo()
			{
			}

			/// <summary>
			/// Item nodes supply their merged ids and clean name, without the "[n Applications]"
			/// suffix shown in Text. Folder nodes have no MoeGroupInfo, so their Text becomes the
			/// name and they carry no ids. With recurse the whole subtree becomes child plans, so
			/// dragging an "Organizational Units" folder yields one empty group with a child for
			/// each OU beneath it.
			/// </summary>
			public CreateGroupInfo(TreeNode moe_node, bool recurse)
			{
				Name = moe_node.Text;
				if (moe_node.Tag is MoeGroupInfo)
				{
					MoeGroupInfo mgi = moe_node.Tag as MoeGroupInfo;
					MoeGroupIds = mgi.Ids;
					Name = mgi.Name;
				}
				Description = Name;
				if (recurse && moe_node.Nodes.Count > 0)
				{
					_children = new List<CreateGroupInfo>();
					foreach (TreeNode node in moe_node.Nodes)
					{
						_children.Add(new CreateGroupInfo(node, recurse));
					}
				}
			}

			/// <summary>
			/// A grid row becomes one plan with a single id and no children.
			/// </summary>
			public CreateGroupInfo(UltraGridRow row)
			{
				Name = row.Cells["Name"].Value as string;
				Description = Name;
				MoeGroupIds = new long[1] { (long)row.Cells["Id"].Value };
			}

			/// <summary>
			/// Adds a node for the created group under ParentAppNode and points each child plan at
			/// that node, so children can be placed beneath it in turn.
			/// </summary>
			public void Populate()
			{
				TreeNode node = InitAppGroupNode(new TreeNode(), ApplicationGroup, ParentAppNode.Checked);
				ParentAppNode.Nodes.Add(node);
				if (Children != null)
				{
					foreach (CreateGroupInfo cgi in Children)
					{
						cgi.ParentAppNode = node;
					}
				}
                ParentAppNode.Expand();
            }

			public int? ParentGroupId
			{
				get { return _parent_group_id; }
				set { _parent_group_id = value; }
			}

			public TreeNode ParentAppNode
			{
				get { return _parent_app_node; }
				set { _parent_app_node = value; }
			}

			public string Name
			{
				get { return _name; }
				set { _name = value; }
			}

			public string Description
			{
				get { return _description; }
				set { _description = value; }
			}

			public ASM.ApplicationGroup ApplicationGroup
			{
				get { return _application_group; }
				set { _application_group = value; }
			}

			public TreeNode AppNode
			{
				get { return _app_node; }
				set { _app_node = value; }
			}

			public long[] MoeGroupIds
			{
				get { return _moe_group_ids; }
				set { _moe_group_ids = value; }
			}

			public List<CreateGroupInfo> Children
			{
				get { return _children; }
			}

		}

		/// <summary>
		/// Worker that creates the planned groups depth first. Each child comes after its parent so
		/// the new parent's id is available, and every plan it creates gets its ApplicationGroup
		/// filled in.
		/// </summary>
		class CreateGroupTask : BackgroundWorker
		{
			List<CreateGroupInfo>				_create_infos;
			ASM.ApplicationGroupType	_type;
			string						_errors;

			public CreateGroupTask(List<CreateGroupInfo> create_infos, ASM.ApplicationGroupType type)
			{
				WorkerSupportsCancellation = true;
				_create_infos = create_infos;
				_type = type;
			}

			/// <summary>
			/// Returns false on any failure in this subtree. If the group itself cannot be created,
			/// the method returns at once and neither its applications nor its children are
			/// attempted.
			/// </summary>
			private bool CreateAppGroups(CreateGroupInfo create_info)
			{
                ASM.ApplicationGroup app_group = new BriveTor.ASM.Common.WebServices.ApplicationGroup();
				app_group.Name = create_info.Name;
				app_group.Description = create_info.Description;
				app_group.OwningUserId = UserProfile.Instance.UserInfo.Id;
				app_group.ParentID = create_info.ParentGroupId;
				app_group.GroupType = _type;
				create_info.ApplicationGroup = ApplicationFacade.CreateNewGroup(app_group);
                if (create_info.ApplicationGroup != null)
                    ApplicationFacade.GroupsInvalidated = true;
				else
				{
					_errors += "Failed to create group: " + create_info.Name + ".\n";
					return false;
				}
				bool success = true;

				// add the applications to the group
				if (create_info.MoeGroupIds != null)
				{
					using (BriveTor.ASM.Facades.ASMMoe moe = new BriveTor.ASM.Facades.ASMMoe())
					{
						// Sticky ids are added in one call. Packages without one are skipped, and
						// a null package array adds nothing.
						ASM.DeployedPackage[] packages = moe.GetDeployedPackagesByGroup(UserProfile.Instance.Session, create_info.MoeGroupIds);
						if (packages != null)
						{
							List<int> app_ids = new List<int>();
							foreach (ASM.DeployedPackage package in packages)
							{
								if (package.StickyApplicationId != null)
									app_ids.Add((int)package.StickyApplicationId);
							}
							if (app_ids.Count > 0)
							{
                                if (!ApplicationFacade.AddApplicationsToGroup(create_info.ApplicationGroup.Id, app_ids.ToArray()))
								{
									success = false;
									_errors += "Failed to add applications to group: " + create_info.Name + ".\n";
								}
							}
						}
					}
				}

				if (create_info.Children == null)
					return success;

				// Sibling names within this plan are compared case-sensitively. Children "X" and
				// "X" create the first and report the second as a duplicate, while "X" and "x"
				// both pass.
				Dictionary<string,bool> names = new Dictionary<string,bool>();
				foreach (CreateGroupInfo cgi in create_info.Children)
				{
					cgi.ParentGroupId = create_info.ApplicationGroup.Id;
					if (names.ContainsKey(cgi.Name))
					{
						_errors += cgi.Name + " could not be created due to a duplicate name.\n";
						success = false;
					}
					else
					{
						names[cgi.Name] = true;
						// &= keeps success false once any sibling fails, while the remaining
						// siblings are still attempted.
						success &= CreateAppGroups(cgi);
					}
				}

				return success;
			}

			// runs on the worker thread
			protected override void OnDoWork(DoWorkEventArgs e)
			{
				e.Result = true;
				// user is allowed to cancel this task
				foreach (CreateGroupInfo cgi in _create_infos)
				{
					// Cancellation is checked only between top-level plans; a subtree already
					// started runs to its end.
					if (CancellationPending)
						return;
					if (!CreateAppGroups(cgi))
						e.Result = false;
				}
			}

			public string Errors
			{
				get { return _errors; }
			}
		}

		private List<CreateGroupInfo> GetMoeGridCreateInfo()
		{
			List<CreateGroupInfo> cgis = new List<CreateGroupInfo>();
			foreach (UltraGridRow row in gridMoeGroups.Selected.Rows)
			{
				if (row.Index >= 0)
					cgis.Add(new CreateGroupInfo(row));
			}
			return cgis;
		}

		/// <summary>
		/// Entry point for the Create button, with the selected left-tree node as parent. The
		/// AD/SCCM selection, taken from the tree or the grid depending on the view, supplies names
		/// and ids, and in tree mode the whole subtree of child plans.
		/// </summary>
		private void CreateGroups()
		{
			TreeNode parent = treeLanroNiaGroups.SelectedNode;
			if (parent == null)
			{
				MessageBox.Show("Please select an BriveTor group that will be the parent group for the newly created group.", "Create Groups", 
					MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			List<CreateGroupInfo> cgis = null;
			if (chkShowAsTree.Checked)
			{
				if (treeMoeGroups.SelectedNode != null)
				{
					cgis = new List<CreateGroupInfo>();
					cgis.Add(new CreateGroupInfo(treeMoeGroups.SelectedNode, true));
				}
			}
			else
				cgis = GetMoeGridCreateInfo();

			// A null list arises in tree mode when no AD/SCCM node is selected.
			if (cgis == null)
				cgis = new List<CreateGroupInfo>();

			// provide an "empty" entry in case the user just wants a new group
			// if they already selected folders or other groups to be copied
			// we must use those names instead
			if (cgis.Count == 0)
				cgis.Add(new CreateGroupInfo());

			CreateGroups(parent, cgis);
		}

		/// <summary>
		/// Counts every plan in the forest. One root with two children that each have three
		/// children gives 1 + 2 + 6 = 9.
		/// </summary>
		private int CountGroups(List<CreateGroupInfo> create_infos)
		{
			if (create_infos == null)
				return 0;
			int count = create_infos.Count;
			foreach (CreateGroupInfo cgi in create_infos)
			{
				count += CountGroups(cgi.Children);
			}
			return count;
		}

		/// <summary>
		/// Validates each top-level plan on the UI thread, prompting through CreateGroupDialog
		/// until its name is free under its chosen parent. It then runs the worker and adds nodes
		/// for the created top-level groups. A cancelled dialog, or No to the clash warning,
		/// returns before anything is created.
		/// </summary>
		private void CreateGroups(TreeNode app_parent, List<CreateGroupInfo> create_infos)
		{
			if (app_parent == null)
				return;
			
			// The count includes children, so a single dragged folder holding 20 OUs (21 plans)
			// already asks for confirmation.
			int num_groups = CountGroups(create_infos);
			// if the user wants to create a lot of groups prompt them to see if they
			// really wish to go ahead with this
			if (num_groups > 20 && MessageBox.Show("You are about to create " + num_groups + " groups. Do you want to proceed?", 
				"Group Creation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
				return;

			// The clash warning is shown once per call; later clashes go straight to the dialog.
			bool warn_user = true;

			// basic parameter validation
			foreach (CreateGroupInfo create_info in create_infos)
			{
				string name = create_info.Name;
				string description = create_info.Description;
				TreeNode parent = app_parent;
				int? parent_id = null;
                // The root has no group Tag, so a drop or selection on it creates top-level groups
                // with a null parent id.
                if (parent.Tag is ASM.ApplicationGroup)
					parent_id = (parent.Tag as ASM.ApplicationGroup).Id;

				create_info.ParentGroupId = parent_id;

				// Loops until the name is non-empty and unused under the current parent. Each
				// round may change both the name and the parent.
				while (true)
				{
					// Expanding loads the parent's children from the server through BeforeExpand;
					// without it the clash check would miss groups not yet shown.
					parent.Expand();

					// see if the group already exists
					if (!String.IsNullOrEmpty(name))
					{
						bool exists = false;
						foreach (TreeNode node in parent.Nodes)
						{
							// Case-insensitive match against the Text of every child node,
							// applications included.
							if (String.Compare(node.Text, name, true) == 0)
								exists = true;
						}
						if (!exists)
							break;
						if (warn_user)
						{
							string msg = create_infos.Count > 1 ? 
								"Some group names clash with existing groups. Do you wish to select a different name for groups that clash?" :
								"The group name clashes with an existing group. Do you wish to select a different name for the group?";
							msg += "\n\nNo groups will be created if you select No.";
							if (MessageBox.Show(msg, "Duplicate group name", MessageBoxButtons.YesNo, MessageBoxIcon.Information) != DialogResult.Yes)
								return;
							warn_user = false;
						}
					}
					using (CreateGroupDialog dlg = new CreateGroupDialog())
					{
						dlg.CreateMode = true;
						dlg.GroupName = name;
						dlg.GroupDescription = description;
                        dlg.CheckGroupName = false;
                        if (parent.Tag is ASM.ApplicationGroup)
                            dlg.NavigationGroup = parent.Tag as ASM.ApplicationGroup;
                        if (dlg.ShowDialog() != DialogResult.Yes)
							return;
						name = dlg.GroupName;
						description = dlg.GroupDescription;
						parent_id = null;
                        if (dlg.NavigationGroup != null)
                            parent_id = dlg.NavigationGroup.Id;
						// The chosen parent is looked up anywhere in the tree by its id string,
						// the Name set by InitAppGroupNode. If no loaded node matches, the root is
						// used for the next clash check while ParentGroupId keeps the chosen id.
						parent = treeLanroNiaGroups.Nodes[0];
						if (parent_id != null)
						{
							TreeNode[] nodes = treeLanroNiaGroups.Nodes.Find(parent_id.ToString(), true);
							if (nodes.Length > 0)
								parent = nodes[0];
						}
					}
				}
				create_info.Name = name;
				create_info.Description = description;
				create_info.ParentAppNode = parent;
				create_info.ParentGroupId = parent_id;
			}

			try
			{
				this.Cursor = Cursors.WaitCursor;
				// GroupType is read at this point, so the radio state when the task starts decides
				// whether groups or suites are created.
				CreateGroupTask task = new CreateGroupTask(create_infos, GroupType());
				task.RunWorkerCompleted += CreateGroupTask_RunWorkerCompleted;
				using (ServiceCallForm form = new ServiceCallForm("Please wait while the groups are created.", true))
				{
					if (form.ShowDialog(ParentForm, task) == DialogResult.Cancel)
						task.CancelAsync();
				}
				// Only top-level created groups get nodes here. Each has a dummy child, so
				// expanding it loads the new subgroups and applications from the server.
				foreach (CreateGroupInfo cgi in create_infos)
				{
					if (cgi.ApplicationGroup != null)
					{
						TreeNode node = InitAppGroupNode(new TreeNode(), cgi.ApplicationGroup, cgi.ParentAppNode.Checked);
						TreeNode dummy = new TreeNode();
						dummy.Tag = new DummyNode();
						node.Nodes.Add(dummy);
						cgi.ParentAppNode.Nodes.Add(node);
						node.Expand();
					}
				}
				if (!string.IsNullOrEmpty(task.Errors))
				{
					using (ThemedMessageBox mb = new ThemedMessageBox("Error", "Not all groups could be created.", task.Errors))
						mb.ShowDialog(this);
				}
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while creating groups.", ex.Message))
					mb.ShowDialog(this);
				PopulateAppGroups();
			}
			finally
			{
				treeLanroNiaGroups.Sort();
				this.Cursor = Cursors.Default;
			}
		}

		private void CreateGroupTask_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				Exception ex = WebServiceFactory.unwrap_and_log_exception(e.Error);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while creating BriveTor groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// Passing true bypasses the import timestamp check, so the AD/SCCM side is always
		/// refetched.
		/// </summary>
		private void btnRefresh_Click(object sender, EventArgs e)
		{
			try
			{
				PopulateMoeGroups(true);
				PopulateAppGroups();
				EnableDisableButtons();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while refreshing group data.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		private void btnCreate_Click(object sender, EventArgs e)
		{
			try
			{
				CreateGroups();
				EnableDisableButtons();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while creating groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		private void btnDelete_Click(object sender, EventArgs e)
		{
			try
			{
				DeleteGroups();
				EnableDisableButtons();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while deleting groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		private void btnAdd_Click(object sender, EventArgs e)
		{
			try
			{
				AddMoeGroups(treeLanroNiaGroups.SelectedNode, GetSelectedMoeGroups());
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while adding applications.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		private void btnRemove_Click(object sender, EventArgs e)
		{
			try
			{
				RemoveApps();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while removing applications.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// Only visibility changes and both views keep their data. GetSelectedMoeGroups and
		/// CreateGroups read whichever view this box marks as active.
		/// </summary>
		private void chkShowAsTree_CheckedChanged(object sender, EventArgs e)
		{
			splitter.SuspendLayout();
			if (chkShowAsTree.Checked)
			{
				treeMoeGroups.Show();
				gridMoeGroups.Hide();
			}
			else
			{
				treeMoeGroups.Hide();
				gridMoeGroups.Show();
			}
			splitter.ResumeLayout();
			EnableDisableButtons();
		}

		/// <summary>
		/// Selecting an item node loads packages for all its merged ids; folder and top-level nodes
		/// clear both lower grids.
		/// </summary>
		private void treeMoeGroups_AfterSelect(object sender, TreeViewEventArgs e)
		{
			try
			{
				EnableDisableButtons();
				if (e.Node.Tag is MoeGroupInfo)
                    PopulateApps((e.Node.Tag as MoeGroupInfo).Ids);
				else
				{
                    uDataSourceApps.Rows.Clear();
                    uDataSourcePackages.Rows.Clear();
				}
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while populating application data.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// Dragging an AD/SCCM tree node carries a List&lt;CreateGroupInfo&gt; built recursively
		/// from that node. The left tree accepts only data of that exact type.
		/// </summary>
		private void treeMoeGroups_ItemDrag(object sender, ItemDragEventArgs e)
		{
			try
			{
				TreeNode n = e.Item as TreeNode;
				if (n == null)
					return;
				List<CreateGroupInfo> cgis = new List<CreateGroupInfo>();
				cgis.Add(new CreateGroupInfo(n, true));
				this.DoDragDrop(cgis, DragDropEffects.Link);
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while preparing drag info.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// The drop point is converted from screen to tree coordinates. Drops outside a node or on
		/// an application node are ignored; otherwise the plans go through the same CreateGroups
		/// validation as the Create button, with this node as parent.
		/// </summary>
		private void treeLanroNiaGroups_DragDrop(object sender, DragEventArgs e)
		{
			try
			{
				Point p = treeLanroNiaGroups.PointToClient(new Point(e.X, e.Y));
				TreeNode target_node = treeLanroNiaGroups.GetNodeAt(p);
                if (target_node == null || target_node.Tag is ASM.Application)
					return;

				if (e.Data.GetDataPresent(typeof(List<CreateGroupInfo>)))
					CreateGroups(target_node, e.Data.GetData(typeof(List<CreateGroupInfo>)) as List<CreateGroupInfo>);

				EnableDisableButtons();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while creating groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		private void treeLanroNiaGroups_DragEnter(object sender, DragEventArgs e)
		{
		}

		/// <summary>
		/// Node under the cursor at the last DragOver and the time the cursor arrived on it;
		/// together they drive hover-to-expand.
		/// </summary>
		private TreeNode _prev_drag_node;
		private DateTime _prev_drag_time = DateTime.Now;

		/// <summary>
		/// While a plan list is dragged, this highlights the node under the cursor, or an
		/// application's parent group. It expands a collapsed node once the cursor has stayed on it
		/// for over a second, and scrolls when the cursor is within 6 pixels of the top or bottom
		/// edge. Exceptions are swallowed so drag-over never shows a message.
		/// </summary>
		private void treeLanroNiaGroups_DragOver(object sender, DragEventArgs e)
		{
			try
			{
				if (!e.Data.GetDataPresent(typeof(List<CreateGroupInfo>)))
					return;

				Point p = treeLanroNiaGroups.PointToClient(new Point(e.X, e.Y));
				TreeNode target_node = treeLanroNiaGroups.GetNodeAt(p);
				if (target_node == null)
					e.Effect = DragDropEffects.None;
				else
				{
					// _prev_drag_time is reset whenever the node under the cursor changes, so the
					// one-second wait starts again on each new node.
					if (!target_node.IsExpanded && _prev_drag_node == target_node)
					{
						if (DateTime.Now.Subtract(_prev_drag_time).TotalSeconds > 1.0)
							target_node.Expand();
					}
					TreeNode target = null;
                    if (target_node.Tag is ASM.Application)
					{
						// An application cannot be a parent, so its group is highlighted instead.
						target = target_node.Parent;
					}
					else
					{
                        target = target_node as TreeNode;
					}
					if (target != null)
					{
						treeLanroNiaGroups.SelectedNode = target;
						// Selecting the target shows the user where the drop will land, and the
						// effect offered by the drag source (Link) is accepted.
						e.Effect = e.AllowedEffect;
					}
					else
					{
						e.Effect = DragDropEffects.None;
					}
				}
				if (_prev_drag_node != target_node)
					_prev_drag_time = DateTime.Now;
				_prev_drag_node = target_node;

				// Near the top edge, the node before TopNode (its previous sibling, else its
				// parent) is brought into view, scrolling up about one row per event.
				if (p.Y < 6)
				{
					TreeNode n = treeLanroNiaGroups.TopNode;
					if (n.PrevNode != null)
						n = n.PrevNode;
					else
						n = n.Parent;
					if (n != null)
						n.EnsureVisible();
				}
				if (p.Y > treeLanroNiaGroups.ClientSize.Height - 6)
				{
					// Walks visible nodes from the top until one reaches past the control's height
					// and brings it into view, scrolling down roughly a page.
					TreeNode n = treeLanroNiaGroups.TopNode;
					// move down a page
					while (n != null && n.Bounds.Bottom < treeLanroNiaGroups.Height)
						n = n.NextVisibleNode;
					if (n != null)
						n.EnsureVisible();
				}
			}
			catch (Exception)
			{
			}
		}

		private void EnableDisableButtons()
		{
		}

		/// <summary>
		/// Clicking an application node toggles its check box, which raises AfterCheck; group nodes
		/// are only selected.
		/// </summary>
		private void treeLanroNiaGroups_AfterSelect(object sender, TreeViewEventArgs e)
		{
            if (e.Node != null && e.Node.Tag is ASM.Application)
				e.Node.Checked = !e.Node.Checked;
			EnableDisableButtons();
		}

		/// <summary>
		/// Keeps the checks consistent. A group's state is pushed to its direct children, whose own
		/// AfterCheck events carry it further down, and unchecking also clears every ancestor.
		/// Application nodes stop here, so toggling one leaves its group unchanged.
		/// </summary>
		private void treeLanroNiaGroups_AfterCheck(object sender, TreeViewEventArgs e)
		{
			try
			{
				TreeNode n = e.Node;
                if (n == null || n.Tag is ASM.Application)
					return;
				foreach (TreeNode child in n.Nodes)
				{
					child.Checked = n.Checked;
				}
				// The handler is detached while ancestors are unchecked; otherwise each unchecked
				// ancestor would push the uncheck down to all its children and clear sibling
				// branches.
				treeLanroNiaGroups.AfterCheck -= treeLanroNiaGroups_AfterCheck;
				if (!n.Checked)
				{
					while (n.Parent != null)
					{
						n = n.Parent;
						n.Checked = false;
					}
				}
				treeLanroNiaGroups.AfterCheck += treeLanroNiaGroups_AfterCheck;
				EnableDisableButtons();
			}
			catch(Exception)
			{
			}
		}

		/// <summary>
		/// Lazy loading that acts only when a node's sole child is a DummyNode, so each node is
		/// loaded once and later expansions keep their children. Groups are added in name order,
		/// each with its own dummy child, and the group's applications follow them.
		/// </summary>
		private void treeLanroNiaGroups_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
            try
            {
                // remove this only if we're the only node
                TreeNode n = e.Node;
                if (n == null || n.Nodes.Count != 1 || !(n.Nodes[0].Tag is DummyNode))
                    return;
                n.Nodes.Remove(n.Nodes[0]);

                // retrieve all child groups in a sorted order to display them
                int? parent = null;
                // The root has no group Tag, so parent stays null and the top-level groups are
                // fetched. Applications are loaded only for real groups.
                ASM.ApplicationGroup group = n.Tag as ASM.ApplicationGroup;
                if (group != null)
                    parent = group.Id;
                ASM.ApplicationGroup[] child_groups = ApplicationFacade.GetAllChildGroups(GroupType(), parent);
                if (child_groups == null)
                    return;
                // Keyed by name, so groups with identical names keep only the last one returned.
                SortedList<string, ASM.ApplicationGroup> sorted_groups = new SortedList<string, ASM.ApplicationGroup>();
                foreach (ASM.ApplicationGroup grp in child_groups)
                    sorted_groups[grp.Name] = grp;
                foreach (ASM.ApplicationGroup grp in sorted_groups.Values)
                {
                    // New children take the expanding node's check state, in line with the
                    // AfterCheck cascade.
                    TreeNode node = InitAppGroupNode(new TreeNode(), grp, n.Checked);
                    TreeNode dummy = new TreeNode();
                    dummy.Tag = new DummyNode();
                    node.Nodes.Add(dummy);
                    n.Nodes.Add(node);
                }

                // add any child applications
                if (group == null)
                    return;
                ASM.Application[] apps = BriveTor.ASM.Facades.ApplicationFacade.GetGroupApplications(group.Id);
                if (apps != null)
                {
                    // The key adds version and id, so applications sharing a name and version stay
                    // separate; they are ordered by this combined text.
                    SortedList<string, ASM.Application> sorted_apps = new SortedList<string, ASM.Application>();
                    foreach (ASM.Application app in apps)
                        sorted_apps[app.Name + " - " + app.VersionString + " - " + app.Id.ToString()] = app;
                    foreach (ASM.Application app in sorted_apps.Values)
                        n.Nodes.Add(InitAppGroupNode(new TreeNode(), app, n.Checked));
                }
            }
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while expanding a group node.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		private void gridMoeGroups_AfterRowActivate(object sender, EventArgs e)
		{
			// Group-by rows stand for no single AD/SCCM group, so they leave the lower grids as
			// they were.
			if (gridMoeGroups.ActiveRow.IsGroupByRow)
				return;
			try
			{
				EnableDisableButtons();
				if (gridMoeGroups.ActiveRow == null || gridMoeGroups.ActiveRow.Index < 0)
				{
                    uDataSourceApps.Rows.Clear();
                    uDataSourcePackages.Rows.Clear();
                    return;
				}
                // A grid row is one record, so only its own id is passed, unlike a merged tree
                // node.
                PopulateApps(new long[1] { (long)gridMoeGroups.ActiveRow.Cells["Id"].Value });
            }
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while populating applications.", ex.Message))
                    mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// Drag-start box around the last left-button press on a data row; Rectangle.Empty means no
		/// drag is pending.
		/// </summary>
		Rectangle _gridMoeGroupsDragRect = Rectangle.Empty;

		/// <summary>
		/// A drag starts only once the pointer leaves the box with the left button still down. The
		/// box is cleared first, so one press starts at most one drag, and that drag carries all
		/// selected data rows.
		/// </summary>
		private void gridMoeGroups_MouseMove(object sender, MouseEventArgs e)
		{
			try
			{
				if ((e.Button & MouseButtons.Left) == 0)
					return;
				if (_gridMoeGroupsDragRect == Rectangle.Empty)
					return;
				if (_gridMoeGroupsDragRect.Contains(e.Location))
					return;
				_gridMoeGroupsDragRect = Rectangle.Empty;
				if (gridMoeGroups.ActiveRow == null || gridMoeGroups.ActiveRow.Index < 0)
					return;
				List<CreateGroupInfo> cgis = GetMoeGridCreateInfo();
				if (cgis.Count > 0)
					this.DoDragDrop(cgis, DragDropEffects.Link);
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while preparing drag info.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		/// <summary>
		/// Releasing the left button disarms the pending drag so a later move does not start one.
		/// </summary>
		private void gridMoeGroups_MouseUp(object sender, MouseEventArgs e)
		{
			if ((e.Button & MouseButtons.Left) == 0)
				return;
			_gridMoeGroupsDragRect = Rectangle.Empty;
		}

		/// <summary>
		/// Arms a drag only when the press lands on a grid row with a non-negative Index, found
		/// through the UI element under the cursor. Presses on headers or empty space leave no box.
		/// </summary>
		private void gridMoeGroups_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				if ((e.Button & MouseButtons.Left) == 0)
					return;
				UIElement el = gridMoeGroups.DisplayLayout.UIElement.ElementFromPoint(e.Location);
				if (el == null)
					return;
				UltraGridRow row = el.GetContext(typeof(UltraGridRow), true) as UltraGridRow;
				if (row == null || row.Index < 0)
					return;
				Size dragSize = SystemInformation.DragSize;
				// The box is SystemInformation.DragSize centred on the press. A 4×4 size at (100,
				// 50) gives a box starting at (98, 48) of width 4, so Contains turns false once X
				// reaches 102 or drops below 98.
				_gridMoeGroupsDragRect = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Both radio handlers fire on a switch, once for the button being unchecked and once for
		/// the one being checked; only the checked one acts.
		/// </summary>
		private void radPackages_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				gridApps.Visible = false;
				gridPackages.Visible = true;
			}
		}

		private void radApps_CheckedChanged(object sender, EventArgs e)
		{
			if ((sender as RadioButton).Checked)
			{
				gridApps.Visible = true;
				gridPackages.Visible = false;
			}
		}

		/// <summary>
		/// Only the newly checked button repopulates, so the tree is rebuilt once per switch with
		/// the new GroupType.
		/// </summary>
		private void radGroups_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if ((sender as RadioButton).Checked)
					PopulateAppGroups();
				EnableDisableButtons();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while populating BriveTor groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}

		private void radSuites_CheckedChanged(object sender, EventArgs e)
		{
			try
			{
				if ((sender as RadioButton).Checked)
					PopulateAppGroups();
				EnableDisableButtons();
			}
			catch (Exception ex)
			{
				ex = WebServiceFactory.unwrap_and_log_exception(ex);
				using (ThemedMessageBox mb = new ThemedMessageBox("Error", "An error occurred while populating BriveTor groups.", ex.Message))
					mb.ShowDialog(this);
			}
		}
	}
}
