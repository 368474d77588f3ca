/*
 * Maps rows of rel_actor_type (id, identifier, name, description) to objects, in the same way as
 * the other entity classes. It also turns the table into a lookup of actor type ids for each
 * database. GetConstants reads every row for a DBConfiguration, matches fixed identifier strings
 * to fields of the nested Constants class, and caches the result. The named accessors and
 * ActorTypeEnumToDbId all read through GetConstants, so once the cache holds an entry for a
 * configuration, later calls are answered from the cache instead of the table.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.IO;
using BriveTor.ASM.Common;
using Exceptions = BriveTor.ASM.Common.Exceptions;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Business entity class (layer) over data access code for table rel_actor_type.
	/// </summary>
	[Serializable()]
	public class rel_actor_type : Entity<rel_actor_type>
	{
		static rel_actor_type()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 20513025;
			RetrieveSQL = 20513281;
			RetrieveAllSQL = 20513537;
			RetrieveByValAndSQL = 20513538;
			RetrieveByValOrSQL = 20513539;
			UpdateSQL = 20513793;
			DeleteSQL = 20514049;
		}

		/// <summary>
		/// This table has an int key, so key_id maps straight to actor_type_id.
		/// </summary>
		public override int key_id { get { return actor_type_id; } set { actor_type_id = value; } }

		private int m_actor_type_id;
		[SqlField]
		public int actor_type_id { get { return m_actor_type_id; } set { m_actor_type_id = value; SetProp("actor_type_id"); } }
		private string m_identifier;
		[SqlField]
		public string identifier { get { return m_identifier; } set { m_identifier = value; SetProp("identifier"); } }
		private string m_name;
		[SqlField]
		public string name { get { return m_name; } set { m_name = value; SetProp("name"); } }
		private string m_description;
		[SqlField]
		public string description { get { return m_description; } set { m_description = value; SetProp("description"); } }

		/// <summary>
		/// Computes the same fingerprint as the other entities: the average of scaled BIGINT row
		/// checksums, as text. It returns "null" when the table is empty and AVG gives NULL.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
		   aTran.CreateCommand();
		   string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rel_actor_type] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object result = aTran.Cmd.ExecuteScalar();
			if (DBNull.Value == result)
				return "null";
			return (string)result;
		}

		/// <summary>
		/// No column is checked for DBNull, so a NULL identifier, name or description is cast from
		/// DBNull to string and throws InvalidCastException.
		/// </summary>
		protected static rel_actor_type ObjectFactory(object[] aValues)
		{
			rel_actor_type ent = new rel_actor_type();
			ent.actor_type_id = (int)aValues[0];
			ent.identifier = (string)aValues[1];
			ent.name = (string)aValues[2];
			ent.description = (string)aValues[3];
			return ent;
		}
		/// <summary>
		/// identifier is bound with size 128, name with 512 and description with 1024. The order
		/// matches the Marshal indexes 0 to 3.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@actor_type_id", DbType.Int32,0);
			BindParam(aTran, "@identifier", DbType.String,128);
			BindParam(aTran, "@name", DbType.String,512);
			BindParam(aTran, "@description", DbType.String,1024);
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran,0, actor_type_id);
			Marshal(aTran,1, identifier);
			Marshal(aTran,2, name);
			Marshal(aTran,3, description);
		}
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_actor_type_id, 0);
			Unmarshal(aTran, ref m_identifier, 1);
			Unmarshal(aTran, ref m_name, 2);
			Unmarshal(aTran, ref m_description, 3);
		}
		public static rel_actor_type[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(rel_actor_type.Namespace, rel_actor_type.RetrieveAllSQL);
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}
		/// <summary>
		/// Holds the actor_type_id found for each known identifier. If no row has that identifier,
		/// the field stays 0.
		/// </summary>
		internal class Constants
		{
			public int mApplication;
			public int mFile;
			public int mClass;
			public int mFileInfo;
			public int mClsid;
			public int mOSRegRootKeyValue;
			public int mOSDirectoryFilename;
		}
		/// <summary>
		/// Holds one Constants per database configuration, so databases with different id
		/// assignments each get their own values.
		/// </summary>
		static private PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();

		/// <summary>
		/// Uses a double-checked lookup. The first TryGetData skips the lock when the entry is
		/// already cached. The second one, inside the lock, stops two threads that both missed from
		/// each loading and storing the table.
		/// </summary>
		internal static Constants GetConstants(Transaction aTran)
		{
			Constants data;
			if (false == _constants.TryGetData(aTran.DBConfiguration, out data))
			{
				lock(typeof(asm_manifest_type))
				{
					if (false == _constants.TryGetData(aTran.DBConfiguration, out data))
					{
						data = new Constants();

						rel_actor_type[] arr = rel_actor_type.RetrieveAll(aTran);
						// Compares identifiers with CompareTo, which is culture-aware. Rows with
						// other identifiers are skipped. If an identifier is duplicated, the last
						// row's id wins. A row with a null identifier throws
						// NullReferenceException.
						foreach(rel_actor_type t in arr)
						{
							if (t.identifier.CompareTo("asm_application") == 0)
								data.mApplication = t.actor_type_id;
							else	if (t.identifier.CompareTo("msi_file") == 0)
								data.mFile = t.actor_type_id;
							else	if (t.identifier.CompareTo("msi_class") == 0)
								data.mClass = t.actor_type_id;
							else	if (t.identifier.CompareTo("asm_fileinfo") == 0)
								data.mFileInfo = t.actor_type_id;
							else	if (t.identifier.CompareTo("clsid") == 0)
								data.mClsid = t.actor_type_id;
							else	if (t.identifier.CompareTo("snap_os_regroot_regkey_regvalue") == 0)
								data.mOSRegRootKeyValue = t.actor_type_id;
							else	if (t.identifier.CompareTo("snap_os_directory_filename") == 0)
								data.mOSDirectoryFilename = t.actor_type_id;
						}
						// Caches the Constants only after every row has been scanned, so the cache
						// never holds a half-filled instance.
						_constants.SetData(aTran.DBConfiguration, data, false);
					}
				}
			}
			return data;
		}
		/// <summary>
		/// Each accessor returns 0 when the table has no row for its identifier. For example, File
		/// returns 0 if no row has the identifier msi_file.
		/// </summary>
		public static int Application(Transaction aTran)
		{
			return GetConstants(aTran).mApplication;
		}
		public static int File(Transaction aTran)
		{
			return GetConstants(aTran).mFile;
		}
		public static int Class(Transaction aTran)
		{
			return GetConstants(aTran).mClass;
		}
		public static int FileInfo(Transaction aTran)
		{
			return GetConstants(aTran).mFileInfo;
		}
		public static int Clsid(Transaction aTran)
		{
			return GetConstants(aTran).mClsid;
		}
		public static int OSRegRootKeyValue(Transaction aTran)
		{
			return GetConstants(aTran).mOSRegRootKeyValue;
		}
		public static int OSDirectoryFilename(Transaction aTran)
		{
			return GetConstants(aTran).mOSDirectoryFilename;
		}
		/// <summary>
		/// Maps enum positions 0 to 6 to cached ids. Position 5 gives the
		/// snap_os_directory_filename id and position 6 the snap_os_regroot_regkey_regvalue id. For
		/// example, 5 returns the actor_type_id of the row whose identifier is
		/// snap_os_directory_filename. Any other value throws ASMException.
		/// </summary>
		static public int ActorTypeEnumToDbId(Transaction aTran, int enum_item)
		{
			Constants data = GetConstants(aTran);
			switch(enum_item)
			{
				case 0:
				return data.mApplication;
				case 1:
				return data.mFile;
				case 2:
				return data.mClass;
				case 3:
				return data.mFileInfo;
				case 4:
				return data.mClsid;
				case 5:
				return data.mOSDirectoryFilename;
				case 6:
				return data.mOSRegRootKeyValue;

			}
			throw new Exceptions.ASMException("Mismatch between ActorTypeEnum and database");
		}
	}
}
