/*
 * Shows one rule with its name, manifestation and remediation text, a fix-available icon, an
 * enabled checkbox and a Green/Amber/Red combo for overriding the rule's RAG value in a report
 * customisation. The constructor fills the controls and snapshots the rule with RuleFacade.Clone.
 * It sets the combo from rule.RAG and then from any matching entry in the customisation, and only
 * then attaches the combo handler, so setup never counts as an edit. Combo changes edit the
 * customisation's RuleCustomisations array in memory, checkbox changes set Rule.Active, and both
 * raise OnRuleChanged. When SaveEnabled is called, it writes the customisation if
 * CustomisedChanged is set and saves the rule only if Active differs from the snapshot.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Security;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Common.Controls;
using BriveTor.ASM.Profiles;
using Ionic.Zip;
using Rule = BriveTor.ASM.Common.WebServices.Rule;
using Size = System.Drawing.Size;

namespace BriveTor.ASM.Modules.Controls
{
    /// <summary>
    /// Rule control used to display a rule in the main rules screens.
    /// </summary>
    internal partial class RuleContol : UserControl, ISaveEnabled
    {
        #region EventHandlers
        /// <summary>
        /// The event is raised when the enable/disable rule is changed.
        /// </summary>
        public event AlgorithmGroups.ChangedEnabledHandler OnRuleChanged;
        #endregion
        #region Private Properties
        private Rule _orule;
        /// <summary>
        /// Snapshot taken in the constructor and again after each save; SaveEnabled compares its
        /// Active against the edited rule to decide whether a save is needed.
        /// </summary>
        private Rule OriginalRule
        {
            //The original rule - created just prior to changes being applied
            get { return _orule; }
            set { _orule = value; }
        }

        /// <summary>
        /// The same instance is stored as the combo's Tag and in every combo item, so the selection
        /// handler reads this rule through the Tag.
        /// </summary>
        private Rule _rule; // Rule that is being editied by this rule control
        private Rule Rule
        {
            get { return _rule; }
            set { _rule = value; }
        }

        /// <summary>
        /// Only its Identifier is used here, when a default customisation has to be created.
        /// </summary>
        private RuleModule _module; // module this rule belongs to

        /// <summary>
        /// May be null until AddRuleCustomisation or SaveCustomisations creates a default
        /// customisation for the module.
        /// </summary>
        private ReportCustomisation _cust;
        #endregion

        #region Public Modifiable Properties

        /// <summary>
        /// Indicates whether the rule has been enabled.
        /// </summary>
        public bool RuleEnabled
        {
            // Reads the checkbox rather than Rule.Active; once Load has attached the handler,
            // setting a different value raises CheckedChanged, which updates Rule.Active and
            // raises OnRuleChanged.
            get { return this.cbRuleEnabled.Checked; }
            set { this.cbRuleEnabled.Checked = value; }
        }

        public string Identifier
        {
            get { return Rule.Identifier; }
        }

        public int Id
        {
            get { return Rule.Id; }
        }

        /// <summary>
        /// Baseline RAG for the combo: starts as rule.RAG, is replaced by a matching
        /// customisation's RAG, and is reset by AddRuleCustomisation and SaveCustomisations.
        /// </summary>
        private int orig_cust_rag;
        public int OrigCustRag
        {
            get { return orig_cust_rag; }
            set { orig_cust_rag = value; }
        }

        /// <summary>
        /// Set when the combo moves away from the baseline and cleared when it returns or after
        /// SaveCustomisations; SaveEnabled only writes customisations while it is true.
        /// </summary>
        private bool customised_changed;

        public bool CustomisedChanged
        {
            get { return customised_changed; }
            set { customised_changed = value; }
        }
        #endregion

        #region Constructors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="rule">The rule that this rule control will display.</param>
        public RuleContol(Rule rule, RuleModule mod, ReportCustomisation cust)
        {
            // Must run first, because every control used below is created here.
            InitializeComponent();

            this.BackColor = BriveTorColours.ControlLight;

            Rule = rule;
            // Cloned before any edit so that later changes to Rule.Active can be detected.
            OriginalRule = RuleFacade.Clone(this.Rule);

            // Set up the module
            _module = mod;

            // Display the details of the rule
            lblRuleName.Text = rule.Identifier + " - " + rule.Name;

            // Turns inline markers into line breaks so the multi-line boxes show separate
            // sections.
            tbManifestationValue.Text = AmendText(rule.Manifestation);
            tbRemediationValue.Text = AmendText(rule.Remediation);

            tbSeverityValue.Text = string.Empty;

            // A fixable rule gets the coloured icon and an enabled caption; otherwise the grey
            // icon and a disabled caption.
            picture_fix.Image = (rule.Fixable ? Images.fix_available_32x32 : Images.fix_available_32x32_grey);
            textbox_fixable.Enabled = rule.Fixable;

            cbRuleEnabled.Checked = rule.Active;
            // The checkbox name is replaced by one built by PermissionHelper from this control's
            // type and the checkbox type, and a PermissionHelper paint handler is attached to the
            // checkbox.
            cbRuleEnabled.Name = PermissionHelper.Instance.GetName(this.GetType(), cbRuleEnabled.GetType(), "cbRuleEnabled");
            cbRuleEnabled.Paint += new PaintEventHandler(PermissionHelper.Instance.ControlShowPermission);

            // The order of images sets indexes 0, 1 and 2, which the items below refer to through
            // their image field.
            ImageList il = new ImageList();
            il.Images.Add(Images.rag_0);
            il.Images.Add(Images.rag_5);
            il.Images.Add(Images.rag_10);
            cbCustomisation.imageList = il;
            cbCustomisation.imageList.ImageSize = new Size(24, 24);
            cbCustomisation.imageList.ColorDepth = ColorDepth.Depth24Bit;

            this.cbCustomisation.Tag = rule;
            ComboBoxImageItem cbi;

            // Each item carries its image index, its RAG value in tag (0, 5 or 10, cast back to
            // int by the handlers) and the rule; the order Green, Amber, Red must match the
            // SelectedIndex values 0, 1, 2 used in every switch.
            cbi = new ComboBoxImageItem();
            cbi.text = "Green";
            cbi.image = 0; // 0 = first image in imagelist
            cbi.tag = 0;
            cbi.rule = rule;
            this.cbCustomisation.Items.Add(cbi);

            cbi = new ComboBoxImageItem();
            cbi.text = "Amber";
            cbi.image = 1;
            cbi.tag = 5;
            cbi.rule = rule;
            this.cbCustomisation.Items.Add(cbi);

            cbi = new ComboBoxImageItem();
            cbi.text = "Red";
            cbi.image = 2;
            cbi.tag = 10;
            cbi.rule = rule;
            this.cbCustomisation.Items.Add(cbi);


            cbRuleEnabled.UseVisualStyleBackColor = true;
            // Any RAG other than 0, 5 or 10 shows no link label and leaves the combo with no
            // selection.
            switch (rule.RAG)
            {
                case 0:
                    this.lnkModuleInfoSummaryGreen.Visible = true;
                    this.cbCustomisation.SelectedIndex = 0;
                    break;
                case 5:
                    this.lnkModuleInfoSummaryAmber.Visible = true;
                    this.cbCustomisation.SelectedIndex = 1;
                    break;
                case 10:
                    this.lnkModuleInfoSummaryRed.Visible = true;
                    this.cbCustomisation.SelectedIndex = 2;
                    break;
            }

            // Set before the customisation check so that an uncustomised rule keeps its own RAG as
            // the baseline.
            OrigCustRag = rule.RAG;
            
            // Check to see whether the rule has been customised
            if (cust != null && cust.RuleModuleIdentifier == mod.Identifier)
            {
                // Runs only when a customisation exists for this module; the first entry with this
                // rule's identifier wins because of the break.
                foreach (RuleCustomisation ruleCust in cust.RuleCustomisations)
                {
                    if (ruleCust.RuleIdentifier == rule.Identifier)
                    {
                        // A null RAG maps to -1, which matches no case and leaves the selection
                        // taken from rule.RAG.
                        switch (ruleCust.RAG ?? -1)
                        {
                            case 0:
                                this.cbCustomisation.SelectedIndex = 0;
                                break;
                            case 5:
                                this.cbCustomisation.SelectedIndex = 1;
                                break;
                            case 10:
                                this.cbCustomisation.SelectedIndex = 2;
                                break;
                        }
                        OrigCustRag = ruleCust.RAG.Value;
                        break;
                    }
                }
            }

            // The handler is attached after every SelectedIndex assignment above, so loading never
            // raises OnRuleChanged or edits the customisation.
            Customisation = cust;
            this.CustomisedChanged = false;

            cbCustomisation.SelectedValueChanged += new EventHandler(cbCustomisation_SelectedValueChanged);
        }

        /// <summary>
        /// Text without any of these markers is returned unchanged; for example "Bad. Fix: run X"
        /// contains "Fix:", so it becomes "Bad. \r\nFix: run X".
        /// </summary>
        private static String AmendText(string text)
        {
            if (text.Contains("More Information:") || text.Contains("Fix:") || text.Contains("<url>") || text.Contains("<br />") || text.Contains("<br/>"))
            {
                return AdjustText(text);
            }
            return text;
        }

        /// <summary>
        /// Puts a CRLF before "More Information:" and "Fix:", removes url tags and turns "&lt;br
        /// /&gt;" into CRLF, in that order.
        /// </summary>
        private static String AdjustText(string text)
        {
            string return_value = text;
            return_value = return_value.Replace("More Information:", "\r\nMore Information:");
            return_value = return_value.Replace("Fix:", "\r\nFix:");
            return_value = return_value.Replace("<url>", "");
            return_value = return_value.Replace("</url>", "");
            return_value = return_value.Replace("<br />", "\r\n");
            return return_value;
        }

        #endregion

        public ReportCustomisation Customisation
        {
            get { return _cust; }
            set { _cust = value; }
        }


        void cbCustomisation_SelectedValueChanged(object sender, EventArgs e)
        {
            // The Tag holds the rule given to the constructor, and each item's tag holds its RAG
            // value.
            Rule selRule = (Rule)this.cbCustomisation.Tag;
            ComboBoxImageItem selRag =  (ComboBoxImageItem)cbCustomisation.SelectedItem;

            // It's different from the database, which also includes rules that are
            // customised and then set back to the original RAG - in that case we
            // still don't want to raise the event, as there is no need to save the
            // customisation and so doesn't affect the enabledness of the Save button.
            bool changedInDatabase = (selRule.RAG != (int)selRag.tag);
            // Example: rule.RAG 5 and baseline 5, user picks Red (10): both tests are true, so the
            // event is raised and an entry with RAG 10 is added; picking Amber again makes both
            // tests false and the block below removes the entry.
            bool differentFromOriginalLoad = ((int)selRag.tag != this.OrigCustRag);
            if(changedInDatabase || differentFromOriginalLoad)
            {
                this.RaiseEnabledChanged(this);
                // Remember that we've changed it, so we can save it later
               this.CustomisedChanged = true;
               // With an existing customisation this also resets OrigCustRag to rule.RAG; with
               // none it creates one and sets OrigCustRag to the selected value.
               AddRuleCustomisation(selRule, (int)selRag.tag);
            }

            // We may have changed it back to the original setting, in which case we
            // should remove it as a rule customisation
            if (selRule.RAG == (int)selRag.tag && (int)selRag.tag == this.OrigCustRag)
            {
                // Happens when the choice equals both the rule's RAG and the baseline, so no
                // override is kept and nothing is left to save.
                RemoveRuleCustomisation(selRule);
                this.CustomisedChanged = false;
            }
        }

        /// <summary>
        /// Expects Customisation and its array to be non-null. Every entry with this rule's
        /// identifier is removed: a match at i is dropped by copying all other entries into a
        /// one-shorter array, and i is stepped back so the entry that moved into slot i is checked
        /// too. Example: [A, B, A] removing A gives [B, A] and then [B].
        /// </summary>
        private void RemoveRuleCustomisation(Rule rule)
        {
            ReportCustomisation c = this.Customisation;

            for (int i = 0; i < c.RuleCustomisations.Length; i++)
            {
                if (c.RuleCustomisations[i].RuleIdentifier == rule.Identifier)
                {
                    RuleCustomisation[] new_cust = new RuleCustomisation[c.RuleCustomisations.Length - 1];
                    int new_loc = -1;
                    for (int j = 0; j < c.RuleCustomisations.Length; j++)
                    {
                        if (i != j)
                        {
                            new_loc++;
                            new_cust[new_loc] = c.RuleCustomisations[j];
                        }
                    }

                    c.RuleCustomisations = new_cust;
                    i--;
                 }
            }
        }

        /// <summary>
        /// Exactly one of the two blocks runs, because the first leaves Customisation unchanged and
        /// the second only runs when it is null. The first replaces any existing entry for the rule
        /// with one holding Orig_rag and newRag. The second creates a default customisation for the
        /// module and takes the RAG from the combo selection instead of newRag.
        /// </summary>
        private void AddRuleCustomisation(Rule rule, int newRag)
        {
            ReportCustomisation c = this.Customisation;

            if (c != null)
                c.Description = "Modified by: " + UserProfile.Instance.Username;

            RuleCustomisation ruleCust = null;

                if (this.Customisation != null)
                {
                    if (c.RuleCustomisations == null)
                    {
                        c.RuleCustomisations = new RuleCustomisation[0];
                    }

                    // Clears earlier entries for this rule so the array holds at most one entry
                    // for it.
                    RemoveRuleCustomisation(rule);
                    RuleCustomisation[] rules = c.RuleCustomisations;
                    int size = c.RuleCustomisations.Length;
                    // Array.Resize allocates a new array, so it is written back; its last slot
                    // stays null until the new entry is stored there.
                    Array.Resize<RuleCustomisation>(ref rules, size + 1);
                    c.RuleCustomisations = rules;

                    ruleCust = new RuleCustomisation();
                    ruleCust.Description = c.Description;
                    ruleCust.Orig_rag = rule.RAG;
                    ruleCust.RAG = newRag;
                    ruleCust.RuleIdentifier = rule.Identifier;

                    c.RuleCustomisations[c.RuleCustomisations.Length - 1] = ruleCust;
                    this.OrigCustRag = rule.RAG;

                }

                if (this.Customisation == null)
                {
                    c = BriveTor.ASM.Facades.CustomisationFacade.CreateDefaultCustomisation(this._module.Identifier);
                    if (c.RuleCustomisations == null)
                    {
                        c.RuleCustomisations = new RuleCustomisation[0];
                    }
                    this.Customisation = c;
                    ruleCust = new RuleCustomisation();
                    ruleCust.RuleIdentifier = this.Rule.Identifier;
                    ComboBoxImageItem cbi = (ComboBoxImageItem)cbCustomisation.SelectedItem;
                    ruleCust.RAG = (int)cbi.tag;
                    ruleCust.Description = "Modified in Rule Screen";

                    RuleCustomisation[] rules = c.RuleCustomisations;
                    int size = c.RuleCustomisations.Length;
                    Array.Resize<RuleCustomisation>(ref rules, size + 1);
                    c.RuleCustomisations = rules;


                    c.RuleCustomisations[c.RuleCustomisations.Length - 1] = ruleCust;
                    this.OrigCustRag = ruleCust.RAG.Value;
                }
        }

        /// <summary>
        /// Creates a default customisation when there is none. Each entry for this rule is updated
        /// in place from the combo: it is dropped when it equals the rule's own RAG, otherwise it
        /// becomes the new baseline. A new entry is appended only when no entry matched, and the
        /// change flag is cleared at the end.
        /// </summary>
        private void SaveCustomisations()
        {
            if (this.Customisation == null)
            {
                this.Customisation = BriveTor.ASM.Facades.CustomisationFacade.CreateDefaultCustomisation(this._module.Identifier);
            }

            if (this.Customisation != null)
            {
                ReportCustomisation c = this.Customisation;

                c.Description = "Modified by: " + UserProfile.Instance.Username;

                if (c.RuleCustomisations == null)
                {
                    c.RuleCustomisations = new RuleCustomisation[0];
                }

                RuleCustomisation ruleCust = null;

                for (int i = 0; i < c.RuleCustomisations.Length; i++)
                {
                    if (c.RuleCustomisations[i].RuleIdentifier == this.Rule.Identifier)
                    {
                        ruleCust = c.RuleCustomisations[i];

                        ruleCust.RuleIdentifier = this.Rule.Identifier;

                        ComboBoxImageItem cbi = (ComboBoxImageItem)cbCustomisation.SelectedItem;
                        ruleCust.Description = "Modified in Rule Screen";
                        ruleCust.RAG = (int)cbi.tag;

                        // match, we need to find it and remove it
                        if (ruleCust.RAG == this.Rule.RAG)
                        {
                            // Same one-shorter copy as in RemoveRuleCustomisation: every entry
                            // except index i is kept.
                            RuleCustomisation[] new_cust = new RuleCustomisation[c.RuleCustomisations.Length - 1];
                            int new_loc = -1;
                            for (int j = 0; j < c.RuleCustomisations.Length; j++)
                            {
                                if (i != j)
                                {
                                    new_loc++;
                                    new_cust[new_loc] = c.RuleCustomisations[j];
                                }
                            }

                            c.RuleCustomisations = new_cust;
                        }
                        else
                        {
                            this.OrigCustRag = ruleCust.RAG.Value;
                            // The handler is detached while SelectedIndex is reset, so the resync
                            // does not re-enter cbCustomisation_SelectedValueChanged, raise
                            // OnRuleChanged or add another entry.
                            this.cbCustomisation.SelectedValueChanged -= new EventHandler(cbCustomisation_SelectedValueChanged);

                            switch (ruleCust.RAG ?? -1)
                            {
                                case 0:
                                    this.cbCustomisation.SelectedIndex = 0;
                                    break;
                                case 5:
                                    this.cbCustomisation.SelectedIndex = 1;
                                    break;
                                case 10:
                                    this.cbCustomisation.SelectedIndex = 2;
                                    break;
                            }

                            this.cbCustomisation.SelectedValueChanged += new EventHandler(cbCustomisation_SelectedValueChanged);
                        }
                    }
                }


                // Reached only when no entry had this rule's identifier, so the override is
                // appended as a new entry.
                if (ruleCust == null)
                {
                    ruleCust = new RuleCustomisation();
                    ruleCust.RuleIdentifier = this.Rule.Identifier;
                    ComboBoxImageItem cbi = (ComboBoxImageItem)cbCustomisation.SelectedItem;
                    ruleCust.RAG = (int)cbi.tag;
                    ruleCust.Description = "Modified in WS.Rule Screen";

                    RuleCustomisation[] rules = c.RuleCustomisations;
                    int size = c.RuleCustomisations.Length;
                    Array.Resize<RuleCustomisation>(ref rules, size + 1);
                    c.RuleCustomisations = rules;


                    c.RuleCustomisations[c.RuleCustomisations.Length - 1] = ruleCust;
                    this.OrigCustRag = ruleCust.RAG.Value;
                    // Detached for the same reason as above, so the resync does not count as a
                    // user edit.
                    this.cbCustomisation.SelectedValueChanged -= new EventHandler(cbCustomisation_SelectedValueChanged);

                    switch (ruleCust.RAG ?? -1)
                    {
                        case 0:
                            this.cbCustomisation.SelectedIndex = 0;
                            break;
                        case 5:
                            this.cbCustomisation.SelectedIndex = 1;
                            break;
                        case 10:
                            this.cbCustomisation.SelectedIndex = 2;
                            break;
                    }

                    this.cbCustomisation.SelectedValueChanged += new EventHandler(cbCustomisation_SelectedValueChanged);
                }

                this.Customisation = c;
            }

            this.CustomisedChanged = false;
        }

        /// <summary>
        /// A rule has been clicked, so raise the event.
        /// </summary>
        private void cbRuleEnabled_CheckedChanged(object sender, EventArgs e)
        {
           
            // Keeps Rule.Active in step with the checkbox; SaveEnabled compares it with the
            // snapshot to decide whether to save the rule.
            this.Rule.Active = cbRuleEnabled.Checked;
            RaiseEnabledChanged(this);
        }

        #region ISaveEnabled Members

        /// <summary>
        /// Save enabled state.
        /// </summary>
        public void SaveEnabled()
        {
            //Save Customisations
            if (CustomisedChanged)
                SaveCustomisations();

            //Update Rule if changed
            if (Rule.Active != OriginalRule.Active)
            {

                // The rule is saved against the current module taken from the session; it is
                // cloned again afterwards so a second call does not save it again.
                RuleFacade.SaveRules(UserProfile.Instance.SessionData.CurrentModule.Id, new Rule[] { Rule }, false);
                this.OriginalRule = RuleFacade.Clone(this.Rule);
            }
        }

        public void RaiseEnabledChanged(ISaveEnabled sender)
        {
            // The delegate is copied to a local first so an unsubscribe between the null test and
            // the call cannot make it null.
            AlgorithmGroups.ChangedEnabledHandler handler = OnRuleChanged;
            if (handler != null)
            {
                handler(sender);
            }
        }
        #endregion

        private void lnkModuleInfoSummaryGreen_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void RuleContol_Load(object sender, EventArgs e)
        {
            // Attached here rather than in the constructor, so setting Checked from rule.Active
            // during construction does not set Rule.Active again or raise OnRuleChanged.
            cbRuleEnabled.CheckedChanged += new EventHandler(cbRuleEnabled_CheckedChanged);
        }

        private void pnlRulesInfo_Paint(object sender, PaintEventArgs e)
        {

        }

    }
}
