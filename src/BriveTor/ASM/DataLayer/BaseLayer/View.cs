/*
 * Base for result-set types. It reads every row from a data reader and builds the derived type
 * once per row by calling that type's non-public static ObjectFactory with the row's values as an
 * object[]. Queries run directly through DbReliableExecutor.ExecuteReader, or asynchronously,
 * where a caller's idle callback can cancel them. ExecuteNonQuery runs Marshal, the execution and
 * Unmarshal in that order, then detaches the command. key_id and long_key_id throw on any access.
 */
using System;
using System.Collections;
using System.Data.Common;
using System.Reflection;
using System.Data.SqlClient;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.BaseLayer
{
    public enum OrderDirection { None=0,Ascending=1,Descending=2 }

	/// <summary>
	/// this class implements all the DB types that are exchanged between layers
	/// I would opt for not exposing the true DB objects
	/// </summary>
	public abstract class View<Derived_View> : EntityBase where Derived_View : class
	{
		/// <summary>
		/// ThreadStatic and inside a generic class, so there is one cached lookup per Derived_View
		/// per thread, and each thread resolves it on first use.
		/// </summary>
		[NonSerialized()]
		[ThreadStatic()]
		private static MethodInfo mFactoryMethod ;

		private bool mDisposed ;


		public override int   key_id
    		{ get{ throw new Exception("The method or operation is not implemented."); } 
		  set{ throw new Exception("The method or operation is not implemented."); } }

		public override long long_key_id
    		{ get{ throw new Exception("The method or operation is not implemented."); } 
		  set{ throw new Exception("The method or operation is not implemented."); } }

		protected override void Dispose (bool aUserInvoked)
		{
			if (!mDisposed)
			{
				mDisposed = true;
			}
		}

		protected abstract override void Marshal (Transaction aTran);
		protected abstract override void Unmarshal (Transaction aTran);

		/// <summary>
		/// If Marshal or the execution throws, the command stays attached to the transaction.
		/// </summary>
		protected void ExecuteNonQuery( Transaction aTran)
		{
			Marshal (aTran) ;
			DbReliableExecutor.ExecuteNonQuery(aTran) ;
			Unmarshal (aTran) ;
			aTran.Cmd.Connection = null ;
			aTran.Cmd = null ;
		}


		protected static Derived_View[] ExecuteAndConstructArray(Transaction aTran)
		{
			Derived_View[] final_array = new Derived_View[0] ;
			using (DbDataReader lReader = DbReliableExecutor.ExecuteReader(aTran))
			{
				final_array = BuildArrayFromReader (lReader) ;
			}
			return final_array;
		}

		/// <summary>
		/// The arguments are packed into one object[] in the order idle_fn, poll_interval, state,
		/// because the delegate takes a single array and the Impl unpacks it by index. A null
		/// reader gives a null result, while a query with no rows gives an empty array.
		/// </summary>
		protected static Derived_View[] AsynchExecuteAndConstructArray(Transaction aTran,
			IdleDelegate idle_fn, 
			TimeSpan poll_interval, 
			Object state = null)
		{
			DbDataReader lReader = DbReliableExecutor.ExecuteQueryWithRetries
				(
					new DbReliableExecutor.QueryDelegate( AsynchExecuteAndConstructArrayImpl ),
					aTran,
					new Object[] { idle_fn, poll_interval, state }
				);

			Derived_View[] final_array;
			using (lReader)
			{
				if( lReader == null )
				{
					final_array = null;
				}
				else
				{
					final_array = BuildArrayFromReader (lReader);
				}
			}

			return final_array;
		}

		/// <summary>
		/// Temporarily sets the command's timeout to SQLLongRunningTimeout and restores it in
		/// finally. Each loop pass waits up to poll_interval, then calls idle_fn, and a false
		/// return cancels the query and returns null. Example: with a 5 s poll, a 12 s query and
		/// idle_fn returning true, idle_fn runs twice and the third wait sees completion. aTran.Cmd
		/// must be a SqlCommand.
		/// </summary>
		private static DbDataReader AsynchExecuteAndConstructArrayImpl(Transaction aTran,object[] state)
		{
			DbDataReader lResult = null;
			
			// Extract parameters from state
			// So much for type safety!
			IdleDelegate idle_fn = (IdleDelegate)state[0];
			TimeSpan poll_interval = (TimeSpan)state[1];
			Object lUserState = state[2];

			SqlCommand lSqlCommand = (SqlCommand)aTran.Cmd;

			int lCurrentSqlTimeout = lSqlCommand.CommandTimeout;
			lSqlCommand.CommandTimeout = aTran.DBConfiguration.SQLLongRunningTimeout ;

			try
			{
				Logger.Info( "Query executing at {0}", DateTime.Now.ToString() );

				IAsyncResult lAsyncResult = lSqlCommand.BeginExecuteReader();

				bool lDone = false;
				while( !lDone )
				{
					if( lAsyncResult.AsyncWaitHandle.WaitOne( poll_interval, false ) )
						break ; // Query mustve completed on time

					if( idle_fn != null )
					{
						lDone=!idle_fn.Invoke(lUserState);
					}
				}

				if( lDone )
				{
					lSqlCommand.Cancel();
				}
				else
				{
					lResult = lSqlCommand.EndExecuteReader( lAsyncResult );
					Logger.Info( "Query finished executing at {0}", DateTime.Now.ToString() );
				}
			}
			finally
			{
				lSqlCommand.CommandTimeout = lCurrentSqlTimeout;
			}

			return lResult;
		}

		/// <summary>
		/// All rows are buffered first, then each row is passed to ObjectFactory. If Derived_View
		/// has no such non-public static method, GetMethod returns null and Invoke fails.
		/// </summary>
		private static Derived_View[] BuildArrayFromReader(DbDataReader lDataReader)
		{
			if ( mFactoryMethod == null )
				mFactoryMethod = typeof (Derived_View).GetMethod ( "ObjectFactory" , BindingFlags.NonPublic | BindingFlags.Static ) ;
			Derived_View[] final_array = new Derived_View[0] ;
			if ( lDataReader.HasRows )
			{
				ArrayList values = new ArrayList () ;
				while ( lDataReader.Read() )
				{
					object[] column_names_values = new object[lDataReader.FieldCount] ;
					lDataReader.GetValues ( column_names_values ) ;
					values.Add ( column_names_values ) ;
				}
				final_array = new Derived_View [values.Count] ;
				// Starts at -1 because of the pre-increment, so the first row lands at index 0.
				int j = -1 ;
				foreach ( object[] row in values )
				{
					final_array [ ++j ]	= (Derived_View) mFactoryMethod.Invoke (null,BindingFlags.Static,null,new object[1] { row }, null ) ;
				}
			}
			return final_array ;
		}

		// whether a column of a row that the view's ObjectFactory reads holds no value
		protected static bool ColumnIsNull(object aValue)
		{
			return aValue == null || aValue == System.DBNull.Value ;
		}
	}
}
