/*
 * Maps rows of asm_policy_implementation, an integer id and a name, between the database and
 * objects through the Entity base class. The static constructor registers the script keys that
 * RetrieveAll looks up. ObjectFactory and Unmarshal read columns 0 and 1, while BindParams and
 * Marshal send them in that same order. Hash returns a checksum-based fingerprint of the table as
 * text, or "null" when the table has no rows.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Security.Cryptography;

	using BriveTor.ASM.DataLayer.BaseLayer;

	[Serializable]
	public class asm_policy_implementation: BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_policy_implementation>
	{	
		/// <summary>
		/// Runs once per type before first use, so RetrieveAllSQL is set before RetrieveAll reads
		/// it.
		/// </summary>
		static asm_policy_implementation()
		{
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;

			CreateSQL = 4129025;
			RetrieveSQL = 4129281;
			RetrieveAllSQL = 4129537;
			RetrieveByValAndSQL = 4129538;
			RetrieveByValOrSQL = 4129539;
			UpdateSQL = 4129793;
			DeleteSQL = 4130049;
	}

		public override int key_id
		{
			get
			{
				return policy_implementation_id;
			}
			set
			{
				this.policy_implementation_id = (int) value;
			}
		}

		private int m_policy_implementation_id;
		[SqlField]
		public int policy_implementation_id
		{
			get	{ return m_policy_implementation_id; }
			set 
			{ 
				m_policy_implementation_id = value;
				SetProp("policy_implementation_id");
			}
		}
		
		private string m_name;
		[SqlField]
		public string name
		{
			get	{ return m_name; }
			set 
			{ 
				m_name = value;
				SetProp("name");
			}
		}
		
		public asm_policy_implementation()
		{
		}

		public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.CreateCommand();
			// Each row's checksum is cast to BIGINT before scaling by 0x10000, which keeps the
			// product clear of int overflow before AVG runs.
			string hashSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_policy_implementation] WITH (nolock)";
			aTran.Cmd.CommandText = hashSQL;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if (!(System.DBNull.Value == obj))
            {
				return (string) obj;
            }
			return "null"; 

		}

		protected static asm_policy_implementation ObjectFactory(object[] aValues)
		{
 			asm_policy_implementation o = new asm_policy_implementation();
			o.policy_implementation_id = (int)aValues[0];
			o.name = (string)aValues[1];
			return o;
		}

		protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			BindParam(aTran, "@policy_implementation_id", System.Data.DbType.Int32, 0); 
			// The name parameter is sized at 128 here, half the 256 used for the name columns of
			// the policy group classes.
			BindParam(aTran, "@name", System.Data.DbType.String, 128); 
		}

		protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			Marshal(aTran, 0, policy_implementation_id);
			Marshal(aTran, 1, name);
		}

		protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			Unmarshal(aTran, ref m_policy_implementation_id, 0);
			Unmarshal(aTran, ref m_name, 1);
		}

		public static asm_policy_implementation[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// Replaces aTran.Cmd with a new command from the provider factory, so no command left
			// on the transaction is reused.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(asm_policy_implementation.Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		} 
	}
}
