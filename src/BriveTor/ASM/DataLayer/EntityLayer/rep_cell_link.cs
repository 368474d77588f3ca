using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// One row of [dbo].[rep_cell_link]. It joins a source cell to a destination cell, both held as
  /// long ids.
  /// </summary>
  [Serializable]
  public class rep_cell_link : BriveTor.ASM.DataLayer.BaseLayer.Entity<rep_cell_link>
  {
    /// <summary>
    /// These ids are set once per closed generic type and apply to rep_cell_link alone.
    /// </summary>
    static rep_cell_link()
    {
      Entity<rep_cell_link>.Namespace = SqlScripts.BriveTorNamespace;
      Entity<rep_cell_link>.CreateSQL = 21168385;
      Entity<rep_cell_link>.RetrieveSQL = 21168641;
      Entity<rep_cell_link>.RetrieveAllSQL = 21168897;
      Entity<rep_cell_link>.RetrieveByValAndSQL = 21168898;
      Entity<rep_cell_link>.RetrieveByValOrSQL = 21168899;
      Entity<rep_cell_link>.UpdateSQL = 21169153;
      Entity<rep_cell_link>.DeleteSQL = 21169409;
    }

    /// <summary>
    /// The key is 64-bit, so the int key is refused. Use long_key_id.
    /// </summary>
    public override int key_id
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }
    public override long long_key_id
    {
      get { return cell_link_id; }
      set { cell_link_id = value; }
    }
    /// <summary>
    /// Gets or sets the value of cell_link_id
    /// </summary>
    [SqlField] public long cell_link_id
    {
      get { return m_cell_link_id; }
      set { m_cell_link_id = value; SetProp("cell_link_id"); }
    }
    /// <summary>
    /// Gets or sets the value of cell_src_id
    /// </summary>
    [SqlField] public long cell_src_id
    {
      get { return m_cell_src_id; }
      set { m_cell_src_id = value; SetProp("cell_src_id"); }
    }
    /// <summary>
    /// Gets or sets the value of cell_dst_id
    /// </summary>
    [SqlField] public long cell_dst_id
    {
      get { return m_cell_dst_id; }
      set { m_cell_dst_id = value; SetProp("cell_dst_id"); }
    }

    private long m_cell_link_id;
    private long m_cell_src_id;
    private long m_cell_dst_id;

    /// <summary>
    /// Default constructor
    /// </summary>
    public rep_cell_link() : base() {}

    /// <summary>
    /// Computes a hashkey value for all production values within the table.
    /// The hash will change if the table changes.
    /// The hash is not guaranteed to always be unique.
    /// </summary>
    /// <param name="aTran">local transaction decorator with an Open connection and a Transaction</param>
    /// <returns>the checksum as a string, or "null" for an empty table</returns>
    public static string Hash( Transaction aTran )
    {
      aTran.CreateCommand();
      // This uses the same scheme as rep_cell.Hash. The checksum is widened to BIGINT before the
      // 65536 scale, then averaged. Zero rows give DBNull, reported as "null".
      string strCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_cell_link] WITH (nolock)";

      aTran.Cmd.CommandText = strCmd;
      aTran.Cmd.CommandType = CommandType.Text;
      object cr = aTran.Cmd.ExecuteScalar();
      if( System.DBNull.Value == cr )
        return "null";
      return (string) cr;
    }

    /// <summary>
    /// Positional, in the order cell_link_id, cell_src_id, cell_dst_id, matching BindParams and
    /// Marshal. All three must arrive as non-null long.
    /// </summary>
    protected static rep_cell_link ObjectFactory( object[] aValues )
    {
      rep_cell_link ret = new rep_cell_link();

      ret.cell_link_id = (long) aValues[0];
      ret.cell_src_id = (long) aValues[1];
      ret.cell_dst_id = (long) aValues[2];
      return ret;
    }

    protected static void BindParams( Transaction aTran )
    {
      EntityBase.BindParam( aTran, "@cell_link_id", System.Data.DbType.Int64, 0 );
      EntityBase.BindParam( aTran, "@cell_src_id", System.Data.DbType.Int64, 0 );
      EntityBase.BindParam( aTran, "@cell_dst_id", System.Data.DbType.Int64, 0 );
    }

    protected override void Marshal( Transaction aTran )
    {
      Marshal( aTran, 0, cell_link_id );
      Marshal( aTran, 1, cell_src_id );
      Marshal( aTran, 2, cell_dst_id );
    }

    /// <summary>
    /// Writing through ref to the fields skips the setters, so SetProp is not called.
    /// </summary>
    protected override void Unmarshal( Transaction aTran )
    {
      Unmarshal( aTran, ref m_cell_link_id, 0 );
      Unmarshal( aTran, ref m_cell_src_id, 1 );
      Unmarshal( aTran, ref m_cell_dst_id, 2 );
    }

    public static rep_cell_link[] RetrieveAll( Transaction aTran )
    {
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Entity<rep_cell_link>.Namespace, Entity<rep_cell_link>.RetrieveAllSQL );
      aTran.Cmd.CommandType = System.Data.CommandType.Text;

      return ExecuteAndConstructArray( aTran );
    }
  }
}
