/*
 * Maps rows of asm_policy_group_type, an id and a name, to objects and back for the Entity base
 * class. The static script keys feed RetrieveAll. ObjectFactory and Unmarshal read columns by
 * positions 0 and 1, and BindParams and Marshal write them in that same order. Hash returns a
 * checksum-based fingerprint of the table as text.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
	using System;
	using System.Data;
	using System.Security.Cryptography;

	using BriveTor.ASM.DataLayer.BaseLayer;

	[Serializable]
	public class asm_policy_group_type: BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_policy_group_type>
	{	
		static asm_policy_group_type()
		{
			Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;

			CreateSQL = 4063489;
			RetrieveSQL = 4063745;
			RetrieveAllSQL = 4064001;
			RetrieveByValAndSQL = 4064002;
			RetrieveByValOrSQL = 4064003;
			UpdateSQL = 4064257;
			DeleteSQL = 4064513;
	}

		/// <summary>
		/// Lets the base class read and write policy_group_type_id as its generic key; assignment
		/// goes through the property setter and so through SetProp.
		/// </summary>
		public override int key_id
		{
			get
			{
				return policy_group_type_id;
			}
			set
			{
				this.policy_group_type_id = (int) value;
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
		
		public asm_policy_group_type()
		{
		}

		public static string Hash(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.CreateCommand();
			// Returns "null" when the table is empty, because AVG of no rows is NULL and the
			// DBNull check below catches it.
			string hashSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_policy_group_type] WITH (nolock)";
			aTran.Cmd.CommandText = hashSQL;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if (!(System.DBNull.Value == obj))
            {
				return (string) obj;
            }
			return "null"; 

		}

		protected static asm_policy_group_type ObjectFactory(object[] aValues)
		{
 			asm_policy_group_type o = new asm_policy_group_type();
			// Both casts throw on DBNull, so neither column may be NULL in the values handed in.
			o.policy_group_type_id = (int)aValues[0];
			o.name = (string)aValues[1];
			return o;
		}

		protected static void BindParams(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// Parameter order matches the indexes used by Marshal; name is sized at 256
			// characters.
			BindParam(aTran, "@policy_group_type_id", System.Data.DbType.Int32, 0); 
			BindParam(aTran, "@name", System.Data.DbType.String, 256); 
		}

		protected override void Marshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			Marshal(aTran, 0, policy_group_type_id);
			Marshal(aTran, 1, name);
		}

		protected override void Unmarshal(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			// Fills the fields by ref without going through the setters, so SetProp is not called
			// here.
			Unmarshal(aTran, ref m_policy_group_type_id, 0);
			Unmarshal(aTran, ref m_name, 1);
		}

		public static asm_policy_group_type[] RetrieveAll(BriveTor.ASM.DataLayer.BaseLayer.Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.Singleton.GetSqlScript(asm_policy_group_type.Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		} 
	}
}
