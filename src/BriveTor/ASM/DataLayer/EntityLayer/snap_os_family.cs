/*
 * Maps rows of the snap_os_family table to objects and fills that table from snap_os. The static
 * constructor sets the script ids that the generic base uses to look up its SQL, and each property
 * setter records its change through SetProp. ObjectFactory, BindParams, Marshal and Unmarshal
 * address columns by position, so they must all keep the order family_id, family_name,
 * family_identifier, minor_version, major_version. CreateFamilies reads the distinct product rows
 * from snap_os and reduces each name with CleanProductName. It inserts a family only for names not
 * already present, matched case-insensitively.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Runtime.InteropServices;		// OutAttribute
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class snap_os_family : Entity<snap_os_family>
	{
		#region Constructors
		/// <summary>
		/// Sets the script ids for this entity; RetrieveAll passes RetrieveAllSQL together with
		/// Namespace to SqlScripts.Singleton.GetSqlScript to get its command text.
		/// </summary>
		static snap_os_family()
		{
			
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL      = 0x01250101;
			RetrieveSQL    = 0x01250201;
			RetrieveAllSQL = 0x01250301;
			RetrieveByValAndSQL = 0x01250302;
			RetrieveByValOrSQL  = 0x01250303;
			UpdateSQL      = 0x01250401;
			DeleteSQL      = 0x01250501;
		}
		#endregion Constructors
		#region Public Properties
		/// <summary>
		/// Exposes family_id as the generic key; a set goes through the family_id setter, so the
		/// change is also recorded with SetProp.
		/// </summary>
		public override int key_id {
			get { return family_id; }
			set	{ family_id = value; }
		}


		// PK
		[SqlField]
		public int family_id
		{
			get { return m_family_id; }
			set	{ m_family_id = value; SetProp("family_id"); }
		}
		
		[SqlField]
		public string family_name
		{
			get { return m_family_name; }
			set	{ m_family_name = value; SetProp("family_name"); }
		}
		
		[SqlField]
		public string family_identifier
		{
			get { return m_family_identifier; }
			set	{ m_family_identifier = value; SetProp("family_identifier"); }
		}
		
		[SqlField]
		public int minor_version
		{
			get { return m_minor_version; }
			set	{ m_minor_version = value; SetProp("minor_version"); }
		}
		
		[SqlField]
		public int major_version
		{
			get { return m_major_version; }
			set	{ m_major_version = value; SetProp("major_version"); }
		}
		#endregion Public Properties
		#region Private Member Variables
		// PK
		private int m_family_id;
		private string m_family_name = null;
		private string m_family_identifier = null;
		private int m_minor_version;
		private int m_major_version;
		#endregion Private Properties

		#region Facility
		/// <summary>
		/// Returns a fingerprint of the whole table's contents as text. AVG over a BIGINT truncates
		/// to an integer, so each row checksum is multiplied by 0x10000 first; this keeps the
		/// fractional part of the mean in steps of 1/65536. An empty table makes AVG return NULL,
		/// which arrives as DBNull and becomes the string "null". The nolock hint reads without
		/// shared locks, so uncommitted rows can count.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sql = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_os_family] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object obj = aTran.Cmd.ExecuteScalar();
			if( DBNull.Value == obj )
				return "null";
			return (string) obj;
		}

		/// <summary>
		/// Builds an entity from one row's values by index, in the same order that Marshal and
		/// BindParams use. The initializer goes through the setters, so SetProp runs for each
		/// field, whereas Unmarshal writes the backing fields directly. Every column is cast
		/// directly, so a DBNull in any of them fails the cast.
		/// </summary>
		protected static snap_os_family ObjectFactory( object[] aValues )
		{
			return new snap_os_family
			{
				family_id = (int)aValues[0],
				family_name = (string)aValues[1],
				family_identifier = (string)aValues[2],
				minor_version = (int)aValues[3],
				major_version = (int)aValues[4]
			};
		}

		/// <summary>
		/// Declares the parameters in column order, with size 0 for the three Int32 columns and 512
		/// for the two string columns.
		/// </summary>
		protected static void BindParams( Transaction aTran )
		{
			EntityBase.BindParam( aTran, "@family_id", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@family_name", DbType.String, 512 );
			EntityBase.BindParam( aTran, "@family_identifier", DbType.String, 512 );
			EntityBase.BindParam( aTran, "@minor_version", DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@major_version", DbType.Int32, 0 );
		}
	
		protected override void Marshal( Transaction aTran )
		{
			Marshal( aTran, 0, family_id);
			Marshal( aTran, 1, family_name);
			Marshal( aTran, 2, family_identifier);
			Marshal( aTran, 3, minor_version);
			Marshal( aTran, 4, major_version);
		}
		
		/// <summary>
		/// Writes straight into the backing fields through out parameters, so no SetProp call
		/// happens on this path.
		/// </summary>
		protected override void Unmarshal( Transaction aTran )
		{
			Unmarshal( aTran, out m_family_id, 0);
			Unmarshal( aTran, out m_family_name, 1);
			Unmarshal( aTran, out m_family_identifier, 2);
			Unmarshal( aTran, out m_minor_version, 3);
			Unmarshal( aTran, out m_major_version, 4);
		}
		
		/// <summary>
		/// Replaces aTran.Cmd with a fresh command that holds the registered retrieve-all script,
		/// then ExecuteAndConstructArray turns the result into entities.
		/// </summary>
		public static snap_os_family[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
		}

		/// <summary>
		/// Looks up the identifier stored for an exact family_name through a parameter, and a null
		/// name is sent as an empty string. The query has no ORDER BY, so when several distinct
		/// identifiers share a name, the first row returned wins. When nothing matches, the result
		/// is an empty string. A family added by AddNewFamily for "Windows 8" stores "WIN8", so
		/// that name returns "WIN8".
		/// </summary>
		public static string GetFamilyIdentifierFromProductName(Transaction tran,   string product_name)
        {
            string sql = "select distinct family_identifier from [dbo].[snap_os_family] where family_name = @family_name";
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();
            da.SelectCommand.CommandText = sql;
            DbParameter param = da.SelectCommand.CreateParameter();
            param.ParameterName = "@family_name";
            param.Value = product_name ?? string.Empty;
            da.SelectCommand.Parameters.Add(param);
            DataTable dt = new DataTable();
            da.Fill(dt);
            string family_name = string.Empty;
            if (dt.Rows.Count > 0)
            {
                DataRow dr = dt.Rows[0];
                family_name = dr["family_identifier"].ToString();
            }

            return family_name;
        }

		private static DataTable GetSnapOSProductNames(Transaction tran)
        {
            // Returns one row per distinct product name and version combination, so the same
            // product can appear several times with different versions.
            string sql = "select distinct product_name, major_version, minor_version from [dbo].[snap_os]";
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();
            da.SelectCommand.CommandText = sql;
            DataTable dt = new DataTable();
            da.Fill(dt);

            return dt;
        }

		private static string[] GetExistingOSFamilies(Transaction tran)
        {
            string sql = "select distinct family_name from [dbo].[snap_os_family]";
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();
            da.SelectCommand.CommandText = sql;
            DataTable dt = new DataTable();
            da.Fill(dt);
            // The array is sized to the row count, so every element gets filled; a NULL
            // family_name becomes an empty string through ToString.
            string[] oss = new string[dt.Rows.Count];
            int rowcnt = 0;
            foreach (DataRow dr in dt.Rows)
            {
                oss[rowcnt] = dr["family_name"].ToString();
                rowcnt++;
            }
            return oss;
        }

        /// <summary>
        /// Compares case-insensitively by upper-casing both sides; an empty array gives false.
        /// </summary>
        private static bool DoesStringExist(string[] stringarray, string value)
        {
            foreach (string d in stringarray)
            {
                if (d.ToUpper() == value.ToUpper()) return true;
            }
            return false;
        }

        private static void AddNewFamily(Transaction tran, string product_name, string major_version, string minor_version)
        {
            snap_os_family os_family = new snap_os_family();
            os_family.family_name = CleanProductName(product_name);
            // Derives the identifier from the cleaned name by upper-casing it, removing spaces,
            // then shortening WINDOWS to WIN. For example, "Windows Server 2012 Datacenter"
            // becomes "Windows Server 2012", then "WINDOWSSERVER2012", then "WINSERVER2012".
            os_family.family_identifier = CleanProductName(product_name).ToUpper().Replace(" ", "").Replace("WINDOWS", "WIN");
            // The versions arrive as text from the DataRow and must parse as integers, or
            // int.Parse throws before Create is reached.
            os_family.minor_version = int.Parse( minor_version);
            os_family.major_version = int.Parse(major_version);
            os_family.Create(tran);
        }

        /// <summary>
        /// Folds every product name that contains "Windows Server 2012" or "Windows 8", in any
        /// letter case, into one fixed family name. Any other name comes back unchanged, keeping
        /// its original casing.
        /// </summary>
        public static string CleanProductName(string productname)
        {
            if (productname.ToUpper().Contains("WINDOWS SERVER 2012"))
                return "Windows Server 2012";

            if (productname.ToUpper().Contains("WINDOWS 8"))
                return "Windows 8";
            return productname;
        }

        /// <summary>
        /// Adds a snap_os_family row on the given transaction for each cleaned product name that is
        /// not yet present.
        /// </summary>
        public static void CreateFamilies(Transaction tran)
        {
            DataTable productnames = GetSnapOSProductNames(tran);
            string[] os_families = GetExistingOSFamilies(tran);
            foreach (DataRow dr in productnames.Rows)
            {
                string product_name = dr["product_name"].ToString();
                string major_version = dr["major_version"].ToString();
                string minor_version = dr["minor_version"].ToString();

                if (!DoesStringExist(os_families, CleanProductName(product_name)))
                {
                    AddNewFamily(tran, product_name, major_version, minor_version);
                    // Appends the new name to the local list, so later rows that clean to the same
                    // name, such as another Windows 8 edition or version, are not inserted again.
                    // As a result, the first matching row seen sets the stored versions.
                    Array.Resize(ref os_families, os_families.Length + 1);
                    os_families[os_families.Length - 1] = CleanProductName(product_name);
                }
            }
        }
        #endregion
	}
}
