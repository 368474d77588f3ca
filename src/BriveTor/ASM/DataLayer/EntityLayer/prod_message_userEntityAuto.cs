/*
 * Maps rows of table prod_message_user, five values including a date and a flag, to objects.
 * Script ids set by the static constructor let RetrieveAll look up its SQL. ObjectFactory and
 * Unmarshal load fields from positions 0 to 4, and Marshal writes them back in the same order in
 * which BindParams declares parameters. Hash returns a checksum-based value for the whole table.
 */
#pragma warning disable 1591

#region Using directives

using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;

using prod_message_user = BriveTor.ASM.DataLayer.EntityLayer.prod_message_user;

#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// An instance of class <c>prod_message_user</c> holds all the values for a record in table
  /// <c>prod_message_user</c>
  /// </summary>
  [Serializable()]
  public class prod_message_user : Entity<prod_message_user>
  {
    private Int32 m_message_user_id;

    /// <summary>
    /// The generic key maps to message_user_id, not to message_id.
    /// </summary>
    public override Int32 key_id
    {
      get { return message_user_id; }
      set { message_user_id = value; }
    }

    [SqlField]
    public Int32 message_user_id
    {
      get { return m_message_user_id; }
      set
      {
        m_message_user_id = value;
        SetProp("message_user_id");
      }
    }

    private Int32 m_message_id;

    [SqlField]
    public Int32 message_id
    {
      get { return m_message_id; }
      set
      {
        m_message_id = value;
        SetProp("message_id");
      }
    }

    private Int32 m_user_id;

    [SqlField]
    public Int32 user_id
    {
      get { return m_user_id; }
      set
      {
        m_user_id = value;
        SetProp("user_id");
      }
    }

    /// <summary>
    /// New instances default to the current UTC time; loading a row overwrites it.
    /// </summary>
    private DateTime m_read_date = DateTime.Now.ToUniversalTime();

    [SqlField]
    public DateTime read_date
    {
      get { return m_read_date; }
      set
      {
        m_read_date = value;
        SetProp("read_date");
      }
    }

    private Boolean m_suppressed;

    [SqlField]
    public Boolean suppressed
    {
      get { return m_suppressed; }
      set
      {
        m_suppressed = value;
        SetProp("suppressed");
      }
    }

    static prod_message_user()
    {
      prod_message_user.Namespace = SqlScripts.BriveTorNamespace;
      // These are ids only; the SQL text is fetched from SqlScripts by Namespace when a retrieval
      // runs.
      prod_message_user.CreateSQL = 0x011A2001;
      prod_message_user.RetrieveSQL = 0x011A2101;
      prod_message_user.RetrieveAllSQL = 0x011A2201;
      prod_message_user.RetrieveByValAndSQL = 0x011A2202;
      prod_message_user.RetrieveByValOrSQL = 0x011A2203;
      prod_message_user.UpdateSQL = 0x011A2301;
      prod_message_user.DeleteSQL = 0x011A2401;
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
        "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_message_user] WITH (nolock)";
      aTran.Cmd.CommandText = lSqlStr;
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      // Averaging checksum * 65536 keeps fractions that an integer AVG would drop: two rows with
      // checksums 3 and 4 give (196608 + 262144) / 2 = 229376. No rows gives NULL, which is mapped
      // to "null".
      Object lRes = aTran.Cmd.ExecuteScalar();
      if (lRes == DBNull.Value) return "null";
      return (string) lRes;
    }
    protected static prod_message_user ObjectFactory(Object[] aValues)
    {
      prod_message_user _prod_message_user_ = new prod_message_user();
      // Values are assigned through the setters, so SetProp fires for all five. The array must
      // hold them in column order, and an element of the wrong type or DBNull makes the unboxing
      // cast throw InvalidCastException.
      _prod_message_user_.message_user_id = (Int32) aValues[0];
      _prod_message_user_.message_id = (Int32) aValues[1];
      _prod_message_user_.user_id = (Int32) aValues[2];
      _prod_message_user_.read_date = (DateTime) aValues[3];
      _prod_message_user_.suppressed = (Boolean) aValues[4];
      return _prod_message_user_;
    }

    protected static void BindParams(Transaction aTran)
    {
      EntityBase.BindParam(aTran, "@message_user_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@message_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@user_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@read_date", DbType.DateTime, 0);
      // suppressed binds as DbType.Boolean with size 0, like the other fixed-size parameters.
      EntityBase.BindParam(aTran, "@suppressed", DbType.Boolean, 0);
    }

    protected override void Marshal(Transaction aTran)
    {
      Marshal(aTran, 0, message_user_id);
      Marshal(aTran, 1, message_id);
      Marshal(aTran, 2, user_id);
      Marshal(aTran, 3, read_date);
      Marshal(aTran, 4, suppressed);
    }

    protected override void Unmarshal(Transaction aTran)
    {
      // Writes straight into the backing fields by reference, bypassing SetProp.
      Unmarshal(aTran, ref m_message_user_id, 0);
      Unmarshal(aTran, ref m_message_id, 1);
      Unmarshal(aTran, ref m_user_id, 2);
      Unmarshal(aTran, ref m_read_date, 3);
      Unmarshal(aTran, ref m_suppressed, 4);
    }

    /// <summary>
    /// Retrieve all records of table <c>prod_message_user</c>
    /// </summary>
    /// <param name="aTran">Transaction</param>
    public static prod_message_user[] RetrieveAll(Transaction aTran)
    {
      // Replaces whatever command the transaction held, then takes the SQL text from the script
      // store by Namespace and RetrieveAllSQL.
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }

  }
}
