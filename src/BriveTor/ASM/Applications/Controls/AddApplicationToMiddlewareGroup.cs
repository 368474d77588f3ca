/*
 * A dialog that lists the applications returned by the application facade in a grid and lets the
 * user tick single applications or whole groups. Load fetches the applications, fills a fresh data
 * source and binds it to the grid. The grid's selection events then enable or disable the Add
 * button, which closes the dialog with the OK result set in the designer. SelectedApps reads the
 * grid rows each time it is accessed, so it reflects the ticks at that moment. The two link labels
 * save or load the grid's filter as an XML file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BriveTor.ASM.Applications;
using BriveTor.ASM.Common.Controls;
using static BriveTor.ASM.Common.Controls.ServiceCallForm;
using BriveTor.ASM.Common.Properties;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using Application = BriveTor.ASM.Common.WebServices.Application;
using ApplicationGroup = BriveTor.ASM.Common.WebServices.ApplicationGroup;

namespace BriveTor.ASM.Applications.Controls
{
    public partial class AddApplicationToMiddlewareGroup : Form
    {
        public AddApplicationToMiddlewareGroup()
        {
            InitializeComponent();
            // Subscribed after InitializeComponent because the list control exists only once that
            // has run.
            ultraApplicationList1.SelectionChanged += new Common.Interfaces.SelectionChangedHandler(UltraApplicationList1OnSelectionChanged);
        }

        /// <summary>
        /// Add stays enabled only while at least one id is selected; an empty array disables it.
        /// </summary>
        private void UltraApplicationList1OnSelectionChanged(int[] ids)
        {
            themeButtonAdd.Enabled = ids.Any();
        }

         /// <summary>
         /// The button's DialogResult is OK, so closing here ends a modal ShowDialog with OK.
         /// </summary>
         private void themeButtonAdd_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Rebuilt on every read, and rows hidden by the grid filter are skipped. A row with cells
        /// is a single application. A row without cells but with child bands is a group, and its
        /// tick is read from its first child row.
        /// </summary>
        public List<Application> SelectedApps
        {
            get
            {
                List<Application> apps = new List<Application>();
                foreach (Infragistics.Win.UltraWinGrid.UltraGridRow rw in ultraApplicationList1.ultraGridApplications.Rows)
                {
                    //single row
                    if (rw.Cells != null)
                    {
                        object sel_obj = rw.Cells["Selected"].Value;
                       
                        if (sel_obj != null)
                        {
                            object app = rw.Cells["Application"].Value;
                            // Added only when ticked, holding an application and not filtered out;
                            // the Selected cell must hold a bool for the cast.
                            if ((bool)sel_obj && app != null && !rw.IsFilteredOut)
                                apps.Add((Application)app);
                        }
                    }
                    else if (rw.ChildBands.FirstRow != null)
                    {
                        //group
                        object sel_obj =
                            rw.ChildBands.FirstRow.Cells["Selected"].Value;
                        // When the group's first child is ticked and visible, every visible child
                        // row of the first child band is added, so the group is taken as a whole.
                        if (sel_obj != null && (bool)sel_obj && !rw.ChildBands.FirstRow.IsFilteredOut)
                        {
                            foreach (
                                Infragistics.Win.UltraWinGrid.UltraGridRow childrw in ((Infragistics.Win.UltraWinGrid.UltraGridChildBand)rw.ChildBands.All.First()).Rows)
                            {
                                object app =
                                    childrw.Cells["Application"].Value;
                                if (!childrw.IsFilteredOut)
                                    apps.Add((Application)app);
                            }
                        }
                    }
                }
                return apps;
            }
}

        private void AddApplicationToMiddlewareGroup_Load(object sender, EventArgs e)
        {
            // A CancelledException means the user stopped the service call and is ignored. Any
            // other failure is shown with its message, and the dialog still opens.
            try
            {
                InitApplicationList();
            }
            catch (CancelledException)
            {
                //user cancelled call to service
            }
            catch (Exception ex)
            {
                new ThemedMessageBox(Resources.Error, Resources.Failed_initialise_the_application_list, ex.Message).ShowDialog(this);
            }
        }

        private void InitApplicationList()
        {
            bool success;
            Application[] apps = ApplicationFacade.GetAllApplicationsWithGui(ParentForm, false, "group", out success);
            // Replaces the designer-created data source with a new one; if apps is null the grid
            // is bound to it with no rows.
            uDataSourceApplications =
                UltraApplicationsHelper.InitDataSource();
            if (apps != null)
            {
                for (int i = 0; i < apps.Length; i++)
                {
                    Application a = (Application)apps.GetValue(i);
                    UltraApplicationsHelper.UltraDataRowAddRet(uDataSourceApplications, a, false);
                    
                }
            }
            // Kept disabled until the grid reports a selection.
            themeButtonAdd.Enabled = false;
            ultraApplicationList1.ultraGridApplications.DataSource = uDataSourceApplications;
            UltraApplicationsDataGridViewFormat.InitGrid(ultraApplicationList1.ultraGridApplications);
            ultraApplicationList1.Show();
        }

        private void btnImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog openFile = new OpenFileDialog { Filter = Resources.Connection_Configurations___xml____xml_All_files___________ };

            string failureReason;
            if (openFile.ShowDialog() == DialogResult.OK)
            {
                if (!ultraApplicationList1.TryImportFilter(openFile.FileName, out failureReason))
                {
                    new ThemedMessageBox(Resources.Error, "Importing Filter Failed With Error", failureReason)
                        .ShowDialog();
                }
            }
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            string searchStr = "Application list Filter";
            // Strips ? : / * " < > | from the name. The fixed text has none of these, so the
            // suggested file is "Application list Filter.xml".
            searchStr = Regex.Replace(searchStr, "[?:\\/*\"<>|]", "");
            SaveFileDialog saveFile = new SaveFileDialog
            {
                Filter = Resources.Connection_Configurations___xml____xml_All_files___________,
                FileName = searchStr + ".xml"
            };

            string failureReason;
            if (saveFile.ShowDialog() == DialogResult.OK)
            {

                if (!ultraApplicationList1.TryExportFilter(saveFile.FileName, out failureReason))
                {
                    new ThemedMessageBox(Resources.Error, "Exporting Filter Failed With Error", failureReason)
                        .ShowDialog();
                }
            }
        
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
            // Draws an etched line along the top edge only, separating the button strip from the
            // list.
            ControlPaint.DrawBorder3D(e.Graphics, panel2.ClientRectangle, Border3DStyle.Etched, Border3DSide.Top);
        }

    }
}
