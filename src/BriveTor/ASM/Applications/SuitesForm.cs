/*
 * Places a suite group view beside a read-only application grid in a split container. The grid's
 * selection changes are passed on through this form's own SelectionChanged event. Loading binds a
 * new data source to the grid, hides helper columns, and adds each application whose source
 * category is not Snapshot; the suite view is allowed to fill only when the source ends up with
 * rows. Selection and marking commands, and the save check on deactivation, are handed to the
 * suite view in Panel1.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win;

using BriveTor.ASM.Common;
using static BriveTor.ASM.Common.UIHelper;
using BriveTor.ASM.Common.Extensions;
using BriveTor.ASM.Common.Interfaces;
using BriveTor.ASM.Applications.Controls;

using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Common.Facades;
using BriveTor.ASM.Facades;


namespace BriveTor.ASM.Applications {
    public partial class SuitesForm : BaseForm, ISelection, ICheckable {
        /// <summary>
        /// Constructs an instance of this type.
        /// </summary>
        public SuitesForm() : base(BriveTor.ASM.Common.UIHelper.HelpMapping.SuitesForm) {
            InitializeComponent();

            // Dragging is off on the list in the designer, so the grid receives drops without
            // starting drags of its own.
            ultraApplicationList1.ultraGridApplications.AllowDrop = true;

            // No updates plus row-select clicks keep the grid read-only: clicking a cell selects
            // its row instead of editing it.
            ultraApplicationList1.ultraGridApplications.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            ultraApplicationList1.ultraGridApplications.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;

            ultraApplicationList1.SelectionChanged +=
                new SelectionChangedHandler(ultraApplicationList1_SelectionChanged);
        }

        /// <summary>
        /// Passes the list's selected IDs on unchanged; if nothing is subscribed the call is
        /// skipped.
        /// </summary>
        void ultraApplicationList1_SelectionChanged(int[] ids) {
            if (SelectionChanged != null) {
                SelectionChanged(ids);
            }
        }

        private void SuitesForm_Load(object sender, EventArgs e) {
            UltraDataSource source = UltraApplicationsHelper.InitDataSource();
            
            // The source is bound first so that the column loop sees the columns it supplies.
            ultraApplicationList1.ultraGridApplications.DataSource = source;

            foreach (UltraGridColumn col in ultraApplicationList1.ultraGridApplications.Rows.Band.Columns) {
                // Only exact caption matches are hidden; other columns remain shown.
                switch (col.Header.Caption) {
                    case "ID":
                    case "ApplicationID":
                    case "Selected":
                    case "Sate":
                    case "Edit":
                    case "Application":
                    case "Application Type":
                        col.Hidden = true;
                        break;
                }
            }

            bool gui;
            var apps = BriveTor.ASM.Facades.ApplicationFacade.GetAllApplicationsWithGui(this.ParentForm, true, "applist", out gui);

            // Snapshot-category applications are never added, so if every application is a
            // snapshot the row count stays zero and filling is refused.
            foreach (var app in apps.Where(a => a.SourceCategory != SourceCategoryEnum.Snapshot)) {
                UltraApplicationsHelper.UltraDataRowAddRet(source, app, true);
            }

            ((BaseCollectionControl)splitContainer1.Panel1.Controls[0]).
                ExternalAllowanceToFill =
                    source.Rows.Count > 0;
        }

        /// <summary>
        /// Panel1's first control is cast without a check, so it must implement ICachedForm; its
        /// save check comes before base deactivation.
        /// </summary>
        public override void Deactivated() {
            ICachedForm familyGroupView =
                (ICachedForm)splitContainer1.Panel1.Controls[0];

            familyGroupView.CheckIfNeedSaving();
            base.Deactivated();
        }

        /// <summary>
        /// These commands reach Panel1's first control only when it implements ISelection;
        /// otherwise they are no-ops.
        /// </summary>
        public void SelectAll() {
            ISelection c = splitContainer1.Panel1.Controls[0] as ISelection;
            if (c != null) {
                c.SelectAll();
            }
        }

        public void DeselectAll() {
            ISelection c = splitContainer1.Panel1.Controls[0] as ISelection;
            if (c != null) {
                c.DeselectAll();
            }
        }

        public void InvertSelection() {
            ISelection c = splitContainer1.Panel1.Controls[0] as ISelection;
            if (c != null) {
                c.InvertSelection();
            }
        }

        /// <summary>
        /// Marking commands follow the same rule with ICheckable.
        /// </summary>
        public void MarkSelection() {
            ICheckable c = splitContainer1.Panel1.Controls[0] as ICheckable;
            if (c != null) {
                c.MarkSelection();
            }
        }

        public void UnmarkSelection() {
            ICheckable c = splitContainer1.Panel1.Controls[0] as ICheckable;
            if (c != null) {
                c.UnmarkSelection();
            }
        }

        public void InvertMarked(bool fullSwitch) {
            ICheckable c = splitContainer1.Panel1.Controls[0] as ICheckable;
            if (c != null) {
                c.InvertMarked(fullSwitch);
            }
        }

        public void DeleteMarked() {
            ICheckable c = splitContainer1.Panel1.Controls[0] as ICheckable;
            if (c != null) {
                c.DeleteMarked();
            }
        }

        public event SelectionChangedHandler SelectionChanged;
    }
}
