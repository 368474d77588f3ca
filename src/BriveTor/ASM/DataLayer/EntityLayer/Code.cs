/*
 * Maps two tables, moe_user and moe_user_group, onto classes built on the Entity<T> base. Each
 * class's static constructor sets the namespace and the script numbers that are later passed to
 * SqlScripts to fetch the SQL for each operation. Rows are turned into objects by ObjectFactory
 * and are moved to and from commands by BindParams, Marshal and Unmarshal. All three of these use
 * one fixed column order, so a column added or moved must change in each of them. Hash computes a
 * single checksum value over a whole table, and RetrieveAll loads every row of the table.
 */
#region Using Directives
using System;
using System.Data;
using System.Data.Common;

using BriveTor.ASM.DataLayer.BaseLayer;
#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  #region Class: moe_user
  [Serializable]
  public partial class moe_user : Entity<moe_user>
  {
    /// <summary>
    /// Runs once, before the type is first used, so Namespace and the script numbers are set before
    /// any query is built from them.
    /// </summary>
    static moe_user()
    {
      // reset namespace
      Namespace = SqlScripts.BriveTorNamespace;

      // Each number only identifies a script for SqlScripts.Singleton.GetSqlScript; RetrieveAllSQL
      // is read back in RetrieveAll below.
      CreateSQL = 10158337;
      RetrieveSQL = 10158593;
      RetrieveAllSQL = 10158849;
      RetrieveByValAndSQL = 10158850;
      RetrieveByValOrSQL = 10158851;
      UpdateSQL = 10159105;
      DeleteSQL = 10159361;
    }

    #region Constructors
    public moe_user() {}
    #endregion

    #region Unimplemented Properties
    /// <summary>
    /// Both accessors of key_id throw NotSupportedException, so the integer key can't be used for
    /// this entity; long_key_id forwards to user_id, which makes user_id the key the base class
    /// works with.
    /// </summary>
    public override int key_id
    { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    public override long long_key_id
    { get { return user_id; } set { user_id = value; } }
    #endregion

    #region Properties
    // user_id : Int64 : long
    private long m_user_id;
    [SqlField]
    public long user_id
    {
      get { return m_user_id; }
      // Each setter stores the value first and then passes the column name to SetProp, so
      // assignments through the properties, object initialisers included, reach the base class.
      // Unmarshal's direct writes to the fields skip this step.
      set { m_user_id = value; SetProp("user_id"); } 
    }
    // creation_date : DateTime? : long
    private DateTime? m_creation_date = DateTime.Now.ToUniversalTime();
    /// <summary>
    /// The backing field starts at the UTC time of construction, so a new moe_user has a creation
    /// date even when none is assigned; ObjectFactory and Unmarshal replace it for loaded rows.
    /// </summary>
    [SqlField]
    public DateTime? creation_date
    {
      get { return m_creation_date; }
      set { m_creation_date = value; SetProp("creation_date"); } 
    }
    // domain : String : string
    private string m_domain;
    [SqlField]
    public string domain
    {
      get { return m_domain; }
      set { m_domain = value; SetProp("domain"); } 
    }
    // entity_id : Int64 : long
    private long m_entity_id;
    [SqlField]
    public long entity_id
    {
      get { return m_entity_id; }
      set { m_entity_id = value; SetProp("entity_id"); } 
    }
    // name : String : string
    private string m_name;
    [SqlField]
    public string name
    {
      get { return m_name; }
      set { m_name = value; SetProp("name"); } 
    }
    // unique_name : String : string
    private string m_unique_name;
    [SqlField]
    public string unique_name
    {
      get { return m_unique_name; }
      set { m_unique_name = value; SetProp("unique_name"); } 
    }
    // source_identifier : String : string
    private string m_source_identifier;
    [SqlField]
    public string source_identifier
    {
      get { return m_source_identifier; }
      set { m_source_identifier = value; SetProp("source_identifier"); } 
    }
    #endregion
    
    #region Hash
    /// <summary>
    /// Fingerprints the whole table in one scalar query: each row's BINARY_CHECKSUM is widened to
    /// BIGINT, multiplied by 0x10000, averaged and cast to text; checksums 1 and 3 become 65536 and
    /// 196608, which average to 131072, returned as "131072".
    /// </summary>
    public static string Hash(Transaction aTran)
    {
      // Create command object
      aTran.CreateCommand();
      
      string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_user] WITH (nolock)";
      
      aTran.Cmd.CommandText = sql;
      aTran.Cmd.CommandType = CommandType.Text;
      
      object o = aTran.Cmd.ExecuteScalar();
      
      // On an empty table AVG yields NULL, which arrives as DBNull and is returned as the literal
      // string "null", not as a null reference.
      return (o == System.DBNull.Value ? "null" : (string)o);
    }
    #endregion
    
    #region ObjectFactory & Param Binding
    /// <summary>
    /// Positions 0 to 6 follow the same column order as BindParams, Marshal and Unmarshal. Only
    /// creation_date and domain are checked for DBNull; every other position is cast directly and
    /// must hold a value of the stated type.
    /// </summary>
    protected static moe_user ObjectFactory(object[] aValues)
    {
      return new moe_user
      {
        user_id = (long)aValues[0],
        creation_date = (aValues[1] == System.DBNull.Value ? null : (DateTime?)aValues[1]),
        domain = (aValues[2] == System.DBNull.Value ? null : (string)aValues[2]),
        entity_id = (long)aValues[3],
        name = (string)aValues[4],
        unique_name = (string)aValues[5],
        source_identifier = (string)aValues[6]
      };
    }
    /// <summary>
    /// Declares one parameter per column through EntityBase.BindParam, with a size of 0 for the
    /// fixed-width types, -1 for domain, name and unique_name, and 448 for source_identifier.
    /// </summary>
    protected static void BindParams(Transaction aTran)
    {
      EntityBase.BindParam(aTran, "@user_id", DbType.Int64, 0);
      EntityBase.BindParam(aTran, "@creation_date", DbType.DateTime, 0);
      EntityBase.BindParam(aTran, "@domain", DbType.String, -1);
      EntityBase.BindParam(aTran, "@entity_id", DbType.Int64, 0);
      EntityBase.BindParam(aTran, "@name", DbType.String, -1);
      EntityBase.BindParam(aTran, "@unique_name", DbType.String, -1);
      EntityBase.BindParam(aTran, "@source_identifier", DbType.String, 448);
    }
    #endregion

    #region Marshal & Unmarshal
    protected override void Marshal(Transaction aTran)
    {
      // The indexes 0 to 6 must match the positions used in ObjectFactory and Unmarshal.
      base.Marshal(aTran, 0, user_id);
      base.Marshal(aTran, 1, creation_date);
      base.Marshal(aTran, 2, domain);
      base.Marshal(aTran, 3, entity_id);
      base.Marshal(aTran, 4, name);
      base.Marshal(aTran, 5, unique_name);
      base.Marshal(aTran, 6, source_identifier);
    }
    protected override void Unmarshal(Transaction aTran)
    {
      // Writes through ref go straight into the backing fields, so loading a row does not call
      // SetProp.
      base.Unmarshal(aTran, ref m_user_id, 0);
      base.Unmarshal(aTran, ref m_creation_date, 1);
      base.Unmarshal(aTran, ref m_domain, 2);
      base.Unmarshal(aTran, ref m_entity_id, 3);
      base.Unmarshal(aTran, ref m_name, 4);
      base.Unmarshal(aTran, ref m_unique_name, 5);
      base.Unmarshal(aTran, ref m_source_identifier, 6);
    }
    #endregion

    #region Retrieve
    /// <summary>
    /// Replaces aTran.Cmd with a fresh provider command and loads the RetrieveAllSQL script from
    /// the namespace set in the static constructor. Running the command and building the array are
    /// left to ExecuteAndConstructArray.
    /// </summary>
    public static moe_user[] RetrieveAll(Transaction aTran)
    {
      // Create command object
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = CommandType.Text;
      
      return ExecuteAndConstructArray(aTran);
}
    #endregion
  }
  #endregion

  #region Class: moe_user_group
  [Serializable]
  public class moe_user_group : Entity<moe_user_group>
  {
    /// <summary>
    /// Same setup as moe_user, with this table's own script numbers.
    /// </summary>
    static moe_user_group()
    {
      // reset namespace
      Namespace = SqlScripts.BriveTorNamespace;

      CreateSQL = 10223873;
      RetrieveSQL = 10224129;
      RetrieveAllSQL = 10224385;
      RetrieveByValAndSQL = 10224386;
      RetrieveByValOrSQL = 10224387;
      UpdateSQL = 10224641;
      DeleteSQL = 10224897;
    }

    #region Constructors
    public moe_user_group() {}
    #endregion

    #region Unimplemented Properties
    /// <summary>
    /// As in moe_user, key_id throws on both accessors, and long_key_id maps to user_group_id.
    /// </summary>
    public override int key_id
    { get { throw new NotSupportedException(); } set { throw new NotSupportedException(); } }
    public override long long_key_id
    { get { return user_group_id; } set { user_group_id = value; } }
    #endregion

    #region Properties
    // user_group_id : Int64 : long
    private long m_user_group_id;
    [SqlField]
    public long user_group_id
    {
      get { return m_user_group_id; }
      set { m_user_group_id = value; SetProp("user_group_id"); } 
    }
    // user_id : Int64 : long
    private long m_user_id;
    [SqlField]
    public long user_id
    {
      get { return m_user_id; }
      set { m_user_id = value; SetProp("user_id"); } 
    }
    // group_id : Int64 : long
    private long m_group_id;
    [SqlField]
    public long group_id
    {
      get { return m_group_id; }
      set { m_group_id = value; SetProp("group_id"); } 
    }
    // direct : Boolean : bool
    private bool m_direct;
    [SqlField]
    public bool direct
    {
      get { return m_direct; }
      set { m_direct = value; SetProp("direct"); } 
    }
    // entity_id : Int64 : long
    private long m_entity_id;
    [SqlField]
    public long entity_id
    {
      get { return m_entity_id; }
      set { m_entity_id = value; SetProp("entity_id"); } 
    }
    #endregion
    
    #region Hash
    public static string Hash(Transaction aTran)
    {
      // Create command object
      aTran.CreateCommand();
      
      string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[moe_user_group] WITH (nolock)";
      
      aTran.Cmd.CommandText = sql;
      aTran.Cmd.CommandType = CommandType.Text;
      
      object o = aTran.Cmd.ExecuteScalar();
      
      return (o == System.DBNull.Value ? "null" : (string)o);
    }
    #endregion
    
    #region ObjectFactory & Param Binding
    /// <summary>
    /// None of the five positions is checked for DBNull, so each must hold a value: the identifiers
    /// as boxed longs and direct as a boxed bool.
    /// </summary>
    protected static moe_user_group ObjectFactory(object[] aValues)
    {
      return new moe_user_group
      {
        user_group_id = (long)aValues[0],
        user_id = (long)aValues[1],
        group_id = (long)aValues[2],
        direct = (bool)aValues[3],
        entity_id = (long)aValues[4]
      };
    }
    /// <summary>
    /// All five columns are fixed-width, so each is bound with size 0, in the same order that
    /// Marshal and Unmarshal use.
    /// </summary>
    protected static void BindParams(Transaction aTran)
    {
      EntityBase.BindParam(aTran, "@user_group_id", DbType.Int64, 0);
      EntityBase.BindParam(aTran, "@user_id", DbType.Int64, 0);
      EntityBase.BindParam(aTran, "@group_id", DbType.Int64, 0);
      EntityBase.BindParam(aTran, "@direct", DbType.Boolean, 0);
      EntityBase.BindParam(aTran, "@entity_id", DbType.Int64, 0);
    }
    #endregion

    #region Marshal & Unmarshal
    protected override void Marshal(Transaction aTran)
    {
      base.Marshal(aTran, 0, user_group_id);
      base.Marshal(aTran, 1, user_id);
      base.Marshal(aTran, 2, group_id);
      base.Marshal(aTran, 3, direct);
      base.Marshal(aTran, 4, entity_id);
    }
    /// <summary>
    /// As in moe_user, the fields are filled by ref, bypassing the setters and SetProp.
    /// </summary>
    protected override void Unmarshal(Transaction aTran)
    {
      base.Unmarshal(aTran, ref m_user_group_id, 0);
      base.Unmarshal(aTran, ref m_user_id, 1);
      base.Unmarshal(aTran, ref m_group_id, 2);
      base.Unmarshal(aTran, ref m_direct, 3);
      base.Unmarshal(aTran, ref m_entity_id, 4);
    }
    #endregion

    #region Retrieve
    /// <summary>
    /// Same flow as moe_user.RetrieveAll, using this class's RetrieveAllSQL number.
    /// </summary>
    public static moe_user_group[] RetrieveAll(Transaction aTran)
    {
      // Create command object
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = CommandType.Text;
      
      return ExecuteAndConstructArray(aTran);
}
    #endregion
  }
  #endregion

}
