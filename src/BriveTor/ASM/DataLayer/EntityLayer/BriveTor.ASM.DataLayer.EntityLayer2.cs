/*
 * Maps rows of the msi_adminexecutesequence table to objects holding two integer ids, the action
 * and condition strings and a nullable integer sequence. The static constructor sets the script
 * ids that RetrieveAll hands to SqlScripts to get its query text. ObjectFactory, BindParams,
 * Marshal and Unmarshal walk the columns in one fixed order, 0 to 4, so any change to the columns
 * has to be made in all four at the same index. Hash returns a checksum string for the whole table
 * from inline SQL.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_adminexecutesequence : Entity<msi_adminexecutesequence>
	{
		private Int32 m_adminexecutesequence_id;
		private Int32 m_application_id;
		private string m_action;
		private string m_condition;
		/// <summary>
		/// Starts as null so that an object built without a value for sequence stands for a NULL
		/// column.
		/// </summary>
		private System.Nullable<Int32> m_sequence = null;


		#region Region: Constructors, Factory and Query management
		/// <summary>
		/// Runs before this class's static methods can execute, so RetrieveAll always finds
		/// RetrieveAllSQL assigned; the numbers are script ids read together with Namespace.
		/// </summary>
		static msi_adminexecutesequence()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 10486017;
			RetrieveSQL = 10486273;
			RetrieveAllSQL = 10486529;
			RetrieveByValAndSQL = 10486530;
			RetrieveByValOrSQL= 10486531;
			UpdateSQL = 10486785;
			DeleteSQL = 10487041;
		}

		public msi_adminexecutesequence()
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
			// Routes the key through the adminexecutesequence_id property, so assigning key_id
			// also calls SetProp.
			get { return adminexecutesequence_id; }
			set { adminexecutesequence_id = value; }
		}
		#endregion	// Key

		#region Region: Properties
		[SqlField]
		public Int32 adminexecutesequence_id
		{
			get { return m_adminexecutesequence_id; }
			// Every setter in this region assigns the field and then calls SetProp with the column
			// name; values loaded by ObjectFactory pass through here.
			set { m_adminexecutesequence_id = value; SetProp("adminexecutesequence_id"); }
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
		/// Each row's BINARY_CHECKSUM is cast to BIGINT and multiplied by 0x10000 before AVG; with
		/// checksums 3 and 4 this averages 196608 and 262144 to 229376, keeping the half that a
		/// plain integer average of 3 and 4 would drop.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string cmdText = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_adminexecutesequence] WITH (nolock)";
			aTran.Cmd.CommandText = cmdText;
			aTran.Cmd.CommandType = CommandType.Text;

			object ret = aTran.Cmd.ExecuteScalar();

			// An empty table gives a NULL average; this returns the text "null", not a null
			// reference.
			if (ret == DBNull.Value)
			{
				return "null";
			}

			return (string)ret;
		}

		/// <summary>
		/// Expects aValues in column order adminexecutesequence_id, application_id, action,
		/// condition, sequence; the two ids are unboxed directly and must be non-null Int32 values.
		/// </summary>
		protected static msi_adminexecutesequence ObjectFactory(object[] aValues)
		{
			msi_adminexecutesequence tmp = new msi_adminexecutesequence();
			tmp.adminexecutesequence_id = (Int32)aValues[0];
			tmp.application_id = (Int32)aValues[1];
			tmp.action = (aValues[2] != DBNull.Value) ? (string)aValues[2] : null;
			tmp.condition = (aValues[3] != DBNull.Value) ? (string)aValues[3] : null;
			// A DBNull sequence becomes an empty Nullable<Int32>; any other value must be a boxed
			// Int32 for the unboxing cast to succeed.
			tmp.sequence = (aValues[4] != DBNull.Value) ? new System.Nullable<Int32>((Int32)aValues[4]) : null;
			return tmp;
		}

		/// <summary>
		/// The Int32 parameters pass size 0; action allows up to 512 characters and condition up to
		/// 4000.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@adminexecutesequence_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@action", System.Data.DbType.String, 512);
			BindParam(aTran, "@condition", System.Data.DbType.String, 4000);
			BindParam(aTran, "@sequence", System.Data.DbType.Int32, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, adminexecutesequence_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, action);
			Marshal(aTran, 3, condition);
			// The nullable sequence is passed as is, so an empty value reaches Marshal as null.
			Marshal(aTran, 4, sequence);
		}

		/// <summary>
		/// Fills the backing fields by ref, bypassing the property setters and therefore SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_adminexecutesequence_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_action, 2);
			Unmarshal(aTran, ref m_condition, 3);
			Unmarshal(aTran, ref m_sequence, 4);
		}


		#endregion	// Getters and setters

		#region Query Retrieve

		/// <summary>
		/// Builds a fresh command on aTran rather than reusing the current one, and binds no
		/// parameters before running the script.
		/// </summary>
		public static msi_adminexecutesequence[] RetrieveAll(Transaction aTran)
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
