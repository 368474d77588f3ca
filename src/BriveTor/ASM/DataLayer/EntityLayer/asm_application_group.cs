/*
 * Adds hand-written queries to asm_application_group. Each method loads SQL text from a named
 * string resource through Resource.GetStringResource and replaces its placeholders with caller
 * values before running it. AddApplication runs three scripts in sequence on the transaction's
 * command, and the last one sits in a finally block. The read methods fill and return a new
 * DataTable through a data adapter taken from the transaction's provider factory. Values go into
 * the text itself rather than into parameters: numbers through ToString, and the one string with
 * its single quotes doubled.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	public partial class asm_application_group
	{
		public static void AddApplication( 
			Transaction tran,
			string product_ident,
			int app_sid
			)
		{
			tran.CreateCommand();
			try
			{
				// The create_proc script runs first. CommandType is set to Text only here, and the
				// later scripts reuse the same tran.Cmd.
				string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application_group.create_proc.sql" );
				tran.Cmd.CommandText = sql;
				tran.Cmd.CommandType = CommandType.Text;
				tran.Cmd.ExecuteNonQuery();

				sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application_group.add_group_app.sql" );
				// Doubling each single quote keeps the identifier inside a SQL string literal, so
				// a'b becomes a''b. A null identifier passes null to String.Replace, which removes
				// the placeholder.
				sql = sql.Replace( "{PRODUCT_IDENTIFIER}", product_ident == null ? null : product_ident.Replace( "'", "''" ) );
				sql = sql.Replace( "{APP_SID}", app_sid.ToString() );
				tran.Cmd.CommandText = sql;
				tran.Cmd.ExecuteNonQuery();
			}
			finally
			{
				// Runs whether the create or add step succeeded or threw, on the same tran.Cmd as
				// those steps.
				string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application_group.drop_proc.sql" );
				tran.Cmd.CommandText = sql;
				tran.Cmd.ExecuteNonQuery();
			}
		}

		public static DataTable ReadSingleGroup( Transaction dal_tran, int group_id )
		{
			string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application_group.read_single_group.sql" );
			// The search text includes the leading space, so that space is removed along with the
			// placeholder.
			sql = sql.Replace( " {%GROUP_ID%}", group_id.ToString() );

			var adapter = dal_tran.ProviderFactory.CreateDataAdapter();
			adapter.SelectCommand = dal_tran.CreateCommand();
			adapter.SelectCommand.CommandText = sql;
			DataTable result = new DataTable();
			adapter.Fill( result );
			return result;
		}

		/// <summary>
		/// Reads the list of child group based on the parent id. Use null in parent id if
		/// top lebel group is desired.
		/// </summary>
		public static DataTable ReadChildGroups( Transaction dal_tran, int group_type_id, int? parent_id, int calling_user_id, bool readall )
		{
			string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application_group.read_child_groups.sql" );
			// With readall set, parent_id is ignored and groups are returned at every level.
			if ( readall )
			{
				sql = sql.Replace( "{%PARENT_QUERY%}", "" );
			}
			else
			{
				if ( parent_id.HasValue )
				{
					// For example, parent_id 5 inserts " and ag.parent_id = 5", while a null
					// parent_id selects groups whose parent_id is null.
					sql = sql.Replace( "{%PARENT_QUERY%}", " and ag.parent_id = " + parent_id.ToString() );
				}
				else
				{
					sql = sql.Replace( "{%PARENT_QUERY%}", " and ag.parent_id is null" );
				}
			}
			sql = sql.Replace( "{%CALLING_USER_ID%}", calling_user_id.ToString() );
			sql = sql.Replace( "{%GROUP_TYPE_ID%}", group_type_id.ToString() );

			var adapter = dal_tran.ProviderFactory.CreateDataAdapter();
			adapter.SelectCommand = dal_tran.CreateCommand();
			adapter.SelectCommand.CommandText = sql;
			DataTable result = new DataTable();
			adapter.Fill( result );
			return result;
		}

        public static DataTable GetApplicationGroups(Transaction transaction, int applicationId)
        {
            // The argument is compared with sa.sticky_application_id, and only groups whose type
            // has application_group_name 'Group' are returned. An int formatted with {0} needs no
            // quoting.
            string sql = String.Format( @"
SELECT sa.sticky_application_id, ag.name AS GroupName
FROM dbo.asm_application a
    INNER JOIN dbo.asm_sticky_application sa ON sa.application_id = a.application_id
    INNER JOIN dbo.asm_application_group_application aga ON aga.sticky_application_id = sa.sticky_application_id
    INNER JOIN dbo.asm_application_group ag ON aga.application_group_id = ag.application_group_id
    INNER JOIN dbo.asm_application_group_type agt ON agt.application_group_type_id = ag.application_group_type_id
WHERE
    agt.application_group_name = 'Group'
    AND sa.sticky_application_id = {0}
", applicationId );

            return QueryTable( transaction, sql );
        }

		/// <summary>
		/// Reads the list of child application groups on a group based on the parent group ids. 
		/// </summary>
		public static DataTable ReadApplicationGroups( Transaction dal_tran, int group_type_id, int sticky_app_id, int calling_user_id )
		{
			// The same adapter-and-fill pattern as ReadChildGroups, with three numeric
			// placeholders and no parent filter.
			string sql = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.asm_application_group.read_application_groups.sql" );
			sql = sql.Replace( "{%STICKY_APP_ID%}", sticky_app_id.ToString() );
			sql = sql.Replace( "{%CALLING_USER_ID%}", calling_user_id.ToString() );
			sql = sql.Replace( "{%GROUP_TYPE_ID%}", group_type_id.ToString() );

			var adapter = dal_tran.ProviderFactory.CreateDataAdapter();
			adapter.SelectCommand = dal_tran.CreateCommand();
			adapter.SelectCommand.CommandText = sql;
			DataTable result = new DataTable();
			adapter.Fill( result );
			return result;
		}
	}
}
