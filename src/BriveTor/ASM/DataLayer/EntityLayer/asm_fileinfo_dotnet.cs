/*
 * Maps rows of the asm_fileinfo_dotnet table to objects and back. Each row has its own key, a
 * fileinfo_id value, a from_gac flag and an assembly byte array. The static constructor chooses
 * the script ids for the inherited data paths. ObjectFactory, Marshal and Unmarshal share
 * positions 0–3, and BindParams declares the parameters in that order. Hash and RetrieveAll work
 * the same way as in the other entities.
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
	public class asm_fileinfo_dotnet : Entity<asm_fileinfo_dotnet>
	{
		/// <summary>
		/// Runs before this type's static methods or constructor are first used, so the script ids
		/// are ready when RetrieveAll reads them.
		/// </summary>
		static asm_fileinfo_dotnet()
		{
			Namespace		 = SqlScripts.BriveTorNamespace;
			CreateSQL        = (int)Sql.asm_fileinfo_dotnet.Create;
			RetrieveSQL      = (int)Sql.asm_fileinfo_dotnet.Retrieve;
			RetrieveAllSQL   = (int)Sql.asm_fileinfo_dotnet.RetrieveAll;
			RetrieveByValAndSQL = (int)Sql.asm_fileinfo_dotnet.RetrieveByValAnd;
			RetrieveByValOrSQL  = (int)Sql.asm_fileinfo_dotnet.RetrieveByValOr;
			UpdateSQL        = (int)Sql.asm_fileinfo_dotnet.Update;
			DeleteSQL        = (int)Sql.asm_fileinfo_dotnet.Delete;
		}
	
		/// <summary>
		/// fileinfo_dotnet_id is this table's key; fileinfo_id is an ordinary column here.
		/// </summary>
		public override int key_id
		{
			get { return this.fileinfo_dotnet_id; }
			set { this.fileinfo_dotnet_id = value; }
		}

		[ SqlField ]
		public int fileinfo_dotnet_id
		{
			get { return m_fileinfo_dotnet_id;    }
			set { m_fileinfo_dotnet_id = value;   SetProp("fileinfo_dotnet_id");   }
		}

		[ SqlField ]
		public int fileinfo_id
		{
			get { return m_fileinfo_id;    }
			set { m_fileinfo_id = value;   SetProp("fileinfo_id");   }
		}

		[ SqlField ]
		public bool from_gac
		{
			get { return m_from_gac;    }
			set { m_from_gac = value;   SetProp("from_gac");   }
		}

		[ SqlField ]
		public byte[] assembly
		{
			get { return m_assembly;    }
			set { m_assembly = value;   SetProp("assembly");   }
		}

		public asm_fileinfo_dotnet()
		{
		}

        /// <summary>
        /// Averages each row's BINARY_CHECKSUM after widening it to BIGINT and multiplying it by
        /// 65536, and returns the result as text. One row with checksum 3 gives "196608", and an
        /// empty table gives "null".
        /// </summary>
        public static String Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            String cmdtext =
              "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_fileinfo_dotnet] WITH (nolock)";
            aTran.Cmd.CommandText = cmdtext;
            aTran.Cmd.CommandType = CommandType.Text;

            Object result = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == result)
                return "null";

            return (string)result;
        }
		/// <summary>
		/// Every position is cast directly, with no DBNull check. A NULL in assembly throws
		/// InvalidCastException, as a NULL does in any other column.
		/// </summary>
		protected static asm_fileinfo_dotnet ObjectFactory(Object[] aValues)
		{
			return new asm_fileinfo_dotnet
			{
				 fileinfo_dotnet_id    = (int)aValues[0]
				,fileinfo_id           = (int)aValues[1]
				,from_gac              = (bool)aValues[2]
				,assembly              = (byte[])aValues[3]
			};
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@fileinfo_dotnet_id", DbType.Int32, 0);
			BindParam(aTran, "@fileinfo_id"      , DbType.Int32, 0);
			BindParam(aTran, "@from_gac"         , DbType.Boolean, 0);
			// assembly is given a size of 8000, unlike the Int32.MaxValue used for large_binary in
			// asm_filedata.
			BindParam(aTran, "@assembly"         , DbType.Binary, 8000);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.fileinfo_dotnet_id);
			base.Marshal(aTran, 1, this.fileinfo_id);
			base.Marshal(aTran, 2, this.from_gac);
			base.Marshal(aTran, 3, this.assembly);
		}

		/// <summary>
		/// Assigns fields by ref, bypassing the setters and their SetProp calls.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_fileinfo_dotnet_id, 0);
			base.Unmarshal(aTran, ref m_fileinfo_id, 1);
			base.Unmarshal(aTran, ref m_from_gac, 2);
			base.Unmarshal(aTran, ref m_assembly, 3);
		}


		/// <summary>
		/// Replaces aTran.Cmd with a fresh command carrying the stored RetrieveAll script before
		/// running it.
		/// </summary>
		public static asm_fileinfo_dotnet[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

			return ExecuteAndConstructArray(aTran);
		}
	

		#region Fields

		private	int	m_fileinfo_dotnet_id;
		private	int	m_fileinfo_id;
		private	bool	m_from_gac;
		private	byte[]	m_assembly;

		#endregion
	}
}
