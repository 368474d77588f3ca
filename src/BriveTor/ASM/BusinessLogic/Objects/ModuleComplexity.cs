/*
 * Links a module identifier and a setting name to a complexity value. All three are strings, so
 * the class neither parses the complexity nor checks it against any scale.
 */
using System;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ModuleComplexity
    {
        private String _module_identifier;
        private String _setting_name;
        private String _complexity;

        public String ModuleIdentifier
        {
            get { return _module_identifier; }
            set { _module_identifier = value; }
        }

        public String SettingName
        {
            get { return _setting_name; }
            set { _setting_name = value; }
        }

        public String Complexity
        {
            get { return _complexity; }
            set { _complexity = value; }
        }
    }
}
