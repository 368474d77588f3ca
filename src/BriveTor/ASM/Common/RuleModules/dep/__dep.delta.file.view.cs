/*
 * Reads rows describing file differences between two images in one environment. A public
 * constructor stores the environment name and the two image IDs. Retrieve loads an embedded SQL
 * script, substitutes those values and the caller's application IDs into its placeholders, and
 * executes it asynchronously through the base view with the caller's callback and poll interval.
 * ObjectFactory maps an array of column values into a new instance whose public fields hold the
 * columns.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Rules;
using BriveTor.ASM.BusinessLogic.RuleModuleArchitecture.Reports;

namespace BriveTor.ASM.Common.RuleModules.dep
{
    /// <summary>
    /// Summary description for [[dep].[delta.file.view]].
    /// </summary>
    public class dep_delta_file_view : View<dep_delta_file_view>
    {
        #region Private variables
        private string _environment = null;
        private int _preImageID;
        private int _postImageID;
        public int? _application_id = null;
        public string _filename = null;
        public string _target_path = null;
        public string _version = null;
        public long? _version_number = null;
        public string _imported_filename = null;

        #endregion Private variables

        #region Constructor
        /// <summary>
        /// Public constructor to process only required structure based on variables.
        /// </summary>
		public dep_delta_file_view(string environment, string preImageID, string postImageID)
		{
			_environment = environment;
			// int.Parse throws FormatException for non-numeric IDs, before any query runs.
			_preImageID = int.Parse(preImageID);
			_postImageID = int.Parse(postImageID);
        }

        public dep_delta_file_view(string environment, int preImageID, int postImageID)
        {
            _environment = environment;
            _preImageID = preImageID;
            _postImageID = postImageID;
        }

        /// <summary>
        /// Used by ObjectFactory, which fills only the public column fields and leaves the
        /// environment and image IDs unset.
        /// </summary>
        private dep_delta_file_view()
        {
        }

        #endregion Constructor

        #region Object factories

        protected static dep_delta_file_view ObjectFactory(Object[] aValues)
        {
            dep_delta_file_view lView = new dep_delta_file_view();
            int idx = 0;
			// Columns are read by position: application id, filename, target path, version,
			// version number, imported filename; each line pre-increments idx to move one column
			// on, so the query's column order must match. DBNull becomes null, and the unboxing
			// casts need exactly int, string and long values.
			lView._application_id = aValues[idx]==System.DBNull.Value ? (int?)null : (int)aValues[idx];
			lView._filename = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._target_path = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._version = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];
			lView._version_number = aValues[++idx]==System.DBNull.Value ? (long?)null : (long)aValues[idx];
			lView._imported_filename = aValues[++idx]==System.DBNull.Value? null : (string)aValues[idx];

            return lView;
        }

        #endregion Object factories
        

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

        public dep_delta_file_view[] Retrieve(Transaction tran, ReportDataGenerator caller)
        {
            // The command must exist before its text and type are set on tran.Cmd.
            tran.CreateCommand();

            string stringResource = Resource.GetStringResource("BriveTor.ASM.Common.RuleModules.dep.dep_delta_file_view.sql");
            // Plain text replacement; a null environment removes the placeholder, since
            // String.Replace treats a null replacement as empty. Image IDs are inserted as decimal
            // text, so an ID of 12 replaces {FROM_IMAGE_FUNC} with 12.
            stringResource = stringResource.Replace("{ENVIRONMENT}", _environment);
            stringResource = stringResource.Replace("{FROM_IMAGE_FUNC}", _preImageID.ToString());
            stringResource = stringResource.Replace("{TO_IMAGE_FUNC}", _postImageID.ToString());
            stringResource = stringResource.Replace("{APP_IDS}", caller.ApplicationIDs);
            tran.Cmd.CommandText = stringResource;

			tran.Cmd.CommandType = CommandType.Text;
			return AsynchExecuteAndConstructArray(tran,caller.SqlExecutingCallback
                                                  , caller.SqlExecutingCallbackPollInterval);
        }

        #endregion IView
    }
}
