/*
 * Runs a non-query asynchronously on the transaction's current SqlCommand under a caller-given
 * timeout and checks every poll_interval whether it has finished. If not, it calls idle_fn, and a
 * false return cancels the command and yields null; otherwise the affected-row count is returned.
 * The previous timeout is always restored.
 */
using System;
using System.Data.SqlClient;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    public delegate bool IdleDelegate(Object state);

	public class ViewExecutor 
	{
		public static int? AsynchExecuteNonQuery( Transaction aTran, 
			IdleDelegate idle_fn, 
			 TimeSpan poll_interval, 
			 Object idle_fn_state,
			 int sql_timeout
			)
		{
			int? lResult = null;
			
			SqlCommand lSqlCommand = (SqlCommand)aTran.Cmd;

			int lCurrentSqlTimeout = lSqlCommand.CommandTimeout;
			lSqlCommand.CommandTimeout = sql_timeout;

			try
			{
				IAsyncResult lAsyncResult = lSqlCommand.BeginExecuteNonQuery();

				bool lDone = false;
				while( !lDone )
				{
					if( lAsyncResult.AsyncWaitHandle.WaitOne( poll_interval, false ) )
						break ; // Query mustve completed on time

					if( idle_fn != null )
					{
						lDone=!idle_fn.Invoke(idle_fn_state);
					}
				}

				if( lDone )
				{
					lSqlCommand.Cancel();
				}
				else
				{
					lResult = lSqlCommand.EndExecuteNonQuery( lAsyncResult );
				}
			}
			finally
			{
				lSqlCommand.CommandTimeout = lCurrentSqlTimeout;
			}

			return lResult;
		}
	}
}
