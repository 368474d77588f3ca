/*
 * Maps rows of the msi_binary table, an id, an application id, a name and a byte payload, to
 * objects, and adds a table fingerprint and a full read. The static constructor registers script
 * ids resolved via SqlScripts.Singleton. ObjectFactory, BindParams, Marshal and Unmarshal use the
 * column order 0 to 3, which must be kept aligned.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using DbType = System.Data.DbType;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_binary : Entity<msi_binary>
	{
		static msi_binary()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 11469057;
			RetrieveSQL = 11469313;
			RetrieveAllSQL = 11469569;
			RetrieveByValAndSQL = 11469570;
			RetrieveByValOrSQL = 11469571;
			UpdateSQL = 11469825;
			DeleteSQL = 11470081;
		}
        /// <summary>
        /// Aliases binary_id as the generic key, so writes go through the property and SetProp.
        /// </summary>
        public override int key_id
        {
            get { return binary_id; }
            set { binary_id = value; }
        }
		// contructors
		public msi_binary() { }

		private int m_binary_id;
		private int m_application_id;
		private string m_name;
		/// <summary>
		/// Holds the array reference as given; the setter stores that same reference, so later
		/// changes to the caller's array show through this object.
		/// </summary>
		private byte[] m_data;
		[SqlField]
		public int binary_id { get { return m_binary_id; } set { m_binary_id = value; SetProp("binary_id");} }
		[SqlField]
		public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id");} }
		[SqlField]
		public string name { get { return m_name; } set { m_name = value; SetProp("name");} }
		[SqlField]
		public byte[] data { get { return m_data; } set { m_data = value; SetProp("data");} }
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand();
			// Scales and averages per-row checksums into a string, returning "null" when the table
			// has no rows.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_binary] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result) { return "null"; }
			return (string)result;
		}
		/// <summary>
		/// Positions 0 and 1 are unboxed to int unchecked; DBNull at 2 or 3 becomes null, and a
		/// present payload must be a byte array or the cast throws.
		/// </summary>
		protected static msi_binary ObjectFactory(object[] aValues)
		{
			return new msi_binary()
			{
				binary_id = (int)aValues[0],
				application_id = (int)aValues[1],
				name = (DBNull.Value == aValues[2]) ? default(string) : (string)aValues[2],
				data = (DBNull.Value == aValues[3]) ? default(byte[]) : (byte[])aValues[3]
			};
		}
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@binary_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@application_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@name", DbType.String, 512);
			// The payload parameter is sized int.MaxValue so large arrays are not bounded the way
			// the 512-sized name is.
			EntityBase.BindParam(aTran, "@data", DbType.Binary, int.MaxValue);
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, binary_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, name);
			Marshal(aTran, 3, data);
		}
		protected override void Unmarshal(Transaction aTran)
		{
			// Fills the fields directly, skipping the SetProp calls the property setters would
			// make.
			Unmarshal(aTran, ref m_binary_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_name, 2);
			Unmarshal(aTran, ref m_data, 3);
		}
		public static msi_binary[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
	} // public class msi_binary
} // namespace BriveTor.ASM.DataLayer.EntityLayer
