/*
 * Maps rows of the msi_actiontext table to objects with five columns: two integer ids and three
 * strings. The static constructor sets the script ids that RetrieveAll uses to fetch its SQL text
 * from SqlScripts. ObjectFactory, BindParams, Marshal and Unmarshal all use the same column order,
 * 0 to 4, so a new column has to be added to each of them at the same position. Hash computes a
 * checksum string over the whole table with inline SQL instead of a script id.
 */
using System;
using System.Data;
using System.Data.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_actiontext : Entity<msi_actiontext>
	{
		private Int32 m_actiontext_id;
		private Int32 m_application_id;
		private string m_action;
		private string m_description;
		private string m_template;


		#region Region: Constructors, Factory and Query management
		/// <summary>
		/// Runs before any static member of this class is touched, so RetrieveAll never reads
		/// RetrieveAllSQL before it is set; the numbers are ids looked up together with Namespace
		/// and are used as they stand.
		/// </summary>
		static msi_actiontext()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 10420481;
			RetrieveSQL = 10420737;
			RetrieveAllSQL = 10420993;
			RetrieveByValAndSQL = 10420994;
			RetrieveByValOrSQL= 10420995;
			UpdateSQL = 10421249;
			DeleteSQL = 10421505;
		}

		public msi_actiontext()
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
			// The key maps onto the actiontext_id property rather than the field, so setting
			// key_id also goes through SetProp.
			get { return actiontext_id; }
			set { actiontext_id = value; }
		}
		#endregion	// Key

		#region Region: Properties
		[SqlField]
		public Int32 actiontext_id
		{
			get { return m_actiontext_id; }
			// Each property setter stores the value and then calls SetProp with the column name;
			// ObjectFactory assigns through these setters.
			set { m_actiontext_id = value; SetProp("actiontext_id"); }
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
		public string description
		{
			get { return m_description; }
			set { m_description = value; SetProp("description"); }
		}

		[SqlField]
		public string template
		{
			get { return m_template; }
			set { m_template = value; SetProp("template"); }
		}
		#endregion	// Properties

		#region Region: Getters, Updaters and Setters
		/// <summary>
		/// Scales every row's BINARY_CHECKSUM by 0x10000 before averaging so the integer average
		/// keeps more detail: rows with checksums 1 and 2 become 65536 and 131072 and average
		/// 98304, where averaging 1 and 2 directly would truncate to 1. The BIGINT cast gives room
		/// for the scaled value, which can exceed the int range.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string cmdText = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_actiontext] WITH (nolock)";
			aTran.Cmd.CommandText = cmdText;
			aTran.Cmd.CommandType = CommandType.Text;

			object ret = aTran.Cmd.ExecuteScalar();

			// AVG over an empty table yields SQL NULL, which arrives as DBNull; the method then
			// returns the four-letter string "null", not a null reference.
			if (ret == DBNull.Value)
			{
				return "null";
			}

			return (string)ret;
		}

		/// <summary>
		/// Reads values by position, so aValues must hold columns in the order actiontext_id,
		/// application_id, action, description, template; the two ids are unboxed without a DBNull
		/// check and must be non-null Int32 values.
		/// </summary>
		protected static msi_actiontext ObjectFactory(object[] aValues)
		{
			msi_actiontext tmp = new msi_actiontext();
			tmp.actiontext_id = (Int32)aValues[0];
			tmp.application_id = (Int32)aValues[1];
			// Nullable text columns turn DBNull into a C# null.
			tmp.action = (aValues[2] != DBNull.Value) ? (string)aValues[2] : null;
			tmp.description = (aValues[3] != DBNull.Value) ? (string)aValues[3] : null;
			tmp.template = (aValues[4] != DBNull.Value) ? (string)aValues[4] : null;
			return tmp;
		}

		/// <summary>
		/// Size 0 is passed for the fixed-width Int32 parameters; action is limited to 512
		/// characters, while description and template get Int32.MaxValue.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@actiontext_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@action", System.Data.DbType.String, 512);
			BindParam(aTran, "@description", System.Data.DbType.String, Int32.MaxValue);
			BindParam(aTran, "@template", System.Data.DbType.String, Int32.MaxValue);
		}

		/// <summary>
		/// The index passed to each Marshal call matches the parameter order in BindParams.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, actiontext_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, action);
			Marshal(aTran, 3, description);
			Marshal(aTran, 4, template);
		}

		/// <summary>
		/// Writes straight into the backing fields by ref, so, unlike ObjectFactory, it does not
		/// call SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_actiontext_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_action, 2);
			Unmarshal(aTran, ref m_description, 3);
			Unmarshal(aTran, ref m_template, 4);
		}


		#endregion	// Getters and setters

		#region Query Retrieve

		/// <summary>
		/// Replaces aTran.Cmd with a new command from the provider factory and binds no parameters,
		/// so the script text must be a plain query over the whole table.
		/// </summary>
		public static msi_actiontext[] RetrieveAll(Transaction aTran)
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
