/*
 * Maps rows of msi_filesfpcatalog, each holding an id, an application id and two text columns, to
 * objects and back through the generic Entity base. The static constructor registers the script
 * ids used by that base, and each setter stores its value and calls SetProp with the column name.
 * ObjectFactory, BindParams, Marshal and Unmarshal all use the same four column positions, so a
 * new column must be added to each in the same place. Hash fingerprints the table and RetrieveAll
 * loads every row.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_filesfpcatalog : Entity<msi_filesfpcatalog>
	{
		/// <summary>
		/// Runs before first use of msi_filesfpcatalog. The values live on the closed type
		/// Entity&lt;msi_filesfpcatalog&gt;, separate from other entities.
		/// </summary>
		static msi_filesfpcatalog()
		{
			Entity<msi_filesfpcatalog>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_filesfpcatalog>.CreateSQL = 13172993;
			Entity<msi_filesfpcatalog>.RetrieveSQL = 13173249;
			Entity<msi_filesfpcatalog>.RetrieveAllSQL = 13173505;
			Entity<msi_filesfpcatalog>.RetrieveByValAndSQL = 13173506;
			Entity<msi_filesfpcatalog>.RetrieveByValOrSQL = 13173507;
			Entity<msi_filesfpcatalog>.UpdateSQL = 13173761;
			Entity<msi_filesfpcatalog>.DeleteSQL = 13174017;
		}

		/// <summary>
		/// Routes the base-class key through the filesfpcatalog_id setter, so SetProp runs for it.
		/// </summary>
		public override int key_id
		{
			get { return filesfpcatalog_id; }
			set { filesfpcatalog_id = value; }
		}

		private int m_filesfpcatalog_id;
		[SqlField()]
		public int filesfpcatalog_id
		{
			get { return m_filesfpcatalog_id; }
			set
			{
				m_filesfpcatalog_id = value;
				base.SetProp("filesfpcatalog_id");
			}
		}

		private int m_application_id;
		[SqlField()]
		public int application_id
		{
			get { return m_application_id; }
			set
			{
				m_application_id = value;
				base.SetProp("application_id");
			}
		}

		private string m_file_;
		[SqlField()]
		public string file_
		{
			get { return m_file_; }
			set
			{
				m_file_ = value;
				base.SetProp("file_");
			}
		}

		private string m_sfpcatalog_;
		[SqlField()]
		public string sfpcatalog_
		{
			get { return m_sfpcatalog_; }
			set
			{
				m_sfpcatalog_ = value;
				base.SetProp("sfpcatalog_");
			}
		}

		public msi_filesfpcatalog()
		{
		}

		/// <summary>
		/// Returns the average over rows of BINARY_CHECKSUM times 65536 as text, read under nolock.
		/// An empty table gives the string "null".
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sqlCommand = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_filesfpcatalog] WITH (nolock)";
			aTran.Cmd.CommandText = sqlCommand;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object objRetval = aTran.Cmd.ExecuteScalar();
			if (System.DBNull.Value == objRetval)
				return "null";

			return (string)objRetval;
		}

		/// <summary>
		/// Positions 0 and 1 are unboxed directly and are expected to be non-NULL ints, while
		/// DBNull in positions 2 and 3 becomes null.
		/// </summary>
		protected static msi_filesfpcatalog ObjectFactory(
			object[] aValues)
		{
			msi_filesfpcatalog objEntity = new msi_filesfpcatalog();
			objEntity.filesfpcatalog_id = (int)aValues[0];
			objEntity.application_id = (int)aValues[1];
            objEntity.file_ = (aValues[2] == DBNull.Value) ? null : (System.String)aValues[2];
            objEntity.sfpcatalog_ = (aValues[3] == DBNull.Value) ? null : (System.String)aValues[3];
			return objEntity;
		}
 
		/// <summary>
		/// Parameter order matches the Marshal positions; file_ is sized 512 and sfpcatalog_ 1024.
		/// </summary>
		protected static void BindParams(
			Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@filesfpcatalog_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@application_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@file_", System.Data.DbType.String, 512 );
			EntityBase.BindParam( aTran, "@sfpcatalog_", System.Data.DbType.String, 1024 );
		}

		protected override void Marshal(
			Transaction aTran)
		{
			Marshal(aTran, 0, filesfpcatalog_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, file_);
			Marshal(aTran, 3, sfpcatalog_);
		}

		/// <summary>
		/// Writes the backing fields by ref, so the setters and SetProp are skipped.
		/// </summary>
		protected override void Unmarshal(
			Transaction aTran)
		{
			Unmarshal(aTran, ref m_filesfpcatalog_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_file_, 2);
			Unmarshal(aTran, ref m_sfpcatalog_, 3);
		}

		/// <summary>
		/// Uses a fresh command from the provider factory and this entity's retrieve-all script,
		/// then builds the array from the results.
		/// </summary>
		public static msi_filesfpcatalog[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
		}
	}
}
