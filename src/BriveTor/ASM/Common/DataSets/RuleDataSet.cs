using System;
using System.Data;

namespace BriveTor.ASM.Common.DataSets
{
    // A rule's data: its version log (asm_rule_version.Fill loads it from
    // asm_rule_version_log_by_rule_id.sql, whose columns it takes).
    public class RuleDataSet : DataSet
    {
        public RuleDataSet()
        {
            DataSetName = "RuleDataSet";
            Tables.Add(new VersionLogDataTable());
        }

        /// <summary>
        /// XmlSchemaProvider names the static method below, which must exist under that name for
        /// XML serialisation of the table.
        /// </summary>
        [System.Xml.Serialization.XmlSchemaProvider("GetDataTableSchema")]
        public class VersionLogDataTable : DataTable
        {
            public VersionLogDataTable() : base("VersionLog")
            {
            }

            /// <summary>
            /// "new" hides the base static method of the same name; the schema is the base
            /// DataTable's.
            /// </summary>
            public static new System.Xml.Schema.XmlSchemaComplexType GetDataTableSchema(System.Xml.Schema.XmlSchemaSet xs)
            {
                return DataTable.GetDataTableSchema(xs);
            }
        }
    }
}
