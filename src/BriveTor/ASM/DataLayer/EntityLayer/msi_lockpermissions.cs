/*
 * Maps rows of the msi_lockpermissions table, seven columns, to entity objects via the hooks the
 * Entity base class calls. The static constructor records the script namespace and ids.
 * RetrieveAll uses them to fetch the RetrieveAllSQL script into a new command on the transaction,
 * and ExecuteAndConstructArray turns the result set into an array. ObjectFactory and Unmarshal
 * fill an object from a row, while BindParams and Marshal describe and fill the parameters. All
 * four follow one column order, lockpermissions_id at 0 through permission at 6, and must change
 * together. Hash gives a fingerprint of the whole table.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data.SqlClient;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// The class lockpermissions
/// </summary>
///<auto file="true" start="true">

[Serializable]
public partial class msi_lockpermissions: Entity<msi_lockpermissions>
{
    #region Static Constructor
    /// <summary>
    /// Runs before the first instance or static member use, such as RetrieveAll, so the ids it sets
    /// are always available to queries.
    /// </summary>
    static msi_lockpermissions()
    {
        Namespace = SqlScripts.BriveTorNamespace;
        CreateSQL = 0xD70101;
        RetrieveSQL = 0xD70201;
        RetrieveAllSQL = 0xD70301;
        RetrieveByValAndSQL = 0xD70302;
        RetrieveByValOrSQL = 0xD70303;
        UpdateSQL = 0xD70401;
        DeleteSQL = 0xD70501;
    }
    #endregion
    #region Fields
    private Int32 m_lockpermissions_id;
    private Int32 m_application_id;
    private string m_lockobject;
    private string m_table;
    private string m_domain;
    private string m_user;
    /// <summary>
    /// permission is the only nullable numeric column here; a database NULL is held as a null value
    /// rather than 0.
    /// </summary>
    private Nullable<Int32> m_permission = null;
    #endregion
    #region Key Propperty
    /// <summary>
    /// Maps the base key onto lockpermissions_id, going through the setter so SetProp still runs.
    /// </summary>
    public override Int32 key_id
    {
        get { return lockpermissions_id; }
        set { lockpermissions_id = value; }
    }
    #endregion
    #region Constructors
    public msi_lockpermissions()
    {
    }
    #endregion
    #region string Hash ()
    /// <summary>
    /// Runs one scalar query on the given transaction and relies on CreateCommand to populate
    /// aTran.Cmd. Per-row BINARY_CHECKSUM values are widened to BIGINT and scaled by 0x10000 before
    /// the integer AVG, so fractions keep 16 bits. For example, checksums 0, 1 and 1 scale to 0,
    /// 65536 and 65536 and average 43690 (about 0.67 × 65536), where unscaled integers would give
    /// 0. NOLOCK can include uncommitted rows.
    /// </summary>
    public static string Hash(Transaction aTran)
    {
        aTran.CreateCommand();
        string lcHashSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_lockpermissions] WITH (nolock)";
        aTran.Cmd.CommandText = lcHashSql;
        aTran.Cmd.CommandType = System.Data.CommandType.Text;
        object val = aTran.Cmd.ExecuteScalar();
        // With no rows AVG yields NULL, delivered as DBNull, and the method returns the string
        // "null" instead of casting.
        if (System.DBNull.Value == val)
            return "null";
        return (string)val;
    }
    #endregion
    #region Properties
    [SqlField()]
    public Int32 lockpermissions_id
    {
        get
        {
            return m_lockpermissions_id;

        }
        set
        {
            m_lockpermissions_id = value;
            SetProp("lockpermissions_id");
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
    public string lockobject
    {
        get
        {
            return m_lockobject;

        }
        set
        {
            m_lockobject = value;
            SetProp("lockobject");
        }
    }
    [SqlField()]
    public string table
    {
        get
        {
            return m_table;

        }
        set
        {
            m_table = value;
            SetProp("table");
        }
    }
    [SqlField()]
    public string domain
    {
        get
        {
            return m_domain;

        }
        set
        {
            m_domain = value;
            SetProp("domain");
        }
    }
    [SqlField()]
    public string user
    {
        get
        {
            return m_user;

        }
        set
        {
            m_user = value;
            SetProp("user");
        }
    }
    [SqlField()]
    public Nullable<Int32> permission
    {
        get
        {
            return m_permission;

        }
        set
        {
            m_permission = value;
            SetProp("permission");
        }
    }
    #endregion
    #region ObjectFactory
    /// <summary>
    /// lockpermissions_id and application_id are cast straight to Int32, so DBNull in either throws
    /// InvalidCastException. The four strings and permission map DBNull to null. Each assignment
    /// uses a setter, so SetProp is called once per column.
    /// </summary>
    protected static msi_lockpermissions ObjectFactory(Object[] aValues)
    {
        msi_lockpermissions lockpermissions = new msi_lockpermissions();
        lockpermissions.lockpermissions_id = (Int32)aValues[0];
        lockpermissions.application_id = (Int32)aValues[1];
        lockpermissions.lockobject = (aValues[2] == DBNull.Value) ? (string)null : (string)aValues[2];
        lockpermissions.table = (aValues[3] == DBNull.Value) ? (string)null : (string)aValues[3];
        lockpermissions.domain = (aValues[4] == DBNull.Value) ? (string)null : (string)aValues[4];
        lockpermissions.user = (aValues[5] == DBNull.Value) ? (string)null : (string)aValues[5];
        lockpermissions.permission = (aValues[6] == DBNull.Value) ? (Nullable<Int32>)null : (Int32)aValues[6];
        return lockpermissions;
    }
    #endregion
    #region BindParams()
    protected static void BindParams(Transaction aTran)
    {
        BindParam(aTran, "@lockpermissions_id", System.Data.DbType.Int32,0);
        BindParam(aTran, "@application_id", System.Data.DbType.Int32,0);
        BindParam(aTran, "@lockobject", System.Data.DbType.String,512);
        BindParam(aTran, "@table", System.Data.DbType.String,512);
        BindParam(aTran, "@domain", System.Data.DbType.String,1024);
        BindParam(aTran, "@user", System.Data.DbType.String,1024);
        BindParam(aTran, "@permission", System.Data.DbType.Int32,0);
    }
    #endregion
    #region Marshal()
    /// <summary>
    /// Passes each current property value with its position, in the same column order as
    /// BindParams, ObjectFactory and Unmarshal.
    /// </summary>
    protected override void Marshal(Transaction aTran)
    {
        Marshal(aTran, 0, lockpermissions_id);
        Marshal(aTran, 1, application_id);
        Marshal(aTran, 2, lockobject);
        Marshal(aTran, 3, table);
        Marshal(aTran, 4, domain);
        Marshal(aTran, 5, user);
        Marshal(aTran, 6, permission);
    }
    #endregion
    #region Unmarshal()
    /// <summary>
    /// Reads values directly into the fields by reference, skipping the setters, so no SetProp
    /// calls happen here.
    /// </summary>
    protected override void Unmarshal(Transaction aTran)
    {
        Unmarshal(aTran, ref m_lockpermissions_id, 0);
        Unmarshal(aTran, ref m_application_id, 1);
        Unmarshal(aTran, ref m_lockobject, 2);
        Unmarshal(aTran, ref m_table, 3);
        Unmarshal(aTran, ref m_domain, 4);
        Unmarshal(aTran, ref m_user, 5);
        Unmarshal(aTran, ref m_permission, 6);
    }
    #endregion
  #region Operations
  #region msi_lockpermissions[] RetrieveAll()
  /// <summary>
  /// Overwrites aTran.Cmd with a new command, adds no parameters, and returns whatever
  /// ExecuteAndConstructArray builds.
  /// </summary>
  public static msi_lockpermissions[] RetrieveAll(Transaction aTran)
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
