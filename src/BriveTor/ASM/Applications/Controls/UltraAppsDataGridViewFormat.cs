/*
 * Applies column layout to the related applications grid once it is bound to the UltraDataSource
 * built by UltraApplicationsHelper.InitDataSource. InitGrid fixes widths, hides the ApplicationID
 * and Application columns, turns off filtering for image columns and makes most fixed columns
 * read-only while Selected stays editable. It then formats attribute columns using the session's
 * StartupAttributes. Finally it locates the customer_key column with CustomerKeyColIndx and moves
 * it to visible position 3 through ColumnReorderer, which collects column-to-position pairs for
 * one band and applies them in ascending order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Profiles;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

namespace BriveTor.ASM.Applications.Controls
{
    /// <summary>
    /// A helper class to assist with formatting related applications grid
    /// </summary>
    /// <reference path="UltraAppList"></reference>
    /// <reference path="UltraApplicationsHelper"></reference>
    /// <reference path="UltraAppsDataGridViewFormat"></reference>
    /// <classdiagram>
	///		<class name="UltraApplicationsHelper"/>
    /// </classdiagram>
    internal static class UltraApplicationsDataGridViewFormat
    {
        #region Public Methods

        /// <summary>
        /// Band 0 must already hold the fixed columns by name, so the grid has to be bound to a
        /// source from InitDataSource before this runs.
        /// </summary>
        public static void InitGrid(UltraGrid ultraGridApplications)
        {
            //set up the columns
            ultraGridApplications.DisplayLayout.Bands[0].Columns["ID"].CellAppearance.BackColor = Color.FromArgb(240, 240, 240);
            ultraGridApplications.DisplayLayout.Bands[0].Columns["ID"].MinWidth = 35;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["ID"].MaxWidth = 35;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Selected"].Header.Caption = "";
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Selected"].MinWidth = 19;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Selected"].MaxWidth = 25;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Selected"].CellActivation = Activation.AllowEdit;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["State"].MinWidth = 20;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["State"].MaxWidth = 35;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Package"].MinWidth = 20;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Package"].MaxWidth = 35;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["ApplicationID"].Hidden = true;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Application"].Hidden = true;

            // remove unneccassary row filtering
            ultraGridApplications.DisplayLayout.Bands[0].Columns["State"].AllowRowFiltering = DefaultableBoolean.False;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Package"].AllowRowFiltering = DefaultableBoolean.False;
            // this is to ensure the drop down calendar display will always display in the cell date filter
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Date Imported"].FilterOperatorDefaultValue = FilterOperatorDefaultValue.GreaterThan;
            
            ultraGridApplications.DisplayLayout.Bands[0].Columns["ID"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["ApplicationID"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["State"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Name"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Path"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Manufacturer"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Version"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Package"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Date Imported"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Imported By"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Status"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Application Type"].CellActivation = Activation.ActivateOnly;
            ultraGridApplications.DisplayLayout.Bands[0].Columns["Application"].CellActivation = Activation.ActivateOnly;

            // Uses the list InitDataSource stored on the session. Attributes without a matching
            // column in band 0 are skipped, so only columns that exist are formatted.
            foreach (SingleAttribute attr in UserProfile.Instance.SessionData.StartupAttributes.Where(attr => !attr.ModuleDependant && ultraGridApplications.DisplayLayout.Bands[0].Columns.Exists(attr.UniqueIdentifier)))
            {
                ultraGridApplications.DisplayLayout.Bands[0].Columns[attr.UniqueIdentifier].CellActivation = Activation.ActivateOnly;
                // The column key is the UniqueIdentifier, so the header is switched to the
                // readable attribute name.
                ultraGridApplications.DisplayLayout.Bands[0].Columns[attr.UniqueIdentifier].Header.Caption = attr.Name;

                // RAG columns hold images, so they get the same narrow width limits and disabled
                // filtering as the State and Package icon columns.
                if (attr.Datatype == AttributeDataType.RAG)
                {
                    ultraGridApplications.DisplayLayout.Bands[0].Columns[attr.UniqueIdentifier].MinWidth = 20;
                    ultraGridApplications.DisplayLayout.Bands[0].Columns[attr.UniqueIdentifier].MaxWidth = 35;
                    ultraGridApplications.DisplayLayout.Bands[0].Columns[attr.UniqueIdentifier].AllowRowFiltering = DefaultableBoolean.False;
                }
                // Keep CustomerKey width within limits of usability
                if (attr.UniqueIdentifier.Equals("customer_key"))
                {
                    ultraGridApplications.DisplayLayout.Bands[0].Columns[attr.UniqueIdentifier].MinWidth = 60;
                    ultraGridApplications.DisplayLayout.Bands[0].Columns[attr.UniqueIdentifier].MaxWidth = 100;
                }
            }

            var r = new ColumnReorderer();

            // Just get it working for CustomerKey
            int? key = CustomerKeyColIndx(ultraGridApplications);
            // Null means no customer_key column was found; only a log entry is written and the
            // column order stays unchanged.
            if(key != null)
            {
                // Position 3 places customer_key fourth among visible columns; as the only
                // registered column, it is the only one ReOrder moves.
                r.AddColumnPosition(ultraGridApplications.DisplayLayout.Bands[0].Columns[key.Value], 3);
                r.ReOrder();
            }
            else
            {
                Logger.Info("Unable to find customer_key while attempting to reorder columns");
            }
        }

        /// <summary>
        /// Returns the index of the first band column whose Tag is a STRING SingleAttribute with
        /// UniqueIdentifier customer_key, or null when there is none or the grid is not bound to an
        /// UltraDataSource. The index is read from the data source band but applied to grid band 0,
        /// which assumes both list their columns in the same order.
        /// </summary>
        public static int? CustomerKeyColIndx(UltraGrid ultraGridApplications)
        {
            var foundKey = false;
            var foundKeyIndx = 0;

            for (int i = 0; i < ultraGridApplications.DisplayLayout.Bands[0].Columns.Count; i++)
            {
                var uds = ultraGridApplications.DataSource as UltraDataSource;
                if (uds != null)
                {
                    var tag = uds.Band.Columns[i].Tag;
                    // The exact-type check excludes untagged fixed columns and any Tag of another
                    // type, including subclasses of SingleAttribute.
                    if (tag != null && tag.GetType() == typeof(SingleAttribute))
                    {
                        var attr = tag as SingleAttribute;
                        if (attr.Datatype == AttributeDataType.STRING)
                        {
                            var name = attr.UniqueIdentifier;
                            switch (name)
                            {
                                case "customer_key":
                                    foundKey = true;
                                    foundKeyIndx = i;
                                    break;
                            }

                            // Stops at the first match, so a later duplicate identifier is never
                            // returned.
                            if(foundKey)
                            {
                                break;
                            }
                        }
                    }
                }

            }

            if (foundKey == false) { return null;}
            else {return foundKeyIndx; }

        }

        /// <summary>
        /// This function either shows or hides the given column
        /// </summary>
        /// <param name="ColumnID">The column to perform the operation upon</param>
        /// <param name="ShowHide">Either true to hide  or false to show</param>
        public static void ShowHideColumn(UltraGrid ultraGridApplications, int ColumnID, Boolean ShowHide)
        {
            // True hides the column and false shows it, because Hidden is set directly from the
            // flag.
            ultraGridApplications.DisplayLayout.Bands[0].Columns[ColumnID].Hidden = ShowHide;
        }

        #endregion
    }

    /// <summary>
    /// Collects columns from one band, each keyed by its target visible position, and applies them
    /// all when ReOrder is called.
    /// </summary>
    internal class ColumnReorderer
    {
        public void AddColumnPosition(UltraGridColumn column, int position)
        {
            // The first column added fixes the band; later columns from any other band are
            // rejected.
            if (band == null)
            {
                band = column.Band;
            }

            if(column.Band != band)
            {
                throw new ArgumentException("Columns must added from same band");
            }
            
            // A column can be registered only once. A second column at a position already in use
            // instead makes Dictionary.Add throw ArgumentException.
            if (colPos.Values.Contains(column))
            {
                throw new ArgumentException("Attempt to add duplicate column");
            }
            
            colPos.Add(position, column);
        }
        
        public void ReOrder()
        {
            // Calling this before any column was added throws.
            var num = colPos.Count;
            
            if (num == 0)
            {
                throw new InvalidOperationException("There are no columns.");
            }

            // i counts placed columns and j walks positions upward from 0. For positions {1, 3}, j
            // runs from 0 to 3, setting VisiblePosition 1 and then 3, and the loop stops after the
            // second match.
            var i = 0;
            for (int j = 0; i < num; j++)
            {
                UltraGridColumn c;

                var found = colPos.TryGetValue(j, out c);

                if (found)
                {
                    c.Header.VisiblePosition = j;
                    i++;
                }
            }
        }

        #region Members
        /// <summary>
        /// Maps each target visible position to its column, so each position holds at most one
        /// column.
        /// </summary>
        private readonly Dictionary<int, UltraGridColumn> colPos = new Dictionary<int, UltraGridColumn>();

        /// <summary>
        /// Set by the first AddColumnPosition call and used to reject columns from other bands.
        /// </summary>
        private UltraGridBand band;

        #endregion
    }
}
