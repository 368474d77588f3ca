/*
 * Maps rows of the msi_signature table to objects and back. Each column has a private field and a
 * [SqlField] property whose setter calls SetProp. The static constructor registers the script
 * namespace and the ids that RetrieveAll looks up. ObjectFactory, BindParams, Marshal and
 * Unmarshal all handle the eleven columns by position, in the same order. Hash gives one checksum
 * string for the whole table.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// Taking itself as the type argument of Entity&lt;msi_signature&gt; gives the unqualified
  /// helpers below, such as BindParam and ExecuteAndConstructArray, this type to work on.
  /// </summary>
  [Serializable()]
  public class msi_signature: Entity<msi_signature>
  {
    private int m_signature_id;
    [SqlField]
    public int signature_id
    {
      get{ return m_signature_id; }
      set { m_signature_id = value; SetProp( "signature_id" ); }
    }
    /// <summary>
    /// Forwards to signature_id both ways, so setting the key runs that setter and its SetProp
    /// call.
    /// </summary>
    public override int key_id
    {
      set { signature_id = value; }
      get { return signature_id; }
    }

    private int m_application_id;
    [SqlField]
    public int application_id
    {
      get{ return m_application_id; }
      set { m_application_id = value; SetProp( "application_id" ); }
    }

    private string m_signature;
    [SqlField]
    public string signature
    {
      get{ return m_signature; }
      set { m_signature = value; SetProp( "signature" ); }
    }

    private string m_filename;
    [SqlField]
    public string filename
    {
      get{ return m_filename; }
      set { m_filename = value; SetProp( "filename" ); }
    }

    private string m_minversion;
    [SqlField]
    public string minversion
    {
      get{ return m_minversion; }
      set { m_minversion = value; SetProp( "minversion" ); }
    }

    private string m_maxversion;
    [SqlField]
    public string maxversion
    {
      get{ return m_maxversion; }
      set { m_maxversion = value; SetProp( "maxversion" ); }
    }

    /// <summary>
    /// minsize, maxsize, mindate and maxdate are nullable, so an absent bound stays null instead of
    /// 0.
    /// </summary>
    private Nullable<int> m_minsize = null;
    [SqlField]
    public Nullable<int> minsize
    {
      get{ return m_minsize; }
      set { m_minsize = value; SetProp( "minsize" ); }
    }

    private Nullable<int> m_maxsize = null;
    [SqlField]
    public Nullable<int> maxsize
    {
      get{ return m_maxsize; }
      set { m_maxsize = value; SetProp( "maxsize" ); }
    }

    private Nullable<int> m_mindate = null;
    [SqlField]
    public Nullable<int> mindate
    {
      get{ return m_mindate; }
      set { m_mindate = value; SetProp( "mindate" ); }
    }

    private Nullable<int> m_maxdate = null;
    [SqlField]
    public Nullable<int> maxdate
    {
      get{ return m_maxdate; }
      set { m_maxdate = value; SetProp( "maxdate" ); }
    }

    private string m_languages;
    [SqlField]
    public string languages
    {
      get{ return m_languages; }
      set { m_languages = value; SetProp( "languages" ); }
    }

    /// <summary>
    /// Runs before any static member of this class is first used, so RetrieveAll finds Namespace
    /// and RetrieveAllSQL already set; the numbers are lookup ids for SqlScripts.
    /// </summary>
    static msi_signature()
    {
      Namespace = SqlScripts.BriveTorNamespace;
      CreateSQL = 16843009;
      RetrieveSQL = 16843265;
      RetrieveAllSQL = 16843521;
      RetrieveByValAndSQL = 16843522;
      RetrieveByValOrSQL = 16843523;
      UpdateSQL = 16843777;
      DeleteSQL = 16844033;
    }


    public msi_signature(): base()
    {
    }

    /// <summary>
    /// Averages per-row BINARY_CHECKSUM values scaled by 0x10000, so integer AVG keeps fractions;
    /// checksums 1 and 2 give (65536 + 131072) / 2 = 98304, not 1.
    /// </summary>
    public static string Hash( Transaction aTran )
    {
      aTran.CreateCommand();
      string lSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_signature] WITH (nolock)";
      aTran.Cmd.CommandText = lSql;
      aTran.Cmd.CommandType = CommandType.Text;
      object lHash = aTran.Cmd.ExecuteScalar();
      // An empty table makes AVG NULL, returned as DBNull, so the string "null" comes back.
      if ( lHash == System.DBNull.Value ) return "null";
      return (string)lHash;
    }

    /// <summary>
    /// Uses the setters, so SetProp fires per column; positions 0 and 1 are cast directly to int
    /// and throw InvalidCastException on DBNull, while the others map DBNull to null.
    /// </summary>
    protected static msi_signature ObjectFactory( object[] aValues ) 
    {
      msi_signature a = new msi_signature();
      a.signature_id = (int)aValues[0]; ;
      a.application_id = (int)aValues[1]; ;
      a.signature = aValues[2] == DBNull.Value ? (string) null : (string)aValues[2]; ;
      a.filename = aValues[3] == DBNull.Value ? (string) null : (string)aValues[3]; ;
      a.minversion = aValues[4] == DBNull.Value ? (string) null : (string)aValues[4]; ;
      a.maxversion = aValues[5] == DBNull.Value ? (string) null : (string)aValues[5]; ;
      a.minsize = aValues[6] == DBNull.Value ? (int?) null : (int?)aValues[6]; ;
      a.maxsize = aValues[7] == DBNull.Value ? (int?) null : (int?)aValues[7]; ;
      a.mindate = aValues[8] == DBNull.Value ? (int?) null : (int?)aValues[8]; ;
      a.maxdate = aValues[9] == DBNull.Value ? (int?) null : (int?)aValues[9]; ;
      a.languages = aValues[10] == DBNull.Value ? (string) null : (string)aValues[10]; ;
      return a;
    }

    /// <summary>
    /// Parameters follow the shared column order; filename and languages are sized 1024, the other
    /// strings 512, and Int32 parameters 0.
    /// </summary>
    protected static void BindParams( Transaction aTran )
    {
      BindParam( aTran, "@signature_id", DbType.Int32, 0 );
      BindParam( aTran, "@application_id", DbType.Int32, 0 );
      BindParam( aTran, "@signature", DbType.String, 512 );
      BindParam( aTran, "@filename", DbType.String, 1024 );
      BindParam( aTran, "@minversion", DbType.String, 512 );
      BindParam( aTran, "@maxversion", DbType.String, 512 );
      BindParam( aTran, "@minsize", DbType.Int32, 0 );
      BindParam( aTran, "@maxsize", DbType.Int32, 0 );
      BindParam( aTran, "@mindate", DbType.Int32, 0 );
      BindParam( aTran, "@maxdate", DbType.Int32, 0 );
      BindParam( aTran, "@languages", DbType.String, 1024 );
    }

    /// <summary>
    /// Index n pairs with the n-th parameter in BindParams; for example, 6 is minsize, so keep the
    /// two orders in step.
    /// </summary>
    protected override void Marshal( Transaction aTran )
    {
      Marshal( aTran, 0, signature_id );
      Marshal( aTran, 1, application_id );
      Marshal( aTran, 2, signature );
      Marshal( aTran, 3, filename );
      Marshal( aTran, 4, minversion );
      Marshal( aTran, 5, maxversion );
      Marshal( aTran, 6, minsize );
      Marshal( aTran, 7, maxsize );
      Marshal( aTran, 8, mindate );
      Marshal( aTran, 9, maxdate );
      Marshal( aTran, 10, languages );
    }

    /// <summary>
    /// Fills the backing fields by ref, bypassing the setters and SetProp, unlike ObjectFactory.
    /// </summary>
    protected override void Unmarshal( Transaction aTran )
    {
      Unmarshal( aTran, ref m_signature_id, 0 );
      Unmarshal( aTran, ref m_application_id, 1 );
      Unmarshal( aTran, ref m_signature, 2 );
      Unmarshal( aTran, ref m_filename, 3 );
      Unmarshal( aTran, ref m_minversion, 4 );
      Unmarshal( aTran, ref m_maxversion, 5 );
      Unmarshal( aTran, ref m_minsize, 6 );
      Unmarshal( aTran, ref m_maxsize, 7 );
      Unmarshal( aTran, ref m_mindate, 8 );
      Unmarshal( aTran, ref m_maxdate, 9 );
      Unmarshal( aTran, ref m_languages, 10 );
    }

    /// <summary>
    /// Builds a new command from the provider factory in place of aTran.Cmd, then takes its text
    /// from SqlScripts by namespace and RetrieveAllSQL.
    /// </summary>
    public static msi_signature[] RetrieveAll( Transaction aTran )
    {
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
      aTran.Cmd.CommandType = CommandType.Text;
      return ExecuteAndConstructArray( aTran );
    }

  }
}
