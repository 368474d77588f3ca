/*
 * Maps rows of the msi_media table, eight columns, to entity objects through the hooks the Entity
 * base class calls. The static constructor sets the script namespace and ids before the type is
 * used. RetrieveAll loads the RetrieveAllSQL script into a new command on the caller's transaction
 * and hands it to ExecuteAndConstructArray to build an array. Rows reach objects through
 * ObjectFactory from a value array or through Unmarshal into the fields, and BindParams and
 * Marshal describe and fill the parameters. All four use one column order, media_id at 0 through
 * source at 7, so every change must touch all of them at the same position.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
using System.Data.SqlClient;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
/// <summary>
/// The class media
/// </summary>
///<auto file="true" start="true">

[Serializable]
public partial class msi_media: Entity<msi_media>
{
    #region Static Constructor
    /// <summary>
    /// Executes once, before any instance is created or static member such as RetrieveAll is
    /// referenced, so those ids are always set when a query is built.
    /// </summary>
    static msi_media()
    {
        Namespace = SqlScripts.BriveTorNamespace;
        CreateSQL = 0xD80101;
        RetrieveSQL = 0xD80201;
        RetrieveAllSQL = 0xD80301;
        RetrieveByValAndSQL = 0xD80302;
        RetrieveByValOrSQL = 0xD80303;
        UpdateSQL = 0xD80401;
        DeleteSQL = 0xD80501;
    }
    #endregion
    #region Fields
    private Int32 m_media_id;
    private Int32 m_application_id;
    /// <summary>
    /// diskid and lastsequence are the two nullable numeric columns; a database NULL stays null
    /// here instead of becoming 0.
    /// </summary>
    private Nullable<Int32> m_diskid = null;
    private Nullable<Int32> m_lastsequence = null;
    private string m_diskprompt;
    private string m_cabinet;
    private string m_volumelabel;
    private string m_source;
    #endregion
    #region Key Propperty
    /// <summary>
    /// Forwards the base key to media_id through its setter, so key assignment also triggers
    /// SetProp.
    /// </summary>
    public override Int32 key_id
    {
        get { return media_id; }
        set { media_id = value; }
    }
    #endregion
    #region Constructors
    public msi_media()
    {
    }
    #endregion
    #region string Hash ()
    /// <summary>
    /// Returns a fingerprint of the whole table from one scalar query, relying on CreateCommand to
    /// leave a command in aTran.Cmd. Row checksums can be negative; each is widened to BIGINT and
    /// scaled by 0x10000 before the integer AVG, so fractions keep 16 bits. Checksums -3 and 4
    /// scale to -196608 and 262144 and average 32768 (0.5 × 65536), where unscaled integers give 0.
    /// NOLOCK may include uncommitted rows.
    /// </summary>
    public static string Hash(Transaction aTran)
    {
        aTran.CreateCommand();
        string lcHashSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_media] WITH (nolock)";
        aTran.Cmd.CommandText = lcHashSql;
        aTran.Cmd.CommandType = System.Data.CommandType.Text;
        object val = aTran.Cmd.ExecuteScalar();
        // An empty table makes AVG return NULL, which comes back as DBNull and is reported as the
        // text "null".
        if (System.DBNull.Value == val)
            return "null";
        return (string)val;
    }
    #endregion
    #region Properties
    [SqlField()]
    public Int32 media_id
    {
        get
        {
            return m_media_id;

        }
        set
        {
            m_media_id = value;
            SetProp("media_id");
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
    public Nullable<Int32> diskid
    {
        get
        {
            return m_diskid;

        }
        set
        {
            m_diskid = value;
            SetProp("diskid");
        }
    }
    [SqlField()]
    public Nullable<Int32> lastsequence
    {
        get
        {
            return m_lastsequence;

        }
        set
        {
            m_lastsequence = value;
            SetProp("lastsequence");
        }
    }
    [SqlField()]
    public string diskprompt
    {
        get
        {
            return m_diskprompt;

        }
        set
        {
            m_diskprompt = value;
            SetProp("diskprompt");
        }
    }
    [SqlField()]
    public string cabinet
    {
        get
        {
            return m_cabinet;

        }
        set
        {
            m_cabinet = value;
            SetProp("cabinet");
        }
    }
    [SqlField()]
    public string volumelabel
    {
        get
        {
            return m_volumelabel;

        }
        set
        {
            m_volumelabel = value;
            SetProp("volumelabel");
        }
    }
    [SqlField()]
    public string source
    {
        get
        {
            return m_source;

        }
        set
        {
            m_source = value;
            SetProp("source");
        }
    }
    #endregion
    #region ObjectFactory
    /// <summary>
    /// media_id and application_id are unboxed unchecked, so DBNull there throws
    /// InvalidCastException. Both nullable ints and all four strings map DBNull to null. Values
    /// pass through the setters, so SetProp runs for each of the eight columns.
    /// </summary>
    protected static msi_media ObjectFactory(Object[] aValues)
    {
        msi_media media = new msi_media();
        media.media_id = (Int32)aValues[0];
        media.application_id = (Int32)aValues[1];
        media.diskid = (aValues[2] == DBNull.Value) ? (Nullable<Int32>)null : (Int32)aValues[2];
        media.lastsequence = (aValues[3] == DBNull.Value) ? (Nullable<Int32>)null : (Int32)aValues[3];
        media.diskprompt = (aValues[4] == DBNull.Value) ? (string)null : (string)aValues[4];
        media.cabinet = (aValues[5] == DBNull.Value) ? (string)null : (string)aValues[5];
        media.volumelabel = (aValues[6] == DBNull.Value) ? (string)null : (string)aValues[6];
        media.source = (aValues[7] == DBNull.Value) ? (string)null : (string)aValues[7];
        return media;
    }
    #endregion
    #region BindParams()
    protected static void BindParams(Transaction aTran)
    {
        BindParam(aTran, "@media_id", System.Data.DbType.Int32,0);
        BindParam(aTran, "@application_id", System.Data.DbType.Int32,0);
        BindParam(aTran, "@diskid", System.Data.DbType.Int32,0);
        BindParam(aTran, "@lastsequence", System.Data.DbType.Int32,0);
        BindParam(aTran, "@diskprompt", System.Data.DbType.String,512);
        BindParam(aTran, "@cabinet", System.Data.DbType.String,1024);
        BindParam(aTran, "@volumelabel", System.Data.DbType.String,512);
        BindParam(aTran, "@source", System.Data.DbType.String,512);
    }
    #endregion
    #region Marshal()
    /// <summary>
    /// Hands each current property value to the base with its position, keeping the column order
    /// used by BindParams, ObjectFactory and Unmarshal.
    /// </summary>
    protected override void Marshal(Transaction aTran)
    {
        Marshal(aTran, 0, media_id);
        Marshal(aTran, 1, application_id);
        Marshal(aTran, 2, diskid);
        Marshal(aTran, 3, lastsequence);
        Marshal(aTran, 4, diskprompt);
        Marshal(aTran, 5, cabinet);
        Marshal(aTran, 6, volumelabel);
        Marshal(aTran, 7, source);
    }
    #endregion
    #region Unmarshal()
    /// <summary>
    /// Fills the backing fields directly by reference, so the setters and their SetProp calls are
    /// skipped, unlike in ObjectFactory.
    /// </summary>
    protected override void Unmarshal(Transaction aTran)
    {
        Unmarshal(aTran, ref m_media_id, 0);
        Unmarshal(aTran, ref m_application_id, 1);
        Unmarshal(aTran, ref m_diskid, 2);
        Unmarshal(aTran, ref m_lastsequence, 3);
        Unmarshal(aTran, ref m_diskprompt, 4);
        Unmarshal(aTran, ref m_cabinet, 5);
        Unmarshal(aTran, ref m_volumelabel, 6);
        Unmarshal(aTran, ref m_source, 7);
    }
    #endregion
  #region Operations
  #region msi_media[] RetrieveAll()
  /// <summary>
  /// Creates a new command from the provider factory in place of any existing aTran.Cmd, binds
  /// nothing, and returns the array that ExecuteAndConstructArray builds from the script.
  /// </summary>
  public static msi_media[] RetrieveAll(Transaction aTran)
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
