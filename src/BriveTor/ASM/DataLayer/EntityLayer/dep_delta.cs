using System;
using System.Data.Common;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Linq;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	public partial class dep_delta
	{
		/// <summary>
		/// Returns a data table describing exactly how the deltas are mapped in this database for testing sets
		/// </summary>
        /// <param name="dal_tran">A Transaction to perform DataLayer activities</param>
		public static DataTable RetrieveDeltaMappings(Transaction dal_tran, IEnumerable<int> imageIDs)
		{
			// Loads the mapping query from an embedded resource. The text must contain the exact
			// WHERE clause removed below and the {IMAGE_IDS} placeholder.
			string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.dep_delta_mappings.sql");

			// A null or empty list drops the filter, so mappings for all images come back. The
			// clause is matched character for character, so any spacing change in the resource
			// leaves it in place with the placeholder unfilled.
			if(imageIDs == null || ! imageIDs.Any())
			{
				// we do not want to limit the search
				sql = sql.Replace("WHERE i.image_id in ( {IMAGE_IDS} )", "");
			}
			else
			{
				// Ids are joined with commas, e.g. {3, 7, 12} gives "3,7,12" inside the IN ( ).
				var image_ids = string.Join(",", imageIDs.ToArray());
				sql = sql.Replace("{IMAGE_IDS}", image_ids);
			}

			DbDataAdapter adapt = dal_tran.ProviderFactory.CreateDataAdapter();
			adapt.SelectCommand = dal_tran.CreateCommand();
			adapt.SelectCommand.CommandText = sql;
			DataTable tab = new DataTable();

			// Fill loads every returned row into the new table. An empty result still gives a
			// table, just with no rows.
			adapt.Fill(tab);
			return tab;
		}



		/// <summary>
		/// Returns a data table describing exactly how the deltas are mapped in this database for testing sets
		/// </summary>
        /// <param name="dal_tran">A Transaction to perform DataLayer activities</param>
		/// <param name="ModuleIdentifier">module identifier</param>
		public static DataTable RetrieveDeltaMappings(Transaction dal_tran, string ModuleIdentifier)
		{
			string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.dep_delta_mappings_module.sql");
			// Doubling single quotes keeps the identifier inside its quoted literal, e.g. O'Neil
			// becomes O''Neil. A null identifier makes Replace remove the placeholder.
			string safeIdentifier = ModuleIdentifier == null ? null : ModuleIdentifier.Replace("'", "''");
			sql = sql.Replace("{MODULE_IDENTIFIER}", safeIdentifier);

			DbDataAdapter adapt = dal_tran.ProviderFactory.CreateDataAdapter();
			adapt.SelectCommand = dal_tran.CreateCommand();
			adapt.SelectCommand.CommandText = sql;
			DataTable tab = new DataTable();

			adapt.Fill(tab);
			return tab;
		}
		
        /// <summary>
        /// Remove all mappings
        /// </summary>
        /// <param name="dal_tran">the current active transaction</param>
        public static void RemoveAllMappings(Transaction dal_tran)
        {
            string sql = "DELETE FROM [dbo].[dep_delta]";
            // DbReliableExecutor receives only the transaction, so the command must be on
            // dal_tran.Cmd before the call. This replaces any command already held there.
            dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
            dal_tran.Cmd.CommandText = sql;
            dal_tran.Cmd.CommandType = CommandType.Text;

            // issue the delete
            DbReliableExecutor.ExecuteNonQuery(dal_tran);
        }


        public static void RemoveAllPreImagesForPostImage(Transaction dal_tran, int post_image_id)
        {
            // The id is written straight into the text, e.g. 42 gives "... WHERE post_image_id =
            // 42". Every row with that post image goes, whatever its pre image.
            string sql = "DELETE FROM [dbo].[dep_delta] WHERE post_image_id = " + post_image_id;
            dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
            dal_tran.Cmd.CommandText = sql;
            dal_tran.Cmd.CommandType = CommandType.Text;

            // issue the delete
            DbReliableExecutor.ExecuteNonQuery(dal_tran);
        }

        public static void RemoveAllPostImagesForPreImage(Transaction dal_tran, int pre_image_id)
        {
            // Mirror of the method above, matching on the pre image instead.
            string sql = "DELETE FROM [dbo].[dep_delta] WHERE pre_image_id = " + pre_image_id;
            dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
            dal_tran.Cmd.CommandText = sql;
            dal_tran.Cmd.CommandType = CommandType.Text;

            // issue the delete
            DbReliableExecutor.ExecuteNonQuery(dal_tran);
        }

	}
}
