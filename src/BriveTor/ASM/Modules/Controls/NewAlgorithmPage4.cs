/*
 * Wizard page where the user picks how an algorithm triggers: either a rule template from an
 * embedded XML list plus one typed value, or an advanced mode where the implementation is edited
 * by hand. Templates are deserialized once into _ruletemplatelist and listed in cmbTemplates, and
 * choosing one fills the value label, help text and text box from that template. The text box is
 * bound through bindingSource to the view model, and the view model's Error text drives IsValid.
 * Reading SQLTemplate yields the chosen template's SQL with {INPUTVALUE} replaced by the typed
 * value. Writing it runs the reverse match, which reselects a template and recovers the value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;
using BriveTor.ASM.Common.ViewModel;
using BriveTor.ASM.Properties;

namespace BriveTor.ASM.Modules.Controls
{
    public partial class NewAlgorithmPage4 : UserControl
    {
        /// <summary>
        /// Backing delegate for IsValidChanged; the explicit accessors let the IsValid setter
        /// invoke it directly.
        /// </summary>
        private EventHandler isValidChanged;

        public event EventHandler IsValidChanged
        {
            add { isValidChanged += value; }
            remove { isValidChanged -= value; }
        }

        private bool _isValid;
        public bool IsValid
        {
            get { return _isValid; }
            set
            {
                // The event is raised only on a real change, so the binding pushing the same state
                // again stays silent.
                if (IsValid != value)
                {
                    _isValid = value;
                    if (isValidChanged != null)
                    {
                        isValidChanged(this, EventArgs.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Goes through the view model so writes raise its change notification and reach the bound
        /// text box.
        /// </summary>
        public string TemplateContextText
        {
            get { return _viewModel.TemplateContextText; }
            set { _viewModel.TemplateContextText = value; }
        }



        NewAlgorithymPage4ViewModel _viewModel = new NewAlgorithymPage4ViewModel();

        public NewAlgorithmPage4()
        {
            InitializeComponent();
            errorProvider.DataSource = bindingSource;
            bindingSource.DataSource = _viewModel;
            this.txtValue.DataBindings.Add("Text", this.bindingSource, "TemplateContextText", true, DataSourceUpdateMode.OnPropertyChanged);
            // The Format handler turns the view model's Error string into a bool: an empty string
            // gives IsValid true, and any message gives false.
            var b = new Binding("IsValid", bindingSource, "Error");
            b.Format += (sender, args) => args.Value = string.IsNullOrEmpty(args.Value.ToString());
            this.DataBindings.Add(b);
            // Templates must be loaded before PopulateTemplates lists them; its selection of index
            // 0 fires cmbTemplates_SelectedIndexChanged, which fills the label, help and example
            // value.
            ReadXML();
            optTemplate.Checked = true;
            PopulateTemplates();
        }

        /// <summary>
        /// Setting this checks optSQL, which runs optSQL_CheckedChanged and switches the page into
        /// advanced mode.
        /// </summary>
        public bool UsingSQLOnlyImplementation
        {
            get { return optSQL.Checked; }
                set { optSQL.Checked = value; }
        }

        public string SQLTemplate
        {
            get
            {
                if (cmbTemplates.SelectedItem != null)
                {
                    RuleImplementationTemplate t = (RuleImplementationTemplate) cmbTemplates.SelectedItem;
                    string sql = t.BaseSQL;
                    // Every occurrence of the token is replaced; for example, BaseSQL "... X =
                    // '{INPUTVALUE}'" with the text abc gives "... X = 'abc'".
                    if (sql.Contains("{INPUTVALUE}"))
                    {
                        sql = sql.Replace("{INPUTVALUE}", txtValue.Text);
                        return sql;
                    }
                    else
                    {
                        return sql;
                    }

                } else {
                    return "";
                }
            }
            set
            {
                // The match result is dropped; when no template matches, the selection and value
                // stay as they were.
                MatchSQLToExistingTemplate(value);
            }
        }

        public string InputValue
        {
            get{
                return txtValue.Text;
            }
        }
     

        List<RuleImplementationTemplate> _ruletemplatelist = new List<RuleImplementationTemplate>();

        /// <summary>
        /// Replaces the template list with the contents of the embedded resource; XML element names
        /// must match the public fields of RuleImplementationTemplate.
        /// </summary>
        private void ReadXML()
        {
            string templatexml = Resources.OpenQueryRuleTemplates;
            XmlSerializer reader = new XmlSerializer(typeof(List<RuleImplementationTemplate>));
            StringReader r = new StringReader(templatexml);
            _ruletemplatelist = (List<RuleImplementationTemplate>)reader.Deserialize(r);
        }

        /// <summary>
        /// Recovers the typed value by blanking out the fixed template pieces: template "A =
        /// '{INPUTVALUE}'" splits into "A = '" and "'", user SQL "A = 'abc'" becomes marker, abc,
        /// marker, and the split leaves "abc". Replace here is case-sensitive.
        /// </summary>
        private string GetUserInputValue(string templatesql, string usersql)
        {
            //Cut the SQL template up by the tokens
            string[] bits = templatesql.Split(new string[] { "{INPUTVALUE}" }, StringSplitOptions.None);
            string uservalue = "";
            foreach (string bit in bits)
            {
                usersql = usersql.Replace(bit, "$$INTTAG77747147$$");
            }

            // Empty pieces are dropped, and when several pieces remain only the last one is
            // returned.
            string [] userbits = usersql.Split(new string[] { "$$INTTAG77747147$$" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string userbit in userbits)
            {
                uservalue = userbit;
            }

            return uservalue;
        }

        /// <summary>
        /// Each fixed piece of the template must appear somewhere in the user SQL, ignoring case;
        /// the order and position of the pieces are not checked.
        /// </summary>
        private bool DoesSQLTemplateMatch(string templatesql, string usersql)
        {
            int matchno = 0;
            //Cut the SQL template up by the tokens
            string[] bits = templatesql.Split(new string[] { "{INPUTVALUE}" }, StringSplitOptions.None);
            foreach (string bit in bits)
            {
                if (usersql.ToUpper().Contains(bit.ToUpper()))
                {
                    matchno++;
                }
            }
            // A template without the token splits into one piece, so it matches whenever its whole
            // text is contained in the user SQL.
            if (matchno == bits.Length) {
                return true;
            } else {
                return false;
            }
        }

        /// <summary>
        /// Templates are tried in list order and the first match wins.
        /// </summary>
        private bool MatchSQLToExistingTemplate(string sqlscript)
        {
            foreach (RuleImplementationTemplate t in _ruletemplatelist)
            {
                // Templates without a value slot must equal the whole script, ignoring case.
                if (!t.BaseSQL.Contains("{INPUTVALUE}"))
                {
                    if (t.BaseSQL.ToUpper() == sqlscript.ToUpper())
                    {
                        //This is a match
                        RuleImplementationTemplate match = t;
                        cmbTemplates.SelectedItem = match;
                        return true;
                    }

                } else {

                    if (DoesSQLTemplateMatch(t.BaseSQL,sqlscript))
                    {
                        //This is a match
                        RuleImplementationTemplate match = t;
                        cmbTemplates.SelectedItem = match;
                        // The value is written after the selection because selecting fires
                        // cmbTemplates_SelectedIndexChanged, which resets the text to the
                        // template's example.
                        string uservalue = GetUserInputValue(t.BaseSQL,sqlscript);
                        this.TemplateContextText = uservalue;
                        this.txtValue.Text = uservalue;
                        return true;
                    }
                }
            }
            return false;
        }

        private void PopulateTemplates()
        {
            cmbTemplates.Items.Clear();
            foreach (RuleImplementationTemplate r in _ruletemplatelist)
            {
                // The combo box shows each entry through RuleImplementationTemplate.ToString, that
                // is, its TemplateName.
                cmbTemplates.Items.Add(r);
            }
            if (cmbTemplates.Items.Count > 0)
            {
                cmbTemplates.SelectedIndex = 0;
            }
        }

        private void NewAlgorithmPage4_Load(object sender, EventArgs e)
        {
        }

        private void cmbTemplates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Loads the template's input title, example value and help text; the example goes to
            // the view model and to the text box.
            RuleImplementationTemplate t = (RuleImplementationTemplate)cmbTemplates.SelectedItem;
            this.lblValueName.Text = t.InputTitle;
            string initialvalue = t.InitialInputExample;
            this.TemplateContextText = initialvalue;
            this.txtValue.Text = initialvalue;
            this.txtValue.Text = initialvalue;
            lblHelp.Text= t.Help;
        }

        /// <summary>
        /// The argument is true when advanced mode was chosen and false when template mode was
        /// chosen.
        /// </summary>
        public delegate void ImplementationSelectionChanged(bool usingadvancedsqlmode);
        public event ImplementationSelectionChanged OnImplementationSelectionChanged;

        private void optTemplate_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires on uncheck, so only the newly checked state is reported.
            if (optTemplate.Checked && OnImplementationSelectionChanged != null)
            {
                OnImplementationSelectionChanged(false);
            }
        }

        private void optSQL_CheckedChanged(object sender, EventArgs e)
        {
            // While advanced mode is on, the template inputs are disabled; they are enabled again
            // when it is turned off.
            lblHelp.Enabled = !optSQL.Checked;
            this.lblValueName.Enabled = !optSQL.Checked;
            this.txtValue.Enabled = !optSQL.Checked;
            this.cmbTemplates.Enabled = !optSQL.Checked;

            if (optSQL.Checked)
            {
                // Advanced mode counts as valid whatever the template text is; the backing field
                // is written, so IsValidChanged listeners are not notified here.
                _isValid = true; 
                if (OnImplementationSelectionChanged != null)
                {
                    OnImplementationSelectionChanged(true);
                }
            }
        }
    }

    /// <summary>
    /// One entry of the embedded template list, filled by XmlSerializer through its public fields.
    /// </summary>
    public class RuleImplementationTemplate
    {
        public string BaseSQL;
        public string Help;
        public string TemplateName;
        public string InputTitle;
        public string InitialInputExample;
        public bool InputUsesMultipleValues;

        /// <summary>
        /// Supplies the text the combo box shows for this item.
        /// </summary>
        public override string ToString()
        {
            return TemplateName;
        }
    }
}
