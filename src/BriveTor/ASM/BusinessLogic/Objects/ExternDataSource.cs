/*
 * Describes one external data source and how its records are matched. It holds type and trust ids
 * with their text forms, column mappings, product settings, matched module names, and the matching
 * options as both flags and strings. Every member is a plain get/set over its own field. The class
 * checks no values and keeps no two members in step. Its lists start null and must be assigned
 * before items are added.
 */
using System;
using System.Collections.Generic;

namespace BriveTor.ASM.BusinessLogic.Objects
{
    [Serializable]
    public class ExternDataSource : DefaultEntityBase
    {
        /// <summary>
        /// The numeric type id sits beside the text in _type, and setting one leaves the other
        /// unchanged.
        /// </summary>
        private Int32 _type_id;
        private String _type;
        /// <summary>
        /// Null until a list is assigned through Column_mapp_id, since nothing in this class
        /// creates one.
        /// </summary>
        private List<Int32> _column_mapp_id;
        private List<String> _prod_setting;
        private Int32 _source_id;
        private bool _enabled;
        /// <summary>
        /// The numeric counterpart of _trust_level, with the two stored independently.
        /// </summary>
        private Int32 _trust_id;
        /// <summary>
        /// These four matching flags default to false until they are set.
        /// </summary>
        private bool match_manufacturer; 
        private bool match_version;
        private bool case_insensitive;
        private bool whitespace;
        private String _trust_level;
        private List<String> _matched_module;
        /// <summary>
        /// Backs DSName; it is a field of this class and is not passed to or read from
        /// DefaultEntityBase.
        /// </summary>
        private String _name;
        private String _source;
        private String _publisher;
        /// <summary>
        /// These text settings sit beside the Whitespace and CaseInsensitive flags, but writing a
        /// flag does not change the strings, and writing a string does not change the flag.
        /// </summary>
        private String _space_setting;
        private String _case_setting;
        private String _app_match;
        private String _data_data;

        public Int32 Type_id
        {
            get { return _type_id; }
            set { _type_id = value; }
        }

        public String Type
        {
            get { return _type; }
            set { _type = value; }
        }
                
        public List<Int32> Column_mapp_id
        {
            get { return _column_mapp_id; }
            set { _column_mapp_id = value; }
        }

        public List<String> Prod_setting
        {
            get { return _prod_setting; }
            set { _prod_setting = value; }
        }

        public Int32 Source_id
        {
            get { return _source_id; }
            set { _source_id = value; }
        }

        public bool Enabled
        {
            get { return _enabled; }
            set { _enabled = value; }
        }        

        public Int32 Trust_id
        {
            get { return _trust_id; }
            set { _trust_id = value; }
        }

        public bool MatchManufacturer
        {
            get { return match_manufacturer; }
            set { match_manufacturer = value; }
        }

        public bool MatchVersion
        {
            get { return match_version; }
            set { match_version = value; }
        }

        public bool CaseInsensitive
        {
            get { return case_insensitive; }
            set { case_insensitive = value; }
        }

        public bool Whitespace
        {
            get { return whitespace; }
            set { whitespace = value; }
        }

        public String Trust_level
        {
            get { return _trust_level; }
            set { _trust_level = value; }
        }

        public List<String> Matched_module
        {
            get { return _matched_module; }
            set { _matched_module = value; }
        }

        public String DSName
        {
            get { return _name; }
            set { _name = value; }
        }

        public String Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public String Publisher
        {
            get { return _publisher; }
            set { _publisher = value; }
        }

        public String SpaceSetting
        {
            get { return _space_setting; }
            set { _space_setting = value; }
        }

        public String CaseSetting
        {
            get { return _case_setting; }
            set { _case_setting = value; }
        }

        public String appMatch
        {
            get { return _app_match; }
            set { _app_match = value; }
        }

        public String DataData
        {
            get { return _data_data; }
            set { _data_data = value; }
        }
    }
}
