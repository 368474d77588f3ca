/*
 * Maps rows of the prod_task table to objects and back, using the same script ids, positional
 * marshalling and table hash as the other entity classes; a row holds a task's product, status,
 * cancel flag, progress texts, times, login, acknowledgement and payload. RetrieveTasksEx fills a
 * DataTable from an embedded script, either for all tasks or for a list of ids written into a
 * temporary table. GetFailedTasks and GetFailedTasksNoLogin list unacknowledged tasks whose status
 * is FAILED. The instance methods act on the row whose id is key_id: they read or set the cancel
 * flag through embedded scripts, and UpdateProgress trims the registered update script so that it
 * does not write cancel_requested.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using System.Text.RegularExpressions;

	using BriveTor.ASM.DataLayer.BaseLayer;
	using BriveTor.ASM.Common;

	[System.Serializable]

	public class prod_task : Entity <prod_task>
	{
		#region membervars	
		int m_task_id;
		int m_product_id;
		string m_name;
		string m_purpose;
		string m_detail;
		int m_task_status_id;
		bool m_cancel_requested;
		byte m_progress;
		string m_major_text;
		string m_minor_text;
		string m_result;
		/// <summary>
		/// A new task has start and end set to the UTC time of construction; ObjectFactory
		/// overwrites both and leaves end null when the column is NULL.
		/// </summary>
		DateTime m_start = DateTime.Now.ToUniversalTime();
		DateTime? m_end = DateTime.Now.ToUniversalTime();
		string m_login;
		bool m_user_acknowledged;
		string m_data;
		#endregion
		#region ctor
		/// <summary>
		/// These ids, together with Namespace, select this entity's SQL from SqlScripts, as
		/// RetrieveAll and UpdateProgress do.
		/// </summary>
		static prod_task()
		{
            Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 20119809;
			RetrieveSQL = 20120065;
			RetrieveAllSQL = 20120321;
			RetrieveByValAndSQL = 20120322;
			RetrieveByValOrSQL = 20120323;
			UpdateSQL = 20120577;
			DeleteSQL = 20120833;
		}
	
		#endregion
		#region properties
		public override int key_id
		{
			get
			{
				return task_id;
			}
			set
			{
				task_id = value;
			}
		}

		[SqlField]
		public int task_id
		{
			get
			{
				return m_task_id;
			}
			set
			{
				m_task_id = value;
				SetProp("task_id");
			}
		}

		[SqlField]
		public int product_id
		{
			get
			{
				return m_product_id;
			}
			set
			{
				m_product_id = value;
				SetProp("product_id");
			}
		}

		[SqlField]
		public string name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
				SetProp("name");
			}
		}

		[SqlField]
		public string purpose
		{
			get
			{
				return m_purpose;
			}
			set
			{
				m_purpose = value;
				SetProp("purpose");
			}
		}

		[SqlField]
		public string detail
		{
			get
			{
				return m_detail;
			}
			set
			{
				m_detail = value;
				SetProp("detail");
			}
		}

		[SqlField]
		public int task_status_id
		{
			get
			{
				return m_task_status_id;
			}
			set
			{
				m_task_status_id = value;
				SetProp("task_status_id");
			}
		}

		[SqlField]
		public bool cancel_requested
		{
			get
			{
				return m_cancel_requested;
			}
			set
			{
				m_cancel_requested = value;
				SetProp("cancel_requested");
			}
		}

		/// <summary>
		/// Stored as a byte and bound as DbType.Byte, so progress is limited to 0 through 255.
		/// </summary>
		[SqlField]
		public byte progress
		{
			get
			{
				return m_progress;
			}
			set
			{
				m_progress = value;
				SetProp("progress");
			}
		}

		[SqlField]
		public string major_text
		{
			get
			{
				return m_major_text;
			}
			set
			{
				m_major_text = value;
				SetProp("major_text");
			}
		}

		[SqlField]
		public string minor_text
		{
			get
			{
				return m_minor_text;
			}
			set
			{
				m_minor_text = value;
				SetProp("minor_text");
			}
		}

		[SqlField]
		public string result
		{
			get
			{
				return m_result;
			}
			set
			{
				m_result = value;
				SetProp("result");
			}
		}

		[SqlField]
		public DateTime start
		{
			get
			{
				return m_start;
			}
			set
			{
				m_start = value;
				SetProp("start");
			}
		}

		[SqlField]
		public DateTime? end
		{
			get
			{
				return m_end;
			}
			set
			{
				m_end = value;
				SetProp("end");
			}
		}

		[SqlField]
		public string login
		{
			get
			{
				return m_login;
			}
			set
			{
				m_login = value;
				SetProp("login");
			}
		}

		[SqlField]
		public bool user_acknowledged
		{
			get
			{
				return m_user_acknowledged;
			}
			set
			{
				m_user_acknowledged = value;
				SetProp("user_acknowledged");
			}
		}

		[SqlField]
		public string data
		{
			get
			{
				return m_data;
			}
			set
			{
				m_data = value;
				SetProp("data");
			}
		}

		#endregion
		#region methods
		/// <summary>
		/// Gives the same table fingerprint as the other entities: the average of
		/// BINARY_CHECKSUM(*) times 65536, returned as text, or "null" for an empty table.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_task] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object lRes = aTran.Cmd.ExecuteScalar();
			if( System.DBNull.Value == lRes )
				return "null";
			else
				return (string)lRes;

		}

		// Construct an object from values retrieved from the DB
		protected static prod_task ObjectFactory( object[] aValues)
		{
			prod_task lReturnValue = new prod_task();
			// aValues follows the column order 0 to 15 used by BindParams, Marshal and Unmarshal;
			// every cast except those for end and data expects a non-null value of exactly that
			// CLR type, so progress must arrive boxed as a byte, not an int.
			lReturnValue.task_id = (int)aValues[ 0 ];
			lReturnValue.product_id = (int)aValues[ 1 ];
			lReturnValue.name = (string)aValues[ 2 ];
			lReturnValue.purpose = (string)aValues[ 3 ];
			lReturnValue.detail = (string)aValues[ 4 ];
			lReturnValue.task_status_id = (int)aValues[ 5 ];
			lReturnValue.cancel_requested = (bool)aValues[ 6 ];
			lReturnValue.progress = (byte)aValues[ 7 ];
			lReturnValue.major_text = (string)aValues[ 8 ];
			lReturnValue.minor_text = (string)aValues[ 9 ];
			lReturnValue.result = (string)aValues[ 10 ];
			lReturnValue.start = (DateTime)aValues[ 11 ];
			// A NULL end column becomes a null DateTime? instead of failing the cast.
			lReturnValue.end = aValues[ 12 ] != DBNull.Value ? (DateTime?)aValues[ 12 ] : null;
			lReturnValue.login = (string)aValues[ 13 ];
			lReturnValue.user_acknowledged = (bool)aValues[ 14 ];
			// A NULL data column becomes a null string.
			lReturnValue.data = (string)(aValues[ 15 ] == DBNull.Value ? null : aValues[ 15 ]);
			return lReturnValue;
		}

		// Bin incoming parameters to the local data members
		protected static void BindParams( Transaction aTran )
		{

			// The last argument is a size: 128 or 512 characters for the bounded strings, 0 for
			// fixed-size types, and -1 for data, which providers such as SqlClient treat as an
			// unbounded MAX length.
			EntityBase.BindParam( aTran, "@task_id", DbType.Int32, 0);
			EntityBase.BindParam( aTran, "@product_id", DbType.Int32, 0);
			EntityBase.BindParam( aTran, "@name", DbType.String, 128);
			EntityBase.BindParam( aTran, "@purpose", DbType.String, 128);
			EntityBase.BindParam( aTran, "@detail", DbType.String, 512);
			EntityBase.BindParam( aTran, "@task_status_id", DbType.Int32, 0);
			EntityBase.BindParam( aTran, "@cancel_requested", DbType.Boolean, 0);
			EntityBase.BindParam( aTran, "@progress", DbType.Byte, 0);
			EntityBase.BindParam( aTran, "@major_text", DbType.String, 512);
			EntityBase.BindParam( aTran, "@minor_text", DbType.String, 512);
			EntityBase.BindParam( aTran, "@result", DbType.String, 512);
			EntityBase.BindParam( aTran, "@start", DbType.DateTime, 0);
			EntityBase.BindParam( aTran, "@end", DbType.DateTime, 0);
			EntityBase.BindParam( aTran, "@login", DbType.String, 128);
			EntityBase.BindParam( aTran, "@user_acknowledged", DbType.Boolean, 0);
			EntityBase.BindParam( aTran, "@data", DbType.String, -1);
		}

		// Copy from local data members into SQL parameters

		protected override void Marshal( Transaction aTran )
		{
			// Index n here is the n-th parameter bound in BindParams; a new column needs the same
			// position in BindParams, Marshal, Unmarshal and ObjectFactory.
			base.Marshal( aTran, 0, task_id);
			base.Marshal( aTran, 1, product_id);
			base.Marshal( aTran, 2, name);
			base.Marshal( aTran, 3, purpose);
			base.Marshal( aTran, 4, detail);
			base.Marshal( aTran, 5, task_status_id);
			base.Marshal( aTran, 6, cancel_requested);
			base.Marshal( aTran, 7, progress);
			base.Marshal( aTran, 8, major_text);
			base.Marshal( aTran, 9, minor_text);
			base.Marshal( aTran, 10, result);
			base.Marshal( aTran, 11, start);
			base.Marshal( aTran, 12, end);
			base.Marshal( aTran, 13, login);
			base.Marshal( aTran, 14, user_acknowledged);
			base.Marshal( aTran, 15, data);
		}

		// Copy from sql to class members
		protected override void Unmarshal( Transaction aTran )
		{
			base.Unmarshal( aTran, ref m_task_id, 0);
			base.Unmarshal( aTran, ref m_product_id, 1);
			base.Unmarshal( aTran, ref m_name, 2);
			base.Unmarshal( aTran, ref m_purpose, 3);
			base.Unmarshal( aTran, ref m_detail, 4);
			base.Unmarshal( aTran, ref m_task_status_id, 5);
			base.Unmarshal( aTran, ref m_cancel_requested, 6);
			base.Unmarshal( aTran, ref m_progress, 7);
			base.Unmarshal( aTran, ref m_major_text, 8);
			base.Unmarshal( aTran, ref m_minor_text, 9);
			base.Unmarshal( aTran, ref m_result, 10);
			base.Unmarshal( aTran, ref m_start, 11);
			base.Unmarshal( aTran, ref m_end, 12);
			base.Unmarshal( aTran, ref m_login, 13);
			base.Unmarshal( aTran, ref m_user_acknowledged, 14);
			base.Unmarshal( aTran, ref m_data, 15);
		}

 
		/// <summary>
		/// Builds a fresh command from the provider factory, loads the registered retrieve-all
		/// script and lets ExecuteAndConstructArray turn the rows into objects.
		/// </summary>
		public static prod_task[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );	

		}

		#endregion
		#region Extended

		/// <summary>
		/// An empty list selects the all-tasks script; a null list throws at Count.
		/// </summary>
		public static DataTable RetrieveTasksEx( Transaction dal_tran, List<int> idstoquery )
		{
			string cmd = "";
			if( idstoquery.Count == 0 )
			{
				cmd = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_task_all.sql" );
			}
			else
			{
				cmd = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_task.sql" );
				String idselection = "";
				// Each id becomes its own INSERT line, so ids [3, 7] produce INSERT INTO
				// #taskidselection VALUES ('3') followed by VALUES ('7'). The ids come from
				// int.ToString, so only digits and a minus sign reach the SQL, and a duplicate id
				// is inserted twice.
				foreach( int idtoquery in idstoquery )
					idselection += "INSERT INTO #taskidselection VALUES ('" + idtoquery.ToString() + "')" + Environment.NewLine;
				// The script must contain the {IDSELECTIONREPLACEABLE} marker; without it the
				// inserts are dropped and the script runs unchanged.
				cmd = cmd.Replace( "{IDSELECTIONREPLACEABLE}", idselection );
			}

			DbDataAdapter wqda = dal_tran.ProviderFactory.CreateDataAdapter();
			wqda.SelectCommand = dal_tran.CreateCommand();
			wqda.SelectCommand.CommandText = cmd;

			DataTable ret = new DataTable();

			// Fill runs the whole script and loads its result into a new DataTable whose columns
			// come from that result, not from the entity's fields.
			wqda.Fill( ret );

			return ret;
		}

		public bool IsCancelRequested( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_task.is_cancel_requested.sql" );
			aTran.Cmd.CommandType = CommandType.Text;
		
			BindParamValue( aTran, "@task_id", DbType.Int32, 0, key_id );
			BindParam( aTran, "@cancel_requested", DbType.Boolean, 0 );
			DbReliableExecutor.ExecuteNonQuery( aTran );

			return (bool)aTran.Cmd.Parameters[ "@cancel_requested" ].Value;
		}

		/// <summary>
		/// Runs the cancel script for key_id through DbReliableExecutor; the in-memory
		/// cancel_requested field stays as it was.
		/// </summary>
		public void CancelTask( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.prod_task.cancel_task.sql" );
			aTran.Cmd.CommandType = CommandType.Text;
			BindParamValue( aTran, "@task_id", DbType.Int32, 0, key_id );
			DbReliableExecutor.ExecuteNonQuery( aTran );
		}

		/// <summary>
		/// Writes this object's fields with the registered update script, minus the
		/// cancel_requested assignment, so a cancel flag already stored in the row is not
		/// overwritten by this object's copy.
		/// </summary>
		public void UpdateProgress( Transaction aTran )
		{
			Entity<prod_task>.JoinTran( aTran );
			string c = SqlScripts.Singleton.GetSqlScript( Namespace, UpdateSQL );
			// Without RegexOptions.Singleline, '.' does not cross line breaks, so UPDATE, SET, the
			// cancel_requested assignment including its trailing comma, and WHERE must lie on one
			// line of the script, and text outside the match is not kept.
			Regex regexthingy = new Regex(
				 @"(UPDATE.+SET.+)(\[cancel_requested\] = @cancel_requested,)(.+WHERE.+)",
				 RegexOptions.IgnoreCase );
			Match m = regexthingy.Match( c );

			// For example, "UPDATE t SET [a] = @a, [cancel_requested] = @cancel_requested, [b] =
			// @b WHERE [task_id] = @task_id" becomes "UPDATE t SET [a] = @a, [b] = @b WHERE
			// [task_id] = @task_id", with the space before [b] kept.
			string newstring = m.Groups[ 1 ].Value + m.Groups[ 3 ].Value;
			aTran.Cmd.CommandText = newstring;

			base.ExecuteNonQuery( aTran );
		}

		
		/// <summary>
		/// Selects the unacknowledged tasks of one login whose status is FAILED, and sends a null
		/// login as an empty string. If prod_task_status has no FAILED row, the subquery yields
		/// NULL and no task matches; more than one FAILED row makes the subquery raise an error in
		/// SQL Server.
		/// </summary>
		public static DataTable GetFailedTasks( Transaction dal_tran, string login )
		{
			string sql = "select * ";
			sql += "from [dbo].[prod_task] ";
			sql += "where task_status_id = (select task_status_id from prod_task_status where task_status = 'FAILED') ";
			sql += "and login = @login ";
			sql += "and user_acknowledged = 0";

			DbDataAdapter wqda = dal_tran.ProviderFactory.CreateDataAdapter();
			wqda.SelectCommand = dal_tran.CreateCommand();
			wqda.SelectCommand.CommandText = sql;

			DbParameter loginParam = wqda.SelectCommand.CreateParameter();
			loginParam.ParameterName = "@login";
			loginParam.DbType = DbType.String;
			loginParam.Value = login ?? "";
			wqda.SelectCommand.Parameters.Add( loginParam );

			DataTable ret = new DataTable();
			wqda.Fill( ret );

			return ret;
		}
	
		/// <summary>
		/// Same query as GetFailedTasks but without the login filter, so it returns unacknowledged
		/// failed tasks of every login.
		/// </summary>
		public static DataTable GetFailedTasksNoLogin( Transaction dal_tran )
		{
			string sql = "select * ";
			sql += "from [dbo].[prod_task] ";
			sql += "where task_status_id = (select task_status_id from prod_task_status where task_status = 'FAILED') ";
			sql += "and user_acknowledged = 0";

			DbDataAdapter wqda = dal_tran.ProviderFactory.CreateDataAdapter();
			wqda.SelectCommand = dal_tran.CreateCommand();
			wqda.SelectCommand.CommandText = sql;

			DataTable ret = new DataTable();
			wqda.Fill( ret );

			return ret;
		}

		#endregion
	}

}
