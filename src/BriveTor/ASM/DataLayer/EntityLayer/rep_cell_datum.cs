using System;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// One row of [dbo].[rep_cell_datum]. It ties a cell to a value and a datum at a byte-sized
  /// place.
  /// </summary>
  [Serializable]
  public class rep_cell_datum : BriveTor.ASM.DataLayer.BaseLayer.Entity<rep_cell_datum>
  {
    /// <summary>
    /// These ids are set once per closed generic type and apply to rep_cell_datum alone.
    /// </summary>
    static rep_cell_datum()
    {
      Entity<rep_cell_datum>.Namespace = SqlScripts.BriveTorNamespace;  
      Entity<rep_cell_datum>.CreateSQL = 21102849;
      Entity<rep_cell_datum>.RetrieveSQL = 21103105;
      Entity<rep_cell_datum>.RetrieveAllSQL = 21103361;
      Entity<rep_cell_datum>.RetrieveByValAndSQL = 21103362;
      Entity<rep_cell_datum>.RetrieveByValOrSQL = 21103363;
      Entity<rep_cell_datum>.UpdateSQL = 21103617;
      Entity<rep_cell_datum>.DeleteSQL = 21103873;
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
      get { return cell_datum_id; }
      set { cell_datum_id = value; }
    }
    /// <summary>
    /// Gets or sets the value of cell_datum_id
    /// </summary>
    [SqlField] public long cell_datum_id
    {
      get { return m_cell_datum_id; }
      set { m_cell_datum_id = value; SetProp("cell_datum_id"); }
    }
    /// <summary>
    /// Gets or sets the value of cell_id
    /// </summary>
    [SqlField] public long cell_id
    {
      get { return m_cell_id; }
      set { m_cell_id = value; SetProp("cell_id"); }
    }
    /// <summary>
    /// Gets or sets the value of value_id
    /// </summary>
    [SqlField] public int value_id
    {
      get { return m_value_id; }
      set { m_value_id = value; SetProp("value_id"); }
    }
    /// <summary>
    /// Gets or sets the value of datum_id
    /// </summary>
    [SqlField] public long datum_id
    {
      get { return m_datum_id; }
      set { m_datum_id = value; SetProp("datum_id"); }
    }
    /// <summary>
    /// Gets or sets the value of place
    /// </summary>
    [SqlField] public byte place
    {
      get { return m_place; }
      set { m_place = value; SetProp("place"); }
    }

    private long m_cell_datum_id;
    private long m_cell_id;
    private int m_value_id;
    private long m_datum_id;
    private byte m_place;

    /// <summary>
    /// Default constructor
    /// </summary>
    public rep_cell_datum() : base() {}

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
      // This uses the same scheme as rep_cell.Hash. The int checksum is widened to BIGINT, scaled
      // by 65536, averaged, and cast to text. An empty table gives DBNull.
      string strCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_cell_datum] WITH (nolock)";

      aTran.Cmd.CommandText = strCmd;
      aTran.Cmd.CommandType = CommandType.Text;
      object cr = aTran.Cmd.ExecuteScalar();
      if( System.DBNull.Value == cr )
        return "null";
      return (string) cr;
    }

    /// <summary>
    /// Positional, in the same column order as BindParams and Marshal. No column here accepts
    /// DBNull, and place must arrive as a byte: a wider integer fails the unboxing cast.
    /// </summary>
    protected static rep_cell_datum ObjectFactory( object[] aValues )
    {
      rep_cell_datum ret = new rep_cell_datum();

      ret.cell_datum_id = (long) aValues[0];
      ret.cell_id = (long) aValues[1];
      ret.value_id = (int) aValues[2];
      ret.datum_id = (long) aValues[3];
      ret.place = (byte) aValues[4];
      return ret;
    }

    protected static void BindParams( Transaction aTran )
    {
      EntityBase.BindParam( aTran, "@cell_datum_id", System.Data.DbType.Int64, 0 );
      EntityBase.BindParam( aTran, "@cell_id", System.Data.DbType.Int64, 0 );
      EntityBase.BindParam( aTran, "@value_id", System.Data.DbType.Int32, 0 );
      EntityBase.BindParam( aTran, "@datum_id", System.Data.DbType.Int64, 0 );
      EntityBase.BindParam( aTran, "@place", System.Data.DbType.Byte, 0 );
    }

    /// <summary>
    /// Indices 0 to 4 match the order in BindParams and ObjectFactory. Keep all three in step.
    /// </summary>
    protected override void Marshal( Transaction aTran )
    {
      Marshal( aTran, 0, cell_datum_id );
      Marshal( aTran, 1, cell_id );
      Marshal( aTran, 2, value_id );
      Marshal( aTran, 3, datum_id );
      Marshal( aTran, 4, place );
    }

    /// <summary>
    /// Writing through ref to the fields skips the setters, so SetProp is not called.
    /// </summary>
    protected override void Unmarshal( Transaction aTran )
    {
      Unmarshal( aTran, ref m_cell_datum_id, 0 );
      Unmarshal( aTran, ref m_cell_id, 1 );
      Unmarshal( aTran, ref m_value_id, 2 );
      Unmarshal( aTran, ref m_datum_id, 3 );
      Unmarshal( aTran, ref m_place, 4 );
    }

    public static rep_cell_datum[] RetrieveAll( Transaction aTran )
    {
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Entity<rep_cell_datum>.Namespace, Entity<rep_cell_datum>.RetrieveAllSQL );
      aTran.Cmd.CommandType = System.Data.CommandType.Text;

      return ExecuteAndConstructArray( aTran );
    }
  }
}
