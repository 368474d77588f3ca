/*
 * Maps rows of the msi_controlcondition table to objects that pair a dialog and control name with
 * an action and a condition string, under a row id and an application id. The static constructor
 * stores the script ids that RetrieveAll uses to load its query from SqlScripts. Incoming rows
 * pass through ObjectFactory or Unmarshal, and outgoing values through Marshal after BindParams.
 * All of these share positions 0 to 5 in the same order.
 */
using System;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using BriveTor.ASM.DataLayer.BaseLayer;

	[Serializable()]
	public class msi_controlcondition : Entity<msi_controlcondition>
	{
		static msi_controlcondition()
		{
			Entity<msi_controlcondition>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_controlcondition>.CreateSQL = 12189953;
			Entity<msi_controlcondition>.RetrieveSQL = 12190209;
			Entity<msi_controlcondition>.RetrieveAllSQL = 12190465;
			Entity<msi_controlcondition>.RetrieveByValAndSQL = 12190466;
			Entity<msi_controlcondition>.RetrieveByValOrSQL = 12190467;
			Entity<msi_controlcondition>.UpdateSQL = 12190721;
			Entity<msi_controlcondition>.DeleteSQL = 12190977;
		}

		/// <summary>
		/// controlcondition_id serves as the base-class key. Assigning key_id marks that column
		/// through SetProp.
		/// </summary>
		public override int key_id { get { return controlcondition_id; } set { controlcondition_id = value; } }

		#region Entity Properties
		private int m_controlcondition_id;
		[SqlField] public int controlcondition_id { get { return m_controlcondition_id; } set { m_controlcondition_id = value; SetProp("controlcondition_id"); } }

		private int m_application_id;
		[SqlField] public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }

		private string m_dialog_;
		[SqlField] public string dialog_ { get { return m_dialog_; } set { m_dialog_ = value; SetProp("dialog_"); } }

		private string m_control_;
		[SqlField] public string control_ { get { return m_control_; } set { m_control_ = value; SetProp("control_"); } }

		private string m_action;
		[SqlField] public string action { get { return m_action; } set { m_action = value; SetProp("action"); } }

		private string m_condition;
		[SqlField] public string condition { get { return m_condition; } set { m_condition = value; SetProp("condition"); } }
		#endregion
		
		#region Construction
		public msi_controlcondition()
		{
		}
		#endregion
	
		#region Table Hash
		/// <summary>
		/// The query returns the same kind of scaled average checksum as the other entity classes,
		/// here over msi_controlcondition. An all-empty table returns "null" instead of a number.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			string cmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_controlcondition] WITH (nolock)";
			aTran.Cmd.CommandText = cmd;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			Object ret = aTran.Cmd.ExecuteScalar();
			if (System.DBNull.Value == ret)
				return "null";
			return (string) ret;
		}
		#endregion
	
		#region Construct Object from data row
		/// <summary>
		/// Only controlcondition_id and application_id are cast without a DBNull check, so a NULL
		/// in either throws. The four strings map DBNull to null.
		/// </summary>
		protected static new msi_controlcondition ObjectFactory(object[] aValues)
		{
			msi_controlcondition rec = new msi_controlcondition();
			rec.controlcondition_id = (int) aValues[0];
			rec.application_id = (int) aValues[1];
			rec.dialog_ = (aValues[2] == System.DBNull.Value) ? null : (string) aValues[2];
			rec.control_ = (aValues[3] == System.DBNull.Value) ? null : (string) aValues[3];
			rec.action = (aValues[4] == System.DBNull.Value) ? null : (string) aValues[4];
			rec.condition = (aValues[5] == System.DBNull.Value) ? null : (string) aValues[5];
			return rec;
		}
		#endregion
	
		#region Parameter Binding
		/// <summary>
		/// condition is allowed 4000 characters, while the other three strings here are given 512.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			BindParam(aTran, "@controlcondition_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32, 0);
			BindParam(aTran, "@dialog_", System.Data.DbType.String, 512);
			BindParam(aTran, "@control_", System.Data.DbType.String, 512);
			BindParam(aTran, "@action", System.Data.DbType.String, 512);
			BindParam(aTran, "@condition", System.Data.DbType.String, 4000);
		}
		#endregion
	
		#region Data Marshaling
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal( aTran, 0, controlcondition_id);
			base.Marshal( aTran, 1, application_id);
			base.Marshal( aTran, 2, dialog_);
			base.Marshal( aTran, 3, control_);
			base.Marshal( aTran, 4, action);
			base.Marshal( aTran, 5, condition);
		}
		#endregion
	
		#region Data UnMarshaling
		/// <summary>
		/// Each out argument fills a backing field directly at the position given.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal( aTran, out m_controlcondition_id, 0);
			base.Unmarshal( aTran, out m_application_id, 1);
			base.Unmarshal( aTran, out m_dialog_, 2);
			base.Unmarshal( aTran, out m_control_, 3);
			base.Unmarshal( aTran, out m_action, 4);
			base.Unmarshal( aTran, out m_condition, 5);
		}
		#endregion
	
		#region Application dependent methods
		/// <summary>
		/// The query text comes from the RetrieveAllSQL script id set in the static constructor,
		/// and ExecuteAndConstructArray runs the command that this method leaves in aTran.Cmd.
		/// </summary>
		public static msi_controlcondition[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			
			return ExecuteAndConstructArray(aTran);
		}
		
		#endregion // Application dependent methods
	
	}
}
