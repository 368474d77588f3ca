/*
 * Maps rows of the msi_listbox table, six columns, to entity objects and supplies the hooks the
 * Entity base class calls. The static constructor registers the script namespace and numbered
 * script ids. RetrieveAll uses those ids to put the RetrieveAllSQL script into a fresh command on
 * the transaction, then hands it to ExecuteAndConstructArray. Rows become objects through
 * ObjectFactory from a value array or through Unmarshal into the fields, while BindParams and
 * Marshal describe and fill parameters. All four share one column order, from 0 for listbox_id to
 * 5 for text, so a new column must be added to each at the same position.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data.SqlClient;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// The class listbox
/// </summary>
///<auto file="true" start="true">

[Serializable]
public partial class msi_listbox: Entity<msi_listbox>
{
    #region Static Constructor
    /// <summary>
    /// Runs once, before the first instance is created or any static member such as RetrieveAll is
    /// referenced, so RetrieveAll always finds these ids already set.
    /// </summary>
    static msi_listbox()
    {
        Namespace = SqlScripts.BriveTorNamespace;
        CreateSQL = 0xD50101;
        RetrieveSQL = 0xD50201;
        RetrieveAllSQL = 0xD50301;
        RetrieveByValAndSQL = 0xD50302;
        RetrieveByValOrSQL = 0xD50303;
        UpdateSQL = 0xD50401;
        DeleteSQL = 0xD50501;
    }
    #endregion
    #region Fields
    private Int32 m_listbox_id;
    private Int32 m_application_id;
    private string m_property;
    private Nullable<Int32> m_order = null;
    private string m_value;
    private string m_text;
    #endregion
    #region Key Propperty
    /// <summary>
    /// Routes the base class key to listbox_id through its setter, so assigning key_id also calls
    /// SetProp.
    /// </summary>
    public override Int32 key_id
    {
        get { return listbox_id; }
        set { listbox_id = value; }
    }
    #endregion
    #region Constructors
    public msi_listbox()
    {
    }
    #endregion
    #region string Hash ()
    /// <summary>
    /// Fingerprints the whole table with one scalar query on the caller's transaction, relying on
    /// CreateCommand to leave a command in aTran.Cmd. Each row's BINARY_CHECKSUM is widened to
    /// BIGINT and scaled by 0x10000 before the integer AVG, so 16 bits of the fraction survive:
    /// checksums 1 and 2 give 98304 (1.5 × 65536) rather than a truncated 1. NOLOCK lets the read
    /// include uncommitted rows.
    /// </summary>
    public static string Hash(Transaction aTran)
    {
        aTran.CreateCommand();
        string lcHashSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_listbox] WITH (nolock)";
        aTran.Cmd.CommandText = lcHashSql;
        aTran.Cmd.CommandType = System.Data.CommandType.Text;
        object val = aTran.Cmd.ExecuteScalar();
        // AVG over an empty table is NULL, which arrives as DBNull and is returned as the string
        // "null".
        if (System.DBNull.Value == val)
            return "null";
        return (string)val;
    }
    #endregion
    #region Properties
    [SqlField()]
    public Int32 listbox_id
    {
        get
        {
            return m_listbox_id;

        }
        set
        {
            m_listbox_id = value;
            SetProp("listbox_id");
        }
    }
    [SqlField()]
    public Int32 application_id
    {
        get
        {
            return m_application_id;

        }
        set
        {
            m_application_id = value;
            SetProp("application_id");
        }
    }
    [SqlField()]
    public string property
    {
        get
        {
            return m_property;

        }
        set
        {
            m_property = value;
            SetProp("property");
        }
    }
    [SqlField()]
    public Nullable<Int32> order
    {
        get
        {
            return m_order;

        }
        set
        {
            m_order = value;
            SetProp("order");
        }
    }
    [SqlField()]
    public string value
    {
        get
        {
            return m_value;

        }
        set
        {
            m_value = value;
            SetProp("value");
        }
    }
    [SqlField()]
    public string text
    {
        get
        {
            return m_text;

        }
        set
        {
            m_text = value;
            SetProp("text");
        }
    }
    #endregion
    #region ObjectFactory
    /// <summary>
    /// listbox_id and application_id are unboxed directly, so a DBNull in either throws
    /// InvalidCastException; the other four columns turn DBNull into null. Values pass through the
    /// setters, so SetProp fires for each.
    /// </summary>
    protected static msi_listbox ObjectFactory(Object[] aValues)
    {
        msi_listbox listbox = new msi_listbox();
        listbox.listbox_id = (Int32)aValues[0];
        listbox.application_id = (Int32)aValues[1];
        listbox.property = (aValues[2] == DBNull.Value) ? (string)null : (string)aValues[2];
        listbox.order = (aValues[3] == DBNull.Value) ? (Nullable<Int32>)null : (Int32)aValues[3];
        listbox.value = (aValues[4] == DBNull.Value) ? (string)null : (string)aValues[4];
        listbox.text = (aValues[5] == DBNull.Value) ? (string)null : (string)aValues[5];
        return listbox;
    }
    #endregion
    #region BindParams()
    protected static void BindParams(Transaction aTran)
    {
        BindParam(aTran, "@listbox_id", System.Data.DbType.Int32,0);
        BindParam(aTran, "@application_id", System.Data.DbType.Int32,0);
        BindParam(aTran, "@property", System.Data.DbType.String,512);
        BindParam(aTran, "@order", System.Data.DbType.Int32,0);
        BindParam(aTran, "@value", System.Data.DbType.String,512);
        BindParam(aTran, "@text", System.Data.DbType.String,512);
    }
    #endregion
    #region Marshal()
    protected override void Marshal(Transaction aTran)
    {
        Marshal(aTran, 0, listbox_id);
        Marshal(aTran, 1, application_id);
        Marshal(aTran, 2, property);
        Marshal(aTran, 3, order);
        Marshal(aTran, 4, value);
        Marshal(aTran, 5, text);
    }
    #endregion
    #region Unmarshal()
    /// <summary>
    /// Writes straight into the backing fields by reference, so unlike ObjectFactory it never calls
    /// SetProp.
    /// </summary>
    protected override void Unmarshal(Transaction aTran)
    {
        Unmarshal(aTran, ref m_listbox_id, 0);
        Unmarshal(aTran, ref m_application_id, 1);
        Unmarshal(aTran, ref m_property, 2);
        Unmarshal(aTran, ref m_order, 3);
        Unmarshal(aTran, ref m_value, 4);
        Unmarshal(aTran, ref m_text, 5);
    }
    #endregion
  #region Operations
  #region msi_listbox[] RetrieveAll()
  /// <summary>
  /// Replaces any command already on the transaction, binds no parameters, and returns the array
  /// that ExecuteAndConstructArray builds from the script's results.
  /// </summary>
  public static msi_listbox[] RetrieveAll(Transaction aTran)
  {
    aTran.Cmd = aTran.ProviderFactory.CreateCommand();
    aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
    aTran.Cmd.CommandType = System.Data.CommandType.Text;
    return ExecuteAndConstructArray(aTran);
  }
  #endregion
  #endregion
}
 ///</auto>
}
