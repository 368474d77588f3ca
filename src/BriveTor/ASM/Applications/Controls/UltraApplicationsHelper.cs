/*
 * Builds and fills the UltraDataSource behind the related applications grid. InitDataSource
 * creates fixed columns plus one column per displayable attribute, tagging each with its
 * SingleAttribute and storing the full attribute list in the session's StartupAttributes, which
 * the grid formatter reads afterwards. BuildAppRow turns an Application into an object array
 * aligned with the current column order. The two add methods append that array either as a
 * top-level row or under a parent row's ChildApps band. GetRAGImage maps RAG attribute values to
 * bitmaps.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.WebServices;
using BriveTor.ASM.Facades;
using BriveTor.ASM.Profiles;
using Infragistics.Win.UltraWinDataSource;
using Application = BriveTor.ASM.Common.WebServices.Application;

namespace BriveTor.ASM.Applications.Controls
{
    /// <summary>
    /// A helper class to assist with related applications grid maintenance
    /// </summary>
    /// <reference path="UltraAppList"></reference>
    /// <reference path="UltraApplicationsHelper"></reference>
    /// <reference path="UltraAppsDataGridViewFormat"></reference>
    internal static class UltraApplicationsHelper
    {
        #region Public Methods

        /// <summary>
        /// This function sets up the UltraDataSource to be used in Related Applications grid. The UltraDataSource is made up of
        /// all of the columns which are shown on the user interface along with their associated datatypes.
        /// </summary>
        /// <returns></returns>
        public static UltraDataSource InitDataSource() {
            //setup the datasource
            UltraDataSource uds = new UltraDataSource();
            // These fifteen fixed columns are looked up by name in BuildAppRow and in the grid
            // formatter, so renaming one here means renaming it in both places.
            uds.Band.Columns.Add("ID", typeof(Int32));
            uds.Band.Columns.Add("ApplicationID", typeof(int));
            uds.Band.Columns.Add("Selected", typeof(Boolean));
            uds.Band.Columns.Add("State", typeof(Bitmap));
            uds.Band.Columns.Add("Name", typeof(string));
            uds.Band.Columns.Add("Path", typeof(string));
            uds.Band.Columns.Add("Manufacturer", typeof(string));
            uds.Band.Columns.Add("Version", typeof(string));
            uds.Band.Columns.Add("Package", typeof(Bitmap));
            uds.Band.Columns.Add("Date Imported", typeof(DateTime));
            uds.Band.Columns.Add("Imported By", typeof(string));
            uds.Band.Columns.Add("Status", typeof(string));
            uds.Band.Columns.Add("Application Type", typeof(string));
            uds.Band.Columns.Add("Application", typeof(Application));
            uds.Band.Columns.Add("ApplicationGroupID", typeof(int));

            //setup the attributes, only show those within their date range
            List<SingleAttribute> attributes = ApplicationFacade.GetAllAttributes();
            // This is overwritten on every call, and InitGrid later reads it to caption and lock
            // attribute columns, so InitDataSource must run before InitGrid.
            UserProfile.Instance.SessionData.StartupAttributes = attributes; //reset the start-up attributes to all attributes

            // Only attributes that are not module dependent, are flagged for the app list and
            // whose Name is not already a column key get a column. The column key is the
            // UniqueIdentifier, and the Tag keeps the SingleAttribute for later lookups such as
            // CustomerKeyColIndx.
            foreach (SingleAttribute sattr in attributes.Where(attr => !attr.ModuleDependant && !uds.Band.Columns.Exists(attr.Name) && attr.ShowInApplist))
            {
                UltraDataColumn col = uds.Band.Columns.Add(sattr.UniqueIdentifier);
                col.Tag = sattr;
                switch (sattr.Datatype)
                {
                    case AttributeDataType.STRING:
                        col.DataType = typeof(string);
                        break;
                    case AttributeDataType.DATE:
                        col.DataType = typeof(DateTime);
                        break;
                    case AttributeDataType.FLOAT:
                        col.DataType = typeof(double);
                        break;
                    // Boolean attributes use a string column because BuildAppRow stores the Yes or
                    // No resource text rather than a bool.
                    case AttributeDataType.BOOLEAN:
                        col.DataType = typeof(string);
                        break;
                    case AttributeDataType.LIST:
                        col.DataType = typeof(string);
                        break;
                    case AttributeDataType.RAG:
                        col.DataType = typeof(Bitmap);
                        break;
                    // Any other data type leaves the column's DataType unset here.
                    default:
                        break;
                }
            }
            return uds;
        }

        /// <summary>
        /// Adds an application to the datasource as a child of a parent band identified by the parentrowindex. 
        /// </summary>
        /// <param name="uds">The DataSource</param>
        /// <param name="app">The Application we are adding</param>
        /// <param name="selected">Whether it is selected or not</param>
        /// <param name="parentRowIndex">The index of the parent row</param>
        /// <returns>Whether there was an exception in the creation of the data</returns>
        public static bool UltraDataRowAddToChildBand(UltraDataSource uds, Application app, bool selected, int parentRowIndex)
        {
            // Any exception is swallowed and reported as false, whether it comes from building the
            // row (an unknown attribute type or RAG value) or from an out-of-range parent index.
            try
            {
                object[] rowData = BuildAppRow(uds, app, selected);
                uds.Rows[parentRowIndex].GetChildRows("ChildApps").Add(rowData);
                return true;
            }
            catch
            {
                return false;
            }
        }

        private static object[] BuildAppRow(UltraDataSource uds, Application app, bool selected) {
            // The array is sized to the current column count so positions match the band. Slots
            // not assigned below stay null, such as ID or attribute columns the application has no
            // value for.
            Object[] objRow = new object[uds.Band.Columns.Count];
            Bitmap state = ApplicationHelper.GetApplicationStateImage(app.State, !String.IsNullOrEmpty(app.ImportErrors));
            Bitmap sourceCategory = ApplicationHelper.GetApplicationSourceImage(app.SourceCategory, app.OriginalSourceFile);

            //add in the top level attributes
            objRow[uds.Band.Columns.IndexOf("ApplicationID")] = app.Id;
            objRow[uds.Band.Columns.IndexOf("Selected")] = selected;
            objRow[uds.Band.Columns.IndexOf("State")] = state;
            objRow[uds.Band.Columns.IndexOf("Name")] = app.ProductName;
            objRow[uds.Band.Columns.IndexOf("Path")] = app.OriginalSourceFile;
            objRow[uds.Band.Columns.IndexOf("Manufacturer")] = app.Manufacturer;
            objRow[uds.Band.Columns.IndexOf("Version")] = app.VersionString;
            objRow[uds.Band.Columns.IndexOf("Package")] = sourceCategory;
            // Only the date part is kept; the time of day is dropped.
            objRow[uds.Band.Columns.IndexOf("Date Imported")] = app.DateLoaded.Date;
            objRow[uds.Band.Columns.IndexOf("Imported By")] = app.LoadedBy;
            objRow[uds.Band.Columns.IndexOf("Status")] = app.State;
            objRow[uds.Band.Columns.IndexOf("Application Type")] = ApplicationHelper.GetApplicationToolTip(app.SourceCategory, app.OriginalSourceFile);
            objRow[uds.Band.Columns.IndexOf("Application")] = app;

            //add in the custom attributes
            foreach (AttributeValue attr in app.Attributes.Where(attr => !(uds.Band.Columns.IndexOf(attr.UniqueIdentifier) == -1)))
            {
                int index = uds.Band.Columns.IndexOf(attr.UniqueIdentifier);
                switch (attr.DataType)
                {
                    case AttributeDataType.STRING:
                        objRow[index] = attr.TextValue;
                        break;
                    case AttributeDataType.DATE:
                        objRow[index] = attr.DateValue;
                        break;
                    case AttributeDataType.BOOLEAN:
                        // A null BoolValue leaves the cell empty rather than showing Yes or No.
                        if (attr.BoolValue.HasValue)
                        {
                            objRow[index] = (attr.BoolValue.Value) ? Properties.Resources.Yes : Properties.Resources.No;
                        }
                        break;
                    case AttributeDataType.FLOAT:
                        objRow[index] = attr.FloatValue;
                        break;
                    case AttributeDataType.LIST:
                        objRow[index] = attr.PickValue;
                        break;
                    case AttributeDataType.RAG:
                        objRow[index] = GetRAGImage(attr.RagValue);
                        break;
                    default:
                        // An unrecognised type throws; UltraDataRowAddToChildBand turns this into
                        // false, while UltraDataRowAddRet lets it propagate.
                        throw new Exception(string.Format("Attempted to Unknown attribute type loaded."));
                }
            }

            return objRow;
        }

        /// <summary>
        /// Maps a RAG value to one of the rag images, with most images accepting either of two
        /// codes; for example, 6000 returns rag_5 just as 5 does.
        /// </summary>
        public static Bitmap GetRAGImage(int? RagValue)
        {
            // The size of rag_0 is reused so the blank bitmap returned for 99 or -1 matches the
            // other images in the column.
            int w = Images.rag_0.Width;
            int h = Images.rag_0.Height;
            if (RagValue != null)
            {
                if (RagValue == 0 || RagValue == 400)
                {
                    return Images.rag_0;
                }
                if (RagValue == 5 || RagValue == 6000)
                {
                    return Images.rag_5;
                }
                if (RagValue == 10 || RagValue == 11600)
                {
                    return Images.rag_10;
                }
                if (RagValue == 150)
                {
                    return Images.rag_99;
                }
                if ((RagValue == 99) || (RagValue == -1))
                {
                    return new Bitmap(w, h);
                }
                
                // Any other non-null value throws, and a null value throws below, rather than
                // falling back to a default image.
                throw new Exception("Unknown RAG value in attribute");
            }
            throw new Exception("No RAG value set for retrieved RAG attribute.");
        }

        /// <summary>
        /// Adds an application to the datasource  along with the state it is in. 
        /// </summary>
        /// <param name="uds">The DataSource</param>
        /// <param name="app">The Application we are adding</param>
        public static UltraDataRow UltraDataRowAddRet(UltraDataSource uds, Application app, bool selected)
        {
            // Unlike the child-band variant, exceptions from BuildAppRow propagate, and the new
            // top-level row is returned to the caller.
            object[] rowData = BuildAppRow(uds, app, selected);
            return uds.Rows.Add(rowData);
        }

        #endregion
    }
}
