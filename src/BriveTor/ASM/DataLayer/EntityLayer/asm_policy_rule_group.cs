/*
 * Maps rows of asm_policy_rule_group between the database and objects through the Entity base
 * class. Unlike the other entity classes here, its policy_implementation_id column is nullable. It
 * is held as int?, ObjectFactory turns a DBNull at position 3 into null, and the nullable value
 * flows through Marshal and Unmarshal. Otherwise the script keys, column positions 0 to 3 and the
 * Hash fingerprint follow the same pattern as the rest.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Security.Cryptography;

	using BriveTor.ASM.DataLayer.BaseLayer;

	[Serializable]
	public class asm_policy_rule_group: BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_policy_rule_group>
	{	
		static asm_policy_rule_group()
		{
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;

			CreateSQL = 4260097;
			RetrieveSQL = 4260353;
			RetrieveAllSQL = 4260609;
			RetrieveByValAndSQL = 4260610;
			RetrieveByValOrSQL = 4260611;
			UpdateSQL = 4260865;
			DeleteSQL = 4261121;
	}

		/// <summary>
		/// Exposes policy_rule_group_id as the base class's key; the setter goes through the
		/// property, so SetProp is raised.
		/// </summary>
		public override int key_id
		{
			get
			{
				return policy_rule_group_id;
			}
			set
			{
				this.policy_rule_group_id = (int) value;
			}
		}

		private int m_policy_rule_group_id;
		[SqlField]
		public int policy_rule_group_id
		{
			get	{ return m_policy_rule_group_id; }
			set 
			{ 
				m_policy_rule_group_id = value;
				SetProp("policy_rule_group_id");
			}
		}
		
		private int m_policy_id;
		[SqlField]
		public int policy_id
		{
			get	{ return m_policy_id; }
			set 
			{ 
				m_policy_id = value;
				SetProp("policy_id");
			}
		}
		
		private string m_rule_group_identifier;
		[SqlField]
		public string rule_group_identifier
		{
			get	{ return m_rule_group_identifier; }
			set 
			{ 
				m_rule_group_identifier = value;
				SetProp("rule_group_identifier");
			}
		}
		
		/// <summary>
		/// Starts as null, so a new object has no implementation id until one is assigned.
		/// </summary>
		private int? m_policy_implementation_id = default(int?);
		[SqlField]
		public int? policy_implementation_id
		{
			get	{ return m_policy_implementation_id; }
			set 
			{ 
				m_policy_implementation_id = value;
				SetProp("policy_implementation_id");
			}
		}
		
		public asm_policy_rule_group()
		{
		}

		public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.CreateCommand();
			// AVG of no rows is NULL, so ExecuteScalar returns DBNull. That maps to the literal
			// string "null", not a null reference.
			string hashSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_policy_rule_group] WITH (nolock)";
			aTran.Cmd.CommandText = hashSQL;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if (!(System.DBNull.Value == obj))
            {
				return (string) obj;
            }
			return "null"; 

		}

		protected static asm_policy_rule_group ObjectFactory(object[] aValues)
		{
 			asm_policy_rule_group o = new asm_policy_rule_group();
			// Positions 0 to 2 are cast directly and throw on DBNull; only position 3 is checked.
			// For example, a DBNull there gives policy_implementation_id = null, while a 7 gives
			// 7.
			o.policy_rule_group_id = (int)aValues[0];
			o.policy_id = (int)aValues[1];
			o.rule_group_identifier = (string)aValues[2];
			o.policy_implementation_id = (aValues[3] != System.DBNull.Value) ? (int?)aValues[3] : default(int?);
			return o;
		}

		protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			BindParam(aTran, "@policy_rule_group_id", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@policy_id", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@rule_group_identifier", System.Data.DbType.String, 128); 
			// Bound as Int32 like the other ids even though the property may be null; what Marshal
			// sends for a null is decided in the base class.
			BindParam(aTran, "@policy_implementation_id", System.Data.DbType.Int32, 0); 
		}

		protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			Marshal(aTran, 0, policy_rule_group_id);
			Marshal(aTran, 1, policy_id);
			Marshal(aTran, 2, rule_group_identifier);
			Marshal(aTran, 3, policy_implementation_id);
		}

		protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			Unmarshal(aTran, ref m_policy_rule_group_id, 0);
			Unmarshal(aTran, ref m_policy_id, 1);
			Unmarshal(aTran, ref m_rule_group_identifier, 2);
			Unmarshal(aTran, ref m_policy_implementation_id, 3);
		}

		public static asm_policy_rule_group[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// Replaces aTran.Cmd with a new provider command before setting its text;
			// ExecuteAndConstructArray then builds the array from the results.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(asm_policy_rule_group.Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		} 
	}
}
