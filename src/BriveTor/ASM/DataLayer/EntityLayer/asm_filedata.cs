/*
 * Maps rows of the asm_filedata table to objects and back. The static constructor chooses the
 * script ids used by the inherited create, retrieve, update and delete paths. ObjectFactory builds
 * an instance from a row's value array. Marshal and Unmarshal move the five columns between the
 * instance and the transaction's command, using positions 0–4 in the order BindParams declares
 * them. Hash and GetFileContent run their own SQL text, while RetrieveAll runs the stored
 * RetrieveAll script through ExecuteAndConstructArray.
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
	public class asm_filedata : Entity<asm_filedata>
	{
		/// <summary>
		/// Runs before RetrieveAll or any instance of this class is first used, so Namespace and
		/// the script ids are set before anything reads them.
		/// </summary>
		static asm_filedata()
		{
			Namespace		 = SqlScripts.BriveTorNamespace;
			CreateSQL        = (int)Sql.asm_filedata.Create;
			RetrieveSQL      = (int)Sql.asm_filedata.Retrieve;
			RetrieveAllSQL   = (int)Sql.asm_filedata.RetrieveAll;
			RetrieveByValAndSQL = (int)Sql.asm_filedata.RetrieveByValAnd;
			RetrieveByValOrSQL  = (int)Sql.asm_filedata.RetrieveByValOr;
			UpdateSQL        = (int)Sql.asm_filedata.Update;
			DeleteSQL        = (int)Sql.asm_filedata.Delete;
		}
	
		/// <summary>
		/// Exposes filedata_id as the generic key; setting key_id goes through the filedata_id
		/// setter, so SetProp runs as well.
		/// </summary>
		public override int key_id
		{
			get { return this.filedata_id; }
			set { this.filedata_id = value; }
		}

		[ SqlField ]
		public int filedata_id
		{
			get { return m_filedata_id;    }
			set { m_filedata_id = value;   SetProp("filedata_id");   }
		}

		[ SqlField ]
		public int fileinfo_id
		{
			get { return m_fileinfo_id;    }
			set { m_fileinfo_id = value;   SetProp("fileinfo_id");   }
		}

		[ SqlField ]
		public byte[] binary
		{
			get { return m_binary;    }
			set { m_binary = value;   SetProp("binary");   }
		}

		[ SqlField ]
		public byte[] large_binary
		{
			get { return m_large_binary;    }
			set { m_large_binary = value;   SetProp("large_binary");   }
		}

		[ SqlField ]
		public string large_text
		{
			get { return m_large_text;    }
			set { m_large_text = value;   SetProp("large_text");   }
		}

		public asm_filedata()
		{
		}

        /// <summary>
        /// Returns a fingerprint of the whole table. Each row's BINARY_CHECKSUM is widened to
        /// BIGINT, multiplied by 0x10000 (65536) and averaged, so rows with checksums 10 and 20
        /// give (655360 + 1310720) / 2 = 983040, returned as "983040". An empty table makes AVG
        /// yield NULL, which comes back as the string "null". The nolock hint lets the read see
        /// uncommitted rows.
        /// </summary>
        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            String cmdtext =
              "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_filedata] WITH (nolock)";
            aTran.Cmd.CommandText = cmdtext;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result)
                return "null";

            return (string)result;
        }
		/// <summary>
		/// Positions follow the column order. Positions 0 and 1 are cast straight to int, so a
		/// DBNull there throws InvalidCastException, while positions 2–4 turn DBNull into null. The
		/// initializer goes through each setter, so SetProp is called for every property.
		/// </summary>
		protected static asm_filedata ObjectFactory(Object[] aValues)
		{
			return new asm_filedata
			{
				 filedata_id           = (int)aValues[0]
				,fileinfo_id           = (int)aValues[1]
				,binary                = (DBNull.Value == aValues[2]) ? default(byte[]) : (byte[])aValues[2]
				,large_binary          = (DBNull.Value == aValues[3]) ? default(byte[]) : (byte[])aValues[3]
				,large_text            = (DBNull.Value == aValues[4]) ? default(string) : (string)aValues[4]
			};
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@filedata_id"      , DbType.Int32, 0);
			BindParam(aTran, "@fileinfo_id"      , DbType.Int32, 0);
			// @binary is given a size of 8000, while @large_binary and @large_text below are given
			// Int32.MaxValue.
			BindParam(aTran, "@binary"           , DbType.Binary, 8000);
			BindParam(aTran, "@large_binary"     , DbType.Binary, Int32.MaxValue);
			BindParam(aTran, "@large_text"       , DbType.String, Int32.MaxValue);
		}

		/// <summary>
		/// Index n here must name the same column as aValues[n] in ObjectFactory and as the
		/// matching Unmarshal call.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.filedata_id);
			base.Marshal(aTran, 1, this.fileinfo_id);
			base.Marshal(aTran, 2, this.binary);
			base.Marshal(aTran, 3, this.large_binary);
			base.Marshal(aTran, 4, this.large_text);
		}

		/// <summary>
		/// Writes the backing fields by ref, so the property setters and their SetProp calls do not
		/// run for these values.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_filedata_id, 0);
			base.Unmarshal(aTran, ref m_fileinfo_id, 1);
			base.Unmarshal(aTran, ref m_binary, 2);
			base.Unmarshal(aTran, ref m_large_binary, 3);
			base.Unmarshal(aTran, ref m_large_text, 4);
		}


		public static asm_filedata[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}

		public static DataTable GetFileContent(Transaction dal_tran, string file_id)
		{
			string cmdtext = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_filedata_GetFileContents.sql" );
			cmdtext = cmdtext.Replace("{file_id}", "@file_id");

			DbDataAdapter da = dal_tran.ProviderFactory.CreateDataAdapter();
			da.SelectCommand = dal_tran.CreateCommand();
			da.SelectCommand.CommandText = cmdtext;
			DbParameter param = da.SelectCommand.CreateParameter();
			param.ParameterName = "@file_id";
			param.Value = (object)file_id ?? DBNull.Value;
			da.SelectCommand.Parameters.Add(param);
			DataTable dt =  new DataTable();
			da.Fill(dt);
			return dt;
		}


		#region Fields

		private	int	m_filedata_id;
		private	int	m_fileinfo_id;
		private	byte[]	m_binary;
		private	byte[]	m_large_binary;
		private	string	m_large_text;

		#endregion
	}
}
