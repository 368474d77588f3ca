/*
 * Runs a five-step dialog that collects a rule's identifier and name, its manifestation and
 * remediation text, a RAG rating, an action choice and an algorithm, then hands the finished rule
 * to subscribers. The pages sit in _wizardPages and are shown one at a time in panel1. Next() asks
 * NextPage() whether the current page may be left, then SetCurrentWizardPage() swaps in the next
 * page and relabels the buttons and title. Callers set EditMode and, when editing, ExistingRule
 * before the form loads, because the Load handler writes default text whenever EditMode is false.
 * Leaving the last page builds or updates the Rule, closes the form and raises
 * OnRuleDetailsProvided or OnRuleDetailsUpdated.
 */
using BriveTor.ASM.Common.WebServices;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BriveTor.ASM.Modules.Controls
{
    public class NewRuleWizardForm : BriveTor.ASM.Common.Controls.BannerForm
    {
         
        /// <summary>
        /// Raised when a new rule is finished on the last page, after Close() has been called. The
        /// bool is true when the rule keeps plain SQL rather than an encrypted template.
        /// </summary>
        public event RuleDetailsProvided OnRuleDetailsProvided;
        /// <summary>
        /// Raised instead of OnRuleDetailsProvided in edit mode. The handler receives the same Rule
        /// object that was passed to ExistingRule, changed in place.
        /// </summary>
        public event RuleDetailsUpdated OnRuleDetailsUpdated;
        public delegate void RuleDetailsProvided(Rule newrule, string actionidentifier, string subactionidentifier, bool usingsqlonlyimplementation);
        /// <summary>
        /// The parameter order differs from RuleDetailsProvided: here the SQL-only flag comes
        /// before the two action identifiers.
        /// </summary>
        public delegate void RuleDetailsUpdated(Rule updatedrule, bool usingsqlonlyimplementation, string actionidentifier, string subactionidentifier);
         
        private NewAlgorithmPage1 _page1 = new NewAlgorithmPage1();
        private NewAlgorithmPage2 _page2 = new NewAlgorithmPage2();
        private NewAlgorithmPage3 _page3 = new NewAlgorithmPage3();
        private NewAlgorithmPage4 _page4 = new NewAlgorithmPage4() ;
        /// <summary>
        /// Created in the constructor because it needs the module identifier.
        /// </summary>
        private NewAlgorithmPage5 _page5 =  null;
        /// <summary>
        /// This list sets the display order, which is not the numbering. page5 is shown fourth and
        /// page4 last, so index 4 is the algorithm page that triggers the save.
        /// </summary>
        private List<UserControl> _wizardPages = new List<UserControl>();
        private UserControl _currentpage = null;
        /// <summary>
        /// Index into _wizardPages of the page on show. Only Next() and btnPrev_Click move it, and
        /// it stays between 0 and Count - 1.
        /// </summary>
        private int _currentpageindex = 0;
        private int _rule_group_id = 0; // rule group/type that we're adding the rule to.
        private bool _editmode = false;
        private Rule _existingrule = null;
        /// <summary>
        /// Plain SQL saved as the algorithm when the SQL-only implementation is chosen. The
        /// ExistingRule setter replaces it with an existing unencrypted algorithm, so that text
        /// survives a save. The {APP_IDS} token is left in place here.
        /// </summary>
        private string _defaultalgorithm = @"

-- This default algorithm implementation looks for Applications that contain files which are non US English.

SELECT      mf.[application_id], mf.[long_filename] , mf.[target_path], mf.[version], mf.[version_number], mf.language
FROM        [dbo].[msi_file] mf  

WHERE       
( 
	mf.[language] NOT LIKE '%1033%'
	AND
	(mf.[language] != '0'
	 AND
	 mf.[language] is NOT null
	 AND 
	 mf.[language] != ''
    )
) 
AND         mf.application_id IN ( {APP_IDS} )
ORDER BY    mf.[application_id]
";
        public NewRuleWizardForm(int rule_group_id,string module_identifier)
        {
            InitializeComponent();
            _page5 = new NewAlgorithmPage5(module_identifier);
            _rule_group_id = rule_group_id;
            // set up dock style of the page, so that it expands appropriately.
            _page1.Dock = DockStyle.Fill;
            _page2.Dock = DockStyle.Fill;
            _page3.Dock = DockStyle.Fill;
            _page4.Dock = DockStyle.Fill;
            _page5.Dock = DockStyle.Fill;
            // add each of the wizard pages into the collection
            _wizardPages.Add(_page1);
            _wizardPages.Add(_page2);
            _wizardPages.Add(_page3);
            _wizardPages.Add(_page5);
            _wizardPages.Add(_page4);
            // Keeps the Next button caption in step with the implementation choice while page4 is
            // showing.
            _page4.OnImplementationSelectionChanged += new NewAlgorithmPage4.ImplementationSelectionChanged(_page4_OnImplementationSelectionChanged);
            // databindings for next button
            var nextCmd = new Common.ViewModel.DelegateCommand((_) => this.Next(), (_) => (_currentpage == _page1 && _page1.IsValid) || (_currentpage == _page2 && _page2.IsValid) || _currentpage == _page3 || _currentpage == _page5 || (_currentpage == _page4 && _page4.IsValid));
            commandManager.Bind(nextCmd, btnNext);
        }

        private void _page4_OnImplementationSelectionChanged(bool usingadvancedsqlmode)
        {
            if (usingadvancedsqlmode==true)
                btnNext.Text = "Go to Implementation";
            else
                btnNext.Text = "Save";
        }

        /// <summary>
        /// The setter also locks the identifier field on page 1 while editing. Set it before the
        /// form loads: with EditMode false, the Load handler overwrites pages 1 to 3 with default
        /// text.
        /// </summary>
        public bool EditMode
        {
            set
            {
                _editmode = value;
                _page1.IdentifierEnabled = !_editmode;
            }
            get
            {
                return _editmode;
            }
        }

        /// <summary>
        /// Copies the rule into the pages. The value must not be null, since its members are read
        /// at once. An encrypted algorithm is decrypted into page4's template; any other algorithm
        /// switches page4 to SQL-only and is kept in _defaultalgorithm.
        /// </summary>
        public Rule ExistingRule
        {
            set
            {
                _existingrule = value;

                // bind ui to existing settings
                _page1.RuleIdentifier = _existingrule.Identifier;
                _page1.RuleName = _existingrule.Name;
                _page2.Manifestation = _existingrule.Manifestation;
                _page2.Remediation = _existingrule.Remediation;
                // The cast maps the rule's RAG to whichever page enum member shares its underlying
                // value.
                _page3.SelectedRAG = (NewAlgorithmPage3.RAG)_existingrule.RAG;
                // does the algorithm property contain encrypted SQL?
                if (Common.TokenStore.IsEncrypted(_existingrule.Algorithm) == true)
                {
                    _page4.SQLTemplate = Common.TokenStore.Decrypt(_existingrule.Algorithm);
                }
                else
                {
                    _page4.UsingSQLOnlyImplementation = true;
                    // default text in case user swaps over to advanced implementation (otherwise we lose the SQL string which we don't want to do. 
                    _defaultalgorithm = _existingrule.Algorithm;
                }
                // Reads back through the getter, which returns the value just stored.
                _page5.ExistingRuleIdentifier = ExistingRule.Identifier;

            }
             
            get
            {
                return _existingrule;
            }
        }

        // checks rule identifier doesn't already exist, and provide one that does if exists.
        private string SuggestRuleIdentifier(string proposedidentifier)
        {
            // Any exception from the facade returns the proposal unchanged. NextPage treats an
            // unchanged identifier as no clash and moves on without asking.
            try
            {
                 
                return Facades.RuleFacade.SuggestOQRuleIdentifier(proposedidentifier);
                 
            }
            catch (Exception )
            {
                // return it as is.
                return proposedidentifier;
            }
        }

        private bool Fake()
        {
            return true;
        }

        /// <summary>
        /// Decides whether the current page may be left. Only pages 1 and 4 do work here, and every
        /// other page returns true. A false result keeps Next() on the same page.
        /// </summary>
        private bool NextPage()
        {
            if (_currentpage.GetType() == typeof(NewAlgorithmPage1))
            {
                NewAlgorithmPage1 page = (NewAlgorithmPage1)_currentpage;
                string proposedruleidentifier = page.RuleIdentifier;
                if (page.IsValid == false)
                {
                    return false;
                }
                // Identifier checks run only for new rules, since in edit mode the field is locked
                // by EditMode.
                if (EditMode == false)
                {
                    // we're going to suggest the correct identifier here.

                    string sIdentifier = SuggestRuleIdentifier(proposedruleidentifier);
                    // A different string from the facade means the proposal clashes. Yes takes the
                    // suggestion; No stays on the page so the user can edit it.
                    if (sIdentifier != proposedruleidentifier)
                    {
                       

                        DialogResult res = MessageBox.Show("The Identifier you specified (" + proposedruleidentifier + ") already exists. The Identifier " + sIdentifier + " is available. Do you wish to use this instead?",
                            "Accept Recommended Identifier?", MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                        if (res == DialogResult.No)
                        {
                            // stay on same page.
                            return false;
                        } 
                        else 
                        {
                            // use this instead.
                            _page1.RuleIdentifier = sIdentifier;
                        }
                    }
                }
                return true;
            }
            else if (_currentpage.GetType() == typeof(NewAlgorithmPage4))
            {
                // set the cursor to the wait cursor as saving the rule can cause an automatic re-eval...
                this.Cursor = Cursors.WaitCursor;
                if (EditMode == false)
                {
                    // save new rule
                    if (OnRuleDetailsProvided != null)
                    {
                        Rule rule = new Rule();
                        rule.RuleGroupID = _rule_group_id;
                        rule.Name = _page1.RuleName;
                        rule.Identifier = _page1.RuleIdentifier;
                        rule.Manifestation = _page2.Manifestation;
                        rule.Remediation = _page2.Remediation;
                        // what's the selected rag?
                        if (_page3.SelectedRAG == NewAlgorithmPage3.RAG.Red)
                        {
                            rule.OpenQueryRAG = RuleRag.Red;
                        }
                        if (_page3.SelectedRAG == NewAlgorithmPage3.RAG.Amber)
                        {
                            rule.OpenQueryRAG = RuleRag.Amber;
                        }
                        if (_page3.SelectedRAG == NewAlgorithmPage3.RAG.Green)
                        {
                            rule.OpenQueryRAG = RuleRag.Green;
                        }

                        //encrypt the algorithm
                        if (_page4.UsingSQLOnlyImplementation == true)
                        {
                            // use standard SQL.
                            rule.Algorithm = _defaultalgorithm;
                            // The form is closed before the event is raised, so handlers run after
                            // Close() has been called and while the wait cursor is still set.
                            this.Close();
                            OnRuleDetailsProvided(rule, _page5.SelectedActionIdentifier, _page5.SelectedSubActionIdentifier, true);
                        }
                        else
                        {
                            string encryptedalgorithm = Common.TokenStore.Encrypt(_page4.SQLTemplate);
                            rule.Algorithm = encryptedalgorithm;
                            // close down dialog
                            this.Close();
                            OnRuleDetailsProvided(rule, _page5.SelectedActionIdentifier, _page5.SelectedSubActionIdentifier, false);
                        }
                    }
                }
                else
                {
                    // update rule
                    if (OnRuleDetailsUpdated != null)
                    {
                        _existingrule.Name = _page1.RuleName;
                        _existingrule.Identifier = _page1.RuleIdentifier;
                        _existingrule.Manifestation = _page2.Manifestation;
                        _existingrule.Remediation = _page2.Remediation;
                        // what's the selected rag?
                        if (_page3.SelectedRAG == NewAlgorithmPage3.RAG.Red)
                        {
                            _existingrule.OpenQueryRAG = RuleRag.Red;
                        }
                        if (_page3.SelectedRAG == NewAlgorithmPage3.RAG.Amber)
                        {
                            _existingrule.OpenQueryRAG = RuleRag.Amber;
                        }
                        if (_page3.SelectedRAG == NewAlgorithmPage3.RAG.Green)
                        {
                            _existingrule.OpenQueryRAG = RuleRag.Green;
                        }

                        if (_page4.UsingSQLOnlyImplementation == true)
                        {
                            //only update algorithm name if it's originally marked an encrypted algo...
                            if (Common.TokenStore.IsEncrypted(_existingrule.Algorithm) == true)
                            {
                                _existingrule.Algorithm = _defaultalgorithm;
                            }
                            
                            // close down dialog
                            this.Close();
                            // use standard SQL.
                            OnRuleDetailsUpdated(_existingrule,true,_page5.SelectedActionIdentifier,_page5.SelectedSubActionIdentifier);
                        }
                        else
                        {                            
                            // encrypt it and save the updated details
                            string encryptedalgorithm = Common.TokenStore.Encrypt(_page4.SQLTemplate);
                            _existingrule.Algorithm = encryptedalgorithm;
                            // close down dialog
                            this.Close();
                            OnRuleDetailsUpdated(_existingrule,false, _page5.SelectedActionIdentifier, _page5.SelectedSubActionIdentifier);
                        }
                    }
                }
                // Reached on every page-4 path, including when no handler is attached.
                this.Cursor = Cursors.Default;
            }
            // After a save the index stays at the last page, because Next() cannot advance past
            // Count - 1.
            return true;
        }

        /// <summary>
        /// Always true, so Back is limited only by the index check in btnPrev_Click.
        /// </summary>
        private bool PreviousPage()
        {
            return true;
        }

        /// <summary>
        /// Shows the page at pageindex and relabels the controls. Back is disabled on the first
        /// page. On the last page the Next caption depends on page4's SQL-only flag; elsewhere it
        /// reads Next. Example: index 0 gives "Step 1 of 5".
        /// </summary>
        private void SetCurrentWizardPage(int pageindex)
        {
            btnPrev.Enabled = (pageindex == 0) ? false : true;
            if (pageindex == _wizardPages.Count - 1)
            {
                if (_page4.UsingSQLOnlyImplementation == true)
                {
                    btnNext.Text = "Go to Implementation";
                }
                else
                {
                    btnNext.Text = "Save";
                }
            }
            else
            {
                btnNext.Text = "Next";
            }
            _currentpage = _wizardPages[pageindex];
            // Clearing the panel first means only one page is hosted at a time. A removed page
            // keeps its values because its instance is still held in a field.
            panel1.Controls.Clear();
            panel1.Controls.Add(_currentpage);
            // update caption 
            if (EditMode == false)
            {
                lblTitle.Text = string.Format("Create new algorithm (Step {0} of {1})", pageindex+1, _wizardPages.Count);
            } else {
                 lblTitle.Text = string.Format("Edit algorithm (Step {0} of {1})", pageindex+1,_wizardPages.Count);
            }
        }

        private void NewRuleWizardForm_Load(object sender, EventArgs e)
        {

            // Defaults apply only to new rules. The identifier starts from ALG_001, and the facade
            // may return a different one.
            if (EditMode == false)
            {
                _page1.RuleName = "My New Algorithm";
                _page1.RuleIdentifier = SuggestRuleIdentifier("ALG_001");
                _page2.Manifestation = "This is a description of the events that will cause this algorithm to be triggered.";
                _page2.Remediation = "This is a description of what can be done to resolve the issues causing this algorithm to be triggered.";
                _page3.SelectedRAG = NewAlgorithmPage3.RAG.Green;              
            }
            // Shows the page at _currentpageindex, which is the first page on a fresh form.
            SetCurrentWizardPage(_currentpageindex);
        }

        /// <summary>
        /// Advances only when NextPage() agrees and a later page exists. On the last page,
        /// NextPage() does the save and the index stays where it is.
        /// </summary>
        private void Next()
        {
            if (NextPage() == true)
            {
                if (_currentpageindex < _wizardPages.Count - 1)
                {
                    _currentpageindex++;
                    SetCurrentWizardPage(_currentpageindex);
                }
            }
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            if (PreviousPage() == true)
            {
                if (_currentpageindex > 0)
                {
                    _currentpageindex--;
                    SetCurrentWizardPage(_currentpageindex);
                }
            }
        }

        /// <summary>
        /// Sets the Cancel result and closes without raising either event.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// Holds the binding from btnNext to the Next command that the constructor creates.
        /// </summary>
        private BriveTor.ASM.Common.ViewModel.CommandManager commandManager = new BriveTor.ASM.Common.ViewModel.CommandManager();

        private System.ComponentModel.IContainer components = null;
        private Button btnNext;
        private Button btnPrev;
        private Label lblTitle;
        private Panel panel1;
        private Button btnCancel;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the buttons, the title label and the page panel. btnNext gets no Click handler
        /// here because its clicks come through commandManager. The SetChildIndex calls move each
        /// control to the front of the form's z-order in turn.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewRuleWizardForm));
            this.btnNext = new Button();
            this.btnPrev = new Button();
            this.lblTitle = new Label();
            this.panel1 = new Panel();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // btnNext
            // 
            this.btnNext.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnNext.Location = new System.Drawing.Point(510, 460);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(75, 23);
            this.btnNext.TabIndex = 1;
            this.btnNext.Text = "&Next";
            this.btnNext.UseVisualStyleBackColor = true;
            // 
            // btnPrev
            // 
            this.btnPrev.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnPrev.Location = new System.Drawing.Point(429, 460);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new System.Drawing.Size(75, 23);
            this.btnPrev.TabIndex = 2;
            this.btnPrev.Text = "&Back";
            this.btnPrev.UseVisualStyleBackColor = true;
            this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.lblTitle.Location = new System.Drawing.Point(6, 71);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(148, 13);
            this.lblTitle.TabIndex = 3;
            this.lblTitle.Text = "Creating a new Algorithm";
            // 
            // panel1
            // 
            this.panel1.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            this.panel1.Location = new System.Drawing.Point(9, 102);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(657, 352);
            this.panel1.TabIndex = 4;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(591, 460);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // NewRuleWizardForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(672, 489);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnNext);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NewRuleWizardForm";
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "New Algorithm";
            this.Load += new EventHandler(this.NewRuleWizardForm_Load);
            this.Controls.SetChildIndex(this.btnNext, 0);
            this.Controls.SetChildIndex(this.btnPrev, 0);
            this.Controls.SetChildIndex(this.lblTitle, 0);
            this.Controls.SetChildIndex(this.panel1, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
