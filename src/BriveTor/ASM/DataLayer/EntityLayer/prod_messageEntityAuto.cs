/*
 * Maps rows of table prod_message to objects with seven fields. The static constructor stores
 * script ids that RetrieveAll hands to SqlScripts.Singleton.GetSqlScript to obtain its SQL text.
 * ObjectFactory builds an instance from a seven-value row. Marshal and Unmarshal copy fields to
 * and from positions 0 to 6, the same order in which BindParams declares its parameters. Hash runs
 * its own fixed query over the whole table.
 */
#pragma warning disable 1591

#region Using directives

using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

using prod_message = BriveTor.ASM.DataLayer.EntityLayer.prod_message;

#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// An instance of class <c>prod_message</c> holds all the values for a record in table
  /// <c>prod_message</c>
  /// </summary>
  [Serializable()]
  public class prod_message : Entity<prod_message>
  {
    private Int32 m_message_id;

    /// <summary>
    /// The generic key is message_id, so setting key_id goes through that setter and its SetProp
    /// call.
    /// </summary>
    public override Int32 key_id
    {
      get { return message_id; }
      set { message_id = value; }
    }

    [SqlField]
    public Int32 message_id
    {
      get { return m_message_id; }
      set
      {
        // Each SqlField setter stores the value and then passes the property name to SetProp;
        // Unmarshal writes the backing fields directly and skips that call.
        m_message_id = value;
        SetProp("message_id");
      }
    }

    private Int32 m_product_id;

    [SqlField]
    public Int32 product_id
    {
      get { return m_product_id; }
      set
      {
        m_product_id = value;
        SetProp("product_id");
      }
    }

    private Int32 m_from_user_id;

    [SqlField]
    public Int32 from_user_id
    {
      get { return m_from_user_id; }
      set
      {
        m_from_user_id = value;
        SetProp("from_user_id");
      }
    }

    /// <summary>
    /// A new instance starts with the current time in UTC; ObjectFactory and Unmarshal replace it
    /// with the stored value.
    /// </summary>
    private DateTime m_sent = DateTime.Now.ToUniversalTime();

    [SqlField]
    public DateTime sent
    {
      get { return m_sent; }
      set
      {
        m_sent = value;
        SetProp("sent");
      }
    }

    private Int32 m_message_status_id;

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

    private String m_subject;

    [SqlField]
    public String subject
    {
      get { return m_subject; }
      set
      {
        m_subject = value;
        SetProp("subject");
      }
    }

    private String m_body;

    [SqlField]
    public String body
    {
      get { return m_body; }
      set
      {
        m_body = value;
        SetProp("body");
      }
    }

    static prod_message()
    {
      prod_message.Namespace = SqlScripts.BriveTorNamespace;
      // These are lookup ids, not SQL; RetrieveAll pairs RetrieveAllSQL with Namespace to fetch
      // the command text.
      prod_message.CreateSQL = 0x011A0401;
      prod_message.RetrieveSQL = 0x011A0501;
      prod_message.RetrieveAllSQL = 0x011A0601;
      prod_message.RetrieveByValAndSQL = 0x011A0602;
      prod_message.RetrieveByValOrSQL = 0x011A0603;
      prod_message.UpdateSQL = 0x011A0701;
      prod_message.DeleteSQL = 0x011A0801;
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
        "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_message] WITH (nolock)";
      aTran.Cmd.CommandText = lSqlStr;
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      // Each row's checksum is multiplied by 0x10000 before the integer AVG, so fractions survive:
      // checksums 1 and 2 give (65536 + 131072) / 2 = 98304 rather than 1. An empty table yields
      // NULL, which is returned as "null".
      Object lRes = aTran.Cmd.ExecuteScalar();
      if (lRes == DBNull.Value) return "null";
      return (string) lRes;
    }
    protected static prod_message ObjectFactory(Object[] aValues)
    {
      prod_message _prod_message_ = new prod_message();
      // Indexes must match the column order used by Marshal and Unmarshal. Assignments go through
      // the setters, so SetProp runs for each, and a DBNull element makes its cast throw
      // InvalidCastException.
      _prod_message_.message_id = (Int32) aValues[0];
      _prod_message_.product_id = (Int32) aValues[1];
      _prod_message_.from_user_id = (Int32) aValues[2];
      _prod_message_.sent = (DateTime) aValues[3];
      _prod_message_.message_status_id = (Int32) aValues[4];
      _prod_message_.subject = (String) aValues[5];
      _prod_message_.body = (String) aValues[6];
      return _prod_message_;
    }

    protected static void BindParams(Transaction aTran)
    {
      EntityBase.BindParam(aTran, "@message_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@product_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@from_user_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@sent", DbType.DateTime, 0);
      EntityBase.BindParam(aTran, "@message_status_id", DbType.Int32, 0);
      // Fixed-size types pass 0; only the two string parameters carry sizes, 250 and 3750.
      EntityBase.BindParam(aTran, "@subject", DbType.String, 250);
      EntityBase.BindParam(aTran, "@body", DbType.String, 3750);
    }

    protected override void Marshal(Transaction aTran)
    {
      Marshal(aTran, 0, message_id);
      Marshal(aTran, 1, product_id);
      Marshal(aTran, 2, from_user_id);
      Marshal(aTran, 3, sent);
      Marshal(aTran, 4, message_status_id);
      Marshal(aTran, 5, subject);
      Marshal(aTran, 6, body);
    }

    protected override void Unmarshal(Transaction aTran)
    {
      Unmarshal(aTran, ref m_message_id, 0);
      Unmarshal(aTran, ref m_product_id, 1);
      Unmarshal(aTran, ref m_from_user_id, 2);
      Unmarshal(aTran, ref m_sent, 3);
      Unmarshal(aTran, ref m_message_status_id, 4);
      Unmarshal(aTran, ref m_subject, 5);
      Unmarshal(aTran, ref m_body, 6);
    }

    /// <summary>
    /// Retrieve all records of table <c>prod_message</c>
    /// </summary>
    /// <param name="aTran">Transaction</param>
    public static prod_message[] RetrieveAll(Transaction aTran)
    {
      // Replaces any command already on the transaction before setting its text;
      // ExecuteAndConstructArray then runs it and builds the array.
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }

  }
}
