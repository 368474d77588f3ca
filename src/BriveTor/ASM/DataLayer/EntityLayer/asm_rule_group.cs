/*
 * Maps rows of the asm_rule_group table to objects and offers static helpers that read, create,
 * update and delete those rows inside a caller's Transaction. Each [SqlField] setter also calls
 * SetProp with its column name. The static constructor registers script identifiers, and
 * RetrieveAll looks one up through SqlScripts.Singleton.GetSqlScript with Namespace.
 * ObjectFactory, BindParams, Marshal and Unmarshal share one column order, from rule_group_id at 0
 * to linked_identifier at 7. UpdateGroup expects a row such as GetSingleRuleGroup returns, so it
 * can compare old values before writing.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using System.Data.Common;
using BriveTor.ASM.DataLayer.Common;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.DataLayer.EntityLayer;
using BriveTor.ASM.Common;
using BriveTor.ASM.Common.DataSets;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	[Serializable]
	public class asm_rule_group : Entity< asm_rule_group >
	{
		private int m_rule_group_id;
	
		private int m_rule_module_id;
	
		private string m_identifier;
	
		private bool m_active;
	
		private string m_description;
	
		private string m_name;
	
		/// <summary>
		/// Starts as null rather than false, so a group whose openquery is never set carries no
		/// value for it, unlike m_active.
		/// </summary>
		private Nullable<bool> m_openquery = null;
	
		private string m_linked_identifier;
	
		/// <summary>
		/// Each number is an identifier paired with Namespace to fetch SQL text, as RetrieveAll
		/// does with RetrieveAllSQL; changing one selects a different script.
		/// </summary>
		static asm_rule_group()
		{
			Namespace = SqlScripts.BriveTorNamespace;
			CreateSQL = 4849921;
			RetrieveSQL = 4850177;
			RetrieveAllSQL = 4850433;
			RetrieveByValAndSQL = 4850434;
			RetrieveByValOrSQL = 4850435;
			UpdateSQL = 4850689;
			DeleteSQL = 4850945;
		}

		/// <summary>
		/// Forwards to rule_group_id, so code that sets key_id also goes through that setter and
		/// its SetProp call.
		/// </summary>
		public override int key_id
		{
			get { return rule_group_id; }
			set { rule_group_id = value; }
		}

		[SqlField]
		public int rule_group_id
		{
			get { return m_rule_group_id; }
			set { m_rule_group_id = value; SetProp("rule_group_id"); }
		}


		[SqlField]
		public int rule_module_id
		{
			get { return m_rule_module_id; }
			set { m_rule_module_id = value; SetProp("rule_module_id"); }
		}


		[SqlField]
		public string identifier
		{
			get { return m_identifier; }
			set { m_identifier = value; SetProp("identifier"); }
		}


		[SqlField]
		public bool active
		{
			get { return m_active; }
			set { m_active = value; SetProp("active"); }
		}


		[SqlField]
		public string description
		{
			get { return m_description; }
			set { m_description = value; SetProp("description"); }
		}


		[SqlField]
		public string name
		{
			get { return m_name; }
			set { m_name = value; SetProp("name"); }
		}


		[SqlField]
		public Nullable<bool> openquery
		{
			get { return m_openquery; }
			set { m_openquery = value; SetProp("openquery"); }
		}


		[SqlField]
		public string linked_identifier
		{
			get { return m_linked_identifier; }
			set { m_linked_identifier = value; SetProp("linked_identifier"); }
		}


		/// <summary>
		/// Each row's BINARY_CHECKSUM is widened to BIGINT, scaled by 0x10000, averaged over the
		/// whole table and cast to text, giving one summary string. AVG over an empty table yields
		/// NULL, which arrives as DBNull and is returned as the text "null". WITH (nolock) reads
		/// without waiting on locks, so rows from work not yet committed can be included.
		/// </summary>
		public static string Hash(Transaction aTran)
		{
			// The lines below use aTran.Cmd, not a return value, so they depend on this call
			// leaving a command there.
			aTran.CreateCommand();

			string strSqlCmd;
			strSqlCmd = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_group] WITH (nolock)";
			aTran.Cmd.CommandText = strSqlCmd;
			aTran.Cmd.CommandType = CommandType.Text;

			Object hash = aTran.Cmd.ExecuteScalar();
			if (hash == System.DBNull.Value) {
				return "null";
			} else {
				return ((String)hash);
			}
		}

		/// <summary>
		/// Columns 0 to 3 are cast directly, so a DBNull in any of them throws
		/// InvalidCastException; columns 4 to 7 turn DBNull into null. Every assignment goes
		/// through a setter, so SetProp runs for all eight columns.
		/// </summary>
		protected static asm_rule_group ObjectFactory(object[] aValues)
		{
			asm_rule_group asm_rule_group = new asm_rule_group();
			asm_rule_group.rule_group_id = ( int )aValues[0];
			asm_rule_group.rule_module_id = ( int )aValues[1];
			asm_rule_group.identifier = ( string )aValues[2];
			asm_rule_group.active = ( bool )aValues[3];
			asm_rule_group.description = ( string )( aValues[4] == System.DBNull.Value ? null : aValues[4] );
			asm_rule_group.name = ( string )( aValues[5] == System.DBNull.Value ? null : aValues[5] );
			asm_rule_group.openquery = ( Nullable<bool> )( aValues[6] == System.DBNull.Value ? null : aValues[6] );
			asm_rule_group.linked_identifier = ( string )( aValues[7] == System.DBNull.Value ? null : aValues[7] );
			return asm_rule_group;
		}

		/// <summary>
		/// The order must match Marshal's indexes. Fixed-width types get size 0, description gets
		/// int.MaxValue, identifier and linked_identifier get 128, and name gets 2000.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@rule_group_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@rule_module_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@identifier", DbType.String, 128);
			EntityBase.BindParam(aTran, "@active", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@description", DbType.String, 2147483647);
			EntityBase.BindParam(aTran, "@name", DbType.String, 2000);
			EntityBase.BindParam(aTran, "@openquery", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@linked_identifier", DbType.String, 128);
		}

		/// <summary>
		/// The indexes must stay in step with BindParams and ObjectFactory, or values land under
		/// the wrong column.
		/// </summary>
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, rule_group_id);
			Marshal(aTran, 1, rule_module_id);
			Marshal(aTran, 2, identifier);
			Marshal(aTran, 3, active);
			Marshal(aTran, 4, description);
			Marshal(aTran, 5, name);
			Marshal(aTran, 6, openquery);
			Marshal(aTran, 7, linked_identifier);
		}

		/// <summary>
		/// Writes the fields by ref and bypasses the setters, so no SetProp call is made for values
		/// read back.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, ref m_rule_group_id, 0);
			Unmarshal(aTran, ref m_rule_module_id, 1);
			Unmarshal(aTran, ref m_identifier, 2);
			Unmarshal(aTran, ref m_active, 3);
			Unmarshal(aTran, ref m_description, 4);
			Unmarshal(aTran, ref m_name, 5);
			Unmarshal(aTran, ref m_openquery, 6);
			Unmarshal(aTran, ref m_linked_identifier, 7);
		}

		/// <summary>
		/// Replaces aTran.Cmd with a fresh provider command holding the RetrieveAllSQL script, then
		/// hands it to ExecuteAndConstructArray.
		/// </summary>
		public static asm_rule_group[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}

		/// <summary>
		/// Returns all eight columns for every group of the module whose guid matches, passing the
		/// guid as a typed parameter. With no match, Fill leaves the table empty rather than
		/// returning null.
		/// </summary>
		public static DataTable SelectTable(Transaction tran, System.Guid rule_module_guid)
		{
			DbDataAdapter objAdapter = tran.ProviderFactory.CreateDataAdapter();
			objAdapter.SelectCommand = tran.CreateCommand();
			objAdapter.SelectCommand.CommandText = "SELECT g.rule_group_id, g.rule_module_id, g.identifier, g.active, g.name, g.description, g.[openquery], g.[linked_identifier] FROM [dbo].[asm_rule_group] g INNER JOIN [dbo].[asm_rule_module] m ON g.rule_module_id = m.rule_module_id WHERE m.guid = @aGUID";
			DbParameter parm = objAdapter.SelectCommand.CreateParameter();
			parm.ParameterName = "@aGUID";
			parm.Direction = ParameterDirection.Input;
			parm.DbType = DbType.Guid;
			parm.Value = rule_module_guid;
			objAdapter.SelectCommand.Parameters.Add(parm);

			DataTable objTable = new DataTable();
			objAdapter.Fill(objTable);
			return objTable;
		}

    /// <summary>
    /// Loads the delete script from a resource and replaces every {RULE_GROUP_ID} with the id's
    /// decimal text, so id 42 becomes the text 42 at each place the placeholder appears.
    /// </summary>
    public static void DeleteGroup(Transaction aTran, int rule_group_id) {
      string strSqlCmd = Resource.GetStringResource("BriveTor.ASM.DataLayer.EntityLayer.extended.asm_rule_group.delete.sql");

      strSqlCmd = strSqlCmd.Replace("{RULE_GROUP_ID}", rule_group_id.ToString());

      // DbReliableExecutor.ExecuteNonQuery takes only aTran, so the command has to be set on it
      // first.
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandType = CommandType.Text;
      aTran.Cmd.CommandText = strSqlCmd;
      DbReliableExecutor.ExecuteNonQuery(aTran);
    }

    /// <summary>
    /// The locale number is formatted straight into the call to fn_asm_rule_group_localized, and
    /// rows come back ordered by module, then by identifier.
    /// </summary>
    public static DataTable SelectTable(Transaction tran, int LCID)
    {
        DbDataAdapter objAdapter = tran.ProviderFactory.CreateDataAdapter();
        objAdapter.SelectCommand = tran.CreateCommand();
        objAdapter.SelectCommand.CommandText = String.Format("SELECT g.[rule_group_id], g.[rule_module_id], g.[identifier], g.[active], g.[name], g.[description], g.[openquery], g.[linked_identifier] FROM [dbo].fn_asm_rule_group_localized({0}) g ORDER BY g.[rule_module_id], g.[identifier]", LCID);

        DataTable objTable = new DataTable();
        objAdapter.Fill(objTable);
        return objTable;
    }

    /// <summary>
    /// Matches on the module's identifier instead of its guid and selects only six columns, so the
    /// result has no openquery or linked_identifier column.
    /// </summary>
    public static DataTable SelectTable(Transaction tran, String rule_module_identifier)
    {
        DbDataAdapter objAdapter = tran.ProviderFactory.CreateDataAdapter();
        objAdapter.SelectCommand = tran.CreateCommand();
        DbParameter parm = objAdapter.SelectCommand.CreateParameter();
        parm.ParameterName = "@aIdentifier";
        parm.Direction = ParameterDirection.Input;
        parm.DbType = DbType.String;
        parm.Value = rule_module_identifier;
        objAdapter.SelectCommand.Parameters.Add(parm);
        objAdapter.SelectCommand.CommandText = "SELECT g.rule_group_id, g.rule_module_id, g.identifier, g.active, g.name, g.description FROM [dbo].[asm_rule_group] g INNER JOIN [dbo].[asm_rule_module] m ON g.rule_module_id = m.rule_module_id WHERE m.identifier = @aIdentifier";

        DataTable objTable = new DataTable();
        objAdapter.Fill(objTable);
        return objTable;
    }

    /// <summary>
    /// Returns the id of the first group whose identifier equals the given text. With several
    /// matches, the first in list order wins; with none, a plain Exception is thrown.
    /// </summary>
    public static int GetGroupID(Transaction tran, String identifier)
    {
        asm_rule_group grp = new asm_rule_group();
        ClauseBuilder builder = new ClauseBuilder(grp);
        Clause c = builder.MakeClause("identifier", "=", identifier);
        asm_rule_group[] list = grp.LookupWhere(tran, c);

        if (list.Length > 0)
        {
            return list[0].rule_group_id;
        }
        else
        {
            throw new Exception("Parent module not found");
        }
    }

    /// Take the GUID of the module
    public static int CreateGroup(Transaction tran, Guid guid, String identifier, bool active, String groupName, String groupDescription)
    {
      // Figure out the numeric ID of the module
      asm_rule_group grp = new asm_rule_group();
      // GetModuleID yields a nullable id, and .Value throws InvalidOperationException when no
      // module has that guid, so no row is created then.
      grp.rule_module_id = ( asm_rule_module.GetModuleID(tran, guid) ).Value;
      grp.identifier = identifier;
      grp.active = active;
      grp.name = groupName;
      grp.description = groupDescription;
      // openquery and linked_identifier are not set here, so both stay null, and the returned id
      // is whatever rule_group_id holds once Create has run.
      grp.Create(tran);

      return grp.rule_group_id;
    }

    public static int CreateOQGroup(Transaction tran, RuleModuleDataSet groupDataSet)
    {
	    // Only the first row of the dataset's asm_rule_group table is used. An empty table makes
	    // Rows[0] throw IndexOutOfRangeException, and any further rows are ignored.
	    RuleModuleDataSet.asm_rule_groupRow group = (RuleModuleDataSet.asm_rule_groupRow)((groupDataSet.asm_rule_group as DataTable)).Rows[0];
	    asm_rule_group grp = new asm_rule_group();
	    grp.rule_module_id = group.rule_module_id;
	    grp.identifier = group.identifier;
	    grp.active = group.active;
	    grp.linked_identifier = group.linked_identifier;
	    // openquery is set to true whatever the source row holds.
	    grp.openquery = true;
	    grp.name = group.name;
	    grp.description = group.description;
	    grp.Create(tran);
	
	    return grp.rule_group_id;
    }

    public static int CreateNewOQRuleGroup(Transaction tran, asm_rule_group newgroup)
    {
	    StringBuilder sb;
	    // The provider command is cast to SqlCommand, so any other provider throws
	    // InvalidCastException here; the new identity comes back through the output parameter
	    // @rule_group_id.
	    SqlCommand aCmd = (System.Data.SqlClient.SqlCommand)tran.ProviderFactory.CreateCommand();
	
	    // Get newly created row's rule_group_id
	    SqlParameter p0 = aCmd.CreateParameter();
	    p0.ParameterName = "@rule_group_id";
	    p0.SqlDbType = System.Data.SqlDbType.Int;
	    p0.Direction = System.Data.ParameterDirection.Output;
	    aCmd.Parameters.Add(p0);
	
	    // Make the rest of the parameters...
	    SqlParameter p1 = aCmd.Parameters.Add("@rule_module_id", SqlDbType.Int);
	    SqlParameter p2 = aCmd.Parameters.Add("@identifier", SqlDbType.NVarChar);
	    SqlParameter p3 = aCmd.Parameters.Add("@active", SqlDbType.Bit);
	    SqlParameter p4 = aCmd.Parameters.Add("@description", SqlDbType.NText);
	    SqlParameter p5 = aCmd.Parameters.Add("@name", SqlDbType.NVarChar);
	    SqlParameter p6 = aCmd.Parameters.Add("@openquery", SqlDbType.Bit);
	    SqlParameter p7 = aCmd.Parameters.Add("@linked_identifier", SqlDbType.NVarChar);
	
	    // Set various values...
	    p1.Value = newgroup.rule_module_id;
	    p2.Value = newgroup.identifier;
	    p3.Value = newgroup.active;
	    // description, name and openquery map null to DBNull so that NULL is stored; identifier
	    // and linked_identifier are assigned as they are.
	    p4.Value = (object)newgroup.description ?? System.DBNull.Value;
	    p5.Value = (object)newgroup.name ?? System.DBNull.Value;
	    p6.Value = (object)newgroup.openquery ?? System.DBNull.Value;
	    p7.Value = newgroup.linked_identifier;
	
	    sb = new StringBuilder();
	    sb.AppendFormat(@"INSERT INTO [dbo].[asm_rule_group] ([rule_module_id], [identifier], [active], [description], [name], [openquery], [linked_identifier]) VALUES (@rule_module_id, @identifier, @active, @description, @name, @openquery, @linked_identifier )");
	    // Appended to the INSERT in the same batch, this fills the output parameter after the
	    // insert has produced an identity.
	    sb.AppendFormat(@"SELECT @rule_group_id = @@IDENTITY");
	
	    aCmd.CommandText = sb.ToString();
	    aCmd.CommandType = System.Data.CommandType.Text;
	
	    tran.Cmd = aCmd;
	    DbReliableExecutor.ExecuteNonQuery(tran);
	
	    // tran.Cmd now refers to aCmd, so the output value is read from the command that just ran.
	    int newID = ((int)tran.Cmd.Parameters["@rule_group_id"].Value);
	
	    return newID;
    }

    /// <summary>
    /// Returns the row for the id, or null when none matches; if several rows came back, the loop
    /// would keep the last one. SELECT * returns every column of the table, which UpdateGroup then
    /// reads by name.
    /// </summary>
    public static System.Data.DataRow GetSingleRuleGroup(Transaction tran, int rule_group_id)
    {
        // Construct the query...
        String strSelectionSQL = "SELECT * from [dbo].[asm_rule_group] WHERE rule_group_id = " + rule_group_id.ToString();

        DbDataAdapter objAdapter = tran.ProviderFactory.CreateDataAdapter();
        objAdapter.SelectCommand = tran.CreateCommand();
        objAdapter.SelectCommand.CommandText = strSelectionSQL;
        DataTable objTable = new DataTable();
        objAdapter.Fill(objTable);

        DataRow theRow = null;  // Its an error if this doesn't get set
        foreach (System.Data.DataRow row in objTable.Rows)
        {
            theRow = row;
        }

        return theRow;
    }

    /// <summary>
    /// Compares active and three strings against the previously read row and calls Update only when
    /// one differs; the row's id is returned either way. For example, a row with active true and
    /// name "A", given the same active, name, identifier and description, causes no write.
    /// </summary>
    public static int UpdateGroup(Transaction tran, System.Data.DataRow row, String identifier, bool active, String groupName, String groupDescription)
    {
	    bool update = false;
	
	    asm_rule_group rg = new asm_rule_group();
	    rg.rule_group_id = (int)row["rule_group_id"];
	    rg.rule_module_id = (int)row["rule_module_id"];
	
	    if ((bool)row["active"] != active)
	    {
		    update = true;
	    }
	    rg.active = active;
	
	    rg.identifier = UpdateStringValue(row, "identifier", identifier, ref update);
	    rg.name = UpdateStringValue(row, "name", groupName, ref update);
	    rg.description = UpdateStringValue(row, "description", groupDescription, ref update);
	
	    // Only do an update if something changed.
	    if (update == true)
	    {
		    rg.Update(tran);
	    }
	
	    return rg.rule_group_id;
    }

    /// <summary>
    /// A NULL column is compared as "", so passing "" for it counts as unchanged, while passing
    /// null counts as a change because null != "" in C#. The new value is returned whether or not
    /// it differs.
    /// </summary>
    private static String UpdateStringValue(DataRow row, String name, String newValue, ref bool updateRow)
    {
	    String existingValue = (row[name] == System.DBNull.Value ? "" : (String)row[name]);
	
	    if (existingValue != newValue)
	    {
		    updateRow = true;   // Make sure we do an update
	    }

	    return newValue;
    }

    /// <summary>
    /// Saves all pending changes in the dataset's asm_rule_group table. SqlCommandBuilder derives
    /// INSERT, UPDATE and DELETE from the SELECT's schema, and da.Update runs the matching command
    /// for each added, modified or deleted row. The cast needs tran.Cnx to be a SqlConnection, and
    /// no field of this instance is used.
    /// </summary>
    public void Update(Transaction tran, RuleModuleDataSet ruleModuleDataSet)
    {
	    SqlConnection conn = (SqlConnection)tran.Cnx;
	    SqlCommand cmd = new SqlCommand("select * from [dbo].[asm_rule_group]", conn, tran.SqlTransaction);
	    SqlDataAdapter da = new SqlDataAdapter(cmd);
	
	    // Update the database
	    SqlCommandBuilder objCommandBuilder = new SqlCommandBuilder(da);
	    da.InsertCommand = objCommandBuilder.GetInsertCommand();
	    da.UpdateCommand = objCommandBuilder.GetUpdateCommand();
	    da.DeleteCommand = objCommandBuilder.GetDeleteCommand();
	    // Each built command is given the caller's transaction explicitly, so all three run inside
	    // it.
	    da.InsertCommand.Transaction = tran.SqlTransaction;
	    da.UpdateCommand.Transaction = tran.SqlTransaction;
	    da.DeleteCommand.Transaction = tran.SqlTransaction;
	    da.Update((DataTable)ruleModuleDataSet.asm_rule_group);
    }
	
	}
}
