/*
 * Maps rows of the asm_fileinfo_dotnet_config table to objects and back. Each row has its own key,
 * a fileinfo_id value and a config_file text. The static constructor chooses the script ids for
 * the inherited data paths. ObjectFactory, Marshal and Unmarshal all use positions 0–2, and
 * BindParams declares the parameters in that order. Hash fingerprints the table and RetrieveAll
 * loads every row.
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
	public class asm_fileinfo_dotnet_config : Entity<asm_fileinfo_dotnet_config>
	{
		/// <summary>
		/// Runs before this class's static methods or constructor are first used, so Namespace and
		/// the script ids are set before RetrieveAll reads them.
		/// </summary>
		static asm_fileinfo_dotnet_config()
		{
			Namespace		 = SqlScripts.BriveTorNamespace;
			CreateSQL        = (int)Sql.asm_fileinfo_dotnet_config.Create;
			RetrieveSQL      = (int)Sql.asm_fileinfo_dotnet_config.Retrieve;
			RetrieveAllSQL   = (int)Sql.asm_fileinfo_dotnet_config.RetrieveAll;
			RetrieveByValAndSQL = (int)Sql.asm_fileinfo_dotnet_config.RetrieveByValAnd;
			RetrieveByValOrSQL  = (int)Sql.asm_fileinfo_dotnet_config.RetrieveByValOr;
			UpdateSQL        = (int)Sql.asm_fileinfo_dotnet_config.Update;
			DeleteSQL        = (int)Sql.asm_fileinfo_dotnet_config.Delete;
		}
	
		/// <summary>
		/// Routes the generic key through fileinfo_dotnet_config_id, so setting key_id also calls
		/// SetProp for that property.
		/// </summary>
		public override int key_id
		{
			get { return this.fileinfo_dotnet_config_id; }
			set { this.fileinfo_dotnet_config_id = value; }
		}

		[ SqlField ]
		public int fileinfo_dotnet_config_id
		{
			get { return m_fileinfo_dotnet_config_id;    }
			set { m_fileinfo_dotnet_config_id = value;   SetProp("fileinfo_dotnet_config_id");   }
		}

		[ SqlField ]
		public int fileinfo_id
		{
			get { return m_fileinfo_id;    }
			set { m_fileinfo_id = value;   SetProp("fileinfo_id");   }
		}

		[ SqlField ]
		public string config_file
		{
			get { return m_config_file;    }
			set { m_config_file = value;   SetProp("config_file");   }
		}

		public asm_fileinfo_dotnet_config()
		{
		}

        /// <summary>
        /// Fingerprints the table as the average of BINARY_CHECKSUM × 65536 over all rows, as text.
        /// Rows with checksums 2 and 4 give (131072 + 262144) / 2 = 196608. An empty table gives
        /// "null".
        /// </summary>
        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            String cmdtext =
              "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_dotnet_config] WITH (nolock)";
            aTran.Cmd.CommandText = cmdtext;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result)
                return "null";

            return (string)result;
        }
		/// <summary>
		/// config_file is the only position that maps DBNull to null. A DBNull at position 0 or 1
		/// throws InvalidCastException on the int cast.
		/// </summary>
		protected static asm_fileinfo_dotnet_config ObjectFactory(Object[] aValues)
		{
			return new asm_fileinfo_dotnet_config
			{
				 fileinfo_dotnet_config_id = (int)aValues[0]
				,fileinfo_id           = (int)aValues[1]
				,config_file           = (DBNull.Value == aValues[2]) ? default(string) : (string)aValues[2]
			};
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@fileinfo_dotnet_config_id", DbType.Int32, 0);
			BindParam(aTran, "@fileinfo_id"      , DbType.Int32, 0);
			// config_file is given a size of Int32.MaxValue, while the two int parameters are
			// given 0.
			BindParam(aTran, "@config_file"      , DbType.String, Int32.MaxValue);
		}

		/// <summary>
		/// Positions here must match ObjectFactory and Unmarshal, and also the parameter order in
		/// BindParams.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.fileinfo_dotnet_config_id);
			base.Marshal(aTran, 1, this.fileinfo_id);
			base.Marshal(aTran, 2, this.config_file);
		}

		/// <summary>
		/// Writes the backing fields by ref, so SetProp is not called for these values.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_fileinfo_dotnet_config_id, 0);
			base.Unmarshal(aTran, ref m_fileinfo_id, 1);
			base.Unmarshal(aTran, ref m_config_file, 2);
		}


		/// <summary>
		/// Builds a new command on aTran, loads the stored RetrieveAll script for this entity, and
		/// lets ExecuteAndConstructArray turn the rows into an array.
		/// </summary>
		public static asm_fileinfo_dotnet_config[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	

		#region Fields

		private	int	m_fileinfo_dotnet_config_id;
		private	int	m_fileinfo_id;
		private	string	m_config_file;

		#endregion
	}
}
