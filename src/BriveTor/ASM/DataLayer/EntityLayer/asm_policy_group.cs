/*
 * Maps rows of the asm_policy_group table to objects and back for the Entity base class. The
 * static constructor registers the script keys that RetrieveAll resolves through SqlScripts.
 * ObjectFactory builds an instance from a positional value array, while BindParams, Marshal and
 * Unmarshal move the four columns between the object and the transaction's command using the same
 * index order. Hash reduces the table's contents to a single fingerprint string.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Security.Cryptography;

	using BriveTor.ASM.DataLayer.BaseLayer;

	[Serializable]
	public class asm_policy_group: BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_policy_group>
	{	
		/// <summary>
		/// Runs once before the type is first used, so RetrieveAllSQL is set before any RetrieveAll
		/// call reads it.
		/// </summary>
		static asm_policy_group()
		{
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;

			CreateSQL = 3997953;
			RetrieveSQL = 3998209;
			RetrieveAllSQL = 3998465;
			RetrieveByValAndSQL = 3998466;
			RetrieveByValOrSQL = 3998467;
			UpdateSQL = 3998721;
			DeleteSQL = 3998977;
	}

		/// <summary>
		/// Exposes policy_group_id as the generic key; the setter goes through the property, so
		/// SetProp is raised just as for a direct assignment.
		/// </summary>
		public override int key_id
		{
			get
			{
				return policy_group_id;
			}
			set
			{
				this.policy_group_id = (int) value;
			}
		}

		private int m_policy_group_id;
		[SqlField]
		public int policy_group_id
		{
			get	{ return m_policy_group_id; }
			set 
			{ 
				m_policy_group_id = value;
				SetProp("policy_group_id");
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
		
		private string m_description;
		[SqlField]
		public string description
		{
			get	{ return m_description; }
			set 
			{ 
				m_description = value;
				SetProp("description");
			}
		}
		
		private int m_policy_group_type_id;
		[SqlField]
		public int policy_group_type_id
		{
			get	{ return m_policy_group_type_id; }
			set 
			{ 
				m_policy_group_type_id = value;
				SetProp("policy_group_type_id");
			}
		}
		
		public asm_policy_group()
		{
		}

		public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.CreateCommand();
			// Each row's BINARY_CHECKSUM is widened to BIGINT before scaling by 0x10000, so the
			// product cannot overflow int before it is averaged. AVG over an empty table yields
			// NULL, which becomes "null" below. Rows are read WITH (nolock), without taking shared
			// locks.
			string hashSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_policy_group] WITH (nolock)";
			aTran.Cmd.CommandText = hashSQL;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if (!(System.DBNull.Value == obj))
            {
				return (string) obj;
            }
			return "null"; 

		}

		protected static asm_policy_group ObjectFactory(object[] aValues)
		{
 			asm_policy_group o = new asm_policy_group();
			// Positions 0 to 3 follow the column order. A DBNull in any of them makes the cast
			// throw, since neither int nor string accepts DBNull. Each assignment runs the setter
			// and so calls SetProp.
			o.policy_group_id = (int)aValues[0];
			o.name = (string)aValues[1];
			o.description = (string)aValues[2];
			o.policy_group_type_id = (int)aValues[3];
			return o;
		}

		protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			BindParam(aTran, "@policy_group_id", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@name", System.Data.DbType.String, 256); 
			BindParam(aTran, "@description", System.Data.DbType.String, 512); 
			BindParam(aTran, "@policy_group_type_id", System.Data.DbType.Int32, 0); 
		}

		protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			Marshal(aTran, 0, policy_group_id);
			Marshal(aTran, 1, name);
			Marshal(aTran, 2, description);
			Marshal(aTran, 3, policy_group_type_id);
		}

		protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// Writes straight into the backing fields by ref, so, unlike ObjectFactory, it makes
			// no SetProp calls.
			Unmarshal(aTran, ref m_policy_group_id, 0);
			Unmarshal(aTran, ref m_name, 1);
			Unmarshal(aTran, ref m_description, 2);
			Unmarshal(aTran, ref m_policy_group_type_id, 3);
		}

		public static asm_policy_group[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(asm_policy_group.Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		} 
	}
}
