/*
 * Maps rows of the msi_listview table, seven columns, to entity objects through the hooks the
 * Entity base class calls. The static constructor sets the script namespace and ids before first
 * use. RetrieveAll loads the RetrieveAllSQL script into a new command on the transaction and lets
 * ExecuteAndConstructArray turn the results into an array. ObjectFactory and Unmarshal fill an
 * object from a row, and BindParams and Marshal describe and fill the parameters, all in one
 * column order from 0 for listview_id to 6 for binary_. binary_ is held as a string and bound as a
 * String parameter like the other text columns.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data.SqlClient;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// The class listview
/// </summary>
///<auto file="true" start="true">

[Serializable]
public partial class msi_listview: Entity<msi_listview>
{
    #region Static Constructor
    /// <summary>
    /// A static constructor runs before any instance is created or static member such as
    /// RetrieveAll is used, so the script ids are in place for every query this type issues.
    /// </summary>
    static msi_listview()
    {
        Namespace = SqlScripts.BriveTorNamespace;
        CreateSQL = 0xD60101;
        RetrieveSQL = 0xD60201;
        RetrieveAllSQL = 0xD60301;
        RetrieveByValAndSQL = 0xD60302;
        RetrieveByValOrSQL = 0xD60303;
        UpdateSQL = 0xD60401;
        DeleteSQL = 0xD60501;
    }
    #endregion
    #region Fields
    private Int32 m_listview_id;
    private Int32 m_application_id;
    private string m_property;
    private Nullable<Int32> m_order = null;
    private string m_value;
    private string m_text;
    private string m_binary_;
    #endregion
    #region Key Propperty
    /// <summary>
    /// Forwards the base key to listview_id; the setter path means SetProp runs when the key is
    /// assigned.
    /// </summary>
    public override Int32 key_id
    {
        get { return listview_id; }
        set { listview_id = value; }
    }
    #endregion
    #region Constructors
    public msi_listview()
    {
    }
    #endregion
    #region string Hash ()
    /// <summary>
    /// Computes a table fingerprint in one scalar query, reading the command that CreateCommand
    /// leaves in aTran.Cmd. Each row checksum is cast to BIGINT and multiplied by 0x10000 before
    /// the integer AVG, keeping 16 fractional bits: checksums 5 and 8 scale to 327680 and 524288
    /// and average 425984 (6.5 × 65536), where plain integers would give 6. NOLOCK reads without
    /// waiting on locks and may count uncommitted rows.
    /// </summary>
    public static string Hash(Transaction aTran)
    {
        aTran.CreateCommand();
        string lcHashSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_listview] WITH (nolock)";
        aTran.Cmd.CommandText = lcHashSql;
        aTran.Cmd.CommandType = System.Data.CommandType.Text;
        object val = aTran.Cmd.ExecuteScalar();
        // An empty table makes AVG return NULL, seen here as DBNull and reported as the literal
        // "null".
        if (System.DBNull.Value == val)
            return "null";
        return (string)val;
    }
    #endregion
    #region Properties
    [SqlField()]
    public Int32 listview_id
    {
        get
        {
            return m_listview_id;

        }
        set
        {
            m_listview_id = value;
            SetProp("listview_id");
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
    [SqlField()]
    public string binary_
    {
        get
        {
            return m_binary_;

        }
        set
        {
            m_binary_ = value;
            SetProp("binary_");
        }
    }
    #endregion
    #region ObjectFactory
    /// <summary>
    /// The two Int32 columns are unboxed without a DBNull check, so NULL there throws
    /// InvalidCastException. Columns 2 to 6 map DBNull to null. Every value goes through its
    /// setter, which calls SetProp.
    /// </summary>
    protected static msi_listview ObjectFactory(Object[] aValues)
    {
        msi_listview listview = new msi_listview();
        listview.listview_id = (Int32)aValues[0];
        listview.application_id = (Int32)aValues[1];
        listview.property = (aValues[2] == DBNull.Value) ? (string)null : (string)aValues[2];
        listview.order = (aValues[3] == DBNull.Value) ? (Nullable<Int32>)null : (Int32)aValues[3];
        listview.value = (aValues[4] == DBNull.Value) ? (string)null : (string)aValues[4];
        listview.text = (aValues[5] == DBNull.Value) ? (string)null : (string)aValues[5];
        listview.binary_ = (aValues[6] == DBNull.Value) ? (string)null : (string)aValues[6];
        return listview;
    }
    #endregion
    #region BindParams()
    protected static void BindParams(Transaction aTran)
    {
        BindParam(aTran, "@listview_id", System.Data.DbType.Int32,0);
        BindParam(aTran, "@application_id", System.Data.DbType.Int32,0);
        BindParam(aTran, "@property", System.Data.DbType.String,512);
        BindParam(aTran, "@order", System.Data.DbType.Int32,0);
        BindParam(aTran, "@value", System.Data.DbType.String,512);
        BindParam(aTran, "@text", System.Data.DbType.String,512);
        BindParam(aTran, "@binary_", System.Data.DbType.String,512);
    }
    #endregion
    #region Marshal()
    protected override void Marshal(Transaction aTran)
    {
        Marshal(aTran, 0, listview_id);
        Marshal(aTran, 1, application_id);
        Marshal(aTran, 2, property);
        Marshal(aTran, 3, order);
        Marshal(aTran, 4, value);
        Marshal(aTran, 5, text);
        Marshal(aTran, 6, binary_);
    }
    #endregion
    #region Unmarshal()
    /// <summary>
    /// Assigns the backing fields by reference, bypassing the setters, so SetProp is not called as
    /// it is in ObjectFactory.
    /// </summary>
    protected override void Unmarshal(Transaction aTran)
    {
        Unmarshal(aTran, ref m_listview_id, 0);
        Unmarshal(aTran, ref m_application_id, 1);
        Unmarshal(aTran, ref m_property, 2);
        Unmarshal(aTran, ref m_order, 3);
        Unmarshal(aTran, ref m_value, 4);
        Unmarshal(aTran, ref m_text, 5);
        Unmarshal(aTran, ref m_binary_, 6);
    }
    #endregion
  #region Operations
  #region msi_listview[] RetrieveAll()
  /// <summary>
  /// Builds a fresh command from the provider factory, overwriting aTran.Cmd, and adds no
  /// parameters before executing the script.
  /// </summary>
  public static msi_listview[] RetrieveAll(Transaction aTran)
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
