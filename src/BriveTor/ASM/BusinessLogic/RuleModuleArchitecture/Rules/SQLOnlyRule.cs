/*
 * Turns the rows of a rule's SQL query into report cells, one Cell per application.
 * ProcessApplications runs the query, reads the application id from column 0 of each row, fills a
 * Microcell from the columns the MicrocellFormat array points at, and passes each application's
 * Cell to caller.SetCell. Rows are grouped only while consecutive rows share an application id.
 */
using System;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules
{
    public class SQLOnlyRule
    {
        public class MicrocellFormat : Microcell.MicrocellFormat
        {
            public int view_index;
            public Type csharp_type;

            /// <summary>
            /// The value type is parsed from the CLR type name: typeof(long).Name is "Int64",
            /// giving ValueTypeEnum.Int64; typeof(double) gives "Double", which the enum also maps
            /// to Int64; a name the enum lacks, such as "Boolean", makes Enum.Parse throw.
            /// </summary>
            public MicrocellFormat(int view_index_p, Type csharp_type_p, string name_p) :
                this(view_index_p, csharp_type_p, name_p, (ValueTypeEnum)Enum.Parse(typeof(ValueTypeEnum), csharp_type_p.Name))
             {
             }

            public MicrocellFormat(int view_index_p, Type csharp_type_p, string name_p, ValueTypeEnum type_p)
                : base(name_p, type_p)
            {
                view_index = view_index_p;
                csharp_type = csharp_type_p;
            }
        }

        #region SQL only processing

        public static void ProcessApplications(Transaction tran, IReportDataGenerator caller, string sql_str, MicrocellFormat[] cell_fields_def, Rule rule)
        {
            SimpleSqlView[] result = SimpleSqlView.PerformQuery(tran, caller, sql_str);
            // A null or empty result ends the method with no SetCell call.
            if (result == null)
                return;

            if (result.Length > 0)
            {
                CellFields cell_fields = new CellFields();      // Note: CellFields not ReportFields
                BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Cell cell = null;

                CellFields microcell_fields = InitCellFields(cell_fields_def);
                Microcell microcell = new Microcell(microcell_fields);

                // Sentinel so the first row's id differs and starts a cell.
                int previous_app_id = Int32.MaxValue;
                foreach (SimpleSqlView row_view in result)
                {
                    // add cell for each row - cell corresponds to fields that do not change with the row
                    int appId = (int)row_view.DataObjects[0];
                    if (previous_app_id != appId)
                    {
                        // The first change creates the single Cell; each later change hands the
                        // previous application's cell to SetCell, after which the same object is
                        // recycled and reused.
                        if (cell != null)
                            caller.SetCell(tran, previous_app_id, rule.Parent.Identifier, rule.Identifier, cell);
                        else
                            cell = new BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Cell(cell_fields);

                        cell.Recycle();     // clear any microcells already in this cell

                        cell.RAG = rule.rag;

                        previous_app_id = appId;
                    }

                    for (int j = 0; j < cell_fields_def.Length; ++j)
                    {
                        object obj = row_view.DataObjects[cell_fields_def[j].view_index];
                        // Database nulls become plain null in the microcell.
                        if( obj== DBNull.Value )
                            obj = null;
                        microcell[cell_fields_def[j].name] = obj;
                    }
                    // The one Microcell instance is refilled for every row and passed to Add each
                    // time.
                    cell.Add(microcell);
                }

                // Flushes the last application, for which the loop sees no change of id.
                caller.SetCell(tran, previous_app_id, rule.Parent.Identifier, rule.Identifier, cell);

            }
        }

        /// <summary>
        /// Builds name-to-type fields in array order; ProcessApplications uses them as the
        /// Microcell schema.
        /// </summary>
        public static CellFields InitCellFields(MicrocellFormat[] cell_fields_def)
        {
            CellFields cell_fields = new CellFields();

            foreach (Microcell.MicrocellFormat mf in cell_fields_def)
                cell_fields.Add(mf.name, mf.type);

            return cell_fields;
        }
        #endregion
    }
}
