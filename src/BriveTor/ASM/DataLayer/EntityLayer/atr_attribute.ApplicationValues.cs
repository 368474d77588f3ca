using System;
using System.Data;
using System.Data.Common;
using System.IO;


using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
	public partial class atr_attribute
	{			
		/// <summary>
		/// When no identifier is set, one is generated first by the create_attribute script on the
		/// same transaction. An identifier that is already set is kept and passed straight to
		/// base.Create.
		/// </summary>
		public override void Create (Transaction aTran)
		{				
			if (String.IsNullOrEmpty (unique_identifier))
			{			
				String sql = Resource.GetStringResource ("BriveTor.ASM.DataLayer.EntityLayer.extended.atr_attribute.create_attribute.sql");

				sql = sql.Replace ("{UNIQUE_IDENTIFIER}", unique_identifier);

				DbCommand cmd = aTran.CreateCommand ();
				cmd.CommandText = sql;
				cmd.CommandType = CommandType.Text;

				// If the script returns no rows, ExecuteScalar gives null and the ToString call
				// below throws NullReferenceException.
				object objResult = cmd.ExecuteScalar (); // Collect the newly create ID

				unique_identifier = objResult.ToString (); // Store this Unique Identifier so the base stuff can use it!
			}

			// This must follow the assignment above so that the inserted row carries the generated
			// identifier.
			base.Create (aTran);
		}

		/// <summary>
		/// Returns a data table containing the application attribute value of an application
		/// </summary>
		/// <param name="sticky_application_id"></param>
		/// <returns></returns>
		public static DataTable GetApplicationAttributeValues (Transaction dal_tran,
																int sticky_application_id)
		{ 			
			String sql = Resource.GetStringResource ("BriveTor.ASM.DataLayer.EntityLayer.extended.atr_get_application_attributes.sql");

			// The token here is {STICKAPPID}, not {STICKYAPPID}, and it has to match the text of
			// this particular resource. The id is an int, so only digits and an optional minus
			// sign are substituted.
			sql = sql.Replace ("{STICKAPPID}" , sticky_application_id.ToString());

			DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter ();
			da.SelectCommand = dal_tran.CreateCommand ();
			da.SelectCommand.CommandText = sql;

			DataTable dt = new DataTable ();
			// When no rows match, Fill still returns a table, just with zero rows.
			da.Fill (dt);

			return dt;			
		}

		/// <summary>
		/// Method used by System center connector to retrieve attribute value for specified sticky application id
		/// </summary>		
		/// <param name="dal_tran"></param>
		/// <param name="sticky_application_id"></param>
		/// <returns></returns>
		public static DataTable GetApplicationAttributes (Transaction dal_tran,
																 int sticky_application_id)
		{ 			
			String sql = Resource.GetStringResource ("BriveTor.ASM.DataLayer.EntityLayer.extended.atr_attribute.get_application_attributes.sql");

			sql = sql.Replace ("{STICKYAPPID}", sticky_application_id.ToString());

			DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter ();
			da.SelectCommand = dal_tran.CreateCommand ();
			da.SelectCommand.CommandText = sql;

			DataTable dt = new DataTable ();
			da.Fill (dt);

			return dt;			
		}


        /// <summary>
        /// Method used by System center connector, Get all attribute values for an application.
        /// </summary>
        /// <param name="dal_tran"></param>
        /// <param name="sticky_application_id"></param>
        /// <returns></returns>
        public static DataTable GetAttributeValuesForApplication(Transaction dal_tran,
                                                                    int sticky_application_id)
        {
            String sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.atr_attribute.get_application_attribute_values.sql");

            sql = sql.Replace("{STICKYAPPID}", sticky_application_id.ToString());

            DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = dal_tran.CreateCommand();
            da.SelectCommand.CommandText = sql;

            DataTable dt = new DataTable();
            da.Fill(dt);

            return dt;
        }

		/// <summary>
		/// Mark all System Center application attribute value rows as being active (and not inactive) for a specific a module.
		/// This will be used so the system can detect which of the existent application attribute values are no longer being created or modified
		/// during an import from a system center database, so they can be marked as being inactive.
		/// </summary>
		/// <param name="dal_tran"></param>
        /// <param name="module_id"></param>
		public static void UpdateApplicationAnalysedDate(Transaction dal_tran,
                                                            int module_id)
		{
            string sql = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.atr_attribute.update_analysed_apps.sql");

            sql = sql.Replace("{MODULEID}", module_id.ToString());

            // A fresh command replaces any earlier one on the transaction. It must be in place
            // before DbReliableExecutor runs, because the executor takes the command from
            // dal_tran.
            dal_tran.Cmd = dal_tran.ProviderFactory.CreateCommand();
            dal_tran.Cmd.CommandText = sql;
            dal_tran.Cmd.CommandType = CommandType.Text;
            DbReliableExecutor.ExecuteNonQuery(dal_tran);
        }
    }
}
