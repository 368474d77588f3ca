/*
 * Maps rows of dbo.gen_upload onto gen_upload objects: a 64-bit upload_id key, a hash, a
 * description and four timestamps, of which only upload_start is required. The static constructor
 * registers script ids for the base class. ObjectFactory, BindParams, Marshal and Unmarshal share
 * the column order upload_id, hash, description, upload_start, upload_end, process_start,
 * process_end at positions 0 to 6. RetrieveAll loads all rows, Hash checksums the table, and
 * GetLatestImport runs an embedded query filtered by description and returns one date.
 */
using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable()]
	public class gen_upload : Entity<gen_upload>
	{
		static gen_upload()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 8913153;
			RetrieveSQL = 8913409;
			RetrieveAllSQL = 8913665;
			RetrieveByValAndSQL = 8913666;
			RetrieveByValOrSQL = 8913667;
			UpdateSQL = 8913921;
			DeleteSQL = 8914177;
		}
		/// <summary>
		/// The key is 64-bit, so the int key always throws and long_key_id reads and writes
		/// upload_id instead.
		/// </summary>
		public override int key_id
		{
			get { throw new NotSupportedException(); }
			set { throw new NotSupportedException(); }
		}

		public override long long_key_id
		{
			get { return upload_id; }
			set { upload_id = value; }
		}


		private long m_upload_id;
		[SqlField()]
		public long upload_id
		{
			get { return m_upload_id; }
			set { m_upload_id = value; SetProp("upload_id"); }
		}

		/// <summary>
		/// Held by reference, so the getter hands out the stored array itself. BindParams binds it
		/// as Binary with size 20.
		/// </summary>
		private byte[] m_hash;
		[SqlField()]
		public byte[] hash
		{
			get { return m_hash; }
			set { m_hash = value; SetProp("hash"); }
		}

		private string m_description;
		[SqlField()]
		public string description
		{
			get { return m_description; }
			set { m_description = value; SetProp("description"); }
		}

		/// <summary>
		/// Set to the current UTC time when the object is constructed, so a new upload has a start
		/// time without the caller setting one. ObjectFactory overwrites it with the stored value.
		/// </summary>
		private DateTime m_upload_start = DateTime.Now.ToUniversalTime();
		[SqlField()]
		public DateTime upload_start
		{
			get { return m_upload_start; }
			set { m_upload_start = value; SetProp("upload_start"); }
		}

		/// <summary>
		/// The three nullable times start as null and stay null until set. ObjectFactory maps a
		/// DBNull column back to null.
		/// </summary>
		private DateTime? m_upload_end = null;
		[SqlField()]
		public DateTime? upload_end
		{
			get { return m_upload_end; }
			set { m_upload_end = value; SetProp("upload_end"); }
		}

		private DateTime? m_process_start = null;
		[SqlField()]
		public DateTime? process_start
		{
			get { return m_process_start; }
			set { m_process_start = value; SetProp("process_start"); }
		}

		private DateTime? m_process_end = null;
		[SqlField()]
		public DateTime? process_end
		{
			get { return m_process_end; }
			set { m_process_end = value; SetProp("process_end"); }
		}


		public gen_upload() : base() { }

		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string w_SQL = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[gen_upload] WITH (nolock)";

			aTran.Cmd.CommandText = w_SQL;
			aTran.Cmd.CommandType = CommandType.Text;

			object ret = aTran.Cmd.ExecuteScalar();

			if (DBNull.Value == ret)
				return "null";

			return (string)ret;
		}
		/// <summary>
		/// Slots 0 to 3 are unboxed or cast directly, so a DBNull there throws
		/// InvalidCastException. Slots 4 to 6 map DBNull to a null DateTime?.
		/// </summary>
		protected static gen_upload ObjectFactory(object[] aValues)
		{
			gen_upload w_gen_upload = new gen_upload();

			w_gen_upload.upload_id = (long)aValues[0];
			w_gen_upload.hash = (byte[])aValues[1];
			w_gen_upload.description = (string)aValues[2];
			w_gen_upload.upload_start = (DateTime)aValues[3];
			w_gen_upload.upload_end = aValues[4] != DBNull.Value ? (DateTime?)aValues[4] : default(DateTime?);
			w_gen_upload.process_start = aValues[5] != DBNull.Value ? (DateTime?)aValues[5] : default(DateTime?);
			w_gen_upload.process_end = aValues[6] != DBNull.Value ? (DateTime?)aValues[6] : default(DateTime?);

			return w_gen_upload;
		}

		protected static void BindParams(Transaction aTran)
		{
			BindParam(aTran, "@upload_id", DbType.Int64, 0);
			BindParam(aTran, "@hash", DbType.Binary, 20);
			BindParam(aTran, "@description", DbType.String, -1);
			BindParam(aTran, "@upload_start", DbType.DateTime, 0);
			BindParam(aTran, "@upload_end", DbType.DateTime, 0);
			BindParam(aTran, "@process_start", DbType.DateTime, 0);
			BindParam(aTran, "@process_end", DbType.DateTime, 0);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, upload_id);
			base.Marshal(aTran, 1, hash);
			base.Marshal(aTran, 2, description);
			base.Marshal(aTran, 3, upload_start);
			base.Marshal(aTran, 4, upload_end);
			base.Marshal(aTran, 5, process_start);
			base.Marshal(aTran, 6, process_end);
		}

		/// <summary>
		/// Assigns the backing fields by ref, so unlike ObjectFactory no setter or SetProp call
		/// runs.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_upload_id, 0);
			base.Unmarshal(aTran, ref m_hash, 1);
			base.Unmarshal(aTran, ref m_description, 2);
			base.Unmarshal(aTran, ref m_upload_start, 3);
			base.Unmarshal(aTran, ref m_upload_end, 4);
			base.Unmarshal(aTran, ref m_process_start, 5);
			base.Unmarshal(aTran, ref m_process_end, 6);
		}
	
		public static gen_upload[] RetrieveAll( Transaction aTran )
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray( aTran );
        }
	
		/// <summary>
		/// Binds description as the script's only parameter. A DBNull result is replaced with
		/// DateTime.MinValue, so an SQL NULL comes back as that date instead of failing the
		/// unboxing cast.
		/// </summary>
		public static DateTime GetLatestImport(Transaction transaction, string description)
		{
			using (DbCommand command = transaction.CreateCommand())
			{
				command.CommandText = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.gen_upload.get_latest_import.sql");

				DbParameter descriptionParameter = command.CreateParameter();
				descriptionParameter.DbType = DbType.String;
				descriptionParameter.ParameterName = "@description";
				descriptionParameter.Value = description;
				command.Parameters.Add(descriptionParameter);

				object result = command.ExecuteScalar();

				if (result == DBNull.Value)
				{
					result = DateTime.MinValue;
				}

				return (DateTime)result;
			}
		}
	}
}
