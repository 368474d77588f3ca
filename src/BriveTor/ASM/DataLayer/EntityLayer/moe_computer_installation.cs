/*
 * Adds a direct status update for one computer_installation row outside the entity's marshalling
 * path: the SQL text comes from an embedded resource and the two values are bound by name as Int64
 * parameters.
 */
using System;

using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Extended methods for <see cref='BriveTor.ASM.DataLayer.EntityLayer.moe_computer_installation'/>
	/// </summary>
	public partial class moe_computer_installation
	{
		/// <summary>
		/// Updates the status_id record for a given computer_installation_id
		/// </summary>
		/// <param name='transaction'></param>
        /// <param name='computer_installation_id'></param>
		/// <param name='status_id'></param>
        public static void SetStatus(Transaction transaction, long computer_installation_id, long status_id)
        {
            using (DbCommand sqlCommand = transaction.CreateCommand())
            {
                DbParameter parameter = null ;
                
                // The script is found by this resource name, and its parameter names must equal
                // the two bound below.
                sqlCommand.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.moe_computer_installation.set_status_id.sql");
                parameter                               = sqlCommand.CreateParameter() ;
				parameter.ParameterName                 = "@computer_installation_id" ;   
				parameter.DbType                        = DbType.Int64 ;   
				parameter.Value                         = computer_installation_id;   
				sqlCommand.Parameters.Add(parameter) ;
                parameter                               = sqlCommand.CreateParameter() ;
				parameter.ParameterName                 = "@status_id" ;   
				parameter.DbType                        = DbType.Int64 ;   
				parameter.Value                         = status_id;   
				sqlCommand.Parameters.Add(parameter) ;
                // The affected-row count is discarded, so this method does not itself report when
                // no row has the given id; status_id is a non-nullable long here, so this path
                // cannot clear the status to null.
                sqlCommand.ExecuteNonQuery();
            }
        }
	}
}
