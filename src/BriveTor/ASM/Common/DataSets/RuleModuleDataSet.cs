using System;
using System.Data;

namespace BriveTor.ASM.Common.DataSets
{
    // The rule modules, their groups and rules (tables asm_rule_module, asm_rule_group, asm_rule)
    // as the rule viewer reads and edits them; asm_rule_module.Fill loads it, asm_rule_group.Update
    // writes the groups back.
    public class RuleModuleDataSet : DataSet
    {
        /// <summary>
        /// Kept so asm_rule_group returns the typed table and not a plain DataTable from Tables.
        /// </summary>
        private asm_rule_groupDataTable _asm_rule_group;

        public RuleModuleDataSet()
        {
            DataSetName = "RuleModuleDataSet";
            Namespace = "http://tempuri.org/RuleModuleDataSet.xsd";
            // asm_rule_module and asm_rule are untyped; their columns come from whatever fills
            // them.
            Tables.Add(new DataTable("asm_rule_module"));
            _asm_rule_group = new asm_rule_groupDataTable();
            Tables.Add(_asm_rule_group);
            Tables.Add(new DataTable("asm_rule"));
        }

        public asm_rule_groupDataTable asm_rule_group
        {
            get { return _asm_rule_group; }
        }

        public class asm_rule_groupDataTable : DataTable
        {
            public asm_rule_groupDataTable() : base("asm_rule_group")
            {
                // These names and types must match the columns that asm_rule_module.Fill loads and
                // asm_rule_group.Update writes.
                Columns.Add("rule_group_id", typeof(int));
                Columns.Add("rule_module_id", typeof(int));
                Columns.Add("identifier", typeof(string));
                Columns.Add("active", typeof(bool));
                Columns.Add("description", typeof(string));
                Columns.Add("name", typeof(string));
                Columns.Add("openquery", typeof(bool));
                Columns.Add("linked_identifier", typeof(string));
            }

            protected override Type GetRowType()
            {
                return typeof(asm_rule_groupRow);
            }

            /// <summary>
            /// Makes every row of this table an asm_rule_groupRow, so rows read from it can be
            /// cast.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new asm_rule_groupRow(builder);
            }
        }

        public class asm_rule_groupRow : DataRow
        {
            internal asm_rule_groupRow(DataRowBuilder rb) : base(rb)
            {
            }

            public int rule_module_id
            {
                // rule_module_id, identifier and active cast directly, so reading a DBNull value
                // throws. The nullable columns below return null instead.
                get { return (int)this["rule_module_id"]; }
                set { this["rule_module_id"] = value; }
            }

            public string identifier
            {
                get { return (string)this["identifier"]; }
                set { this["identifier"] = value; }
            }

            public bool active
            {
                get { return (bool)this["active"]; }
                set { this["active"] = value; }
            }

            public string description
            {
                get { return IsNull("description") ? null : (string)this["description"]; }
                set { this["description"] = value; }
            }

            public string name
            {
                get { return IsNull("name") ? null : (string)this["name"]; }
                set { this["name"] = value; }
            }

            public string linked_identifier
            {
                get { return IsNull("linked_identifier") ? null : (string)this["linked_identifier"]; }
                set { this["linked_identifier"] = value; }
            }
        }
    }
}
