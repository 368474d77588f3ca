/*
 * Maps rows of the [dbo].[asm_rule] table to asm_rule objects and offers static queries and writes
 * for them. Each column has a backing field and a [SqlField] property whose setter calls SetProp.
 * ObjectFactory, BindParams, Marshal and Unmarshal all address the same thirteen columns in one
 * fixed order, positions 0 through 12, so a column added or moved in one of them must be matched
 * in the other three. Generic retrieval uses script keys set in the static constructor, while the
 * extended helpers load SQL from embedded resources or inline strings and run it on the caller's
 * Transaction, mostly by filling a DataTable. SynchroniseRule looks up a rule by group and
 * identifier, then either updates it through UpdateRule or inserts it through CreateRule.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
  using System;
  using System.Data;
  using System.Data.SqlClient;
  using System.Data.Common;
  using BriveTor.ASM.DataLayer.BaseLayer;
  using BriveTor.ASM.Common;
  using BriveTor.ASM.Common.DataSets;
  using System.Text;

  /// <summary>
  /// The class inherits the instance operations used below (Create, Update, LookupWhere, SetProp,
  /// BindParam, Marshal and Unmarshal overloads) from Entity&lt;asm_rule&gt;, and it passes its own
  /// type as the generic argument so those statics are specific to it.
  /// </summary>
  [SerializableAttribute()]
  public class asm_rule : Entity<asm_rule>
  {
    // Data Members
    private int m_rule_id;
    private int m_rule_group_id;
    private string m_identifier;
    private bool m_active;
    private string m_description;
    private string m_name;
    private string m_manifestation;
    private string m_remediation;
    private string m_linked_identifier;
    private string m_algorithm;
    /// <summary>
    /// These three nullable fields start as null, so an unset rag, fixed_rag or openquery stays
    /// distinct from zero or false, and ObjectFactory maps a DBNull column to that null.
    /// </summary>
    private int? m_rag = null;
    private int? m_fixed_rag = null;
    private bool? m_openquery = null;

    // Static Constructor
    static asm_rule()
    {
      // These values are stored in static members of Entity<asm_rule>, and RetrieveAll reads them
      // back as Entity<asm_rule>.Namespace and Entity<asm_rule>.RetrieveAllSQL to fetch script
      // text from SqlScripts.Singleton, so each number works as a lookup key, not as SQL.
      Namespace = SqlScripts.BriveTorNamespace;
      CreateSQL         = 4718849;
      RetrieveSQL       = 4719105;
      RetrieveAllSQL    = 4719361;
      RetrieveByValAndSQL    = 4719362;
      RetrieveByValOrSQL     = 4719363;
      UpdateSQL         = 4719617;
      DeleteSQL         = 4719873;
    }

    // Guarantees
    // Key ID must point to property containing the primary key of the data layer object.
    // Key ID must return zero if the object is "Unborn".
    public override int key_id
    {
      // key_id is an alias for rule_id, so assigning it also goes through the rule_id setter and
      // its SetProp call.
      get { return rule_id;}
      set { rule_id = value;}
    }

    // Constructor
    public asm_rule()
    {
    }

    // Data Accessors
    [SqlField]
    public int rule_id
    {
      get {return m_rule_id;}
      // Every data accessor follows this pattern: store the value, then report the property name
      // to SetProp, so even assigning an unchanged value is reported.
      set {m_rule_id = value; SetProp("rule_id");}
    }

    [SqlField]
    public int rule_group_id
    {
      get {return m_rule_group_id;}
      set {m_rule_group_id = value; SetProp("rule_group_id");}
    }

    [SqlField]
    public string identifier
    {
      get {return m_identifier;}
      set {m_identifier = value; SetProp("identifier");}
    }

    [SqlField]
    public bool active
    {
      get {return m_active;}
      set {m_active = value; SetProp("active");}
    }

    [SqlField]
    public string description
    {
      get {return m_description;}
      set {m_description = value; SetProp("description");}
    }

    [SqlField]
    public string name
    {
      get {return m_name;}
      set {m_name = value; SetProp("name");}
    }

    [SqlField]
    public string manifestation
    {
      get {return m_manifestation;}
      set {m_manifestation = value; SetProp("manifestation");}
    }

    [SqlField]
    public string remediation
    {
      get {return m_remediation;}
      set {m_remediation = value; SetProp("remediation");}
    }

    [SqlField]
    public int? rag
    {
      get {return m_rag;}
      set {m_rag = value; SetProp("rag");}
    }

    [SqlField]
    public int? fixed_rag
    {
      get {return m_fixed_rag;}
      set {m_fixed_rag = value; SetProp("fixed_rag");}
    }

    [SqlField]
    public bool? openquery
    {
      get {return m_openquery;}
      set {m_openquery = value; SetProp("openquery");}
    }

    [SqlField]
    public string linked_identifier
    {
      get {return m_linked_identifier;}
      set {m_linked_identifier = value; SetProp("linked_identifier");}
    }

    [SqlField]
    public string algorithm
    {
      get {return m_algorithm;}
      set {m_algorithm = value; SetProp("algorithm");}
    }

    public static string Hash(Transaction aTran)
    {
      aTran.CreateCommand();
      // The query yields one row even when the table is empty, because AVG over no rows returns
      // NULL instead of no result. The multiply by 0x10000 happens before AVG, inside the average,
      // and WITH (nolock) reads without waiting on locks, so rows another transaction has not
      // committed may be counted.
      string sqlcmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule] WITH (nolock)";

      aTran.Cmd.CommandText = sqlcmd;
      aTran.Cmd.CommandType = CommandType.Text;
      object tvalue = aTran.Cmd.ExecuteScalar();

      // An empty table makes AVG return NULL, which ExecuteScalar gives back as DBNull, so callers
      // get the text "null" and never a null reference.
      if (DBNull.Value == tvalue) return "null";
      return (string)tvalue;
    }

    // Object Factory. Constructs an object from the passed array of objects.
    protected static new asm_rule ObjectFactory(object[] aValues)
    {
      // aValues must follow the column order 0 to 12 used throughout the class. The first four
      // entries are cast directly, so a DBNull in rule_id, rule_group_id, identifier or active
      // makes the cast throw. Every other entry turns DBNull into null.
      asm_rule obj = new asm_rule();

      obj.rule_id = (int)aValues[0];
      obj.rule_group_id = (int)aValues[1];
      obj.identifier = (string)aValues[2];
      obj.active = (bool)aValues[3];
      obj.description = (aValues[4] == DBNull.Value) ? (string)null : (string)aValues[4];
      obj.name = (aValues[5] == DBNull.Value) ? (string)null : (string)aValues[5];
      obj.manifestation = (aValues[6] == DBNull.Value) ? (string)null : (string)aValues[6];
      obj.remediation = (aValues[7] == DBNull.Value) ? (string)null : (string)aValues[7];
      // Unboxing a boxed int straight to int? works, so no intermediate int cast is needed here.
      // The same applies to the bool? cast below.
      obj.rag = (aValues[8] != DBNull.Value) ? (int?)aValues[8] : (int?)null;
      obj.fixed_rag = (aValues[9] != DBNull.Value) ? (int?)aValues[9] : (int?)null;
      obj.openquery = (aValues[10] != DBNull.Value) ? (bool?)aValues[10] : (bool?)null;
      obj.linked_identifier = (aValues[11] == DBNull.Value) ? (string)null : (string)aValues[11];
      obj.algorithm = (aValues[12] == DBNull.Value) ? (string)null : (string)aValues[12];

      return obj;
    }

    // Marshalling the object to the data store.
    protected static new void BindParams(Transaction aTran)
    {
      // Parameters are listed in the same order as the indexes Marshal and Unmarshal use. Sizes
      // are 0 for the fixed-size types, 128 or 2000 for the bounded strings, Int32.MaxValue for
      // the long text columns and -1 for algorithm.
      asm_rule.BindParam(aTran, "@rule_id", DbType.Int32, 0);
      asm_rule.BindParam(aTran, "@rule_group_id", DbType.Int32, 0);
      asm_rule.BindParam(aTran, "@identifier", DbType.String, 128);
      asm_rule.BindParam(aTran, "@active", DbType.Boolean, 0);
      asm_rule.BindParam(aTran, "@description", DbType.String, Int32.MaxValue);
      asm_rule.BindParam(aTran, "@name", DbType.String, 2000);
      asm_rule.BindParam(aTran, "@manifestation", DbType.String, Int32.MaxValue);
      asm_rule.BindParam(aTran, "@remediation", DbType.String, Int32.MaxValue);
      asm_rule.BindParam(aTran, "@rag", DbType.Int32, 0);
      asm_rule.BindParam(aTran, "@fixed_rag", DbType.Int32, 0);
      asm_rule.BindParam(aTran, "@openquery", DbType.Boolean, 0);
      asm_rule.BindParam(aTran, "@linked_identifier", DbType.String, 128);
      asm_rule.BindParam(aTran, "@algorithm", DbType.String, -1);
    }

    protected override void Marshal(Transaction aTran)
    {
      // Each property is passed with its column position, and the nullable ones go through as int?
      // or bool?, so the base Marshal receives null for an unset value.
      base.Marshal(aTran, 0, this.rule_id);
      base.Marshal(aTran, 1, this.rule_group_id);
      base.Marshal(aTran, 2, this.identifier);
      base.Marshal(aTran, 3, this.active);
      base.Marshal(aTran, 4, this.description);
      base.Marshal(aTran, 5, this.name);
      base.Marshal(aTran, 6, this.manifestation);
      base.Marshal(aTran, 7, this.remediation);
      base.Marshal(aTran, 8, this.rag);
      base.Marshal(aTran, 9, this.fixed_rag);
      base.Marshal(aTran, 10, this.openquery);
      base.Marshal(aTran, 11, this.linked_identifier);
      base.Marshal(aTran, 12, this.algorithm);
    }

    // Unmarshalling
    protected override void Unmarshal(Transaction aTran)
    {
      // Unmarshal writes into the fields by ref and skips the property setters, so loading a row
      // this way makes no SetProp calls, unlike ObjectFactory.
      base.Unmarshal(aTran, ref m_rule_id, 0);
      base.Unmarshal(aTran, ref m_rule_group_id, 1);
      base.Unmarshal(aTran, ref m_identifier, 2);
      base.Unmarshal(aTran, ref m_active, 3);
      base.Unmarshal(aTran, ref m_description, 4);
      base.Unmarshal(aTran, ref m_name, 5);
      base.Unmarshal(aTran, ref m_manifestation, 6);
      base.Unmarshal(aTran, ref m_remediation, 7);
      base.Unmarshal(aTran, ref m_rag, 8);
      base.Unmarshal(aTran, ref m_fixed_rag, 9);
      base.Unmarshal(aTran, ref m_openquery, 10);
      base.Unmarshal(aTran, ref m_linked_identifier, 11);
      base.Unmarshal(aTran, ref m_algorithm, 12);
    }

    // Generic Static Methods

    // Retrieve all objects 
    public static new asm_rule[] RetrieveAll(Transaction aTran)
    {
      // aTran.Cmd is replaced with a new command here, so any command the transaction held before
      // is no longer the one it runs.
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<asm_rule>.Namespace, Entity<asm_rule>.RetrieveAllSQL);
      aTran.Cmd.CommandType = CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }

    public static DataTable SelectTable(Transaction tran, string rule_group, int LCID = 1033)
    {
      DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
      da.SelectCommand = tran.CreateCommand();
      string sqlcmd = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule.select_table_by_group_id.sql");
      da.SelectCommand.CommandText = sqlcmd;

      DbParameter param = da.SelectCommand.CreateParameter();
      param.ParameterName = "@aGROUP_ID";
      param.Direction = ParameterDirection.Input;
      param.DbType = DbType.String;
      param.Value = rule_group;
      da.SelectCommand.Parameters.Add(param);

      DbParameter param2 = da.SelectCommand.CreateParameter();
      param2.ParameterName = "@LCID";
      param2.Direction = ParameterDirection.Input;
      param2.DbType = DbType.Int32;
      param2.Value = LCID;
      da.SelectCommand.Parameters.Add(param2);

      DataTable dt = new DataTable();
      da.Fill(dt);

      return dt;
    }

    public static void DeleteRule(Transaction aTran, Int32 rule_id)
    {
      // The rule id is put into the script by plain text replacement of {RULE_ID}. Because it is
      // an Int32, the inserted text is only digits with an optional leading minus, for example 42
      // becomes "42". The script then runs through DbReliableExecutor on a new aTran.Cmd.
      string sqlcmd = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule.delete.sql");
      sqlcmd = sqlcmd.Replace("{RULE_ID}", rule_id.ToString());

      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandType = CommandType.Text;
      aTran.Cmd.CommandText = sqlcmd;
      DbReliableExecutor.ExecuteNonQuery(aTran);
    }

    public static DataTable SelectTable(Transaction tran, Guid guid, int LCID = 1033)
    {
      DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
      da.SelectCommand = tran.CreateCommand();

      // The localized rule rows are joined through asm_rule_group to asm_rule_module and filtered
      // by the module's guid. Only eleven columns are returned, so linked_identifier and algorithm
      // are absent from this table.
      da.SelectCommand.CommandText = @"
SELECT      r.[rule_id], r.[identifier], r.[active], r.[name], r.[description], r.[rule_group_id], r.[manifestation], r.[remediation], r.[rag], r.[fixed_rag], r.[openquery]
FROM        [dbo].fn_asm_rule_localized(@LCID) AS r
INNER JOIN  [dbo].[asm_rule_group] AS rg    ON  r.[rule_group_id]   = rg.[rule_group_id]
INNER JOIN  [dbo].[asm_rule_module] AS rm   ON  rg.[rule_module_id] = rm.[rule_module_id]
WHERE       rm.[guid] = @guid";

      DbParameter param = da.SelectCommand.CreateParameter();
      param.ParameterName = "@guid";
      param.Direction = ParameterDirection.Input;
      param.DbType = DbType.Guid;
      param.Value = guid;
      da.SelectCommand.Parameters.Add(param);

      DbParameter param2 = da.SelectCommand.CreateParameter();
      param2.ParameterName = "@LCID";
      param2.Direction = ParameterDirection.Input;
      param2.DbType = DbType.Int32;
      param2.Value = LCID;
      da.SelectCommand.Parameters.Add(param2);

      DataTable dt = new DataTable();
      da.Fill(dt);

      return dt;
    }


    /// <summary>
    /// A call such as SelectTable(tran, 7) resolves to the LCID-only overload below, not this one,
    /// because C# prefers the candidate that needs no default argument. To select by module id,
    /// pass both integers or name the argument, for example moduleID: 7.
    /// </summary>
    public static DataTable SelectTable(Transaction tran, int moduleID, int LCID = 1033)
    {
      DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
      da.SelectCommand = tran.CreateCommand();
      string sqlcmd = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule.select_table_by_rule_module_id.sql");
      da.SelectCommand.CommandText = sqlcmd;

      DbParameter param = da.SelectCommand.CreateParameter();
      param.ParameterName = "@id";
      param.Direction = ParameterDirection.Input;
      param.DbType = DbType.Int32;
      param.Value = moduleID;
      da.SelectCommand.Parameters.Add(param);

      DbParameter param2 = da.SelectCommand.CreateParameter();
      param2.ParameterName = "@LCID";
      param2.Direction = ParameterDirection.Input;
      param2.DbType = DbType.Int32;
      param2.Value = LCID;
      da.SelectCommand.Parameters.Add(param2);

      DataTable dt = new DataTable();
      da.Fill(dt);

      return dt;
    }

    public static DataTable SelectTableByRuleModuleIdentifier(Transaction tran, string rule_module_identifier, int LCID)
    {
      DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
      da.SelectCommand = tran.CreateCommand();

      // A null identifier switches to a script that ignores modules and binds only @LCID. LCID has
      // no default in this method, so callers must always supply it.
      if (rule_module_identifier != null)
      {
        string sqlcmd = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule.select_table_by_rule_module_identifier.sql");
        da.SelectCommand.CommandText = sqlcmd;

        DbParameter param = da.SelectCommand.CreateParameter();
        param.ParameterName = "@identifier";
        param.Direction = ParameterDirection.Input;
        param.DbType = DbType.String;
        param.Value = rule_module_identifier;
        da.SelectCommand.Parameters.Add(param);

        DbParameter param2 = da.SelectCommand.CreateParameter();
        param2.ParameterName = "@LCID";
        param2.Direction = ParameterDirection.Input;
        param2.DbType = DbType.Int32;
        param2.Value = LCID;
        da.SelectCommand.Parameters.Add(param2);
      }
      else //ignore r.[rule_module_identifier]
      {
        string sqlcmd = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule.select_table_all.sql");
        da.SelectCommand.CommandText = sqlcmd;

        DbParameter param = da.SelectCommand.CreateParameter();
        param.ParameterName = "@LCID";
        param.Direction = ParameterDirection.Input;
        param.DbType = DbType.Int32;
        param.Value = LCID;
        da.SelectCommand.Parameters.Add(param);
      }

      DataTable dt = new DataTable();
      da.Fill(dt);

      return dt;
    }

    /// <summary>
    /// Here the only integer is the LCID, and the rows come from a resource script whose name says
    /// it orders by rule_group_id.
    /// </summary>
    public static DataTable SelectTable(Transaction tran, int LCID = 1033)
    {
      DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
      da.SelectCommand = tran.CreateCommand();
      string sqlcmd = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule.select_table_all_order_by_rule_group_id.sql");
      da.SelectCommand.CommandText = sqlcmd;

      DbParameter param = da.SelectCommand.CreateParameter();
      param.ParameterName = "@LCID";
      param.Direction = ParameterDirection.Input;
      param.DbType = DbType.Int32;
      param.Value = LCID;
      da.SelectCommand.Parameters.Add(param);

      DataTable dt = new DataTable();
      da.Fill(dt);

      return dt;
    }

    public static int GetRuleID(Transaction tran, string identifier)
    {
      asm_rule asm_rule_object = new asm_rule();
      ClauseBuilder cb = new ClauseBuilder(asm_rule_object);

      // LookupWhere is given an equality clause on identifier and returns matching rule objects.
      // If several rules share the identifier, the first element of the returned array wins, and
      // an empty result raises a plain Exception.
      Clause queryClause = cb.MakeClause("identifier", "=", identifier);
      asm_rule[] assets = asm_rule_object.LookupWhere(tran, queryClause);

      if (assets.Length > 0)
        return assets[0].rule_id;
      else
        throw new Exception("Parent rule not found");
    }

    public static int CreateRule(Transaction tran, string groupIdentifier, string identifier, bool active, string name,
    string description, string manifestation, string remediation, int rag)
    {
      // The group identifier is resolved to its numeric id before delegating, so a group lookup
      // failure surfaces from asm_rule_group.GetGroupID before any insert happens.
      int groupId = asm_rule_group.GetGroupID(tran, groupIdentifier);

      return CreateRule(tran, groupId, identifier, active, name, description, manifestation, remediation, rag);
    }

    public static int CreateRule(Transaction tran, int groupId, string identifier, bool active, string name,
    string description, string manifestation, string remediation, int rag)
    {
      asm_rule new_rule = new asm_rule();
      // The single rag argument fills both rag and fixed_rag. openquery, linked_identifier and
      // algorithm are left at null.
      new_rule.rule_group_id = groupId;
      new_rule.identifier = identifier;
      new_rule.active = active;
      new_rule.name = name;
      new_rule.description = description;
      new_rule.manifestation = manifestation;
      new_rule.remediation = remediation;
      new_rule.rag = rag;
      new_rule.fixed_rag = rag;
      new_rule.Create(tran);

      // rule_id is read after Create(tran), so the returned value is whatever Create has left in
      // that property.
      return new_rule.rule_id;
    }

    public static int UpdateRule(Transaction tran, DataRow row, bool active, string name, string description,
      string manifestation, string remediation, int rag)
    {
      // updateRow starts false, and each Update*Value call can only set it to true, so one
      // differing column is enough to trigger the write.
      bool updateRow = false;

      asm_rule ar = new asm_rule();
      // rule_id, identifier, active and rule_group_id are copied from the existing row. In
      // particular, active keeps the row's value and the active argument is not read.
      ar.rule_id = (int)row["rule_id"];
      ar.identifier = (string)row["identifier"];
      ar.active = (bool)row["active"];
      ar.rule_group_id = (int)row["rule_group_id"];

      // Every compared value is replaced by the caller's value. For example, a row with name
      // DBNull and a new name of "" compares equal, so no change is flagged, but "" is still the
      // value assigned.
      ar.name = UpdateStringValue(row, "name", name, ref updateRow);
      ar.description = UpdateStringValue(row, "description", description, ref updateRow);
      ar.manifestation = UpdateStringValue(row, "manifestation", manifestation, ref updateRow);
      ar.remediation = UpdateStringValue(row, "remediation", remediation, ref updateRow);
      ar.rag = UpdateIntValue(row, "rag", rag, ref updateRow);
      // fixed_rag is compared against the same rag argument. For example, a row with rag 2 and
      // fixed_rag 3 and a new rag of 2 flags a change from fixed_rag alone, and both columns are
      // then written as 2.
      ar.fixed_rag = UpdateIntValue(row, "fixed_rag", rag, ref updateRow);

      // Update is issued only when some compared column differs. Otherwise nothing is written, and
      // the existing rule_id is still returned.
      if (updateRow)
        ar.Update(tran);

      return ar.rule_id;
    }

    private static string UpdateStringValue(DataRow row, string name, string newValue, ref bool updateRow)
    {
      // DBNull in the row is read as "", so a null newValue against a DBNull column still counts
      // as a change, because "" != null.
      string oldValue = ((row[name] == DBNull.Value) ? "" : (string)row[name]);

      if (oldValue != newValue)
        updateRow = true;

      return newValue;
    }

    private static int? UpdateIntValue(DataRow row, string name, int? newValue, ref bool updateRow)
    {
      // Lifted int? comparison is used here. DBNull becomes null, null against 5 counts as a
      // difference, and null against null does not.
      int? oldValue = ((row[name] != DBNull.Value) ? (int?)row[name] : (int?)null);

      if (oldValue != newValue)
        updateRow = true;

      return newValue;
    }

    private static bool UpdateBoolValue(DataRow row, string name, bool newValue, ref bool updateRow)
    {
      // Unlike the string and int helpers, this one casts the row value directly, so a DBNull in
      // that column makes the cast throw.
      bool oldValue = (bool)row[name];

      if (oldValue != (bool)newValue)
        updateRow = true;

      return newValue;
    }

    public static int SynchroniseRule(Transaction tran, string groupIdentifier, string ruleIdentifier, bool active, string name,
    string description, string manifestation, string remediation, int rag, int? action_id)
    {
      DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
      da.SelectCommand = tran.CreateCommand();
      int groupId = asm_rule_group.GetGroupID(tran, groupIdentifier);
      // groupId is formatted into the SQL text as an integer, while the rule identifier goes in as
      // a parameter, with null sent as "".
      da.SelectCommand.CommandText = String.Format("SELECT rule_id, rule_group_id, identifier, active, name, description,manifestation,remediation,rag,fixed_rag FROM [dbo].[asm_rule] WHERE identifier = @identifier and rule_group_id={0}", groupId);

      DbParameter param = da.SelectCommand.CreateParameter();
      param.ParameterName = "@identifier";
      param.Direction = ParameterDirection.Input;
      param.DbType = DbType.String;
      param.Value = (object)ruleIdentifier ?? "";
      da.SelectCommand.Parameters.Add(param);

      DataTable dt = new DataTable();
      da.Fill(dt);

      // When several rows match, only the first is updated. When none match, CreateRule reuses the
      // groupId already resolved, so the group is not looked up a second time. The lookup matched
      // on "" for a null identifier, but CreateRule receives the original null.
      if (dt.Rows.Count != 0) // Update Rule
        return UpdateRule(tran, dt.Rows[0], active, name, description, manifestation, remediation, rag);
      else  // Create Rule
        return CreateRule(tran, groupId, ruleIdentifier, active, name, description, manifestation, remediation, rag);
    }

    public static void UpdateFixedRag(Transaction tran)
    {
      DbCommand cmd = tran.CreateCommand();
      // This runs the resource script once with the command's own ExecuteNonQuery, not through
      // DbReliableExecutor as DeleteRule and CreateNewOQRule do.
      cmd.CommandText = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_update_rag_status.sql");
      cmd.CommandType = CommandType.Text;
      cmd.ExecuteNonQuery();
    }

    public static void UpdateAction(Transaction tran, string ruleIdentifier, int new_action_id)
    {
      DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
      da.SelectCommand = tran.CreateCommand();
      da.SelectCommand.CommandText = "SELECT rule_id, rule_group_id, identifier, active, name, description,manifestation,remediation,rag,fixed_rag FROM [dbo].[asm_rule] WHERE identifier=@identifier";

      DbParameter param = da.SelectCommand.CreateParameter();
      param.ParameterName = "@identifier";
      param.Direction = ParameterDirection.Input;
      param.DbType = DbType.String;
      param.Value = (object)ruleIdentifier ?? "";
      da.SelectCommand.Parameters.Add(param);

      DataTable dt = new DataTable();
      da.Fill(dt);

      // Zero matches or duplicate identifiers both end the method with no change, so only a
      // uniquely identified rule is considered.
      if (dt.Rows.Count != 1)
        return;

      DataRow row = dt.Rows[0];

      int a_id = (row["action_id"] == DBNull.Value) ? 0 : (int)row["action_id"];

      if (a_id != new_action_id)
      {
        asm_rule ar = new asm_rule();
        ar.rule_id = (int)row["rule_id"];
        ar.identifier = (string)row["identifier"];
        ar.active = (bool)row["active"];
        ar.rule_group_id = (int)row["rule_group_id"];
        // name and description turn DBNull into "", while manifestation, remediation, rag and
        // fixed_rag are cast directly and throw if the column is DBNull.
        ar.name = ((row["name"] == DBNull.Value) ? "" : (string)row["name"]);
        ar.description = ((row["description"] == DBNull.Value) ? "" : (string)row["description"]);
        ar.manifestation = (string)row["manifestation"];
        ar.remediation = (string)row["remediation"];
        ar.rag = (int)row["rag"];
        ar.fixed_rag = (int)row["fixed_rag"];
        ar.Update(tran);
      }
    }

    public static DataTable GetRulesByGroupID(Transaction tran, int rule_group_id, int LCID)
    {
      // Both integers are formatted straight into the SQL text, and SELECT * means the returned
      // columns are whatever fn_asm_rule_localized yields.
      string sql = String.Format("SELECT * FROM [dbo].fn_asm_rule_localized({0}) WHERE rule_group_id = {1}", LCID, rule_group_id.ToString());

      DbDataAdapter adapter = tran.ProviderFactory.CreateDataAdapter();
      adapter.SelectCommand = tran.CreateCommand();
      adapter.SelectCommand.CommandText = sql;

      DataTable dt = new DataTable();
      adapter.Fill(dt);
      return dt;
    }

    public static string GetRuleModuleIdentifier(Transaction tran, string oq_rule_identifier)
    {
      string sql = BriveTor.ASM.Common.Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule.getoqmodule.sql");
      // Single quotes are doubled so the identifier can sit inside a SQL string literal, for
      // example a'b becomes a''b. If the identifier is null, string.Replace with a null
      // replacement removes the {RULE_IDENTIFIER} placeholder entirely.
      sql = sql.Replace("{RULE_IDENTIFIER}", (oq_rule_identifier == null) ? null : oq_rule_identifier.Replace("'", "''"));

      DbDataAdapter adapter = tran.ProviderFactory.CreateDataAdapter();
      adapter.SelectCommand = tran.CreateCommand();
      adapter.SelectCommand.CommandText = sql;

      DataTable dt = new DataTable();
      adapter.Fill(dt);

      string rule_module_identifier = "";
      // When several rows come back, the loop keeps the last row's identifier. When none come
      // back, the result stays "".
      foreach (DataRow row in dt.Rows)
      {
        rule_module_identifier = row["identifier"].ToString();
      }

      return rule_module_identifier;
    }

    /// <summary>
    /// Creates new open query rule object and returns newly created rule_id
    /// </summary>
    /// <param name="tran">transaction</param>
    /// <param name="newrule">asm rule object</param>
    /// <returns>rule id of newly created rule</returns>
    public static int CreateNewOQRule(Transaction tran, asm_rule newrule)
    {

      // The provider's command is cast to SqlCommand, so this method works only when the
      // transaction's ProviderFactory creates SqlClient commands. Any other command type makes the
      // cast throw.
      try
      {
        StringBuilder strSQL;
        SqlCommand aCmd = (SqlCommand)tran.ProviderFactory.CreateCommand();

        SqlParameter paramRuleId = aCmd.CreateParameter();
        paramRuleId.ParameterName = "@rule_id";
        paramRuleId.SqlDbType = SqlDbType.Int;
        // @rule_id is an output parameter, and the batch's final SELECT assigns @@IDENTITY to it
        // so the new id can be read once the batch has run.
        paramRuleId.Direction = ParameterDirection.Output;
        aCmd.Parameters.Add(paramRuleId);

        SqlParameter paramRGId = aCmd.Parameters.Add("@rule_group_id", SqlDbType.Int);
        SqlParameter paramIdentifier = aCmd.Parameters.Add("@identifier", SqlDbType.NVarChar);
        SqlParameter paramActive = aCmd.Parameters.Add("@active", SqlDbType.Bit);
        SqlParameter paramDescription = aCmd.Parameters.Add("@description", SqlDbType.NText);
        SqlParameter paramName = aCmd.Parameters.Add("@name", SqlDbType.NVarChar);
        SqlParameter paramManifestation = aCmd.Parameters.Add("@manifestation", SqlDbType.NText);
        SqlParameter paramRemediation = aCmd.Parameters.Add("@remediation", SqlDbType.NText);
        SqlParameter paramRag = aCmd.Parameters.Add("@rag", SqlDbType.Int);
        SqlParameter paramFixedRag = aCmd.Parameters.Add("@fixed_rag", SqlDbType.Int);
        SqlParameter paramOpenQuery = aCmd.Parameters.Add("@openquery", SqlDbType.Bit);
        SqlParameter paramLinkId = aCmd.Parameters.Add("@linked_identifier", SqlDbType.NVarChar);
        
        paramRGId.Value = newrule.rule_group_id;
        paramIdentifier.Value = newrule.identifier;
        paramActive.Value     = newrule.active;
        // Null properties are sent as DBNull.Value, because a parameter whose Value is null is not
        // sent as SQL NULL.
        paramDescription.Value = (object)newrule.description ?? DBNull.Value;
        paramName.Value = (object)newrule.name ?? DBNull.Value;
        paramManifestation.Value = (object)newrule.manifestation ?? DBNull.Value;
        paramRemediation.Value = (object)newrule.remediation ?? DBNull.Value;
        paramRag.Value = (object)newrule.rag ?? DBNull.Value;
        paramFixedRag.Value = (object)newrule.fixed_rag ?? DBNull.Value;
        paramOpenQuery.Value = (object)newrule.openquery ?? DBNull.Value;
        paramLinkId.Value = (object)newrule.linked_identifier ?? DBNull.Value;

        string algorithmsSql = "";

        // The algorithm column and its parameter are added only when algorithm is non-null.
        // Otherwise the INSERT omits that column, leaving it to the table's default.
        if (newrule.algorithm != null)
        {
          SqlParameter paramAlgorithm = aCmd.Parameters.Add("@algorithm", SqlDbType.NVarChar);
          paramAlgorithm.Value = newrule.algorithm;

          algorithmsSql = "INSERT INTO [dbo].[asm_rule] ([rule_group_id], [identifier], [active], [description], [name], [manifestation], [remediation], [rag], [fixed_rag], [openquery], [linked_identifier], [algorithm]) " +
                          "VALUES (@rule_group_id, @identifier, @active, @description, @name, @manifestation, @remediation, @rag, @fixed_rag, @openquery, @linked_identifier, @algorithm )";
        }
        else
        {
          algorithmsSql = "INSERT INTO [dbo].[asm_rule] ([rule_group_id], [identifier], [active], [description], [name], [manifestation], [remediation], [rag], [fixed_rag], [openquery], [linked_identifier]) " +
                          "VALUES (@rule_group_id, @identifier, @active, @description, @name, @manifestation, @remediation, @rag, @fixed_rag, @openquery, @linked_identifier )";
        }


        strSQL = new StringBuilder();
        strSQL.AppendFormat(algorithmsSql);
        // The SELECT is appended to the INSERT with no separator, and both run as one batch, which
        // T-SQL accepts.
        strSQL.AppendFormat("SELECT @rule_id = @@IDENTITY");
        
        aCmd.CommandText = strSQL.ToString();
        aCmd.CommandType = CommandType.Text;
        // The command is placed on tran.Cmd because DbReliableExecutor executes the transaction's
        // command, and the output value is read back from that same property.
        tran.Cmd = aCmd;
        DbReliableExecutor.ExecuteNonQuery(tran);

        int RuleIdentity = (int)tran.Cmd.Parameters["@rule_id"].Value;

        return RuleIdentity;
      }
      catch (Exception ex)
      {
        // Every failure, including the SqlCommand cast and the output read, is rethrown as a plain
        // Exception that carries only ex.Message, so the original exception type and stack trace
        // are not passed on.
        throw new Exception("Unable to Create the new OpenQuery Rule because of the following exception: " + ex.Message);
      }
    }
  }
}
