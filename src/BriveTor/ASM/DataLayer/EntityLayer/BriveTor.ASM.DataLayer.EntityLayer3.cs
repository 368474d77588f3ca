/*
 * Maps rows of the msi_adminuisequence table to objects holding two integer ids, action and
 * condition strings and a nullable integer sequence. The static constructor fixes the script ids
 * that RetrieveAll uses to load its query from SqlScripts. The column order 0 to 4 is shared by
 * ObjectFactory, BindParams, Marshal and Unmarshal, so adding or removing a column means editing
 * all four at the same position. Hash builds its own SQL to produce a checksum string over every
 * row.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_adminuisequence : Entity<msi_adminuisequence>
	{
		private Int32 m_adminuisequence_id;
		private Int32 m_application_id;
		private string m_action;
		private string m_condition;
		/// <summary>
		/// A null default means a new object carries a NULL sequence until one is assigned.
		/// </summary>
		private System.Nullable<Int32> m_sequence = null;


		#region Region: Constructors, Factory and Query management
		/// <summary>
		/// Guaranteed to run before any static member of the class is used, so RetrieveAll sees
		/// RetrieveAllSQL already set; each number is a script id paired with Namespace.
		/// </summary>
		static msi_adminuisequence()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 10551553;
			RetrieveSQL = 10551809;
			RetrieveAllSQL = 10552065;
			RetrieveByValAndSQL = 10552066;
			RetrieveByValOrSQL= 10552067;
			UpdateSQL = 10552321;
			DeleteSQL = 10552577;
		}

		public msi_adminuisequence()
		{
		}
		#endregion	// Query management
	  
		#region Region: Key
		/// <summary>
		/// Note: Key values on a single key case are signed, because MS SQL doesn't support unsigned
		/// SqlDbType. They are also 32 bit so that ASP.NET databinding doesn't crash on
		/// a 64 bit value.
		/// </summary>
		public override int key_id
		{
			// The key is adminuisequence_id, set through its property so the change is recorded by
			// SetProp.
			get { return adminuisequence_id; }
			set { adminuisequence_id = value; }
		}
		#endregion	// Key

		#region Region: Properties
		[SqlField]
		public Int32 adminuisequence_id
		{
			get { return m_adminuisequence_id; }
			// These setters all store the value and then call SetProp with the matching column
			// name.
			set { m_adminuisequence_id = value; SetProp("adminuisequence_id"); }
		}

		[SqlField]
		public Int32 application_id
		{
			get { return m_application_id; }
			set { m_application_id = value; SetProp("application_id"); }
		}

		[SqlField]
		public string action
		{
			get { return m_action; }
			set { m_action = value; SetProp("action"); }
		}

		[SqlField]
		public string condition
		{
			get { return m_condition; }
			set { m_condition = value; SetProp("condition"); }
		}

		[SqlField]
		public System.Nullable<Int32> sequence
		{
			get { return m_sequence; }
			set { m_sequence = value; SetProp("sequence"); }
		}
		#endregion	// Properties

		#region Region: Getters, Updaters and Setters
		/// <summary>
		/// Multiplying each row's BIGINT checksum by 0x10000 before AVG keeps precision that the
		/// integer average would lose: checksums 5 and 6 become 327680 and 393216, averaging 360448
		/// rather than a truncated 5.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string cmdText = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_adminuisequence] WITH (nolock)";
			aTran.Cmd.CommandText = cmdText;
			aTran.Cmd.CommandType = CommandType.Text;

			object ret = aTran.Cmd.ExecuteScalar();

			// With no rows AVG returns NULL, seen here as DBNull, and the caller receives the
			// string "null".
			if (ret == DBNull.Value)
			{
				return "null";
			}

			return (string)ret;
		}

		/// <summary>
		/// The array must follow the column order adminuisequence_id, application_id, action,
		/// condition, sequence; the ids are cast without a DBNull check, so those columns must not
		/// be NULL.
		/// </summary>
		protected static msi_adminuisequence ObjectFactory(object[] aValues)
		{
			msi_adminuisequence tmp = new msi_adminuisequence();
			tmp.adminuisequence_id = (Int32)aValues[0];
			tmp.application_id = (Int32)aValues[1];
			tmp.action = (aValues[2] != DBNull.Value) ? (string)aValues[2] : null;
			tmp.condition = (aValues[3] != DBNull.Value) ? (string)aValues[3] : null;
			// DBNull maps to an empty Nullable<Int32>; other values are unboxed as Int32.
			tmp.sequence = (aValues[4] != DBNull.Value) ? new System.Nullable<Int32>((Int32)aValues[4]) : null;
			return tmp;
		}

		/// <summary>
		/// Fixed-width Int32 parameters take size 0; action is capped at 512 characters and
		/// condition at 4000.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@adminuisequence_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@action", System.Data.DbType.String, 512);
			BindParam(aTran, "@condition", System.Data.DbType.String, 4000);
			BindParam(aTran, "@sequence", System.Data.DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, adminuisequence_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, action);
			Marshal(aTran, 3, condition);
			Marshal(aTran, 4, sequence);
		}

		/// <summary>
		/// Assigns the fields by ref, so values read back here skip the setters and SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_adminuisequence_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_action, 2);
			Unmarshal(aTran, ref m_condition, 3);
			Unmarshal(aTran, ref m_sequence, 4);
		}


		#endregion	// Getters and setters

		#region Query Retrieve

		/// <summary>
		/// Replaces aTran.Cmd with a new provider command and binds no parameters, so the script
		/// must need none.
		/// </summary>
		public static msi_adminuisequence[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			// Execute and construct an array of objects
			return ExecuteAndConstructArray(aTran);
		}
		#endregion	// Query Retrieve        
	}
}
