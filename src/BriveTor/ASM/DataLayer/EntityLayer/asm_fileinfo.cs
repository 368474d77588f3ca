/*
 * Maps rows of the asm_fileinfo table, fifteen columns of file attributes, to objects and back.
 * The static constructor chooses the script ids for the inherited create, retrieve, update and
 * delete paths. ObjectFactory, Marshal and Unmarshal all address the columns by the same positions
 * 0–14, and BindParams declares the fifteen parameters in that order. RetrieveAll runs the stored
 * script, while RetrieveMatching runs SQL from an embedded resource. Both hand their command to
 * ExecuteAndConstructArray for the resulting array.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using System.Security.Permissions;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class asm_fileinfo : Entity<asm_fileinfo>
	{
		/// <summary>
		/// Runs before RetrieveAll, RetrieveMatching or any instance of this class is first used,
		/// so the script ids are set before they are read.
		/// </summary>
		static asm_fileinfo()
		{
			Namespace		 = SqlScripts.BriveTorNamespace;
			CreateSQL        = (int)Sql.asm_fileinfo.Create;
			RetrieveSQL      = (int)Sql.asm_fileinfo.Retrieve;
			RetrieveAllSQL   = (int)Sql.asm_fileinfo.RetrieveAll;
			RetrieveByValAndSQL = (int)Sql.asm_fileinfo.RetrieveByValAnd;
			RetrieveByValOrSQL  = (int)Sql.asm_fileinfo.RetrieveByValOr;
			UpdateSQL        = (int)Sql.asm_fileinfo.Update;
			DeleteSQL        = (int)Sql.asm_fileinfo.Delete;
		}
	
		/// <summary>
		/// Makes fileinfo_id the generic key; setting key_id also triggers SetProp("fileinfo_id")
		/// through that setter.
		/// </summary>
		public override int key_id
		{
			get { return this.fileinfo_id; }
			set { this.fileinfo_id = value; }
		}

		[ SqlField ]
		public int fileinfo_id
		{
			get { return m_fileinfo_id;    }
			set { m_fileinfo_id = value;   SetProp("fileinfo_id");   }
		}

		[ SqlField ]
		public string filename
		{
			get { return m_filename;    }
			set { m_filename = value;   SetProp("filename");   }
		}

		/// <summary>
		/// Held as long and bound as Int64, so sizes past Int32.MaxValue are kept intact.
		/// </summary>
		[ SqlField ]
		public long size
		{
			get { return m_size;    }
			set { m_size = value;   SetProp("size");   }
		}

		[ SqlField ]
		public bool error
		{
			get { return m_error;    }
			set { m_error = value;   SetProp("error");   }
		}

		[ SqlField ]
		public bool pe_file
		{
			get { return m_pe_file;    }
			set { m_pe_file = value;   SetProp("pe_file");   }
		}

		[ SqlField ]
		public bool ne_file
		{
			get { return m_ne_file;    }
			set { m_ne_file = value;   SetProp("ne_file");   }
		}

		[ SqlField ]
		public string hash
		{
			get { return m_hash;    }
			set { m_hash = value;   SetProp("hash");   }
		}

		/// <summary>
		/// Stored as a raw long and bound as Int64; no conversion to a date happens in this class.
		/// </summary>
		[ SqlField ]
		public long created
		{
			get { return m_created;    }
			set { m_created = value;   SetProp("created");   }
		}

		[ SqlField ]
		public long modified
		{
			get { return m_modified;    }
			set { m_modified = value;   SetProp("modified");   }
		}

		[ SqlField ]
		public bool authenticode_signed
		{
			get { return m_authenticode_signed;    }
			set { m_authenticode_signed = value;   SetProp("authenticode_signed");   }
		}

		[ SqlField ]
		public bool create_process_manifest
		{
			get { return m_create_process_manifest;    }
			set { m_create_process_manifest = value;   SetProp("create_process_manifest");   }
		}

		[ SqlField ]
		public bool isolation_aware_manifest
		{
			get { return m_isolation_aware_manifest;    }
			set { m_isolation_aware_manifest = value;   SetProp("isolation_aware_manifest");   }
		}

		[ SqlField ]
		public bool isolation_aware_no_static_import_manifest
		{
			get { return m_isolation_aware_no_static_import_manifest;    }
			set { m_isolation_aware_no_static_import_manifest = value;   SetProp("isolation_aware_no_static_import_manifest");   }
		}

		[ SqlField ]
		public int load_level
		{
			get { return m_load_level;    }
			set { m_load_level = value;   SetProp("load_level");   }
		}

		[ SqlField ]
		public bool mz_file
		{
			get { return m_mz_file;    }
			set { m_mz_file = value;   SetProp("mz_file");   }
		}

		public asm_fileinfo()
		{
		}

        /// <summary>
        /// Uses the same table fingerprint as the other entities. For example, checksums 1 and 2
        /// become 65536 and 131072, and their BIGINT average is 98304, returned as "98304". An
        /// empty table returns "null".
        /// </summary>
        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            String cmdtext =
              "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo] WITH (nolock)";
            aTran.Cmd.CommandText = cmdtext;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result)
                return "null";

            return (string)result;
        }
		/// <summary>
		/// Unlike the nullable columns in asm_filedata, no position is checked for DBNull. A NULL
		/// in any of the fifteen columns, including filename or hash, makes its cast throw
		/// InvalidCastException. Index 13 is the int load_level and 14 is the bool mz_file, so the
		/// row must supply columns in exactly this order.
		/// </summary>
		protected static asm_fileinfo ObjectFactory(Object[] aValues)
		{
			return new asm_fileinfo
			{
				 fileinfo_id           = (int)aValues[0]
				,filename              = (string)aValues[1]
				,size                  = (long)aValues[2]
				,error                 = (bool)aValues[3]
				,pe_file               = (bool)aValues[4]
				,ne_file               = (bool)aValues[5]
				,hash                  = (string)aValues[6]
				,created               = (long)aValues[7]
				,modified              = (long)aValues[8]
				,authenticode_signed   = (bool)aValues[9]
				,create_process_manifest = (bool)aValues[10]
				,isolation_aware_manifest = (bool)aValues[11]
				,isolation_aware_no_static_import_manifest = (bool)aValues[12]
				,load_level            = (int)aValues[13]
				,mz_file               = (bool)aValues[14]
			};
		}

		/// <summary>
		/// Fixed-width types get a size of 0. filename is given 512 and hash is given 64.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@fileinfo_id"      , DbType.Int32, 0);
			BindParam(aTran, "@filename"         , DbType.String, 512);
			BindParam(aTran, "@size"             , DbType.Int64, 0);
			BindParam(aTran, "@error"            , DbType.Boolean, 0);
			BindParam(aTran, "@pe_file"          , DbType.Boolean, 0);
			BindParam(aTran, "@ne_file"          , DbType.Boolean, 0);
			BindParam(aTran, "@hash"             , DbType.String, 64);
			BindParam(aTran, "@created"          , DbType.Int64, 0);
			BindParam(aTran, "@modified"         , DbType.Int64, 0);
			BindParam(aTran, "@authenticode_signed", DbType.Boolean, 0);
			BindParam(aTran, "@create_process_manifest", DbType.Boolean, 0);
			BindParam(aTran, "@isolation_aware_manifest", DbType.Boolean, 0);
			BindParam(aTran, "@isolation_aware_no_static_import_manifest", DbType.Boolean, 0);
			BindParam(aTran, "@load_level"       , DbType.Int32, 0);
			BindParam(aTran, "@mz_file"          , DbType.Boolean, 0);
		}

		/// <summary>
		/// Adding or moving a column means changing this list, ObjectFactory, Unmarshal, BindParams
		/// and the fields together, keeping the same index for the same column.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.fileinfo_id);
			base.Marshal(aTran, 1, this.filename);
			base.Marshal(aTran, 2, this.size);
			base.Marshal(aTran, 3, this.error);
			base.Marshal(aTran, 4, this.pe_file);
			base.Marshal(aTran, 5, this.ne_file);
			base.Marshal(aTran, 6, this.hash);
			base.Marshal(aTran, 7, this.created);
			base.Marshal(aTran, 8, this.modified);
			base.Marshal(aTran, 9, this.authenticode_signed);
			base.Marshal(aTran, 10, this.create_process_manifest);
			base.Marshal(aTran, 11, this.isolation_aware_manifest);
			base.Marshal(aTran, 12, this.isolation_aware_no_static_import_manifest);
			base.Marshal(aTran, 13, this.load_level);
			base.Marshal(aTran, 14, this.mz_file);
		}

		/// <summary>
		/// Assigns the backing fields directly by ref, so the setters and their SetProp calls are
		/// bypassed.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_fileinfo_id, 0);
			base.Unmarshal(aTran, ref m_filename, 1);
			base.Unmarshal(aTran, ref m_size, 2);
			base.Unmarshal(aTran, ref m_error, 3);
			base.Unmarshal(aTran, ref m_pe_file, 4);
			base.Unmarshal(aTran, ref m_ne_file, 5);
			base.Unmarshal(aTran, ref m_hash, 6);
			base.Unmarshal(aTran, ref m_created, 7);
			base.Unmarshal(aTran, ref m_modified, 8);
			base.Unmarshal(aTran, ref m_authenticode_signed, 9);
			base.Unmarshal(aTran, ref m_create_process_manifest, 10);
			base.Unmarshal(aTran, ref m_isolation_aware_manifest, 11);
			base.Unmarshal(aTran, ref m_isolation_aware_no_static_import_manifest, 12);
			base.Unmarshal(aTran, ref m_load_level, 13);
			base.Unmarshal(aTran, ref m_mz_file, 14);
		}


		/// <summary>
		/// Assigns a new command to aTran.Cmd, so whatever command the transaction held before is
		/// replaced.
		/// </summary>
		public static asm_fileinfo[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		public static asm_fileinfo[] RetrieveMatching(Transaction aTran, string aFilename, long aSize, string aHash)
		{
			#region sql
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_fileinfo.retrieve_matching.sql");
			aTran.Cmd.CommandType = CommandType.Text;

			BindParamValue(aTran, "@filename", DbType.String, 512, aFilename);
			BindParamValue(aTran, "@size", DbType.Int64, 0, aSize);
			BindParamValue(aTran, "@hash", DbType.String, 512, aHash);
			
            #endregion sql

			return ExecuteAndConstructArray(aTran);
		}
	



		#region Fields

		/// <summary>
		/// Backing fields for the properties. Unmarshal writes them by ref.
		/// </summary>
		private	int	m_fileinfo_id;
		private	string	m_filename;
		private	long	m_size;
		private	bool	m_error;
		private	bool	m_pe_file;
		private	bool	m_ne_file;
		private	string	m_hash;
		private	long	m_created;
		private	long	m_modified;
		private	bool	m_authenticode_signed;
		private	bool	m_create_process_manifest;
		private	bool	m_isolation_aware_manifest;
		private	bool	m_isolation_aware_no_static_import_manifest;
		private	int		m_load_level;
		private	bool	m_mz_file;

		#endregion
	}
}
