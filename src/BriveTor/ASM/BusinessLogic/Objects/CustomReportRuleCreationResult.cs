/*
 * Carries the outcome of one attempt to create a rule from a custom report. It records the rule
 * and rule module it aimed at, the custom report itself, the rule module the report's image
 * depends on, and a result message with an error flag. Every member is a plain get/set pair over
 * its own field, so the object holds whatever a caller writes and does no checking of its own.
 * Being [Serializable], it can be copied whole by binary serialization.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class CustomReportRuleCreationResult
    {
        /// <summary>
        /// The intended rule is described three ways: display name, string identifier and integer
        /// id. Nothing here keeps the three consistent with each other.
        /// </summary>
        private string _intendedRuleName;
        private string _intendedRuleIdentifier;
        private int _intendedRuleId;
        /// <summary>
        /// The intended rule's module, again as name, identifier and id. The int ids read as 0
        /// until set and the strings as null.
        /// </summary>
        private string _intendedRuleModuleName;
        private string _intendedRuleModuleIdentifier;
        private int _intendedRuleModuleId;
        /// <summary>
        /// The custom report that this result belongs to, as name, identifier and id.
        /// </summary>
        private string _thisCustomReportName;
        private string _thisCustomReportIdentifier;
        private int _thisCustomReportId;
        /// <summary>
        /// The rule module the report's image depends on. It is stored independently of the
        /// intended rule module, and the two sets of fields may hold different modules.
        /// </summary>
        private string _thisCustomReportImageDependantRuleModuleIdentifier;
        private string _thisCustomReportImageDependantRuleModuleName;
        private int _thisCustomReportImageDependantRuleModuleId;
        /// <summary>
        /// Free text about the outcome. It is not tied to _isError, so a message may be present on
        /// success as well as on failure.
        /// </summary>
        private string _resultMessage;
        private bool _isError;

        /// <summary>
        /// False by default, so a new result reads as a success until a caller sets it.
        /// </summary>
        public bool IsError
        {
            get { return _isError; }
            set { _isError = value; }
        }

        public string IntendedRuleName
        {
            get { return _intendedRuleName; }
            set { _intendedRuleName = value; }
        }

        public string IntendedRuleIdentifier
        {
            get { return _intendedRuleIdentifier; }
            set { _intendedRuleIdentifier = value; }
        }

        public int IntendedRuleId
        {
            get { return _intendedRuleId; }
            set { _intendedRuleId = value; }
        }
        
        public string IntendedRuleModuleName
        {
            get { return _intendedRuleModuleName; }
            set { _intendedRuleModuleName = value; }
        }

        public string IntendedRuleModuleIdentifier
        {
            get { return _intendedRuleModuleIdentifier; }
            set { _intendedRuleModuleIdentifier = value; }
        }

        public int IntendedRuleModuleId
        {
            get { return _intendedRuleModuleId; }
            set { _intendedRuleModuleId = value; }
        }
        
        public string ThisCustomReportName
        {
            get { return _thisCustomReportName; }
            set { _thisCustomReportName = value; }
        }

        public string ThisCustomReportIdentifier
        {
            get { return _thisCustomReportIdentifier; }
            set { _thisCustomReportIdentifier = value; }
        }

        public int ThisCustomReportId
        {
            get { return _thisCustomReportId; }
            set { _thisCustomReportId = value; }
        }

        public string ThisCustomReportImageDependantRuleModuleName
        {
            get { return _thisCustomReportImageDependantRuleModuleName; }
            set { _thisCustomReportImageDependantRuleModuleName = value; }
        }

        public string ThisCustomReportImageDependantRuleModuleIdentifier
        {
            get { return _thisCustomReportImageDependantRuleModuleIdentifier; }
            set { _thisCustomReportImageDependantRuleModuleIdentifier = value; }
        }

        public int ThisCustomReportImageDependantRuleModuleId
        {
            get { return _thisCustomReportImageDependantRuleModuleId; }
            set { _thisCustomReportImageDependantRuleModuleId = value; }
        }

        public string ResultMessage
        {
            get { return _resultMessage; }
            set { _resultMessage = value; }
        }
    }
}
