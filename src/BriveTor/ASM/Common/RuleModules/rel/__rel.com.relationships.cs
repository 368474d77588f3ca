/*
 * Reads rows describing COM registrations for a given OS identifier and turns them into report
 * microcells. Retrieve fills the OS and application-ID placeholders of an embedded SQL script and
 * runs it asynchronously through the base view. ObjectFactory maps a column value array to an
 * instance. GetMicroCells declares the microcell field layout, and Bind copies an instance's
 * fields into a microcell built on that layout, so the field names in both must stay identical.
 */
using System;
using System.Data;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Common.RuleModules.rel
{
    /// <summary>
    /// Summary description for [[rel].[com.relationships]].
    /// </summary>
    public class rel_com_relationships : View<rel_com_relationships>
    {
        #region Private variables
        private string _os_id = null;
        public int? _application_id = null;
        public string _filename = null;
        public string _target_path = null;
        public string _version = null;
        public long? _version_number = null;
        public string _clsid = null;
        public string _product_name = null;
        public string _manufacturer = null;
        public string _app_version = null;
        public string _prog_id = null;
        public string _details = null;
        public string _type = null;
        #endregion Private variables

        #region Constructor
        /// <summary>
        /// Public constructor to process only required structure based on variables.
        /// </summary>
		public rel_com_relationships(string os_id)
		{
			_os_id = os_id;
        }

        /// <summary>
        /// Used only by ObjectFactory; the OS id stays null on the instances it builds.
        /// </summary>
        private rel_com_relationships()
        {

        }

        #endregion Constructor

        #region Object factories

        protected static rel_com_relationships ObjectFactory(Object[] aValues)
        {
            rel_com_relationships lView = new rel_com_relationships();
            int idx = 0;
			// Twelve columns are read by position in this order: application id, filename, target
			// path, version, version number, clsid, product name, manufacturer, app version, prog
			// id, details, type. Each line pre-increments idx, so adding or reordering columns in
			// the SQL needs the same change here; DBNull maps to null and the casts need exactly
			// int, long or string values.
			lView._application_id = aValues[idx]==System.DBNull.Value ? (int?)null : (int)aValues[idx];
			lView._filename = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._target_path = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._version = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._version_number = aValues[++idx]==System.DBNull.Value ? (long?)null : (long)aValues[idx];
			lView._clsid = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._product_name = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._manufacturer = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._app_version = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._prog_id = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._details = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._type = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
            return lView;
        }

        #endregion Object factories




        public static CellFields GetMicroCells()
        {
            // Declares eleven fields; version_number is typed as a long and the rest use the
            // default Add overload. The application id is not a field.
            CellFields cellstruct = new CellFields();
            cellstruct.Add("filename");
            cellstruct.Add("target_path");
            cellstruct.Add("version");
            cellstruct.Add("version_number", ValueTypeEnum.LongType);
            cellstruct.Add("class_id");
            cellstruct.Add("provided_by_product");
            cellstruct.Add("manufacturer");
            cellstruct.Add("app_version");
            cellstruct.Add("prog_id");
            cellstruct.Add("details");
            cellstruct.Add("type");
            return cellstruct;
        }
        
        public void Bind(BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports.Microcell mc)
        {
            // Copies every declared field, renaming clsid to class_id and product name to
            // provided_by_product; nullable values are written as they are, null included.
            mc["filename"] = _filename;
            mc["target_path"] = _target_path;
            mc["version"] = _version;
            mc["version_number"] = _version_number;
            mc["class_id"] = _clsid;
            mc["provided_by_product"] = _product_name;
            mc["manufacturer"] = _manufacturer;
            mc["app_version"] = _app_version;
            mc["prog_id"] = _prog_id;
            mc["details"] = _details;
            mc["type"] = _type;
        }

        #region SQL Scripts

        protected static void BindParams(Transaction aTran)
        {
        }

        #endregion SQL Scripts

        #region Abstract base overrides

        protected override void Marshal(Transaction aTran)        {        }
        protected override void Unmarshal(Transaction aTran)        {        }
        #endregion Abstract base overrides
        #region IView

        public rel_com_relationships[] Retrieve(Transaction tran, ReportDataGenerator caller)
        {
            // Creates the command before setting its text and type.
            tran.CreateCommand();
            
            string stringResource = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.rel.rel_com_relationships.sql");
            // Text substitution into the script; a null OS id removes the placeholder, because
            // String.Replace treats a null replacement as empty.
            stringResource = stringResource.Replace("{OS_ID}", _os_id);
            stringResource = stringResource.Replace("{APP_IDS}", caller.ApplicationIDs);
            tran.Cmd.CommandText = stringResource;

			tran.Cmd.CommandType = CommandType.Text;
			// Passes the caller's callback and poll interval on to the base view's asynchronous
			// execute, which returns the constructed array.
			return AsynchExecuteAndConstructArray(tran,caller.SqlExecutingCallback, caller.SqlExecutingCallbackPollInterval);
        }

        #endregion IView
    }
}
