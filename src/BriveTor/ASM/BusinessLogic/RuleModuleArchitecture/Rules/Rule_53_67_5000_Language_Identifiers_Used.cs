/*
 * A mutable value type holding three strings, an identifier, a description and a name, set
 * together by one constructor.
 */
using BriveTor.ASM.Common;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules 
{
    struct AttributesDetails
    {
        public string identifier;
        public string description;
        public string name;
        /// <summary>
        /// Arguments map by position, so swapped strings go unnoticed; a default instance leaves
        /// all three fields null.
        /// </summary>
        public AttributesDetails(string p_identifier, string p_description,string p_name)
        {
            identifier = p_identifier;
            description = p_description;
            name = p_name;
        }
    };
}
