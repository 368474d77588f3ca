using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// One row of [dbo].[rep_cell]. The key is the 64-bit cell_id, report_id is required, and the
  /// axis columns plus eta, theta and iota may be null.
  /// </summary>
  [Serializable]
  public class rep_cell : BriveTor.ASM.DataLayer.BaseLayer.Entity<rep_cell>
  {
    /// <summary>
    /// Static fields of Entity&lt;rep_cell&gt; exist once per closed generic type, so these ids
    /// apply to rep_cell alone. RetrieveAll shows how they are used: each is paired with Namespace
    /// to look up the SQL script for that operation.
    /// </summary>
    static rep_cell()
    {
      Entity<rep_cell>.Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;  
      Entity<rep_cell>.CreateSQL = 21037313;
      Entity<rep_cell>.RetrieveSQL = 21037569;
      Entity<rep_cell>.RetrieveAllSQL = 21037825;
      Entity<rep_cell>.RetrieveByValAndSQL = 21037826;
      Entity<rep_cell>.RetrieveByValOrSQL = 21037827;
      Entity<rep_cell>.UpdateSQL = 21038081;
      Entity<rep_cell>.DeleteSQL = 21038337;
    }

    /// <summary>
    /// The key is 64-bit, so the int key is refused outright. Callers must use long_key_id.
    /// </summary>
    public override int key_id
    {
      get { throw new NotSupportedException(); }
      set { throw new NotSupportedException(); }
    }
    public override long long_key_id
    {
      get { return cell_id; }
      set { cell_id = value; }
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
    /// Gets or sets the value of report_id
    /// </summary>
    [SqlField] public int report_id
    {
      get { return m_report_id; }
      set { m_report_id = value; SetProp("report_id"); }
    }
    /// <summary>
    /// Gets or sets the value of axis_one_id
    /// </summary>
    [SqlField] public int? axis_one_id
    {
      get { return m_axis_one_id; }
      set { m_axis_one_id = value; SetProp("axis_one_id"); }
    }
    /// <summary>
    /// Gets or sets the value of axis_two_id
    /// </summary>
    [SqlField] public int? axis_two_id
    {
      get { return m_axis_two_id; }
      set { m_axis_two_id = value; SetProp("axis_two_id"); }
    }
    /// <summary>
    /// Gets or sets the value of axis_three_id
    /// </summary>
    [SqlField] public int? axis_three_id
    {
      get { return m_axis_three_id; }
      set { m_axis_three_id = value; SetProp("axis_three_id"); }
    }
    /// <summary>
    /// Gets or sets the value of eta
    /// </summary>
    [SqlField] public int? eta
    {
      get { return m_eta; }
      set { m_eta = value; SetProp("eta"); }
    }
    /// <summary>
    /// Gets or sets the value of theta
    /// </summary>
    [SqlField] public int? theta
    {
      get { return m_theta; }
      set { m_theta = value; SetProp("theta"); }
    }
    /// <summary>
    /// Gets or sets the value of iota
    /// </summary>
    [SqlField] public int? iota
    {
      get { return m_iota; }
      set { m_iota = value; SetProp("iota"); }
    }
    /// <summary>
    /// Gets or sets the value of axis_four_id
    /// </summary>
    [SqlField] public int? axis_four_id
    {
      get { return m_axis_four_id; }
      set { m_axis_four_id = value; SetProp("axis_four_id"); }
    }

    private long m_cell_id;
    private int m_report_id;
    private int? m_axis_one_id = null;
    private int? m_axis_two_id = null;
    private int? m_axis_three_id = null;
    private int? m_eta = null;
    private int? m_theta = null;
    private int? m_iota = null;
    private int? m_axis_four_id = null;

    /// <summary>
    /// Default constructor
    /// </summary>
    public rep_cell() : base() {}

    /// <summary>
    /// Deletes the cells of a report using the extended delete script
    /// </summary>
    /// <param name="aTran">local transaction decorator with an Open connection and a Transaction</param>
    /// <param name="aReportID">Report identifier</param>
    public static void Delete( Transaction aTran, int aReportID )
    {
      // This must run first, because the following lines set properties on aTran.Cmd.
      aTran.CreateCommand();

      aTran.Cmd.CommandText = Resource.GetStringResource( "BriveTor.ASM.DataLayer.EntityLayer.extended.rep_cell.delete.sql" );
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      // This is the only parameter the extended delete script receives.
      EntityBase.BindParamValue( aTran, "@report_id", DbType.Int32, 0, aReportID );
      DbReliableExecutor.ExecuteNonQuery( aTran );
    }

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
      // BINARY_CHECKSUM is an int, so it is widened to BIGINT before scaling. Otherwise the
      // multiply by 0x10000 (65536) could overflow. Scaling before AVG keeps detail that integer
      // averaging would drop: checksums 1 and 2 average to 1, but 65536 and 131072 average to
      // 98304. WITH (nolock) reads without shared locks, so uncommitted rows from other
      // transactions can count.
      string strCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_cell] WITH (nolock)";

      aTran.Cmd.CommandText = strCmd;
      aTran.Cmd.CommandType = CommandType.Text;
      object cr = aTran.Cmd.ExecuteScalar();
      // AVG over zero rows gives NULL, which ExecuteScalar returns as DBNull. That case becomes
      // the text "null", never a number.
      if( System.DBNull.Value == cr )
        return "null";
      return (string) cr;
    }

    /// <summary>
    /// aValues is positional and must follow the column order used by BindParams and Marshal. The
    /// casts unbox, so each column must arrive as exactly long or int, or an InvalidCastException
    /// is thrown.
    /// </summary>
    protected static rep_cell ObjectFactory( object[] aValues )
    {
      rep_cell ret = new rep_cell();

      ret.cell_id = (long) aValues[0];
      ret.report_id = (int) aValues[1];
      // Only these columns accept DBNull. A DBNull in cell_id or report_id fails the cast above.
      ret.axis_one_id = aValues[2] != DBNull.Value ? (int?)aValues[2] : null;
      ret.axis_two_id = aValues[3] != DBNull.Value ? (int?)aValues[3] : null;
      ret.axis_three_id = aValues[4] != DBNull.Value ? (int?)aValues[4] : null;
      ret.eta = aValues[5] != DBNull.Value ? (int?)aValues[5] : null;
      ret.theta = aValues[6] != DBNull.Value ? (int?)aValues[6] : null;
      ret.iota = aValues[7] != DBNull.Value ? (int?)aValues[7] : null;
      ret.axis_four_id = aValues[8] != DBNull.Value ? (int?)aValues[8] : null;
      return ret;
    }

    protected static void BindParams( Transaction aTran )
    {
      EntityBase.BindParam( aTran, "@cell_id", System.Data.DbType.Int64, 0 );
      EntityBase.BindParam( aTran, "@report_id", System.Data.DbType.Int32, 0 );
      EntityBase.BindParam( aTran, "@axis_one_id", System.Data.DbType.Int32, 0 );
      EntityBase.BindParam( aTran, "@axis_two_id", System.Data.DbType.Int32, 0 );
      EntityBase.BindParam( aTran, "@axis_three_id", System.Data.DbType.Int32, 0 );
      EntityBase.BindParam( aTran, "@eta", System.Data.DbType.Int32, 0 );
      EntityBase.BindParam( aTran, "@theta", System.Data.DbType.Int32, 0 );
      EntityBase.BindParam( aTran, "@iota", System.Data.DbType.Int32, 0 );
      EntityBase.BindParam( aTran, "@axis_four_id", System.Data.DbType.Int32, 0 );
    }

    /// <summary>
    /// Indices 0 to 8 follow the same column order as BindParams and ObjectFactory. Adding or
    /// moving a column means changing all three together.
    /// </summary>
    protected override void Marshal( Transaction aTran )
    {
      Marshal( aTran, 0, cell_id );
      Marshal( aTran, 1, report_id );
      Marshal( aTran, 2, axis_one_id );
      Marshal( aTran, 3, axis_two_id );
      Marshal( aTran, 4, axis_three_id );
      Marshal( aTran, 5, eta );
      Marshal( aTran, 6, theta );
      Marshal( aTran, 7, iota );
      Marshal( aTran, 8, axis_four_id );
    }

    /// <summary>
    /// Writing through ref to the backing fields bypasses the property setters, so SetProp is not
    /// called for values read back.
    /// </summary>
    protected override void Unmarshal( Transaction aTran )
    {
      Unmarshal( aTran, ref m_cell_id, 0 );
      Unmarshal( aTran, ref m_report_id, 1 );
      Unmarshal( aTran, ref m_axis_one_id, 2 );
      Unmarshal( aTran, ref m_axis_two_id, 3 );
      Unmarshal( aTran, ref m_axis_three_id, 4 );
      Unmarshal( aTran, ref m_eta, 5 );
      Unmarshal( aTran, ref m_theta, 6 );
      Unmarshal( aTran, ref m_iota, 7 );
      Unmarshal( aTran, ref m_axis_four_id, 8 );
    }

    public static rep_cell[] RetrieveAll( Transaction aTran )
    {
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Entity<rep_cell>.Namespace, Entity<rep_cell>.RetrieveAllSQL );
      aTran.Cmd.CommandType = System.Data.CommandType.Text;

      return ExecuteAndConstructArray( aTran );
    }

    #region Datum functions

    /// <summary>
    /// The value and datum rows are added before the link row, because their ids are copied into
    /// it. All three inserts share tran.
    /// </summary>
    public static rep_cell_datum AddCellDatum( BaseLayer.Transaction tran, long cell_id, string value_name, int type_id
      , object datum, byte place)
    {
      rep_value value = rep_value.AddValue(tran, value_name, type_id);
      rep_datum dat = rep_datum.AddDatum(tran, false, datum);

      rep_cell_datum cell_dat = new rep_cell_datum();
      cell_dat.cell_id = cell_id;
      cell_dat.value_id = value.value_id;
      cell_dat.datum_id = dat.datum_id;
      // place is a byte, so only 0 to 255 fit.
      cell_dat.place = place;
      cell_dat.Create(tran);
      return cell_dat;
    }
    #endregion

    public static void Delete(Transaction tran, int report_id, ICollection<int> transient_app_ids)
    {
    }
  }
}
