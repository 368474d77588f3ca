/*
 * A wizard page that loads the domain's OU hierarchy in the background and lets the user check the
 * OUs to extract. Activate starts a Task, a BackgroundWorker that opens an Ads.Connection,
 * enumerates every OU under the domain DN and links them into an OuInfo tree rooted at the domain.
 * When the worker completes, that tree is copied into a checkbox TreeView whose node names are
 * DNs. OnNext reduces the checked nodes to a DN-to-bool map, stores it in the shared wizard data
 * and adds one import task entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BriveTor.ASM.Common.WizardFramework.Classes;
using System.ComponentModel;

namespace BriveTor.ASM.Integration.SCCMExportWizard
{
    public class ADOUSelectionPage : WizardPageBase<IntegrationImportGlobalData>
    {
        #region constructor
        public ADOUSelectionPage()
            : base("Organizational Units (OUs)", "Which OUs do you want to extract data from?",
            "Need help?", BriveTor.ASM.Common.UIHelper.HelpMapping.ADIntegrationWizard)
        {
            InitializeComponent();

        }
        #endregion

        #region custom properties
        /// <summary>
        /// Walks the tree depth first with an explicit stack. A checked node enters with true; an
        /// unchecked node sets its chain of checked, still-true ancestors to false. When a checked
        /// node still marked true is left, its direct children are removed, so a fully checked
        /// subtree collapses to its top node. For example, root R with children A and B all checked
        /// gives {R:true}; unchecking B gives {R:false, A:true}. Returns null when the tree is
        /// empty.
        /// </summary>
        public Dictionary<string, bool> Ous
        {
            get
            {
                Dictionary<string, bool> ous = null;
                if (treeView1.Nodes.Count > 0)
                {
                    ous = new Dictionary<string, bool>();
                    Stack<TreeNode> nodeStack = new Stack<TreeNode>();
                    TreeNode node = treeView1.Nodes[0];
                    while (node != null)
                    {
                        nodeStack.Push(node);

                        // if node checked, remember it
                        if (node.Checked)
                        {
                            ous[node.Name] = true;
                        }
                        else
                        {
                            // ensure all parent are unchecked, ignoring node containing the selected sub-ou
                            TreeNode parentNode = node.Parent;
                            while (parentNode != null && parentNode.Checked && ous[parentNode.Name] == true)
                            {
                                ous[parentNode.Name] = false;
                                parentNode = parentNode.Parent;
                            }
                        }

                        // get next node
                        node = node.FirstNode;
                        if (node == null)
                        {
                            // see if anything on the stack
                            for (; node == null && nodeStack.Count > 0; node = node.NextNode)
                            {
                                // no child, check sibling
                                node = nodeStack.Pop();
                                if (node.Checked && ous[node.Name] == true)
                                {
                                    // remove all chidren as we're passing the top node
                                    foreach (TreeNode child in node.Nodes)
                                    {
                                        ous.Remove(child.Name);
                                    }
                                }
                            }
                        }
                    }
                }
                return ous;
            }
        }
        #endregion

        #region override WizardEvents
        /// <summary>
        /// Each activation reloads the tree from Active Directory, which discards earlier check
        /// marks.
        /// </summary>
        public override void Activate()
        {
            SetGUIWorking(false);
            RetrieveOUs();
            if (Data.Wizardmode == WizardMode.Embedded)
                BackColor = System.Drawing.SystemColors.ControlLightLight;
            if (Data.Wizardmode == WizardMode.External)
                BackColor = System.Drawing.SystemColors.Control;
            lblDomain.Text = "Domain controller: " + Data.ADDomainController;
            base.Activate();
        }

        /// <summary>
        /// Swaps the tree for the progress image and message while loading, and sets the wizard
        /// buttons for the current mode.
        /// </summary>
        private void SetGUIWorking(bool working)
        {
            treeView1.Visible = !working;
            label20.Enabled = !working;
            chkSubOu.Enabled = !working;

            picWorking.Visible = working;
            lblMessage.Visible = working;
            lblMessage.Text = "Retrieving organizational units...";

            if (Data.Wizardmode == WizardMode.Embedded)
            {
                if (working) Host.WizardController.SetButtonStates(ButtonConfiguration.CancelOnly);
                else Host.WizardController.SetButtonStates(ButtonConfiguration.NextBackCancel);
            }
            if (Data.Wizardmode == WizardMode.External)
            {
                if (working) Host.WizardController.SetButtonStates(ButtonConfiguration.NextOnly);
                else Host.WizardController.SetButtonStates(ButtonConfiguration.FinishOnandBack);
            }
        }

        public override bool OnNext()
        {
            // Earlier task entries are cleared first, so returning to this page does not add a
            // duplicate.
            Data.ImportTasksInfo.Clear();
            Dictionary<string, bool> ous = Ous;
            if (ous != null && ous.Count > 0)
            {
                // store values selected
                Data.SelectedADOUs = ous;
                // create task info
                ImportTaskInformation info = new ImportTaskInformation();
                info.ImportSource = ImportSources.ActiveDirectory;
                info.TaskName = "Active Directory";
                info.TaskSummary = ous.Count.ToString() + " organizational units will be extracted.";
                info.EstimatedTime = new TimeSpan(0, 0, -1);
                Data.ImportTasksInfo.Add(info);
                return true;
            }
            MessageBox.Show("Please select one or more Active Directory OUs before proceeding.");
            return false;
        }
        #endregion

        #region task related
        /// <summary>
        /// Credentials are read from the wizard data on the UI thread and handed to the worker.
        /// </summary>
        private void RetrieveOUs()
        {
            SetGUIWorking(true);

            string ad_domain_controller = Data.ADDomainController;
            string ad_username = Data.ADUsername;
            string ad_password = Data.ADPassword;

            _task = new Task(ad_domain_controller, ad_username, ad_password);
            _task.RunWorkerCompleted += RetrieveOuComplete;
            _task.RunWorkerAsync();
        }

        /// <summary>
        /// Runs when the worker finishes. A CancelException returns without a message and without
        /// restoring the page; any other error shows a message.
        /// </summary>
        private void RetrieveOuComplete(object sender, RunWorkerCompletedEventArgs e)
        {
            _task = null;

            if (e.Error != null)
            {
                if (!(e.Error is Ads.CancelException))
                {
                    SetGUIWorking(false);
                    MessageBox.Show("An error occurred while retrieving Organisational Unit structure: " + e.Error.Message,
                        "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
                return;
            }

            // Copies the OuInfo tree into the TreeView by a depth-first walk that consumes each
            // Children list, sorting each list by name before its first child is taken. node
            // always tracks the TreeNode of the OuInfo on top of the stack, and its Name is set to
            // the DN so that Ous returns DNs.
            Stack<OuInfo> stack = new Stack<OuInfo>();
            stack.Push((OuInfo)e.Result);
            stack.Peek().Children.Sort();

            // populate tree
            treeView1.SuspendLayout();
            treeView1.Nodes.Clear();
            TreeNode node = treeView1.Nodes.Add(stack.Peek().Name);
            node.Name = stack.Peek().Dn;
            while (stack.Count > 0)
            {
                OuInfo top = stack.Peek();
                if (top.Children.Count > 0)
                {
                    // push child
                    OuInfo child = top.Children[0];
                    top.Children.RemoveAt(0);
                    // add to display tree
                    node = node.Nodes.Add(child.Name);
                    node.Name = child.Dn;
                    stack.Push(child);
                    // ensure subchildren are sorted
                    child.Children.Sort();
                }
                else
                {
                    // remove from stack once done
                    top = stack.Pop();
                    node = node.Parent;
                }
            }

            treeView1.ExpandAll();
            treeView1.ResumeLayout();

            SetGUIWorking(false);
        }
        #endregion

        #region event handlers
        private void treeView1_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        /// <summary>
        /// With chkSubOu ticked, setting a child's Checked raises AfterCheck for that child as
        /// well, so the change spreads through the whole subtree.
        /// </summary>
        private void treeView1_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (chkSubOu.Checked)
            {
                // apply check to all child nodes
                foreach (TreeNode node in e.Node.Nodes)
                {
                    node.Checked = e.Node.Checked;
                }
            }
        }
        #endregion

        #region designer
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ADOUSelectionPage));
            treeView1 = new TreeView();
            chkSubOu = new CheckBox();
            label20 = new Label();
            lblMessage = new Label();
            lblDomain = new Label();
            picWorking = new PictureBox();
            ((ISupportInitialize)picWorking).BeginInit();
            SuspendLayout();
            // 
            // treeView1
            // 
            resources.ApplyResources(treeView1, "treeView1");
            treeView1.CheckBoxes = true;
            treeView1.Name = "treeView1";
            treeView1.AfterCheck += new TreeViewEventHandler(treeView1_AfterCheck);
            treeView1.AfterSelect += new TreeViewEventHandler(treeView1_AfterSelect);
            // 
            // chkSubOu
            // 
            resources.ApplyResources(chkSubOu, "chkSubOu");
            chkSubOu.Checked = true;
            chkSubOu.CheckState = CheckState.Checked;
            chkSubOu.Name = "chkSubOu";
            chkSubOu.UseVisualStyleBackColor = true;
            // 
            // label20
            // 
            resources.ApplyResources(label20, "label20");
            label20.Name = "label20";
            // 
            // lblMessage
            // 
            resources.ApplyResources(lblMessage, "lblMessage");
            lblMessage.Name = "lblMessage";
            // 
            // lblDomain
            // 
            resources.ApplyResources(lblDomain, "lblDomain");
            lblDomain.Name = "lblDomain";
            // 
            // picWorking
            // 
            resources.ApplyResources(picWorking, "picWorking");
            picWorking.Image = global::TallaTo.Properties.Resources.loading24;
            picWorking.Name = "picWorking";
            picWorking.TabStop = false;
            // 
            // ADOUSelectionPage
            // 
            resources.ApplyResources(this, "$this");
            BackColor = System.Drawing.SystemColors.ControlLightLight;
            Controls.Add(lblDomain);
            Controls.Add(picWorking);
            Controls.Add(lblMessage);
            Controls.Add(chkSubOu);
            Controls.Add(label20);
            Controls.Add(treeView1);
            Name = "ADOUSelectionPage";
            ((ISupportInitialize)picWorking).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region fields
        private Task _task;
        private IContainer components;
        private TreeView treeView1;
        private CheckBox chkSubOu;
        private Label label20;
        private PictureBox picWorking;
        private Label lblMessage;
        private Label lblDomain;
        #endregion
    }
    #region task classes

    /// <summary>
    /// Runs the OU retrieval on a worker thread. Cancel sets the handle that Connection.Request
    /// waits on, which shows up as a CancelException in the completion error.
    /// </summary>
    public class Task : BackgroundWorker
    {
        public Task(string domaincontroller, string username, string password)
        {
            _ad_domain_controller = domaincontroller;
            _ad_username = username;
            _ad_password = password;
            _cancel = new System.Threading.ManualResetEvent(false);
        }

        public void Cancel()
        {
            _cancel.Set();
        }

        private string _ad_domain_controller;
        private string _ad_username;
        private string _ad_password;
        private Dictionary<string, OuInfo> _ous;
        private System.Threading.ManualResetEvent _cancel;

        #region working methods
        private OuInfo RetrieveOus()
        {
            // Each LDAP request may take up to ten minutes before timing out.
            using (Ads.Connection connection = new Ads.Connection(_cancel, new TimeSpan(0, 10, 0)))
            {
                connection.Open(_ad_domain_controller, _ad_username, _ad_password);

                _ous = new Dictionary<string, OuInfo>();
                // The domain root is seeded with the domain's DNS name as its display name.
                _ous[connection.DomainDn] = new OuInfo(connection.DomainDn, connection.DomainName);

                using (Ads.OuEnumerator ous = new Ads.OuEnumerator(connection,
                    connection.DomainDn, true))
                {
                    for (Ads.Ou ou = ous.Next(); ou != null; ou = ous.Next())
                    {
                        using (ou)
                        {
                            // An OU may already exist as a placeholder created when one of its
                            // children was seen first; in that case only its name is filled in.
                            if (!_ous.ContainsKey(ou.Dn))
                            {
                                _ous[ou.Dn] = new OuInfo(ou.Dn, ou.Name);
                            }
                            else
                            {
                                _ous[ou.Dn].Name = ou.Name;
                            }
                            // The parent DN comes from Entity.Ou. A parent not seen yet gets a
                            // name-less placeholder, so OU=B,OU=A,DC=d arriving before OU=A,DC=d
                            // creates the entry for OU=A,DC=d.
                            if (!_ous.ContainsKey(ou.Ou))
                            {
                                _ous[ou.Ou] = new OuInfo(ou.Ou);
                            }
                            _ous[ou.Ou].Children.Add(_ous[ou.Dn]);
                        }
                    }
                }
                return _ous[connection.DomainDn];
            }
        }
        #endregion

        #region overrides
        /// <summary>
        /// The returned tree becomes e.Result for RetrieveOuComplete, and an exception becomes
        /// e.Error.
        /// </summary>
        protected override void OnDoWork(DoWorkEventArgs e)
        {
            e.Result = RetrieveOus();
        }
        #endregion
    }

    public class OuInfo :IComparable
    {
        #region internal constructor
        public OuInfo(string dn)
        {
            _dn = dn;
            _children = new List<OuInfo>();
        }

        public OuInfo(string dn, string name) : this(dn)
        {
            _name = name;
        }
        #endregion

        #region interface methods
        /// <summary>
        /// Orders by Name for List.Sort; ou must be an OuInfo.
        /// </summary>
        public int CompareTo(object ou)
        {
            return Name.CompareTo((ou as OuInfo).Name);
        }
        #endregion

        #region interface properties
        public string Dn
        {
            get
            {
                return _dn;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        public List<OuInfo> Children
        {
            get
            {
                return _children;
            }
        }
        #endregion

        #region internal variables
        private string _dn;
        private string _name;
        private List<OuInfo> _children;
        #endregion
    }
    #endregion
}
