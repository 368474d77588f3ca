/*
 * Maps rows of the asm_compatibility_application table to objects through the Entity base, with
 * the same four-column pattern as the other entities, and adds four finders. The finders are
 * instance methods: a caller sets the fields to match on an object and then calls one. It builds
 * equality clauses from those current values through ClauseBuilder and passes them to LookupWhere,
 * which returns the matching entities as an array.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
  using System;
  using System.Data;
  using BriveTor.ASM.DataLayer.BaseLayer;

  [Serializable()]
  public class asm_compatibility_application : BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_compatibility_application>
  {
    private int m_compatibility_application_id;
    private int m_sticky_application_id;
    private int m_rule_module_id;
    private int m_compatibility_status_id;
    static asm_compatibility_application()
    {
      Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
      CreateSQL = 0X00200101;
      RetrieveSQL = 0X00200201;
      RetrieveAllSQL = 0X00200301;
      RetrieveByValAndSQL = 0X00200302;
      RetrieveByValOrSQL = 0X00200303;
      UpdateSQL = 0X00200401;
      DeleteSQL = 0X00200501;
    }

    /// <summary>
    /// Template method hook to get and set primary key.
    /// </summary>
    public override int key_id
    {
      // Forwards the base primary key hook to compatibility_application_id.
      get { return this.compatibility_application_id; }
      set { this.compatibility_application_id = value; }
    }

    [SqlField()]
    public int compatibility_application_id
    {
      get { return m_compatibility_application_id; }
      set
      {
        m_compatibility_application_id = value;
        this.SetProp(nameof(compatibility_application_id));
      }
    }

    [SqlField()]
    public int sticky_application_id
    {
      get { return m_sticky_application_id; }
      set
      {
        m_sticky_application_id = value;
        this.SetProp(nameof(sticky_application_id));
      }
    }

    [SqlField()]
    public int rule_module_id
    {
      get { return m_rule_module_id; }
      set
      {
        m_rule_module_id = value;
        this.SetProp(nameof(rule_module_id));
      }
    }

    [SqlField()]
    public int compatibility_status_id
    {
      get { return m_compatibility_status_id; }
      set
      {
        m_compatibility_status_id = value;
        this.SetProp(nameof(compatibility_status_id));
      }
    }

    /// <summary>
    /// Returns a hash of the entire list using BINARY_CHECKSUM.
    /// Can be used for comparisons.
    /// Expects an OPEN aTran with its Cmd set to NULL.
    /// </summary>
    public static string Hash(Transaction aTran)
    {
      aTran.CreateCommand();

      string lQuery = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_compatibility_application] WITH (nolock)";

      aTran.Cmd.CommandText = lQuery;
      aTran.Cmd.CommandType = CommandType.Text;

      object aHash = aTran.Cmd.ExecuteScalar();
      // Returns the text null when the table is empty, since AVG over no rows is NULL; otherwise
      // it returns the scaled checksum average as text.
      if (DBNull.Value == aHash)
        return "null";
      else
        return (string)aHash;
    }

    protected static asm_compatibility_application ObjectFactory(object[] aValues)
    {
      asm_compatibility_application a = new asm_compatibility_application();
      // Values are read by position 0 to 3, the same order Marshal, Unmarshal and BindParams use,
      // and each (int) cast fails on a DBNull value because no field here is nullable.
      a.compatibility_application_id = (int)aValues[0];
      a.sticky_application_id = (int)aValues[1];
      a.rule_module_id = (int)aValues[2];
      a.compatibility_status_id = (int)aValues[3];
      return a;
    }

    protected static void BindParams(Transaction aTran)
    {
      BindParam(aTran, "@compatibility_application_id", DbType.Int32);
      BindParam(aTran, "@sticky_application_id", DbType.Int32);
      BindParam(aTran, "@rule_module_id", DbType.Int32);
      BindParam(aTran, "@compatibility_status_id", DbType.Int32);
    }

    protected override void Marshal(Transaction aTran)
    {
      base.Marshal(aTran, 0, this.compatibility_application_id);
      base.Marshal(aTran, 1, this.sticky_application_id);
      base.Marshal(aTran, 2, this.rule_module_id);
      base.Marshal(aTran, 3, this.compatibility_status_id);
    }

    protected override void Unmarshal(Transaction aTran)
    {
      base.Unmarshal(aTran, ref this.m_compatibility_application_id, 0);
      base.Unmarshal(aTran, ref this.m_sticky_application_id, 1);
      base.Unmarshal(aTran, ref this.m_rule_module_id, 2);
      base.Unmarshal(aTran, ref this.m_compatibility_status_id, 3);
    }

    public static asm_compatibility_application[] RetrieveAll(Transaction aTran)
    {
      // Assigns a fresh command from ProviderFactory, replacing whatever Cmd held.
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }

    //BEGIN USER CODE SECTION 100
    public asm_compatibility_application[] FindByStickyCompatibilityID(Transaction tr)
    {
      // Matches rows whose sticky_application_id and compatibility_status_id both equal this
      // object's values; a probe holding 5 and 2 returns every row with sticky id 5 and status 2.
      // Unset int fields are 0, so both must be set before the call.
      ClauseBuilder cb = new ClauseBuilder(this);
      return LookupWhere(tr,
        ClauseOperator.AND(
        cb.MakeClause("sticky_application_id", "=", this.sticky_application_id),
      cb.MakeClause("compatibility_status_id", "=", this.compatibility_status_id)));
    }

    public asm_compatibility_application[] FindByStickyModuleID(Transaction tr)
    {
      // Same shape, filtering on sticky_application_id and rule_module_id together;
      // compatibility_status_id is ignored.
      ClauseBuilder cb = new ClauseBuilder(this);
      return LookupWhere(tr,
        ClauseOperator.AND(
        cb.MakeClause("sticky_application_id", "=", this.sticky_application_id),
      cb.MakeClause("rule_module_id", "=", this.rule_module_id)));
    }

    /// <summary>
    /// Finds the entries that have this entry's compatibility status and rule module.
    /// </summary>
    public asm_compatibility_application[] FindByModuleIDCompatibilityStatusID(Transaction tr)
    {
      ClauseBuilder cb = new ClauseBuilder(this);

      // Neither the sticky application id nor the key takes part, so matches can span many sticky
      // applications.
      return LookupWhere(tr,
        ClauseOperator.AND(
        cb.MakeClause("compatibility_status_id", "=", this.compatibility_status_id),
      cb.MakeClause("rule_module_id", "=", this.rule_module_id)));
    }

    public asm_compatibility_application[] FindByCompatibilityApplicationID(Transaction tr)
    {
      ClauseBuilder cb = new ClauseBuilder(this);
      // Filters on the key column alone and still returns an array, which is empty when no row has
      // that id.
      return LookupWhere(tr, cb.MakeClause("compatibility_application_id", "=", this.compatibility_application_id));
    }
    //END USER CODE SECTION 100
  }
}
