/*
 * Lists, per application, the files named in each Windows NT driver INF. ProcessApplications reads
 * INF binaries through W2K8R2_DRV_001.BinaryView and decodes and parses each one. For INFs that
 * are drivers without a chicago signature, it adds one microcell per listed file name and reports
 * the cell for that row's application. A fresh cell is started only when the application id
 * changes, so several INFs of one application build up in one cell, which is reported again after
 * each one.
 */
using System.Collections.Generic;
using System.Text;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;
using BriveTor.MSI;
using BriveTor.ASM.Common.RuleModules;

namespace BriveTor.ASM.Win2008R2.DRV8R2
{
    class W2K8R2_DRV_004 : BriveTor.ASM.Common.RuleModules.RulePropertiesImplementation
    {
        public W2K8R2_DRV_004(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.RuleGroup rule_group)
            : base(rule_group)
        {
        }

        public override void ProcessApplications(BriveTor.ASM.DataLayer.BaseLayer.Transaction tran,
                                                 BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules.ReportDataGenerator caller)
        {
            W2K8R2_DRV_001.BinaryView[] data = W2K8R2_DRV_001.BinaryView.RetrieveBinaryView(tran, caller);

            if (data == null)
            {
                return;
            }

            CellFields cell_fields = new CellFields();//none
            Cell cell = null;
            CellFields microcell_fields = new CellFields();
            microcell_fields.Add("INFFile");
            microcell_fields.Add("Driver");
            microcell_fields.Add("Target_path");
            Microcell microcell = new Microcell(microcell_fields);

            cell = new Cell(cell_fields);
            cell.Recycle();
            cell.RAG = this.rag;

            int current_application_id;
            int? previous_application_id = null;
            InfManager InfMgr = null;
            List<string> packagedriverinffilelist;
            foreach (W2K8R2_DRV_001.BinaryView entry in data)

            {

                // The int cast throws if _application_id is null.
                current_application_id = (int)entry._application_id;
                // For ids 3, 3, 4, the first two rows share the cell created before the loop and
                // the third starts a new one.
                if ((previous_application_id != null) && (previous_application_id != current_application_id))
                {
                    cell = new Cell(cell_fields);
                    cell.RAG = this.rag;
                }
                // The bytes are read as ASCII unless a byte-order mark names another encoding.
                string textbin = new System.IO.StreamReader(new System.IO.MemoryStream(entry._binary), Encoding.ASCII, true).ReadToEnd();
                InfMgr = new InfManager(textbin);

                InfMgr.BuildInf();

                if ((!InfMgr.Signature("chicago")) && InfMgr.IsDriver())
                {//Windows NT platform driver, Both NT architecture and Wow section are covered under this
                    packagedriverinffilelist = new List<string>();
                    // Without a DestinationDirs section the list stays empty, no microcell is
                    // added and nothing is reported for this INF.
                    if (InfMgr.SectionExists("DestinationDirs"))
                    {
                        InfMgr.GetSourceDisksFiles(ref packagedriverinffilelist);
                        InfMgr.GetCopyFiles(ref packagedriverinffilelist);
                    }

                    bool is_dirty = false;
                    // Empty names are not filtered here; each entry, including an empty one,
                    // becomes a row with the INF name and the row's target path.
                    foreach (string driverLine in packagedriverinffilelist)
                    {
                        microcell["Driver"] = driverLine;
                        microcell["INFFile"] = entry._filename;
                        microcell["Target_path"] = entry._target_path;

                        cell.Add(microcell);
                        is_dirty = true;
                    }

                    if (is_dirty && (cell != null))
                    {
                        caller.Report.SetCell(tran, (int)entry._application_id, this.Parent.Identifier, this.Identifier, cell, caller);
                    }
                }
                // Recorded after each row so the next row can tell whether it belongs to a
                // different application.
                previous_application_id = entry._application_id.Value;
            }
        }
    }
}
