/*
 * Maps rows of the snap_os_directory_filename table onto an entity for the shared Entity base;
 * each row carries os_id, directory_id and filename_id together with size, version text and
 * number, md5 and sha1 values with their companion long fields, and two flags. The static
 * constructor supplies the script keys, and each setter calls SetProp with its property name.
 * ObjectFactory, BindParams, Marshal and Unmarshal all use one column order, 0 through 12, which
 * must stay in step when columns change. Apart from a table fingerprint and RetrieveAll, the class
 * adds no lookups of its own.
 */
using System;
using System.Data;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	///	snap_os_directory_filename class.  Contains attributes and persistance methods for table snap_os_directory_filename table
	/// </summary>
	[Serializable]
	public class snap_os_directory_filename : Entity<snap_os_directory_filename>
	{

		/// <summary>
		/// Sets the keys that RetrieveAll and the base class pass to
		/// SqlScripts.Singleton.GetSqlScript together with Namespace; altering one redirects that
		/// operation to different SQL.
		/// </summary>
		static snap_os_directory_filename()
        {
            snap_os_directory_filename.Namespace = SqlScripts.BriveTorNamespace;
            
            snap_os_directory_filename.CreateSQL			= 0x014F0101;
            snap_os_directory_filename.RetrieveSQL			= 0x014F0201;
            snap_os_directory_filename.RetrieveAllSQL		= 0x014F0301;
            snap_os_directory_filename.RetrieveByValAndSQL = 0x014F0302;
            snap_os_directory_filename.RetrieveByValOrSQL	= 0x014F0303;
            snap_os_directory_filename.UpdateSQL			= 0x014F0401;
            snap_os_directory_filename.DeleteSQL			= 0x014F0501;
        }

		/// <summary>
		/// The generic key is os_directory_filename_id, and writes go through its setter, so
		/// SetProp runs for that column.
		/// </summary>
		public override int key_id
		{
			get {return os_directory_filename_id;}
            set {os_directory_filename_id = value;}
		}
	
		int m_os_directory_filename_id;
		[SqlFieldAttribute()]
		public int os_directory_filename_id
		{
			get {return m_os_directory_filename_id;}
			set	
			{ 
				m_os_directory_filename_id = value; 
				SetProp("os_directory_filename_id");
			}
		}

		int m_os_id;
		[SqlFieldAttribute()]
		public int os_id
		{
			get {return m_os_id;}
			set	
			{ 
				m_os_id = value; 
				SetProp("os_id");
			}
		}

		int m_directory_id;
		[SqlFieldAttribute()]
		public int directory_id
		{
			get {return m_directory_id;}
			set	
			{ 
				m_directory_id = value; 
				SetProp("directory_id");
			}
		}

		int m_filename_id;
		[SqlFieldAttribute()]
		public int filename_id
		{
			get {return m_filename_id;}
			set	
			{ 
				m_filename_id = value; 
				SetProp("filename_id");
			}
		}

		/// <summary>
		/// size and version_num are 64-bit here and are bound as DbType.Int64 in BindParams, so a
		/// narrower type on either side would truncate or fail the cast in ObjectFactory.
		/// </summary>
		long m_size;
		[SqlFieldAttribute()]
		public long size
		{
			get {return m_size;}
			set	
			{ 
				m_size = value; 
				SetProp("size");
			}
		}

		string m_version;
		[SqlFieldAttribute()]
		public string version
		{
			get {return m_version;}
			set	
			{ 
				m_version = value; 
				SetProp("version");
			}
		}

		long m_version_num;
		[SqlFieldAttribute()]
		public long version_num
		{
			get {return m_version_num;}
			set	
			{ 
				m_version_num = value; 
				SetProp("version_num");
			}
		}

		string m_md5;
		[SqlFieldAttribute()]
		public string md5
		{
			get {return m_md5;}
			set	
			{ 
				m_md5 = value; 
				SetProp("md5");
			}
		}

		long m_md5clk;
		[SqlFieldAttribute()]
		public long md5clk
		{
			get {return m_md5clk;}
			set	
			{ 
				m_md5clk = value; 
				SetProp("md5clk");
			}
		}

		string m_sha1;
		[SqlFieldAttribute()]
		public string sha1
		{
			get {return m_sha1;}
			set	
			{ 
				m_sha1 = value; 
				SetProp("sha1");
			}
		}

		long m_sha1clk;
		[SqlFieldAttribute()]
		public long sha1clk
		{
			get {return m_sha1clk;}
			set	
			{ 
				m_sha1clk = value; 
				SetProp("sha1clk");
			}
		}

		bool m_is_protected;
		[SqlFieldAttribute()]
		public bool is_protected
		{
			get {return m_is_protected;}
			set	
			{ 
				m_is_protected = value; 
				SetProp("is_protected");
			}
		}

		bool m_is_readonly;
		[SqlFieldAttribute()]
		public bool is_readonly
		{
			get {return m_is_readonly;}
			set	
			{ 
				m_is_readonly = value; 
				SetProp("is_readonly");
			}
		}


		/// <summary>
		///	Constructor
		/// </summary>
		public snap_os_directory_filename() { }

        /// <summary>
        /// The whole-table checksum fingerprint, built the same way as in snap_os;
        /// BINARY_CHECKSUM(*) covers every column of each row, it reads under NOLOCK, and it
        /// returns the string "null" when the table is empty.
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            string command = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[snap_os_directory_filename] WITH (nolock)";
            aTran.Cmd.CommandText = command;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == o)
                return "null";
            return (string)o;
        }
	
		/// <summary>
		/// BindParms - Binds the parm array to data members in the object.
		/// </summary>
		/// <param name="aValues"></param>
		protected static snap_os_directory_filename ObjectFactory(object[] aValues)
		{
			// Uses an object initializer, so every assignment runs through its setter and calls
			// SetProp. No column is checked for DBNull, so a NULL anywhere makes its cast throw
			// InvalidCastException; the casts also require the reader to deliver long for
			// positions 4, 6, 8 and 10.
			return new snap_os_directory_filename
			{ 
			os_directory_filename_id = (int)aValues[0],
			os_id = (int)aValues[1],
			directory_id = (int)aValues[2],
			filename_id = (int)aValues[3],
			size = (long)aValues[4],
			version = (string)aValues[5],
			version_num = (long)aValues[6],
			md5 = (string)aValues[7],
			md5clk = (long)aValues[8],
			sha1 = (string)aValues[9],
			sha1clk = (long)aValues[10],
			is_protected = (bool)aValues[11],
			is_readonly = (bool)aValues[12]
			};
		}

		/// <summary>
		///		BindParms - Binds the parm array to data members in the object.
		/// </summary>
		/// <param name="aTran"></param>
		protected static void BindParams(Transaction aTran)
		{
			// md5 and sha1 are bound as strings of length 64, version as 512, and the numeric and
			// boolean columns with size 0; this sequence is the one Marshal's indexes follow.
			EntityBase.BindParam(aTran, "@os_directory_filename_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@os_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@directory_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@filename_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@size", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@version", DbType.String, 512);
			EntityBase.BindParam(aTran, "@version_num", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@md5", DbType.String, 64);
			EntityBase.BindParam(aTran, "@md5clk", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@sha1", DbType.String, 64);
			EntityBase.BindParam(aTran, "@sha1clk", DbType.Int64, 0);
			EntityBase.BindParam(aTran, "@is_protected", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@is_readonly", DbType.Boolean, 0);
		}	
		
		
		/// <summary>
		/// Marshal
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Marshal(Transaction aTran)
		{
			// Index n here is the nth parameter in BindParams; for example, index 4 pairs size
			// with "@size" and index 9 pairs sha1 with "@sha1".
			base.Marshal(aTran, 0, os_directory_filename_id);
			base.Marshal(aTran, 1, os_id);
			base.Marshal(aTran, 2, directory_id);
			base.Marshal(aTran, 3, filename_id);
			base.Marshal(aTran, 4, size);
			base.Marshal(aTran, 5, version);
			base.Marshal(aTran, 6, version_num);
			base.Marshal(aTran, 7, md5);
			base.Marshal(aTran, 8, md5clk);
			base.Marshal(aTran, 9, sha1);
			base.Marshal(aTran, 10, sha1clk);
			base.Marshal(aTran, 11, is_protected);
			base.Marshal(aTran, 12, is_readonly);
		}
		
		
		
		
		/// <summary>
		/// Unmarshal
		/// </summary>
		/// <param name="aTran"></param>
		protected override void Unmarshal(Transaction aTran)
		{
			// Reads back into the backing fields by ref, which bypasses the setters, so no SetProp
			// calls happen during unmarshalling.
			base.Unmarshal(aTran, ref m_os_directory_filename_id, 0);
			base.Unmarshal(aTran, ref m_os_id, 1);
			base.Unmarshal(aTran, ref m_directory_id, 2);
			base.Unmarshal(aTran, ref m_filename_id, 3);
			base.Unmarshal(aTran, ref m_size, 4);
			base.Unmarshal(aTran, ref m_version, 5);
			base.Unmarshal(aTran, ref m_version_num, 6);
			base.Unmarshal(aTran, ref m_md5, 7);
			base.Unmarshal(aTran, ref m_md5clk, 8);
			base.Unmarshal(aTran, ref m_sha1, 9);
			base.Unmarshal(aTran, ref m_sha1clk, 10);
			base.Unmarshal(aTran, ref m_is_protected, 11);
			base.Unmarshal(aTran, ref m_is_readonly, 12);
		}
		
		/// <summary>
		/// Creates a fresh command on aTran, loads the script stored under RetrieveAllSQL, and
		/// returns what ExecuteAndConstructArray builds; any transaction has to be opened and
		/// committed by the caller.
		/// </summary>
		public static snap_os_directory_filename[] RetrieveAll(Transaction aTran)
		{
		#region Method controlled by template -- DO NOT MODIFY (Additional data access code allowed in region below)

			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		#endregion
		}
		#region User defined data access methods - Modifications allowed

		#endregion
	}
}
