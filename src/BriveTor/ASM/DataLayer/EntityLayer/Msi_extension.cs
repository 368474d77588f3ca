/*
 * Maps rows of the dbo.msi_extension table to objects with seven columns: an integer extension_id
 * that also serves as key_id, an integer application_id and five strings that may be null.
 * ObjectFactory builds an instance from positional row values, BindParams declares the command
 * parameters, and Marshal and Unmarshal move values by the same positions 0 to 6. RetrieveAll
 * loads every row through a script chosen by the ids the static constructor stores in the shared
 * Entity<msi_extension> slots. Hash turns the whole table into one fingerprint string.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;


namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_extension : Entity<msi_extension> 
	{
		/** member variables **/
		private int m_extension_id;
		private int m_application_id;
		private string m_extension;
		private string m_component_;
		private string m_progid_;
		private string m_mime_;
		private string m_feature_;

		/** primary key wrapper **/
		public override int key_id { get { return extension_id; } set { extension_id = value; } }

		/** public properites **/
		[SqlField]
		public int extension_id { get { return m_extension_id; } set { m_extension_id = value; SetProp("extension_id"); } }
		[SqlField]
		public int application_id { get { return m_application_id; } set { m_application_id = value; SetProp("application_id"); } }
		[SqlField]
		public string extension { get { return m_extension; } set { m_extension = value; SetProp("extension"); } }
		[SqlField]
		public string component_ { get { return m_component_; } set { m_component_ = value; SetProp("component_"); } }
		[SqlField]
		public string progid_ { get { return m_progid_; } set { m_progid_ = value; SetProp("progid_"); } }
		[SqlField]
		public string mime_ { get { return m_mime_; } set { m_mime_ = value; SetProp("mime_"); } }
		[SqlField]
		public string feature_ { get { return m_feature_; } set { m_feature_ = value; SetProp("feature_"); } }

		/** public methods **/
		public msi_extension() : base() { }
		/// <summary>
		/// Each row's BINARY_CHECKSUM is widened to BIGINT, multiplied by 0x10000 (65536) and
		/// averaged. For example, rows with checksums 1 and 3 give AVG(65536, 196608) = 131072,
		/// which is returned as text. The nolock hint reads without taking shared locks, so
		/// uncommitted rows can affect the value.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			aTran.CreateCommand() ;
			string		lSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_extension] WITH (nolock)" ;
			aTran.Cmd.CommandText	=	lSQL ;
			aTran.Cmd.CommandType	= CommandType.Text ;
			object        lObj = aTran.Cmd.ExecuteScalar() ;
			// AVG over no rows yields SQL NULL, which arrives here as DBNull, so an empty table
			// returns the literal text "null" instead of failing the string cast below.
			if (DBNull.Value == lObj) 
			{
				return "null" ;
			}
			return (string) lObj ;
		}

		/** helper methods **/
		protected static msi_extension ObjectFactory(object[] aValues)
		{
			// Values arrive by column position. Positions 0 and 1 are cast straight to int, so
			// they must not be DBNull, while the string columns turn DBNull into null. Because
			// every assignment goes through a property, SetProp is called once per column.
			msi_extension lmsi_extension = new msi_extension();
			lmsi_extension.extension_id = (int)aValues[0];
			lmsi_extension.application_id = (int)aValues[1];
			lmsi_extension.extension = (aValues[2] == DBNull.Value) ? null : (string)aValues[2];
			lmsi_extension.component_ = (aValues[3] == DBNull.Value) ? null : (string)aValues[3];
			lmsi_extension.progid_ = (aValues[4] == DBNull.Value) ? null : (string)aValues[4];
			lmsi_extension.mime_ = (aValues[5] == DBNull.Value) ? null : (string)aValues[5];
			lmsi_extension.feature_ = (aValues[6] == DBNull.Value) ? null : (string)aValues[6];
			return lmsi_extension;
		}

		protected static void BindParams(Transaction aTran)
		{
			// Integer parameters are declared with size 0 and strings with 1024 or 512, in the
			// same column order that Marshal uses for its indices.
			BindParam(aTran, "@extension_id", DbType.Int32, 0);
			BindParam(aTran, "@application_id", DbType.Int32, 0);
			BindParam(aTran, "@extension", DbType.String, 1024);
			BindParam(aTran, "@component_", DbType.String, 512);
			BindParam(aTran, "@progid_", DbType.String, 1024);
			BindParam(aTran, "@mime_", DbType.String, 512);
			BindParam(aTran, "@feature_", DbType.String, 512);
		}

		protected override void Marshal(Transaction aTran)
		{
			// Positions 0 to 6 follow the order ObjectFactory reads and Unmarshal writes back, so
			// a new column must take the same index in all of them.
			Marshal(aTran, 0, extension_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, extension);
			Marshal(aTran, 3, component_);
			Marshal(aTran, 4, progid_);
			Marshal(aTran, 5, mime_);
			Marshal(aTran, 6, feature_);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// These calls write through ref straight into the backing fields, so unlike the
			// property setters they never call SetProp.
			Unmarshal(aTran, ref m_extension_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_extension, 2);
			Unmarshal(aTran, ref m_component_, 3);
			Unmarshal(aTran, ref m_progid_, 4);
			Unmarshal(aTran, ref m_mime_, 5);
			Unmarshal(aTran, ref m_feature_, 6);
		}

		public static msi_extension[] RetrieveAll(Transaction aTran)
		{
			// A new command comes from the provider factory, and its text is the script found by
			// this entity's Namespace and RetrieveAllSQL id. The base class then executes it and
			// builds the array.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<msi_extension>.Namespace, Entity<msi_extension>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		static msi_extension()
		{
			// Static fields of Entity<T> exist once per closed generic type, so these assignments
			// configure only Entity<msi_extension>. The runtime runs this constructor once, before
			// the first instance or static member of msi_extension is used.
			Entity<msi_extension>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_extension>.CreateSQL = 12910849;
			Entity<msi_extension>.RetrieveSQL = 12911105;
			Entity<msi_extension>.RetrieveAllSQL = 12911361;
			Entity<msi_extension>.RetrieveByValAndSQL = 12911362;
			Entity<msi_extension>.RetrieveByValOrSQL = 12911363;
			Entity<msi_extension>.UpdateSQL = 12911617;
			Entity<msi_extension>.DeleteSQL = 12911873;
		}

	}
}
