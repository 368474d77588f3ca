/*
 * Builds a wizard page of configuration questions from an XML file in the application's cfg
 * folder, and on Save applies the chosen answers to rules, rule groups and report customisations.
 * The constructor first caches the rules and groups of every licensed active module by numeric
 * module Id. It then turns each Area element whose id matches a module identifier into a tab, with
 * a question panel and answer controls for each Question. Each answer carries a pass_data object,
 * in its Tag or as a combo item, plus a ListView of effects that the "Show Effects on Modules"
 * checkbox toggles. Save walks the tabs recursively and calls PerformActions for every checked or
 * selected answer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Data;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Controls;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Common.Extensions;
using System.Linq;
using static BriveTor.ASM.Common.Controls.ServiceCallForm;
using Rule = BriveTor.ASM.Common.WebServices.Rule;

namespace BriveTor.ASM.Dialogs.First_Run_Wizard
{
    /// <summary>
    /// Wizard page whose controls are all generated at run time from the XML file, apart from the
    /// tabQuestions control that InitializeComponent creates.
    /// </summary>
    public class ModuleConfig : GenericWizardPage
    {
        /// <summary>
        /// One answer option built from an Answer element, holding everything PerformActions needs
        /// to apply it and everything AddEffects needs to list it.
        /// </summary>
        internal class pass_data
        {
            public string name;
            public string text;
            /// <summary>
            /// Lower-cased value of the answer's default attribute, or "false" when the attribute
            /// is absent; only "true" preselects the answer.
            /// </summary>
            public string def;
            /// <summary>
            /// Identifier string from the Area id attribute; PerformActions uses it as the
            /// RuleModuleIdentifier of a report customisation.
            /// </summary>
            public string module_id;
            /// <summary>
            /// Numeric Id of the matching licensed module, used as the key into Rules and Groups
            /// and when saving.
            /// </summary>
            public int module_id_int;
            /// <summary>
            /// Set from each Action's type attribute in turn, so it holds the type of the last
            /// Action under the answer; that value decides which lists are shown and applied.
            /// </summary>
            public string type;
            /// <summary>
            /// The effects ListView made by AddEffects for this answer, shown or hidden as the
            /// answer or the show_details box changes.
            /// </summary>
            public Control effects;
            public List<RuleCustomisation> rule_custs;
            public List<Rule> rules;
            public List<RuleGroup> rule_groups;

            public bool isRagChange() {
                return type == "ragChange";
            }
            public bool isOnOff()
            {
                return type == "onOff";
            }

            /// <summary>
            /// Combo boxes display their items through ToString, so the answer text is what the
            /// user sees in the drop-down.
            /// </summary>
            public override string ToString()
            {
                return text;
            }
        }

        /// <summary>
        /// Rules and groups for every licensed active module, keyed by module Id and filled once in
        /// the constructor; GetRule and GetGroup index into these.
        /// </summary>
        Dictionary<int, Rule[]> Rules;
        Dictionary<int, RuleGroup[]> Groups;
        private TabControl tabQuestions;

        /// <summary>
        /// Adds a top-docked, borderless panel holding a large label; the panel is made 20 pixels
        /// taller than the label to leave space below the title.
        /// </summary>
        private void MakeTitle(string name, string text, Panel pnl) {
            Panel p = new Panel ();
            pnl.Controls.Add(p);
            p.Dock = DockStyle.Top;
            p.BorderStyle = BorderStyle.None;
            Label lbl = new Label();
            lbl.Font = new Font("Verdana", 14);
            lbl.ForeColor = Color.DarkBlue;
            lbl.BackColor = Color.White;
            lbl.BorderStyle = BorderStyle.None;
            lbl.Text = text;
            lbl.Name = name;
            lbl.Dock = DockStyle.Left;
            lbl.AutoSize = true;
            p.Height = lbl.Height + 20;
            p.Controls.Add(lbl);
            p.BringToFront();
        }
        /// <summary>
        /// Shows the question text in a read-only, borderless TextBox docked to the top of the
        /// question panel, so it looks like a label but the text can be selected.
        /// </summary>
        private void MakeQuestion(string name, string text, Panel pnl)
        {
            TextBox lbl = new TextBox();
            lbl.ReadOnly = true;
            lbl.Text = text;
            lbl.Name = name;
            lbl.BorderStyle = BorderStyle.None;
            lbl.BackColor = Color.White;
            lbl.ForeColor = Color.Navy;
            lbl.Dock = DockStyle.Top;
            lbl.AutoSize = true;
            lbl.BringToFront();
            pnl.Controls.Add(lbl);
        }

        /// <summary>
        /// The type is compared in lower case, so "Radio" and "radio" both work; any other type
        /// adds no answer controls at all. For checkboxes and radios, every docked control is
        /// brought to the front after being added. Top docking lays out from the back of the
        /// z-order, so each new control lands below the earlier ones and the answers appear in file
        /// order, each followed by its effects list.
        /// </summary>
        private void MakeAnswer(List<pass_data> items, Panel pnl, string type) {
            type = type.ToLower();
            if (type == "checkbox")
            {
                foreach (pass_data item in items)
                {
                    CheckBox cb = new CheckBox();
                    pnl.Controls.Add(cb);
                    // A control whose default is "true" starts checked.
                    cb.Checked = item.def == "true";
                    cb.Name = item.name;
                    cb.Text = item.text;
                    cb.Dock = DockStyle.Top;
                    cb.AutoSize = true;
                    cb.BringToFront();
                    cb.Tag = item;

                    if (item.def == "true")
                    {
                        cb.Checked = true;
                    }

                    item.effects = AddEffects(item, pnl, DockStyle.Top);
                }
            }
            // All radio buttons of one question share the same panel, so WinForms makes them
            // mutually exclusive within that question only.
            if (type == "radio")
            {
                foreach (pass_data item in items)
                {
                    RadioButton cb = new RadioButton();
                    pnl.Controls.Add(cb);
                    cb.Checked = item.def == "true";
                    cb.Name = item.name;
                    cb.Text = item.text;
                    cb.Dock = DockStyle.Top;
                    cb.AutoSize = true;
                    cb.BringToFront();
                    cb.Tag = item;

                    if (item.def == "true")
                    {
                        cb.Checked = true;
                    }

                    item.effects = AddEffects(item, pnl, DockStyle.Top);
                }
            }
            // A single drop-down list holds every answer of the question; its items are the
            // pass_data objects themselves, which SaveControls reads back through SelectedItem.
            if (type == "combobox")
            {
                Panel p = new Panel();
                ComboBox cb = new ComboBox();

                pnl.Controls.Add(p);
                p.Controls.Add(cb);

                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Dock = DockStyle.Left;
                cb.Width = 200;

                pnl.BorderStyle = BorderStyle.None;
                cb.Name = items[0].name;

                p.Dock = DockStyle.Top;
                p.BringToFront();
                p.BorderStyle = BorderStyle.None ;
                // The wrapper panel is 20 pixels taller than the combo box to leave a gap before
                // the effects lists below it.
                p.Height = cb.Height + 20;
                p.Width = 200;

                foreach (pass_data item in items)
                {
                    Control eft = AddEffects(item, pnl, DockStyle.Top);
                    cb.SelectedValueChanged += new EventHandler(lbl_SelectedValueChanged);
                    cb.Name = item.name;
                    cb.Items.Add(item);

                    // Selecting an item makes it the current answer; if several answers have
                    // default "true", the last one wins. Effects of non-default items start
                    // hidden.
                    if (item.def == "true")
                    {
                        cb.SelectedIndex = cb.Items.Count - 1;
                    }
                    else
                    {
                        eft.Hide();
                    }

                    item.effects = eft;
                    // Re-runs the visibility logic after each item is added, so that only the
                    // selected item's effects can be visible once the loop ends.
                    lbl_SelectedValueChanged(cb, null);

                }

            }
        }

        /// <summary>
        /// Shows the effects list of the selected item, but only while show_details is ticked, and
        /// hides the lists of every other item. When nothing is selected, no list is touched.
        /// ShowEffects also calls this directly with a null EventArgs.
        /// </summary>
        private void lbl_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBox cb = (ComboBox)sender;

            foreach (pass_data item in cb.Items)
            {
                if (cb.SelectedItem != null)
                {
                    if (item == (pass_data)(cb.SelectedItem) && show_details.Checked)
                    {
                        if (item.effects != null)
                        {
                            item.effects.Show();
                        }
                    }
                    else
                    {
                        if (item.effects != null)
                        {
                            item.effects.Hide();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds a four-column details ListView (identifier, RAG colour, name, effect) listing
        /// what the answer would change. It adds the list to the question panel and returns it so
        /// the caller can store it in pass_data.effects.
        /// </summary>
        private Control AddEffects(pass_data item, Panel pnl, DockStyle docks)
        {
            ListView effects = new ListView();
            effects.View = View.Details;

            effects.Name = "_effect_" + item.name;

            ColumnHeader ch = new ColumnHeader("Description");

            ch.Text = "Rule/Group";
            ch.Name = "Algorithm";
            effects.Columns.Add(ch);

            ch = new ColumnHeader();
            ch.Text = "RAG";
            ch.Name = "RAG";
            effects.Columns.Add(ch);

            ch = new ColumnHeader();
            ch.Text = "Description";
            ch.Name = "Description";
            effects.Columns.Add(ch);

            ch = new ColumnHeader();
            ch.Text = "Effect";
            ch.Name = "Effect";
            effects.Columns.Add(ch);

            effects.Dock = docks;

            pnl.Controls.Add(effects);
            effects.BringToFront();

            // For on/off answers, groups are listed first with "N/A" as their RAG, because groups
            // have no RAG. Then each rule is listed, with RAG 0, 5 and 10 shown as Green, Amber
            // and Red, and with include or exclude taken from the Active flag set while parsing.
            if (item.isOnOff())
            {
                foreach (RuleGroup group in item.rule_groups)
                {
                    ListViewItem lvi = new ListViewItem();
                    lvi.Text = group.Identifier;

                    lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "N/A"));
                    lvi.SubItems.Add(group.Name);
                    lvi.SubItems.Add(group.Active ? "include" : "exclude");
                    effects.Items.Add(lvi);
                }

                foreach (Rule rule in item.rules)
                {
                    ListViewItem lvi = new ListViewItem();
                    lvi.Text = rule.Identifier;

                    if (rule.RAG == 0)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Green"));
                    }
                    if (rule.RAG == 5)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Amber"));
                    }
                    if (rule.RAG == 10)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Red"));
                    }

                    lvi.SubItems.Add(rule.Name);
                    lvi.SubItems.Add(rule.Active ? "include" : "exclude");
                    effects.Items.Add(lvi);
                }

            }

            // For RAG changes, the rule's current data comes from the cached Rules through
            // GetRule. Identifiers not found in the module are skipped entirely. The second column
            // shows the current colour and the fourth shows the target colour from the
            // customisation.
            if (item.isRagChange())
            {
                foreach (RuleCustomisation rule in item.rule_custs)
                {
                    ListViewItem lvi = new ListViewItem();
                    Rule orig = GetRule(Rules, item.module_id_int, rule.RuleIdentifier);
                    if (orig == null)
                    {
                        continue;
                    }

                    lvi.Text = rule.RuleIdentifier;

                    if (orig.RAG == 0)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Green"));
                    }
                    if (orig.RAG == 5)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Amber"));
                    }
                    if (orig.RAG == 10)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Red"));
                    }

                    lvi.SubItems.Add(orig.Name);
                    if (rule.RAG == 0)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Change to Green"));
                    }
                    if (rule.RAG == 5)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Change to Amber"));
                    }
                    if (rule.RAG == 10)
                    {
                        lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Change to Red"));
                    }
                    effects.Items.Add(lvi);
                    lvi.SubItems.Add(new ListViewItem.ListViewSubItem(lvi, "Severity Change"));
                }
            }

            // The columns share the page width less a 65-pixel margin. Each column other than
            // Description is sized to its content, or to its header when the measured header name
            // plus 12.5 pixels is wider. Description takes what is left: for a 700-pixel page and
            // three other columns totalling 200, it gets 435.
            int remains = this.Width - 65;
            foreach (ColumnHeader ch_ in effects.Columns)
            {
                if (ch_.Name != "Description")
                {
                    ch_.AutoResize(ColumnHeaderAutoResizeStyle.ColumnContent);
                    if ((this.CreateGraphics().MeasureString(ch_.Name, effects.Font).Width + 12.5) > ch_.Width)
                    {
                        ch_.AutoResize(ColumnHeaderAutoResizeStyle.HeaderSize);
                    }
                    remains = remains - ch_.Width;
                }
            }
            effects.Columns["Description"].Width = remains;

            // A new list starts visible only if effects are being shown at that moment.
            if (show_details.Checked)
            {
                effects.Show();
            }
            else
            {
                effects.Hide();
            }

            return effects;
        }

        /// <summary>
        /// Loads the licensed modules and their rules and groups, then builds the question tabs
        /// from the XML file. InitializeComponent must run first because findGroupTabControl adds
        /// pages to tabQuestions.
        /// </summary>
        public ModuleConfig(string title, string description): base(title,description)
        {
            string xml_path;
            XmlDocument xml = new XmlDocument();
            StreamReader reader;
            RuleModule[] modules;

            InitializeComponent();
           
            modules = ModuleFacade.GetLicensedActiveModules(true).ToArray();

            Rules = new Dictionary<int, Rule[]>();
            Groups = new Dictionary<int, RuleGroup[]>();
            // Dictionary.Add requires every module Id to be distinct; a repeated Id would throw
            // before any question is built.
            foreach (RuleModule module in modules)
            {
                Rules.Add(module.Id, RuleFacade.GetAllRules(module.Id));
                Groups.Add(module.Id, RuleGroupFacade.GetGroups(module.Id));
            }

            xml_path = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "cfg\\lanroNia.cfg");
            // Without the config file the page keeps only the empty tab control, and Save has
            // nothing to apply.
            if (!File.Exists(xml_path))
            {
                return;
            }

            // Layout is suspended while the many docked controls are added and resumed in the
            // finally block, even when loading fails.
            SuspendLayout();

            try
            {
                reader = new StreamReader(xml_path);
                // A null resolver stops XmlDocument from fetching external DTDs or entities while
                // loading.
                xml.XmlResolver = null;
                xml.Load(reader);

                if (xml.HasChildNodes)
                {
                    // GetElementsByTagName matches Area elements at any depth in the document.
                    XmlNodeList areas = xml.GetElementsByTagName("Area");                                        
                    // A 30-pixel strip docked to the top of the page holds the show_details
                    // checkbox above the tabs.
                    Panel pnl = new Panel();

                    pnl.Dock = DockStyle.Top;
                    Controls.Add(pnl);

                    Panel pnl_ = new Panel();
                    pnl_.Dock = DockStyle.Fill;
                    pnl_.Height = 30;
                    pnl.Height = 30;

                    pnl.Controls.Add(pnl_);
                    pnl_.SendToBack();

                    show_details.Text = "Show Effects on Modules";
                    show_details.Dock = DockStyle.Left;
                    show_details.Width = 300;
                    pnl_.Controls.Add(show_details);
                    show_details.BackColor = Color.Transparent;
                    show_details.UseVisualStyleBackColor = false;
                    show_details.Click += new EventHandler(show_details_Click);
                    show_details.Checked = false;

                    foreach (XmlNode area in areas)
                    {                        
                        // The id, text, name and type attributes are read without null checks; the
                        // catch below handles only XmlException.
                        string module_id = area.Attributes["id"].InnerText;
                        int module_id_int = 0;

                        // Areas for modules that are not licensed and active are skipped, so their
                        // questions never appear.
                        if (is_a_module(modules, module_id, ref module_id_int))
                        {
                            string text = area.Attributes["text"].InnerText;

                            // The area is placed as a sub-tab inside a group tab; for example
                            // "Security - Passwords" goes inside a "Security" tab.
                            TabControl tabPanel = findGroupTabControl(text);
                            TabPage tabPage = new TabPage();

                            tabPage.Name = text;
                            tabPage.Text = text;
                            tabPage.BackColor = Color.White;
                            tabPanel.TabPages.Add(tabPage);

                            Panel pnlReportPane = new Panel();                            
                            pnlReportPane.AutoSize = true;
                            pnlReportPane.Parent = tabPage;
                            pnlReportPane.Dock = DockStyle.Fill;
                            pnlReportPane.AutoScroll = true;
                            tabPage.Controls.Add(pnlReportPane);

                            XmlNodeList questions = area.SelectNodes("Question");
                            foreach (XmlNode question in questions)
                            {                                
                                // Each question gets its own auto-sized panel, which groups its
                                // radio buttons and keeps its answers together.
                                Panel pnl__ = new Panel();
                                pnl__.AutoSize = true;

                                pnl__.BorderStyle = BorderStyle.None;

                                pnlReportPane.Controls.Add(pnl__);
                                pnl__.Dock = DockStyle.Top;
                                pnl__.BringToFront();
                                
                                MakeQuestion(question.Attributes["name"].InnerText, question.Attributes["text"].InnerText, pnl__);

                                XmlNodeList answers = question.SelectNodes("Answer");
                                List<pass_data> ap = new List<pass_data>();

                                // The answer control type comes from the first Answer element's
                                // type attribute; later answers' types are ignored.
                                string type_ = "";

                                foreach (XmlNode answer in answers)
                                {
                                    pass_data p = new pass_data();

                                    p.name = answer.Attributes["name"].InnerText;
                                    p.text = answer.Attributes["text"].InnerText;
                                    p.def = answer.Attributes["default"] != null ? answer.Attributes["default"].InnerText.ToLower() : "false";
                                    p.module_id = module_id;
                                    p.module_id_int = module_id_int;
                                    p.rule_custs = new List<RuleCustomisation>();
                                    p.rule_groups = new List<RuleGroup>();
                                    p.rules = new List<Rule>();

                                    if (type_ == String.Empty)
                                    {
                                        type_ = answer.Attributes["type"].InnerText;
                                    }

                                    // Each Action adds to the answer's lists. "ragChange" records
                                    // a rule identifier and a target RAG number, "onOff" without a
                                    // rule attribute names a group, and "onOff" with one names a
                                    // rule. An action value of "on" sets Active true and anything
                                    // else sets it false.
                                    XmlNodeList acts = answer.SelectNodes("Action");
                                    foreach (XmlNode act in acts)
                                    {
                                        string act_type = act.Attributes["type"].InnerText;
                                        p.type = act_type;
                                        if (act_type != "nothing")
                                        {

                                            if (act_type == "ragChange")
                                            {
                                                RuleCustomisation cs = new RuleCustomisation();
                                                cs.RuleIdentifier = act.Attributes["rule"].InnerText;
                                                // Convert.ToInt32 throws FormatException on a
                                                // non-numeric rag attribute.
                                                cs.RAG = Convert.ToInt32(act.Attributes["rag"].InnerText);
                                                p.rule_custs.Add(cs);
                                            }

                                            if (act_type == "onOff")
                                            {
                                                if (act.Attributes["rule"] == null)
                                                {
                                                    //Its a Group
                                                    RuleGroup g = GetGroup(Groups, module_id_int, act.Attributes["group"].InnerText);
                                                    if (g != null)
                                                    {
                                                        g.Active = (act.Attributes["action"].InnerText == "on");
                                                        p.rule_groups.Add(g);
                                                    }

                                                }
                                                else
                                                {
                                                    // Unknown rule or group identifiers give null and
                                                    // are dropped, so they are neither listed nor saved.
                                                    Rule r = GetRule(Rules, module_id_int, act.Attributes["rule"].InnerText);
                                                    if (r != null)
                                                    {
                                                        r.Active = (act.Attributes["action"].InnerText == "on");
                                                        p.rules.Add(r);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                    ap.Add(p);

                                }

                                MakeAnswer(ap, pnl__, type_);
                            }

                        }
                    }
                }
            }
            catch (XmlException e)
            {
                // On malformed XML the message is shown and the page keeps whatever controls were
                // built before the error.
                MessageBox.Show(e.InnerException != null ? e.InnerException.ToString() : e.Message);
            }
            finally
            {
                ResumeLayout();
            }
        }            

        /// <summary>
        /// Applies every selected answer tab by tab. Any exception other than CancelledException is
        /// reported in a message box; answers saved before the failure stay saved, and later tabs
        /// are not processed.
        /// </summary>
        public override void Save()
        {
            try
            {
                foreach (TabPage tab in tabQuestions.TabPages)
                {
                    SaveControls(tab);
                }
            }
            catch (CancelledException) 
            {
                // Leave Without Closing the Form
            }   
            catch (Exception ex)
            {
                MessageBox.Show(this, "Failed to save due to error: " + ex.Message, "Error");
            }
        }

        /// <summary>
        /// Returns the nested TabControl for an area's group, which is the text before the first
        /// '-' trimmed, or the whole text when there is no '-'. A missing group page is created
        /// with a fill-docked TabControl, so Controls[0] of an existing group page is that
        /// TabControl.
        /// </summary>
        private TabControl findGroupTabControl(string AreaName) {
            string GroupName = AreaName.Split('-')[0].Trim();
            if (tabQuestions.TabPages.ContainsKey(GroupName))
            {
                return (TabControl)tabQuestions.TabPages[GroupName].Controls[0];
            }
            else
            {
                tabQuestions.TabPages.Add(GroupName, GroupName);
                TabPage selectedTab = tabQuestions.TabPages[GroupName];
                TabControl newTab = new TabControl();
                newTab.Dock = DockStyle.Fill;
                selectedTab.Controls.Add(newTab);
                return newTab;
            }
        }

        private void ModuleConfig_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Created with the page, but only configured and placed inside the constructor's XML
        /// branch.
        /// </summary>
        CheckBox show_details = new CheckBox();

        /// <summary>
        /// Applies the new checked state to every group tab.
        /// </summary>
        private void show_details_Click(object sender, EventArgs e)
        {
            CheckBox cb = (CheckBox)sender;
            foreach (TabPage tab in tabQuestions.TabPages)
            {
                ShowEffects(tab, cb.Checked);
            }
        }

        /// <summary>
        /// Walks the control tree depth first. Controls with children are descended into. Leaf
        /// combo boxes re-run lbl_SelectedValueChanged, which reads show_details.Checked rather
        /// than the show argument. Leaf ListViews are shown or hidden directly.
        /// </summary>
        private void ShowEffects(Control ctrl, bool show)
        {
            foreach (Control inner_ctrl in ctrl.Controls)
            {
                if (inner_ctrl.Controls.Count > 0)
                {
                    ShowEffects(inner_ctrl, show);
                }
                else if (inner_ctrl.GetType() == typeof(ComboBox))
                {
                    lbl_SelectedValueChanged(inner_ctrl, null);
                }
                else if (inner_ctrl.GetType() == typeof(ListView))
                {
                    if (show)
                    {
                        inner_ctrl.Show();
                    }
                    else
                    {
                        inner_ctrl.Hide();
                    }
                }
            }
        }

        /// <summary>
        /// Linear search of the module's cached rules by Identifier, returning RuleFacade.Clone of
        /// the first match or null if none. Indexing the dictionary throws KeyNotFoundException for
        /// a module Id that was not cached.
        /// </summary>
        private Rule GetRule(Dictionary<int, Rule[]> lookup, int module_id, string ruleid)
        {
            foreach (Rule rule in lookup[module_id])
            {
                if (rule.Identifier == ruleid)
                {
                    return RuleFacade.Clone(rule);
                }
            }
            return null;
        }

        /// <summary>
        /// Copies Active, Description, Id, Identifier and Name of the first group with a matching
        /// Identifier into a new RuleGroup, or returns null if none matches.
        /// </summary>
        private RuleGroup GetGroup(Dictionary<int, RuleGroup[]> lookup, int module_id, string groupid)
        {
            foreach (RuleGroup group in lookup[module_id])
            {
                if (group.Identifier == groupid)
                {


                    RuleGroup g = new RuleGroup();
                    g.Active = group.Active;
                    g.Description = group.Description;
                    g.Id = group.Id;
                    g.Identifier = group.Identifier;
                    g.Name = group.Name;

                    return g;
                }
            }
            return null;
        }

        /// <summary>
        /// Recurses into every control that has children, so only leaf controls are tested.
        /// Matching is on the exact type through GetType, so subclasses of these controls are
        /// ignored. Each checked box, checked radio or selected combo item has its pass_data
        /// applied.
        /// </summary>
        private void SaveControls(Control tab)
        {
            foreach (Control ctrl in tab.Controls)
            {
                if (ctrl.Controls.Count > 0)
                {
                    SaveControls(ctrl);
                }
                else
                {
                    if (ctrl.GetType() == typeof(CheckBox))
                    {
                        CheckBox cb = (CheckBox)ctrl;
                        if (cb.Checked)
                        {
                            PerformActions((pass_data)cb.Tag);
                        }
                    }

                    if (ctrl.GetType() == typeof(RadioButton))
                    {
                        RadioButton cb = (RadioButton)ctrl;
                        if (cb.Checked)
                        {
                            PerformActions((pass_data)cb.Tag);
                        }
                    }

                    if (ctrl.GetType() == typeof(ComboBox))
                    {
                        ComboBox cb = (ComboBox)ctrl;
                        if (cb.SelectedItem != null)
                        {
                            PerformActions((pass_data)cb.SelectedItem);
                        }
                    }
                
                }
            }
        }

        /// <summary>
        /// On/off answers save the whole rules list for the module, even when it is empty, and then
        /// each group one by one. RAG-change answers are gathered into one report customisation
        /// with the fixed name "SETTINGWIZARD", sent only when it contains at least one rule
        /// customisation.
        /// </summary>
        private void PerformActions(pass_data data)
        {
            if (data.isOnOff())
            {
                RuleFacade.SaveRules(data.module_id_int, data.rules.ToArray(), true);
                foreach (RuleGroup group in data.rule_groups)
                {
                    RuleGroupFacade.SaveGroup(group, data.module_id_int, true);
                }
            }

            if (data.isRagChange())
            {
                ReportCustomisation rc = new ReportCustomisation();
                rc.RuleCustomisations = new RuleCustomisation[data.rule_custs.Count];
                rc.Name = "SETTINGWIZARD";
                rc.Description = "Setting created by configuration Wizard";
                rc.RuleModuleIdentifier = data.module_id;

                int ii = 0;

                bool haveSomething=false;

                foreach (RuleCustomisation cs in data.rule_custs)
                {
                    cs.Description = "Modified by configuration Wizard";
                    // Orig_rag starts at 0 and takes the RAG of the first rule in data.rules with
                    // the same identifier whose RAG differs from it; with no such rule it stays 0.
                    cs.Orig_rag = 0; 
                    foreach(Rule r in data.rules)
                    {
                            if (r.Identifier == cs.RuleIdentifier)
                            {
                                if (r.RAG != cs.Orig_rag || cs.Orig_rag == null)
                                {
                                    cs.Orig_rag = r.RAG;
                                    break;
                                }
                            }
                        
                    }

                    rc.RuleCustomisations[ii] = cs;
                    ii++;
                    haveSomething = true;
                }
                if (haveSomething)
                {
                    CustomisationFacade.CreateOrUpdateReportCustomisation(rc);
                }
            }


        }

        /// <summary>
        /// Finds the first module whose Identifier equals the area id, writes its numeric Id into
        /// module_id_int and returns true. Otherwise it returns false and leaves module_id_int as
        /// the caller set it (0 in the constructor).
        /// </summary>
        internal bool is_a_module(RuleModule[] mods, string module_id, ref int module_id_int)
        {
            bool ret = false;

            var mods_where = mods.Where(mod => mod.Identifier == module_id);

            foreach (RuleModule mod in mods_where)
            {
                ret = true;
                module_id_int = mod.Id;
                break;
            }

            return ret;
        }




        #region Windows Form Designer generated code

        /// <summary>
        /// This method is required for Windows Forms designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleConfig));
            this.tabQuestions = new System.Windows.Forms.TabControl();
            this.SuspendLayout();
            // 
            // tabQuestions
            // 
            this.tabQuestions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabQuestions.Location = new System.Drawing.Point(0, 0);
            this.tabQuestions.Multiline = true;
            this.tabQuestions.Name = "tabQuestions";
            this.tabQuestions.SelectedIndex = 0;
            this.tabQuestions.Size = new System.Drawing.Size(713, 501);
            this.tabQuestions.TabIndex = 0;
            // 
            // ModuleConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(713, 501);
            this.Controls.Add(this.tabQuestions);
            this.Name = "ModuleConfig";
            this.Text = "Configure LanroNia";
            this.Load += new System.EventHandler(this.ModuleConfig_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
