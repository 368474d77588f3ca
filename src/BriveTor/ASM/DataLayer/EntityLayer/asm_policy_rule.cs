/*
 * Maps rows of asm_policy_rule, eight columns made up of six ints and two identifier strings,
 * between the database and objects through the Entity base class. The static constructor sets the
 * script keys that RetrieveAll passes, along with Namespace, to SqlScripts. ObjectFactory,
 * BindParams, Marshal and Unmarshal all share column positions 0 to 7, so adding or moving a
 * column means changing all four in step. Hash reduces the table to an averaged checksum string.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Security.Cryptography;

	using BriveTor.ASM.DataLayer.BaseLayer;

	[Serializable]
	public class asm_policy_rule: BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_policy_rule>
	{	
		/// <summary>
		/// RetrieveAll reads the RetrieveAllSQL value set here; the runtime runs a static
		/// constructor before the type's first use, so the key is in place by then.
		/// </summary>
		static asm_policy_rule()
		{
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;

			CreateSQL = 4194561;
			RetrieveSQL = 4194817;
			RetrieveAllSQL = 4195073;
			RetrieveByValAndSQL = 4195074;
			RetrieveByValOrSQL = 4195075;
			UpdateSQL = 4195329;
			DeleteSQL = 4195585;
	}

		/// <summary>
		/// key_id is the base class's view of the primary id; setting it runs the policy_rule_id
		/// setter and so calls SetProp.
		/// </summary>
		public override int key_id
		{
			get
			{
				return policy_rule_id;
			}
			set
			{
				this.policy_rule_id = (int) value;
			}
		}

		private int m_policy_rule_id;
		[SqlField]
		public int policy_rule_id
		{
			get	{ return m_policy_rule_id; }
			set 
			{ 
				m_policy_rule_id = value;
				SetProp("policy_rule_id");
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
		
		private string m_rule_identifier;
		[SqlField]
		public string rule_identifier
		{
			get	{ return m_rule_identifier; }
			set 
			{ 
				m_rule_identifier = value;
				SetProp("rule_identifier");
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
		
		private int m_rule_rag;
		[SqlField]
		public int rule_rag
		{
			get	{ return m_rule_rag; }
			set 
			{ 
				m_rule_rag = value;
				SetProp("rule_rag");
			}
		}
		
		private int m_complex_red;
		[SqlField]
		public int complex_red
		{
			get	{ return m_complex_red; }
			set 
			{ 
				m_complex_red = value;
				SetProp("complex_red");
			}
		}
		
		private int m_complex_amber;
		[SqlField]
		public int complex_amber
		{
			get	{ return m_complex_amber; }
			set 
			{ 
				m_complex_amber = value;
				SetProp("complex_amber");
			}
		}
		
		public asm_policy_rule()
		{
		}

		public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.CreateCommand();
			// The query returns one scalar: the average of every row's BINARY_CHECKSUM scaled by
			// 0x10000, cast to NVARCHAR(32). A change in one row's checksum usually moves the
			// average, though different contents can yield the same value. An empty table gives
			// NULL and therefore "null".
			string hashSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_policy_rule] WITH (nolock)";
			aTran.Cmd.CommandText = hashSQL;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if (!(System.DBNull.Value == obj))
            {
				return (string) obj;
            }
			return "null"; 

		}

		protected static asm_policy_rule ObjectFactory(object[] aValues)
		{
 			asm_policy_rule o = new asm_policy_rule();
			// Indexes 0 to 7 must match the column order of the values passed in. Every value is
			// cast directly, so a DBNull in any position, including the two strings, throws
			// InvalidCastException.
			o.policy_rule_id = (int)aValues[0];
			o.policy_id = (int)aValues[1];
			o.rule_group_identifier = (string)aValues[2];
			o.rule_identifier = (string)aValues[3];
			o.policy_implementation_id = (int)aValues[4];
			o.rule_rag = (int)aValues[5];
			o.complex_red = (int)aValues[6];
			o.complex_amber = (int)aValues[7];
			return o;
		}

		protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// The six Int32 parameters pass size 0, and the two identifier strings are capped at
			// 128. Names and order mirror the Marshal indexes.
			BindParam(aTran, "@policy_rule_id", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@policy_id", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@rule_group_identifier", System.Data.DbType.String, 128); 
			BindParam(aTran, "@rule_identifier", System.Data.DbType.String, 128); 
			BindParam(aTran, "@policy_implementation_id", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@rule_rag", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@complex_red", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@complex_amber", System.Data.DbType.Int32, 0); 
		}

		protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			Marshal(aTran, 0, policy_rule_id);
			Marshal(aTran, 1, policy_id);
			Marshal(aTran, 2, rule_group_identifier);
			Marshal(aTran, 3, rule_identifier);
			Marshal(aTran, 4, policy_implementation_id);
			Marshal(aTran, 5, rule_rag);
			Marshal(aTran, 6, complex_red);
			Marshal(aTran, 7, complex_amber);
		}

		protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// The ref writes go to the m_ fields directly and skip the setters, so no SetProp
			// fires while loading.
			Unmarshal(aTran, ref m_policy_rule_id, 0);
			Unmarshal(aTran, ref m_policy_id, 1);
			Unmarshal(aTran, ref m_rule_group_identifier, 2);
			Unmarshal(aTran, ref m_rule_identifier, 3);
			Unmarshal(aTran, ref m_policy_implementation_id, 4);
			Unmarshal(aTran, ref m_rule_rag, 5);
			Unmarshal(aTran, ref m_complex_red, 6);
			Unmarshal(aTran, ref m_complex_amber, 7);
		}

		public static asm_policy_rule[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// Builds a fresh command, fetches the select text keyed by Namespace and
			// RetrieveAllSQL, and lets ExecuteAndConstructArray turn the rows into the returned
			// array.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(asm_policy_rule.Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		} 
	}
}
