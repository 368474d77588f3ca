using System;
using System.Data;

namespace BriveTor.ASM.Common.DataSets
{
    /// <summary>
    /// Typed DataSet of the repository overview: the dynamic columns (one per analysis module)
    /// that repository_overview.GetDynamicColumns reads and the overview summary unions.
    /// </summary>
    public class RepositoryOverviewDataSet : DataSet
    {
        public class DynamicColumnDataTable : TypedTableBase<DynamicColumnRow>
        {
            public DynamicColumnDataTable()
            {
                TableName = "DynamicColumn";
                Columns.Add("Name", typeof(string));
            }

            /// <summary>
            /// Together with NewRowFromBuilder, this makes rows created by the table
            /// DynamicColumnRow, so casts of its rows succeed.
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(DynamicColumnRow);
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return new DynamicColumnRow(builder);
            }
        }

        public class DynamicColumnRow : DataRow
        {
            internal DynamicColumnRow(DataRowBuilder builder) : base(builder)
            {
            }

            public string Name
            {
                // A DBNull name makes this cast throw, so only read rows that have a name.
                get { return (string)this["Name"]; }
            }
        }
    }
}
