/*
 * An entity that ties a description and a rule module identifier to a list of per-rule
 * customisations.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    public class ReportCustomisation : DefaultEntityBase
    {
	    private string _description;
	    private string _rule_module_identifier;
	    /// <summary>
	    /// Null until assigned. The class neither creates the list nor checks that its rules belong
	    /// to RuleModuleIdentifier.
	    /// </summary>
	    private List<RuleCustomisation> _rule_customisations;

        public String Description
        {
            get { return _description; }
            set { _description = value; }
        }

        public String RuleModuleIdentifier
        {
            get { return _rule_module_identifier; }
            set { _rule_module_identifier = value; }
        }

        public List<RuleCustomisation> RuleCustomisations
        {
            get { return _rule_customisations; }
            set { _rule_customisations = value; }
        }
    }
}
