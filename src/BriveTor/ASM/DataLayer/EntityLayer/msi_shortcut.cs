/*
 * Maps rows of the msi_shortcut table to objects and back. Each column has a private field and a
 * [SqlField] property whose setter reports the change through SetProp. The static constructor
 * registers the script namespace and script ids, and RetrieveAll uses them to look up its SQL.
 * ObjectFactory, BindParams, Marshal and Unmarshal all handle the fourteen columns by position, in
 * the same order. Hash reduces the whole table to one checksum string.
 */
using BriveTor.ASM.DataLayer.BaseLayer;
using System;
using System.Data;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// Passing the class itself as the type argument of Entity&lt;msi_shortcut&gt; lets the
  /// unqualified helpers below (SetProp, BindParam, Marshal, Unmarshal, ExecuteAndConstructArray)
  /// come from the base and work on this type.
  /// </summary>
  [Serializable()]
  public class msi_shortcut: Entity<msi_shortcut>
  {
    private int m_shortcut_id;
    [SqlField]
    public int shortcut_id
    {
      get{ return m_shortcut_id; }
      set { m_shortcut_id = value; SetProp( "shortcut_id" ); }
    }
    /// <summary>
    /// Forwards to shortcut_id both ways, so setting the key also runs the shortcut_id setter and
    /// its SetProp call.
    /// </summary>
    public override int key_id
    {
      set { shortcut_id = value; }
      get { return shortcut_id; }
    }

    private int m_application_id;
    [SqlField]
    public int application_id
    {
      get{ return m_application_id; }
      set { m_application_id = value; SetProp( "application_id" ); }
    }

    private string m_shortcut;
    [SqlField]
    public string shortcut
    {
      get{ return m_shortcut; }
      set { m_shortcut = value; SetProp( "shortcut" ); }
    }

    private string m_directory_;
    [SqlField]
    public string directory_
    {
      get{ return m_directory_; }
      set { m_directory_ = value; SetProp( "directory_" ); }
    }

    private string m_name;
    [SqlField]
    public string name
    {
      get{ return m_name; }
      set { m_name = value; SetProp( "name" ); }
    }

    private string m_component_;
    [SqlField]
    public string component_
    {
      get{ return m_component_; }
      set { m_component_ = value; SetProp( "component_" ); }
    }

    private string m_target;
    [SqlField]
    public string target
    {
      get{ return m_target; }
      set { m_target = value; SetProp( "target" ); }
    }

    private string m_arguments;
    [SqlField]
    public string arguments
    {
      get{ return m_arguments; }
      set { m_arguments = value; SetProp( "arguments" ); }
    }

    private string m_description;
    [SqlField]
    public string description
    {
      get{ return m_description; }
      set { m_description = value; SetProp( "description" ); }
    }

    /// <summary>
    /// Nullable, so a missing hotkey stays null instead of becoming 0; iconindex and showcmd below
    /// work the same way.
    /// </summary>
    private Nullable<int> m_hotkey = null;
    [SqlField]
    public Nullable<int> hotkey
    {
      get{ return m_hotkey; }
      set { m_hotkey = value; SetProp( "hotkey" ); }
    }

    private string m_icon_;
    [SqlField]
    public string icon_
    {
      get{ return m_icon_; }
      set { m_icon_ = value; SetProp( "icon_" ); }
    }

    private Nullable<int> m_iconindex = null;
    [SqlField]
    public Nullable<int> iconindex
    {
      get{ return m_iconindex; }
      set { m_iconindex = value; SetProp( "iconindex" ); }
    }

    private Nullable<int> m_showcmd = null;
    [SqlField]
    public Nullable<int> showcmd
    {
      get{ return m_showcmd; }
      set { m_showcmd = value; SetProp( "showcmd" ); }
    }

    private string m_wkdir;
    [SqlField]
    public string wkdir
    {
      get{ return m_wkdir; }
      set { m_wkdir = value; SetProp( "wkdir" ); }
    }

    /// <summary>
    /// Runs before the first use of any static member of this class, such as RetrieveAll, so
    /// Namespace and RetrieveAllSQL are set before RetrieveAll passes them to GetSqlScript. The
    /// numbers are ids for script lookup, not SQL text.
    /// </summary>
    static msi_shortcut()
    {
      Namespace = SqlScripts.BriveTorNamespace;
      CreateSQL = 16777473;
      RetrieveSQL = 16777729;
      RetrieveAllSQL = 16777985;
      RetrieveByValAndSQL = 16777986;
      RetrieveByValOrSQL = 16777987;
      UpdateSQL = 16778241;
      DeleteSQL = 16778497;
    }


    public msi_shortcut(): base()
    {
    }

    /// <summary>
    /// BINARY_CHECKSUM(*) gives one int per row, widened to BIGINT and scaled by 0x10000 before
    /// AVG, because AVG over integers truncates; for checksums 3 and 4, the plain average gives 3,
    /// while the scaled one gives (196608 + 262144) / 2 = 229376, which keeps the half.
    /// </summary>
    public static string Hash( Transaction aTran )
    {
      aTran.CreateCommand();
      string lSql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_shortcut] WITH (nolock)";
      aTran.Cmd.CommandText = lSql;
      aTran.Cmd.CommandType = CommandType.Text;
      object lHash = aTran.Cmd.ExecuteScalar();
      // With no rows AVG yields NULL, which arrives as DBNull, so the literal string "null" is
      // returned instead of attempting the cast.
      if ( lHash == System.DBNull.Value ) return "null";
      return (string)lHash;
    }

    /// <summary>
    /// Builds an instance from a positional value array through the public setters, so SetProp
    /// fires for every column. Positions 0 and 1 are cast straight to int, so a DBNull there throws
    /// InvalidCastException; every other position maps DBNull to null.
    /// </summary>
    protected static msi_shortcut ObjectFactory( object[] aValues ) 
    {
      msi_shortcut a = new msi_shortcut();
      a.shortcut_id = (int)aValues[0]; ;
      a.application_id = (int)aValues[1]; ;
      a.shortcut = aValues[2] == DBNull.Value ? (string) null : (string)aValues[2]; ;
      a.directory_ = aValues[3] == DBNull.Value ? (string) null : (string)aValues[3]; ;
      a.name = aValues[4] == DBNull.Value ? (string) null : (string)aValues[4]; ;
      a.component_ = aValues[5] == DBNull.Value ? (string) null : (string)aValues[5]; ;
      a.target = aValues[6] == DBNull.Value ? (string) null : (string)aValues[6]; ;
      a.arguments = aValues[7] == DBNull.Value ? (string) null : (string)aValues[7]; ;
      a.description = aValues[8] == DBNull.Value ? (string) null : (string)aValues[8]; ;
      a.hotkey = aValues[9] == DBNull.Value ? (int?) null : (int?)aValues[9]; ;
      a.icon_ = aValues[10] == DBNull.Value ? (string) null : (string)aValues[10]; ;
      a.iconindex = aValues[11] == DBNull.Value ? (int?) null : (int?)aValues[11]; ;
      a.showcmd = aValues[12] == DBNull.Value ? (int?) null : (int?)aValues[12]; ;
      a.wkdir = aValues[13] == DBNull.Value ? (string) null : (string)aValues[13]; ;
      return a;
    }

    /// <summary>
    /// Declares one parameter per column in the shared order; strings get size 512, except name,
    /// arguments and description at 1024, and Int32 parameters pass size 0.
    /// </summary>
    protected static void BindParams( Transaction aTran )
    {
      BindParam( aTran, "@shortcut_id", DbType.Int32, 0 );
      BindParam( aTran, "@application_id", DbType.Int32, 0 );
      BindParam( aTran, "@shortcut", DbType.String, 512 );
      BindParam( aTran, "@directory_", DbType.String, 512 );
      BindParam( aTran, "@name", DbType.String, 1024 );
      BindParam( aTran, "@component_", DbType.String, 512 );
      BindParam( aTran, "@target", DbType.String, 512 );
      BindParam( aTran, "@arguments", DbType.String, 1024 );
      BindParam( aTran, "@description", DbType.String, 1024 );
      BindParam( aTran, "@hotkey", DbType.Int32, 0 );
      BindParam( aTran, "@icon_", DbType.String, 512 );
      BindParam( aTran, "@iconindex", DbType.Int32, 0 );
      BindParam( aTran, "@showcmd", DbType.Int32, 0 );
      BindParam( aTran, "@wkdir", DbType.String, 512 );
    }

    /// <summary>
    /// Each index matches the position of a parameter declared in BindParams; for example, 9 is
    /// hotkey, the tenth declared, so the two lists must be kept in the same order.
    /// </summary>
    protected override void Marshal( Transaction aTran )
    {
      Marshal( aTran, 0, shortcut_id );
      Marshal( aTran, 1, application_id );
      Marshal( aTran, 2, shortcut );
      Marshal( aTran, 3, directory_ );
      Marshal( aTran, 4, name );
      Marshal( aTran, 5, component_ );
      Marshal( aTran, 6, target );
      Marshal( aTran, 7, arguments );
      Marshal( aTran, 8, description );
      Marshal( aTran, 9, hotkey );
      Marshal( aTran, 10, icon_ );
      Marshal( aTran, 11, iconindex );
      Marshal( aTran, 12, showcmd );
      Marshal( aTran, 13, wkdir );
    }

    /// <summary>
    /// Writes the backing fields by ref, so unlike ObjectFactory no setter or SetProp runs for
    /// these values.
    /// </summary>
    protected override void Unmarshal( Transaction aTran )
    {
      Unmarshal( aTran, ref m_shortcut_id, 0 );
      Unmarshal( aTran, ref m_application_id, 1 );
      Unmarshal( aTran, ref m_shortcut, 2 );
      Unmarshal( aTran, ref m_directory_, 3 );
      Unmarshal( aTran, ref m_name, 4 );
      Unmarshal( aTran, ref m_component_, 5 );
      Unmarshal( aTran, ref m_target, 6 );
      Unmarshal( aTran, ref m_arguments, 7 );
      Unmarshal( aTran, ref m_description, 8 );
      Unmarshal( aTran, ref m_hotkey, 9 );
      Unmarshal( aTran, ref m_icon_, 10 );
      Unmarshal( aTran, ref m_iconindex, 11 );
      Unmarshal( aTran, ref m_showcmd, 12 );
      Unmarshal( aTran, ref m_wkdir, 13 );
    }

    /// <summary>
    /// Replaces aTran.Cmd with a new command from the provider factory, so no earlier command state
    /// on the transaction is reused; only the script text and command type are set before
    /// execution.
    /// </summary>
    public static msi_shortcut[] RetrieveAll( Transaction aTran )
    {
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript( Namespace, RetrieveAllSQL );
      aTran.Cmd.CommandType = CommandType.Text;
      return ExecuteAndConstructArray( aTran );
    }

  }
}
