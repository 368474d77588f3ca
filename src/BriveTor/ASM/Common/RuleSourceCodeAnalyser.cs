using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace BriveTor.ASM.Common
{
    /// <summary>
    /// Each rule has four bits of information which can be extracted from the source code:
    /// 
    /// 1) Which module will the rule appear in
    /// 2) Which group of group will the rule appear in
    /// 3) What is the ID of the rule (eg - "r001")
    /// 4) What is the name of the rule (eg - "Budget Approved")
    /// 
    /// This information is always stored by the source code in consistent ways.  Sometimes
    /// imcomplete information exists for rules (no sql_id was assigned)
    /// 
    /// Eg -
    /// Part of a compliant X_symm.cs
    /// 		public override void Initialise()
    ///		 {
    ///			((X_symm)_owner).g_133 = new X_symm.g_group_133(_owner);
    /// 
    ///			_details = new RuleDetails(
    ///				(long)15599,
    ///				"r029",
    ///				"",
    ///				/*RULENAME*/ "Active Assets at a location that exist in the \
    ///                               asset register under another entity"); <<------Note the rule name!
    ///			((X_symm)_owner).g_133._details = new RuleGroupDetails(
    ///				"133",
    ///				"",     <<------Note: I think the second parameter was used for the rule number
    ///				/*GROUPNAME*/ "Assets and Sub Nos in this entity that have a \
    ///                               location but do not exist under this entity"); <<--Note the group name!
    ///			
    ///				
    ///			((X_symm)_owner).g_133.n_SYM_001 = new SYM_001(((X_symm)_owner).g_133); <-- final name of rule, but not relevant to us.
    /// 
    /// So these pieces of information can be extracted by matching the right kind of  
    /// textual patern using regular expressions.
    /// 
    [Serializable]
    public class RuleSourceCodeAnalyser
    {
        /// <summary>
        /// Captures the module name from a constructor chained as ": base(RuleModuleManager,
        /// "name")". The greedy .+ runs to the last quote before a closing bracket on the line.
        /// </summary>
        private static Regex _rule_module_group_regex = new Regex(@":\s+base\s*\(\s*RuleModuleManager\s*,\s*""(?<group>.+)""\s*\)");

        /// <summary>
        /// Each pattern is compiled case-insensitively. Its position in this array is the token
        /// index passed to good_rule_token_callback, and an invalid pattern throws here.
        /// </summary>
        public RuleSourceCodeAnalyser(string[] regex_strings)
        {
            _token_regexes = new Regex[regex_strings.Length];
            for (int i = 0; i < regex_strings.Length; ++i)
            {
                _token_regexes[i] = new Regex(regex_strings[i], RegexOptions.IgnoreCase);
            }
        }
        /// <summary>
        /// callback function has to be implemented by the caller.
        /// 
        /// It is called once for a pair of strings.  Each string will contain one of the 
        /// tokens.
        /// </summary>
        /// <param name="group_id"></param>
        /// <param name="rule_id"></param>
        /// <returns></returns>
        /// <returns></returns>
        public delegate void good_rule_token_delegate(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name, int index);
        public delegate void good_rule_delegate(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name);
        public delegate void bad_rule_delegate(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name, string cs_path);

        /// <summary>
        /// Returns false only when the root folder itself holds no module file. A true result means
        /// the group scan ran, not that any rule was reported.
        /// </summary>
        public bool Analyse(string module_root_path, good_rule_token_delegate good_rule_token_callback, good_rule_delegate good_rule_callback, bad_rule_delegate bad_rule_callback)
        {
            _module_root_path = module_root_path;

            string module_namespace;
            string module_id;          // the name of the rule module class 
            string module_name;        // the name of the rule module inside the class's Initialize() function
            string module_code;        // the .cs file for the module we're sure it's the right one.
            string module_path;        // the path of the .cs file for the module we're sure it's the right one.
            Dictionary<string, string> declared_rules;
            FindRuleModuleSourceCode(_module_root_path, out module_namespace, out module_id, out module_name, out module_code, out module_path, out declared_rules);

            // Set only when one file matched the namespace, module class and base-call patterns
            // together, so null means no module file.
            if (module_namespace == null)         
            {
                return false;
            }

            // Missing callbacks are replaced by empty methods so the scan can call all three
            // without null checks.
            good_rule_token_callback = good_rule_token_callback == null ? new good_rule_token_delegate(null_good_rule_token_callback) : good_rule_token_callback;
            good_rule_callback = good_rule_callback == null ? new good_rule_delegate(null_good_rule_callback) : good_rule_callback;
            bad_rule_callback  = bad_rule_callback  == null ? new bad_rule_delegate(null_bad_rule_callback)   : bad_rule_callback; ;
            FindGroupsAndRules(_module_root_path,
                               module_namespace,
                               module_id,
                               module_name,
                               module_code,
                               module_path,
			                   declared_rules,
                               good_rule_token_callback,
                               good_rule_callback,
                               bad_rule_callback);

            return true;
        }


        /**
        * Looks in _module_root_path for rule_module_code, returns null if it's not there.
        * 
        * This version does not scan the entire tree, so that it is quicker to find, but has the risk
        * if not finding the .cs file if it's not in the root folder.
        * 
        * Also returns all of the rule declarations as <"module_id".<rule_id>,"rule_name">
        */
        private static string FindRuleModuleSourceCode(string _module_root_path, out string module_namespace, out string module_id, out string module_name, out string module_code, out string module_path, out Dictionary<string, string> declared_rules)
        {
            // Always returns an empty string; results come only through the out parameters, which
            // stay null unless a module file is found.
            module_namespace = null;
            module_id = null;
            module_name = null;
            module_code = null;
            module_path = null;

            // The namespace must stand alone on its line, with no brace after it, because the
            // pattern runs to the end of the line.
            Regex module_namespace_regex = new Regex(@"^\s*namespace\s*(?<namespace>(\w|\.)+)\s*$", RegexOptions.Multiline);
            // all rule modules end by deriving from RuleModuleLicensing class- so gaurantteed footprint to find.
            Regex module_id_regex = new Regex(@"class\s+(?<module>\w+)\s*:\s*.*RuleModuleLicensing\<\k<module>\>");

            Regex compliant_rule_declaration = new Regex(@"new\s*(?:(?:\w+\.)+)?RuleDetails\s*
                                                                \(\s*[^,]+\s*,\s*
                                                                (?:/\*(?:\w|\s)+\*/)?\s*""(?<rule_id>\w+)""\s*,\s*
                                                                (?:/\*(?:\w|\s)+\*\/)?\s*""[^""]*""\s*,\s*
                                                                (/\*(\w|\s)+\*\/)?\s*""(?<rule_name>[^""]+)""\s*,", RegexOptions.Singleline | RegexOptions.IgnorePatternWhitespace);
            declared_rules = new Dictionary<string, string>();
            // Only the top folder is searched here; the rule scan descends into subfolders.
            string[] module_code_cs = Directory.GetFiles(_module_root_path, "*.cs");

            foreach (string path_to_current_code_file in module_code_cs)
            {
                string code = File.ReadAllText(path_to_current_code_file);
                Match name_result = module_namespace_regex.Match(code);
                if (name_result.Success)
                {
                    Match module_result = 
                        module_id_regex.Match(code);
                    if (module_result.Success)
                    {
                        Match module_name_result = _rule_module_group_regex.Match(code);
                        if (module_name_result.Success)
                        {
                            module_namespace = name_result.Groups["namespace"].Value;
                            module_id = module_result.Groups["module"].Value;
                            
                            module_code = code;
                            module_path = path_to_current_code_file;
                            module_name = module_name_result.Groups["group"].Value;

                            MatchCollection match_collection = compliant_rule_declaration.Matches(code);
                            // add all of the rule declarations to the dictionary...
                            foreach (Match m in match_collection)
                            {
                                string rule_id = m.Groups["rule_id"].Value;
                                string rule_name = m.Groups["rule_name"].Value;
                                string module_rule_id = string.Format("{0}.{1}", module_id, rule_id);
                                // The key is "module_id.rule_id", e.g. "X_symm.r029". A rule id
                                // declared twice in the module file makes Add throw.
                                declared_rules.Add(module_rule_id, rule_name);
                            }
                            // The first file, in Directory.GetFiles order, that matches all three
                            // patterns is taken as the module; later ones are ignored.
                            break;
                        }
                    }
                }
            }
            return "";
        }
        private void null_good_rule_token_callback(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name, int index)
        {
        }
        private void null_good_rule_callback(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name)
        {
        }
        private void null_bad_rule_callback(string module_id, string module_name, string group_id, string group_name, string rule_id, string rule_name, string cs_path)
        {
        }
        private void FindGroupsAndRules(string _module_root_path, string module_namespace, string module_id, string module_name, string module_code, string module_path, Dictionary<string, string> declared_rules, good_rule_token_delegate good_rule_token_callback, good_rule_delegate good_rule_callback, bad_rule_delegate bad_rule_callback)
        {
            //
            // At this point we have all the forms of evidence required to complete the rule under the group:
            // -- sql file (which rule the rest of the code is responsible for)
            // -- get group code (actually a long string) by group_id or group_name - a property of code now.
            // -- if there is no sql file than the token needs to be found using code and regexes provided.
            // And then link it all up by group_name/group_id, rule genesis, then calling 
            // the callback to find out what's missing...
            //
            // parse through each group...
            //
            Dictionary<string, string> id_sql = new Dictionary<string, string>();
			// A rule can collect several token indexes, one per matching pattern.
			MultiDictionary<string,int> id_idx = new MultiDictionary<string, int>();

            // first of all find which candidates actually declare a class explitly as being a "RulePropertiesImplementation<>"
            // in this module
            Regex properties_implementation_regex = new Regex(@"RulePropertiesImplementation\<(?<rule_name>\w\w+)\>");

            // The file name is the last dotted segment of a quoted reference and must contain an
            // underscore: "Rules.Scripts.r029_1.sql" gives "r029_1.sql".
            string sqlid_format_string = string.Format(@"""(\w+\.)+(?<sql_file>\w+_\d*\w*(\.\d+)?\.sql)""");
			// this regex is the same as the one in the properties implementation which gives the sql file.
            Regex sql_file_regex = new Regex(sqlid_format_string, RegexOptions.IgnorePatternWhitespace);

			//despite the search for .cs files it turns out that not all "RulePropertiesImplementation"
			//rules have both a .cs and a .sql file.
			//go through the sql file to find out which are missing .cs files and include those in 
			//the bad matches at the end.
			Dictionary<string, string> id_cs_missing_properties = new Dictionary<string,string>();

			// Unlike the module search, this descends into subfolders.
			string[] rule_cs_files = Directory.GetFiles(_module_root_path, "*.cs", SearchOption.AllDirectories);

			foreach (string o in rule_cs_files)
			{
				string friendly_cs_file = File.ReadAllText(o);
				Match mrpi = properties_implementation_regex.Match(friendly_cs_file);  
				if (mrpi.Success)
				{
					string rule_name = mrpi.Groups["rule_name"].Value;
					string module_rule_id = string.Format("{0}.{1}", module_id, rule_name);

					if (declared_rules.ContainsKey(module_rule_id))//found an rpi with a "proper" name and declared in the right module
					{
						Match sql_file_match = sql_file_regex.Match(friendly_cs_file);
						// When several files name the same rule, the first whose sql file exists
						// supplies it.
						if (sql_file_match.Success && !id_sql.ContainsKey(module_rule_id))
						{
							// The sql file is looked up beside the .cs file, splitting the path on
							// backslashes only.
							string o_dir = o.Substring(0, o.LastIndexOf(@"\"));
							// back into the right directory...
							string sql_o = o_dir + @"\" + sql_file_match.Groups["sql_file"].Value;

							// A reference to a missing file is dropped. A rule whose only evidence
							// was that reference ends up in neither map nor in
							// id_cs_missing_properties, so it is later reported against
							// module_path.
							if (File.Exists(sql_o))
							{
								id_sql.Add(module_rule_id, sql_o);
							}
						}
						bool found_a_token = false;
						// Every matching pattern is recorded, not just the first.
						for (int token_index = 0; token_index < _token_regexes.Length; ++token_index)
						{
							if (_token_regexes[token_index].Match(friendly_cs_file).Success)
							{
								id_idx.Add(module_rule_id, token_index);
								found_a_token = true;
							}
						}
						if (!sql_file_match.Success && !found_a_token)
						{
							// Add throws if two files for the same rule both lack a sql reference
							// and a token.
							id_cs_missing_properties.Add(module_rule_id, o);
						}
					}
				}
			}

			 // match the compliant group declarations	: 
			 Regex compliant_group_regex = new Regex(string.Format(@"^\s+{0}\.\w+\.(?<group_id>\w+)\s+(?<group_variable>\w+)\s*=\s*new\s+{0}\.\w+\.\k<group_id>\(this\)\s*;", module_namespace.Replace(".", "\\."), module_id), RegexOptions.Multiline);
			
			// -- for each group found resolve back into the code from the provided code body using the variable name on each row --
			string group_format_string = @"^\s+new\s+(?:(?:\w+\.)+)?RuleGroupDetails\s*\( \s* (?:/\*(?:\w|\s)+\*/)? \s* ""{0}"" \s*, \s* (?:/\*(?:\w|\s)+\*\/)? \s* ""[^""]*"" \s*, \s* (/\*(\w|\s)+\*\/)? \s* ""(?<group_name>[^""]+)"" \s* \)";

			// Group fields must start an indented line as "<namespace>.<x>.<class> <variable> =
			// new <namespace>.<x>.<class>(this);". The class name becomes group_id and must also
			// be the first string passed to RuleGroupDetails.
			MatchCollection match_collection = compliant_group_regex.Matches(module_code);
            if (match_collection.Count > 0)
            {
                foreach (Match m in match_collection)
                {
                    string current_group_id = m.Groups["group_id"].Value;
                    string current_group_variable = m.Groups["group_variable"].Value;
                    string group_code_regex = string.Format(group_format_string, current_group_id);
                    Regex rdr = new Regex(group_code_regex, RegexOptions.Multiline | RegexOptions.IgnorePatternWhitespace);
                    Match group_details_match_result = rdr.Match(module_code);
					
                    // When no RuleGroupDetails matches, the failed group's value is an empty
                    // string, so the group name is reported as "".
                    string current_group_name = group_details_match_result.Groups["group_name"].Value;
				
                    // -- find the rules under the group  -- we need to register these rules with the ModuleAnalyser.
                    string group_rule_regex = string.Format(@"^\s+new\s+{0}\.\w+\.(?<rule_name>\w+)\s*\(\s*{1}\s*\)", module_namespace.Replace(".", "\\."), current_group_variable);
                    // A rule belongs to a group when a line starts with "new
                    // <namespace>.<x>.<Rule>(<group variable>)". Rule must be the rule id for its
                    // evidence to be found.
                    Regex rule_rdr = new Regex(group_rule_regex, RegexOptions.Multiline);
                    MatchCollection rule_matches = rule_rdr.Matches(module_code);

                    if (rule_matches.Count == 0)
                    {
                        // Throwing aborts the whole scan, and callbacks already made for earlier
                        // groups stand.
                        throw new Exception("a group has no rules ?");
                    }

                    foreach (Match rule_match in rule_matches)
                    {
                        string rule_name = rule_match.Groups["rule_name"].Value;
                        // -- remember declared_rules is <"module_id.rule_id", "rule name">
                        string module_rule_id = string.Format("{0}.{1}", module_id, rule_name);
                        // Stays null for a rule constructed under a group but never declared with
                        // RuleDetails.
                        string declared_rule_name = null;
                        if (declared_rules.ContainsKey(module_rule_id))
                        {
                            declared_rule_name = declared_rules[module_rule_id];
                        }


                        if (id_cs_missing_properties.ContainsKey(module_rule_id))
                        {
                            bad_rule_callback(module_id, module_name, current_group_id, current_group_name, rule_name, declared_rule_name, id_cs_missing_properties[module_rule_id]);
                            // Removing the entry means only the first group that constructs this
                            // rule reports its .cs path. A later group finds nothing in id_sql or
                            // id_idx and reports module_path instead.
                            id_cs_missing_properties.Remove(module_rule_id);
                        }
                        else if (!id_sql.ContainsKey(module_rule_id) && !id_idx.ContainsKey(module_rule_id))
                        {
							//note that if a rule is missing a .cs class file (.sql, this check will miss 
							//returning a bad callback for the [first?] CS file that has "RulePropertiesImplementation"
                            bad_rule_callback(module_id, module_name, current_group_id, current_group_name, rule_name, declared_rule_name, module_path); // module_path is the root_file..
                            
                        }
                        else // it's a rule we have a chance to find it's content...
                        {
                            bool found_a_token = false;
                            string current_rule_sql;
                            // tokens found in the rule's code file:
							List<int> token_indices=null;
                            // Tokens found in the rule's .cs file take precedence; the sql file is
                            // read only when the .cs file matched none.
                            if (!found_a_token && id_idx.TryGetValue(module_rule_id, out token_indices))
                            {
                                foreach (int i in token_indices)
                                {
                                    good_rule_token_callback(module_id, module_name, current_group_id, current_group_name, rule_name, declared_rule_name, i);
                                }
                                found_a_token = true;
                            }
                            // tokens found in the rule's sql file:
                            if(!found_a_token && id_sql.TryGetValue(module_rule_id, out current_rule_sql))
                            {
                                // Read again for every group that constructs the rule.
                                string sql_file_contents = File.ReadAllText(current_rule_sql);
                                for (int token_index = 0; token_index < _token_regexes.Length; ++token_index)
                                {
                                    if (_token_regexes[token_index].Match(sql_file_contents).Success)
                                    {
                                        good_rule_token_callback(module_id, module_name, current_group_id, current_group_name, rule_name, declared_rule_name, token_index);
                                        found_a_token = true;
                                    }
                                }
                            }
                            // Fires only when neither file matched any token pattern, so each rule
                            // gets either token callbacks or this one.
                            if (!found_a_token)
                            {
                                good_rule_callback(module_id, module_name, current_group_id, current_group_name, rule_name, declared_rule_name);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Overwritten by every call to Analyse.
        /// </summary>
        private string _module_root_path;
        private Regex[] _token_regexes;
    }

}
