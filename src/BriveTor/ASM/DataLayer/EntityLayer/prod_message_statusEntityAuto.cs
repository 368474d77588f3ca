/*
 * Maps rows of table prod_message_status, an id and a text value, to objects. The static
 * constructor registers the script ids that RetrieveAll uses. ObjectFactory and Unmarshal fill the
 * two fields from positions 0 and 1, and Marshal writes them back in that order, matching the
 * parameters BindParams declares. Hash computes a table-wide checksum value with its own query.
 */
#pragma warning disable 1591

#region Using directives

using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

using prod_message_status = BriveTor.ASM.DataLayer.EntityLayer.prod_message_status;

#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// An instance of class <c>prod_message_status</c> holds all the values for a record in table
  /// <c>prod_message_status</c>
  /// </summary>
  [Serializable()]
  public class prod_message_status : Entity<prod_message_status>
  {
    private Int32 m_message_status_id;

    /// <summary>
    /// key_id is message_status_id, so assigning either one updates the same field and calls
    /// SetProp("message_status_id").
    /// </summary>
    public override Int32 key_id
    {
      get { return message_status_id; }
      set { message_status_id = value; }
    }

    [SqlField]
    public Int32 message_status_id
    {
      get { return m_message_status_id; }
      set
      {
        m_message_status_id = value;
        SetProp("message_status_id");
      }
    }

    private String m_message_status;

    [SqlField]
    public String message_status
    {
      get { return m_message_status; }
      set
      {
        m_message_status = value;
        SetProp("message_status");
      }
    }

    static prod_message_status()
    {
      prod_message_status.Namespace = SqlScripts.BriveTorNamespace;
      // These are lookup ids rather than SQL text; RetrieveAll resolves RetrieveAllSQL within
      // Namespace through SqlScripts.Singleton.
      prod_message_status.CreateSQL = 0x011A1401;
      prod_message_status.RetrieveSQL = 0x011A1501;
      prod_message_status.RetrieveAllSQL = 0x011A1601;
      prod_message_status.RetrieveByValAndSQL = 0x011A1602;
      prod_message_status.RetrieveByValOrSQL = 0x011A1603;
      prod_message_status.UpdateSQL = 0x011A1701;
      prod_message_status.DeleteSQL = 0x011A1801;
    }
    /// <summary>
    /// Calculates a hash value for the state of the table in the current context.
    /// The Hash does not include LOB values.
    /// </summary>
    /// <param name="aTran">Transaction</param>
    /// <returns>String containing an integer in decimal, or "null"</returns>
    public static string Hash(Transaction aTran)
    {
      aTran.CreateCommand();
      string lSqlStr =
        "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_message_status] WITH (nolock)";
      aTran.Cmd.CommandText = lSqlStr;
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      // The scaled average comes back as text. With no rows, AVG gives NULL, which arrives as
      // DBNull and is reported as the string "null".
      Object lRes = aTran.Cmd.ExecuteScalar();
      if (lRes == DBNull.Value) return "null";
      return (string) lRes;
    }
    protected static prod_message_status ObjectFactory(Object[] aValues)
    {
      prod_message_status _prod_message_status_ = new prod_message_status();
      // Goes through the setters, so SetProp is called for both fields; a DBNull message_status
      // would make the String cast throw.
      _prod_message_status_.message_status_id = (Int32) aValues[0];
      _prod_message_status_.message_status = (String) aValues[1];
      return _prod_message_status_;
    }

    protected static void BindParams(Transaction aTran)
    {
      EntityBase.BindParam(aTran, "@message_status_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@message_status", DbType.String, 100);
    }

    protected override void Marshal(Transaction aTran)
    {
      Marshal(aTran, 0, message_status_id);
      Marshal(aTran, 1, message_status);
    }

    protected override void Unmarshal(Transaction aTran)
    {
      // Fills the backing fields by reference, so unlike ObjectFactory it does not call SetProp.
      Unmarshal(aTran, ref m_message_status_id, 0);
      Unmarshal(aTran, ref m_message_status, 1);
    }

    /// <summary>
    /// Retrieve all records of table <c>prod_message_status</c>
    /// </summary>
    /// <param name="aTran">Transaction</param>
    public static prod_message_status[] RetrieveAll(Transaction aTran)
    {
      // A new command from the provider factory replaces the transaction's current one before the
      // text is set.
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }

  }
}
