/*
 * Maps rows of asm_rule_group_globalization, each tying a rule group id and a locale number to a
 * name and description, to objects and back. Setters record changes through SetProp.
 * ObjectFactory, BindParams, Marshal and Unmarshal share one column order, from
 * rule_group_globalization_id at 0 to name at 4. CreateGroup inserts a row and returns its id, and
 * UpdateGroup compares against a previously read DataRow and writes only when the text has
 * changed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class asm_rule_group_globalization : Entity< asm_rule_group_globalization >
	{
		private int m_rule_group_globalization_id;
	
		private int m_rule_group_id;
	
		private int m_locale;
	
		private string m_description;
	
		private string m_name;
	
		/// <summary>
		/// Each number is a script identifier looked up with Namespace, as RetrieveAll does with
		/// RetrieveAllSQL.
		/// </summary>
		static asm_rule_group_globalization()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 23986433;
			RetrieveSQL = 23986689;
			RetrieveAllSQL = 23986945;
			RetrieveByValAndSQL = 23986946;
			RetrieveByValOrSQL = 23986947;
			UpdateSQL = 23987201;
			DeleteSQL = 23987457;
		}

		public override int key_id
		{
			get { return rule_group_globalization_id; }
			set { rule_group_globalization_id = value; }
		}

		[SqlField]
		public int rule_group_globalization_id
		{
			get { return m_rule_group_globalization_id; }
			set { m_rule_group_globalization_id = value; SetProp("rule_group_globalization_id"); }
		}


		[SqlField]
		public int rule_group_id
		{
			get { return m_rule_group_id; }
			set { m_rule_group_id = value; SetProp("rule_group_id"); }
		}


		[SqlField]
		public int locale
		{
			get { return m_locale; }
			set { m_locale = value; SetProp("locale"); }
		}


		[SqlField]
		public string description
		{
			get { return m_description; }
			set { m_description = value; SetProp("description"); }
		}


		[SqlField]
		public string name
		{
			get { return m_name; }
			set { m_name = value; SetProp("name"); }
		}


		/// <summary>
		/// Computes the same checksum summary as asm_rule_group.Hash, but over this table; an empty
		/// table gives the text "null".
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();

			string strSqlCmd;
			strSqlCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_group_globalization] WITH (nolock)";
			aTran.Cmd.CommandText = strSqlCmd;
			aTran.Cmd.CommandType = CommandType.Text;

			Object hash = aTran.Cmd.ExecuteScalar();
			if (hash == System.DBNull.Value) {
				return "null";
			} else {
				return ((String)hash);
			}
		}

		/// <summary>
		/// Columns 0 to 2 are cast directly and throw on DBNull, while description and name turn
		/// DBNull into null.
		/// </summary>
		protected static asm_rule_group_globalization ObjectFactory(object[] aValues)
		{
			return new asm_rule_group_globalization()
			{
					rule_group_globalization_id = ( int )aValues[ 0 ],
					rule_group_id = ( int )aValues[ 1 ],
					locale = ( int )aValues[ 2 ],
					description = ( string )( aValues[ 3 ] == System.DBNull.Value ? null : aValues[ 3 ] ),
					name = ( string )( aValues[ 4 ] == System.DBNull.Value ? null : aValues[ 4 ] )
			};
		}

		/// <summary>
		/// The order must match Marshal's indexes. description allows int.MaxValue characters and
		/// name 2000.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@rule_group_globalization_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@rule_group_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@locale", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@description", DbType.String, 2147483647);
			EntityBase.BindParam(aTran, "@name", DbType.String, 2000);
		}

		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, rule_group_globalization_id);
			Marshal(aTran, 1, rule_group_id);
			Marshal(aTran, 2, locale);
			Marshal(aTran, 3, description);
			Marshal(aTran, 4, name);
		}

		/// <summary>
		/// Writes the fields by ref, so SetProp is not called while reading back.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_rule_group_globalization_id, 0);
			Unmarshal(aTran, ref m_rule_group_id, 1);
			Unmarshal(aTran, ref m_locale, 2);
			Unmarshal(aTran, ref m_description, 3);
			Unmarshal(aTran, ref m_name, 4);
		}

		public static asm_rule_group_globalization[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

        /// <summary>
        /// Fills group id, locale, description and name, then returns the id that
        /// rule_group_globalization_id holds once Create has run.
        /// </summary>
        public static int CreateGroup(Transaction tran, int ruleGroupID, int LCID, String desc, String name)
		{
			asm_rule_group_globalization grp = new asm_rule_group_globalization();
			grp.rule_group_id = ruleGroupID;
			grp.locale = LCID;
			grp.description = desc;
			grp.name = name;
			grp.Create(tran);

			return grp.rule_group_globalization_id;
		}

        /// <summary>
        /// The id comes from the row, but rule_group_id and locale are taken from the arguments
        /// without comparison, so a change to only those two leaves update false and nothing is
        /// written.
        /// </summary>
        public static int UpdateGroup(Transaction tran, System.Data.DataRow row, int ruleGroupID, int LCID, String desc, String name)
        {
	        bool update = false;
	
	        asm_rule_group_globalization rg = new asm_rule_group_globalization();
	        rg.rule_group_globalization_id = (int)row["rule_group_globalization_id"];
	        rg.rule_group_id = ruleGroupID;
	        rg.locale = LCID;
	        rg.description = UpdateStringValue(row, "description", desc, ref update);
	        rg.name = UpdateStringValue(row, "name", name, ref update);
	
	        // Only do an update if something changed.
	        if (update == true)
	        {
		        rg.Update(tran);
	        }
	
	        return rg.rule_group_globalization_id;
        }
		
        /// <summary>
        /// As in asm_rule_group, a NULL column is read as "", so a null desc or name still counts
        /// as changed while "" does not.
        /// </summary>
        private static String UpdateStringValue(System.Data.DataRow row, String name, String newValue, ref bool updateRow)
        {
	        String existingValue = (row[name] == System.DBNull.Value ? "" : (String)row[name]);
	
	        if (existingValue != newValue)
	        {
		        updateRow = true;   // Make sure we do an update
	        }

	        return newValue;
        }		
	}
}
