/*
 * Maps rows of msi_font, each holding an id, an application id, a file_ text and a font title, to
 * objects and back through the generic Entity base. The static constructor registers the script
 * ids that base uses, and each setter stores its value and calls SetProp. Row construction,
 * parameter binding, marshalling and unmarshalling share the same four column positions. Hash
 * gives a table-wide checksum and RetrieveAll loads all rows.
 */
using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class msi_font : Entity<msi_font>
	{
		/// <summary>
		/// Runs before first use of msi_font. The values belong to the closed type
		/// Entity&lt;msi_font&gt; only.
		/// </summary>
		static msi_font()
		{
			Entity<msi_font>.Namespace = SqlScripts.BriveTorNamespace;
			Entity<msi_font>.CreateSQL = 13238529;
			Entity<msi_font>.RetrieveSQL = 13238785;
			Entity<msi_font>.RetrieveAllSQL = 13239041;
			Entity<msi_font>.RetrieveByValAndSQL = 13239042;
			Entity<msi_font>.RetrieveByValOrSQL = 13239043;
			Entity<msi_font>.UpdateSQL = 13239297;
			Entity<msi_font>.DeleteSQL = 13239553;
		}

		/// <summary>
		/// Maps the base-class key onto font_id through its setter, so SetProp("font_id") runs.
		/// </summary>
		public override int key_id
		{
			get { return font_id; }
			set { font_id = value; }
		}

		private int m_font_id;
		[SqlField()]
		public int font_id
		{
			get { return m_font_id; }
			set
			{
				m_font_id = value;
				base.SetProp("font_id");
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

		private string m_fonttitle;
		[SqlField()]
		public string fonttitle
		{
			get { return m_fonttitle; }
			set
			{
				m_fonttitle = value;
				base.SetProp("fonttitle");
			}
		}

		public msi_font()
		{
		}

		/// <summary>
		/// Averages each row's BINARY_CHECKSUM times 65536 and returns it as text, or "null" when
		/// the table is empty. The read uses nolock.
		/// </summary>
		public static string Hash( Transaction aTran )
		{
			aTran.CreateCommand();
			string sqlCommand = @"SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_font] WITH (nolock)";
			aTran.Cmd.CommandText = sqlCommand;
			aTran.Cmd.CommandType = System.Data.CommandType.Text;
			object objRetval = aTran.Cmd.ExecuteScalar();
			if (System.DBNull.Value == objRetval)
				return "null";

			return (string)objRetval;
		}

		/// <summary>
		/// Positions 0 and 1 must hold non-NULL ints, since they are unboxed without a DBNull
		/// check. The text columns map DBNull to null.
		/// </summary>
		protected static msi_font ObjectFactory(
			object[] aValues)
		{
			msi_font objEntity = new msi_font();
			objEntity.font_id = (int)aValues[0];
			objEntity.application_id = (int)aValues[1];
            objEntity.file_ = (aValues[2] == DBNull.Value) ? null : (System.String)aValues[2];
            objEntity.fonttitle = (aValues[3] == DBNull.Value) ? null : (System.String)aValues[3];
			return objEntity;
		}
 
		/// <summary>
		/// Parameters follow the Marshal order; file_ is sized 512 and fonttitle 1024.
		/// </summary>
		protected static void BindParams(
			Transaction aTran)
		{
			EntityBase.BindParam( aTran, "@font_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@application_id", System.Data.DbType.Int32, 0 );
			EntityBase.BindParam( aTran, "@file_", System.Data.DbType.String, 512 );
			EntityBase.BindParam( aTran, "@fonttitle", System.Data.DbType.String, 1024 );
		}

		protected override void Marshal(
			Transaction aTran)
		{
			Marshal(aTran, 0, font_id);
			Marshal(aTran, 1, application_id);
			Marshal(aTran, 2, file_);
			Marshal(aTran, 3, fonttitle);
		}

		/// <summary>
		/// Assigns the backing fields by ref, so no SetProp call happens on load.
		/// </summary>
		protected override void Unmarshal(
			Transaction aTran)
		{
			Unmarshal(aTran, ref m_font_id, 0);
			Unmarshal(aTran, ref m_application_id, 1);
			Unmarshal(aTran, ref m_file_, 2);
			Unmarshal(aTran, ref m_fonttitle, 3);
		}

		/// <summary>
		/// Swaps in a fresh command, loads this entity's retrieve-all script, and returns the array
		/// ExecuteAndConstructArray builds.
		/// </summary>
		public static msi_font[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
		}
	}
}
