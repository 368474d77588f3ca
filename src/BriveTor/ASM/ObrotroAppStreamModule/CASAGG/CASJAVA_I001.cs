/*
 * Reads rows from java_i001_view.RetrieveCplFiles and reports them per application. Each run of
 * rows with the same application id fills one cell, with one microcell per row holding file name,
 * path, version and used import. The cell is stored with caller.Report.SetCell under this rule's
 * parent and own identifiers.
 */
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.Common.RuleModules.Shared;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.ObrotroAppStreamModule.CASAGG
{
    public sealed class CASJAVA_I001 : RulePropertiesImplementation
    {
        #region Constructors
        public CASJAVA_I001(RuleGroup rule_group) : base(rule_group)
        {
        }
        #endregion

        public override void ProcessApplications(Transaction tran, ReportDataGenerator caller)
        {
            java_i001_view[] files = java_i001_view.RetrieveCplFiles(tran, caller);

            // Nothing is reported when the view returns null or no rows.
            if (null == files)
                return;

            if (files.Length > 0)
            {
                CellFields cell_fields = new CellFields();
                Cell cell = null;

                CellFields microcell_fields = new CellFields();
                microcell_fields.Add("file_name");
                microcell_fields.Add("file_path");
                microcell_fields.Add("file_version");
                microcell_fields.Add("uses_import");
                Microcell microcell = new Microcell(microcell_fields);

                // Starts at int.MaxValue so the first row's id counts as a change and opens a
                // group.
                int last_id = int.MaxValue;

                foreach (java_i001_view file in files)
                {
                    int app_id = file._application_id.Value;
                    // Rows are grouped only while ids stay adjacent. For example, ids 3, 3, 4 give
                    // a cell of two microcells for 3, sent when 4 is reached, then a cell of one
                    // microcell for 4.
                    if (last_id != app_id)
                    {
                        if (null != cell)
                            caller.Report.SetCell(tran, last_id, Parent.Identifier, this.Identifier, cell, caller);
                        else
                            cell = new Cell(cell_fields);

                        cell.Recycle();
                        cell.RAG = rag;
                        last_id = app_id;
                    }
                    microcell["file_name"] = file._file_name;
                    microcell["file_path"] = file._file_path;
                    microcell["file_version"] = file._file_version;
                    microcell["uses_import"] = file._uses_import;
                    cell.Add(microcell);
                }
                // The last group is sent after the loop because no change of id follows it.
                caller.Report.SetCell(tran, last_id, Parent.Identifier, this.Identifier, cell, caller);
            }
        }
    }
}
