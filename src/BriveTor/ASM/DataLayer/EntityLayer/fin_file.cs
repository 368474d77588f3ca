/*
 * Maps rows of dbo.fin_file (path, size, hash, internal_name, timestamp, version) to a
 * serializable entity on the generic Entity base. The static constructor sets the script ids that
 * are resolved through SqlScripts, as RetrieveAll does. Property setters report each change
 * through SetProp. ObjectFactory, BindParams, Marshal and Unmarshal share one column and parameter
 * order, from index 0 to 6. RetrieveAll and CreateOrRetrieve load a command onto the transaction's
 * Cmd and pass it to ExecuteAndConstructArray. Hash returns a checksum summary of the whole table.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Entity keyed by file_id: key_id reads and writes file_id, so any code working through key_id
	/// acts on that column.
	/// </summary>
	[Serializable]
	public class fin_file : Entity<fin_file>
	{

		// static constructors
		static fin_file ()
		{
			// Namespace and the seven script ids below pick this entity's SQL out of SqlScripts,
			// as RetrieveAll does with RetrieveAllSQL, so each id must match an entry there.
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 7930113;
			RetrieveSQL = 7930369;
			RetrieveAllSQL = 7930625;
			RetrieveByValAndSQL = 7930626;
			RetrieveByValOrSQL = 7930627;
			UpdateSQL = 7930881;
			DeleteSQL = 7931137;
		}

		// key_id property
		public override int key_id { get { return file_id; } set { file_id = value; } }

		// field file_id
		private int m_file_id;

		[SqlField]
		public int file_id
		{
			get { return m_file_id;  }
			set { m_file_id = value; SetProp("file_id"); }
		}

		// field path
		private string m_path;

		[SqlField]
		public string path
		{
			get { return m_path;  }
			set { m_path = value; SetProp("path"); }
		}

		// field size
		private Int64 m_size;

		[SqlField]
		public Int64 size
		{
			get { return m_size;  }
			set { m_size = value; SetProp("size"); }
		}

		// field hash
		private string m_hash;

		[SqlField]
		public string hash
		{
			get { return m_hash;  }
			set { m_hash = value; SetProp("hash"); }
		}

		// field internal_name
		private string m_internal_name;

		[SqlField]
		public string internal_name
		{
			get { return m_internal_name;  }
			set { m_internal_name = value; SetProp("internal_name"); }
		}

		// field timestamp
		private Int64? m_timestamp = null;

		[SqlField]
		public Int64? timestamp
		{
			get { return m_timestamp;  }
			set { m_timestamp = value; SetProp("timestamp"); }
		}

		// field version
		private Int64? m_version = null;

		[SqlField]
		public Int64? version
		{
			get { return m_version;  }
			set { m_version = value; SetProp("version"); }
		}

		// construction

		public fin_file () : base() {}

		// extended methods

		// call SQL and get a hash of records back

		static public string Hash (Transaction aTran)
		{
			aTran.CreateCommand();
			// Each row's BINARY_CHECKSUM is widened to BIGINT before it is multiplied by 0x10000,
			// so the product cannot overflow INT. The average over all rows is returned as text,
			// so edits to row contents normally change the string.
			string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM "
			+ "[dbo].[fin_file] WITH (nolock)"
			;
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;
			object hash = aTran.Cmd.ExecuteScalar();
			// AVG over an empty table yields SQL NULL, which arrives as DBNull and is reported as
			// the literal string "null".
			if ( System.DBNull.Value == hash )
			{
				return "null";
			}
			else
			{
				return ((string)hash);
			}
		}

		// object factory

		protected static fin_file ObjectFactory (object[] aValues)
		{
			// Expects the columns in order: 0 file_id, 1 path, 2 size, then hash, internal_name,
			// timestamp and version. Only those last four map DBNull to null; a DBNull in the
			// first three makes the cast throw InvalidCastException.
			fin_file obj = new fin_file();
			obj.file_id = (int)aValues[0];
			obj.path = (string)aValues[1];
			obj.size = (Int64)aValues[2];
			obj.hash = aValues[3] == System.DBNull.Value ? null : (string)aValues[3];
			obj.internal_name = aValues[4] == System.DBNull.Value ? null : (string)aValues[4];
			obj.timestamp = aValues[5] != System.DBNull.Value ? (Int64?)(Int64)aValues[5] : null;
			obj.version = aValues[6] != System.DBNull.Value ? (Int64?)(Int64)aValues[6] : null;
			return obj;
		}

		// data access helpers

		protected static void BindParams ( Transaction aTran )
		{
			// CreateSQL
			// RetrieveSQL
			BindParam(aTran, "@file_id", DbType.Int32, 0);
			// RetrieveAllSQL
			// RetrieveByValAndSQL
			// RetrieveByValOrSQL
			// UpdateSQL
			BindParam(aTran, "@path", DbType.String, 512);
			BindParam(aTran, "@size", DbType.Int64, 0);
			BindParam(aTran, "@hash", DbType.String, 64);
			BindParam(aTran, "@internal_name", DbType.String, 512);
			BindParam(aTran, "@timestamp", DbType.Int64, 0);
			BindParam(aTran, "@version", DbType.Int64, 0);
			// DeleteSQL
		}

		protected override void Marshal ( Transaction aTran )
		{
			// CreateSQL
			// RetrieveSQL
			Marshal(aTran, 0, file_id);
			// RetrieveAllSQL
			// RetrieveByValAndSQL
			// RetrieveByValOrSQL
			// UpdateSQL
			Marshal(aTran, 1, path);
			Marshal(aTran, 2, size);
			Marshal(aTran, 3, hash);
			Marshal(aTran, 4, internal_name);
			Marshal(aTran, 5, timestamp);
			Marshal(aTran, 6, version);
			// DeleteSQL
		}

		/// <summary>
		/// Reads values back by the same indexes straight into the backing fields through ref, so
		/// unlike the property setters no SetProp call is made.
		/// </summary>
		protected override void Unmarshal ( Transaction aTran )
		{
			// CreateSQL
			// RetrieveSQL
			Unmarshal(aTran, ref m_file_id, 0);
			// RetrieveAllSQL
			// RetrieveByValAndSQL
			// RetrieveByValOrSQL
			// UpdateSQL
			Unmarshal(aTran, ref m_path, 1);
			Unmarshal(aTran, ref m_size, 2);
			Unmarshal(aTran, ref m_hash, 3);
			Unmarshal(aTran, ref m_internal_name, 4);
			Unmarshal(aTran, ref m_timestamp, 5);
			Unmarshal(aTran, ref m_version, 6);
			// DeleteSQL
		}

		public static fin_file[] RetrieveAll(Transaction aTran)
		{
			// A fresh command from the provider factory replaces whatever Cmd the transaction held
			// before the RetrieveAllSQL script is loaded.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;		
			return ExecuteAndConstructArray ( aTran );
		}

		/// <summary>
		/// Runs the embedded create_or_retrieve script with path, size and hash as parameters and
		/// returns the first row found. Only when no rows come back is a new entity built and saved
		/// through Create, with internal_name, timestamp and version left null.
		/// </summary>
		public static fin_file CreateOrRetrieve(Transaction tran, string path, Int64 size, string hash)
		{
			tran.Cmd = tran.CreateCommand();
			tran.Cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource(
				"BriveTor.ASM.DataLayer.EntityLayer.extended.fin_file.create_or_retrieve.sql");

			// path parameter
			System.Data.Common.DbParameter param = tran.Cmd.CreateParameter();
			param.ParameterName = "@path";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.String;
			param.Size = 512;
			param.Value = path;
			tran.Cmd.Parameters.Add(param);

			// size parameter
			param = tran.Cmd.CreateParameter();
			param.ParameterName = "@size";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.Int64;
			param.Value = size;
			tran.Cmd.Parameters.Add(param);

			// hash parameter
			param = tran.Cmd.CreateParameter();
			param.ParameterName = "@hash";
			param.Direction = ParameterDirection.Input;
			param.DbType = DbType.String;
			param.Size = 512;
			// A null hash is sent as DBNull.Value so the parameter carries SQL NULL rather than a
			// null reference.
			param.Value = hash != null ? (object)hash : System.DBNull.Value;
			tran.Cmd.Parameters.Add(param);

			fin_file result;
			fin_file[] found = ExecuteAndConstructArray(tran);
			// When several rows match, only the first is used and the rest are ignored.
			if (found.Length > 0)
			{
				result = found[0];
			}
			else
			{
				result = new fin_file();
				result.path = path;
				result.size = size;
				result.hash = hash;
				result.Create(tran);
			}
			return result;
		}
	}
}
