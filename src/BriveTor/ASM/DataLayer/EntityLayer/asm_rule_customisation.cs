/*
 * Maps rows of the asm_rule_customisation table to and from entity instances through the Entity<T>
 * base; each row ties a rule identifier to a report customisation, with a description, RAG values
 * and hidden and active flags. The static constructor registers script ids that the base and
 * RetrieveAll resolve into SQL text. ObjectFactory, BindParams, Marshal and Unmarshal share one
 * column order from 0 to 7. Alongside the CRUD plumbing, Hash gives a table fingerprint,
 * SelectTable returns one rule module's customisations as a DataTable, and CloneByRuleIdentifier
 * copies a rule's customisations onto a new identifier under another module.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Linq.Expressions;
using System.Linq;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
    [Serializable]
    public class asm_rule_customisation : BaseLayer.Entity<asm_rule_customisation>
    {
        #region SQL statements
        /// <summary>
        /// Runs once before the type is first used, so the script ids are in place before any base
        /// CRUD call reads them; each id is resolved together with Namespace through
        /// SqlScripts.GetSqlScript, as RetrieveAll shows.
        /// </summary>
        static asm_rule_customisation()
        {
            Entity<asm_rule_customisation>.Namespace = BaseLayer.SqlScripts.BriveTorNamespace;
            Entity<asm_rule_customisation>.CreateSQL = 4784385;
            Entity<asm_rule_customisation>.RetrieveSQL = 4784641;
            Entity<asm_rule_customisation>.RetrieveAllSQL = 4784897;
            Entity<asm_rule_customisation>.RetrieveByValAndSQL = 4784898;
            Entity<asm_rule_customisation>.RetrieveByValOrSQL = 4784899;
            Entity<asm_rule_customisation>.UpdateSQL = 4785153;
            Entity<asm_rule_customisation>.DeleteSQL = 4785409;
        }
        #endregion

        // Key Prop ID field
        public override int key_id
        {
            get { return rule_customisation_id; }
            set { rule_customisation_id = value; }	
        }

        private int m_rule_customisation_id; 
        private string m_description; 
        /// <summary>
        /// Only rag is nullable; ObjectFactory maps a database NULL here to null.
        /// </summary>
        private int? m_rag = null; 
        private bool m_hidden; 
        private int m_report_customisation_id; 
        private string m_rule_identifier; 
        private bool m_rule_active; 
        private int m_original_rag; 

        #region Instance variables and properties
        [SqlField()]
        public int rule_customisation_id
        {
            get{ return m_rule_customisation_id;}
            set{ m_rule_customisation_id = value; SetProp("rule_customisation_id"); }
        }

        [SqlField()]
        public string description
        {
            get{ return m_description;}
            set{ m_description = value; SetProp("description"); }
        }

        [SqlField()]
        public int? rag
        {
            get{ return m_rag;}
            set{ m_rag = value; SetProp("rag"); }
        }

        [SqlField()]
        public bool hidden
        {
            get{ return m_hidden;}
            set{ m_hidden = value; SetProp("hidden"); }
        }

        [SqlField()]
        public int report_customisation_id
        {
            get{ return m_report_customisation_id;}
            set{ m_report_customisation_id = value; SetProp("report_customisation_id"); }
        }

        [SqlField()]
        public string rule_identifier
        {
            get{ return m_rule_identifier;}
            set{ m_rule_identifier = value; SetProp("rule_identifier"); }
        }

        [SqlField()]
        public bool rule_active
        {
            get{ return m_rule_active;}
            set{ m_rule_active = value; SetProp("rule_active"); }
        }

        [SqlField()]
        public int original_rag
        {
            get{ return m_original_rag;}
            set{ m_original_rag = value; SetProp("original_rag"); }
        }

		#endregion
	
        #region Construction and Finalization
        public asm_rule_customisation(){}
        #endregion

        #region Public Instance methods

		#endregion
	
        #region Public Class methods
        /// <summary>
        /// Fingerprints the whole table: BINARY_CHECKSUM(*) per row, widened to BIGINT and scaled
        /// by 0x10000 (65536) before AVG, then cast to text of up to 32 characters. AVG over an
        /// empty table yields NULL, which arrives as DBNull and is returned as the string "null".
        /// NOLOCK means the read does not wait on other transactions' locks.
        /// </summary>
        public static string Hash(BaseLayer.Transaction aTran)
        {
            aTran.CreateCommand();

            string cmdText = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_rule_customisation] WITH (nolock)";

            aTran.Cmd.CommandText = cmdText;
            aTran.Cmd.CommandType = CommandType.Text;

            object returnValue = aTran.Cmd.ExecuteScalar();

            if (DBNull.Value == returnValue)
                return "null";
            else
                return (string)returnValue;
        }
        #endregion	
		
		#region Marshaling
         /// <summary>
         /// Builds an instance from one row's values in column order 0 to 7, the same order
         /// BindParams, Marshal and Unmarshal use. Only index 2 may be DBNull; a DBNull at any
         /// other index makes its cast throw InvalidCastException. Assigning through the properties
         /// also calls SetProp for each column.
         /// </summary>
         protected static new asm_rule_customisation ObjectFactory(object[] aValues)
        {
            asm_rule_customisation record = new asm_rule_customisation();

            record.rule_customisation_id = (int)aValues[0];
            record.description = (string)aValues[1];
            record.rag = aValues[2] == DBNull.Value ? (Nullable<int>)null : (int)aValues[2];
            record.hidden = (bool)aValues[3];
            record.report_customisation_id = (int)aValues[4];
            record.rule_identifier = (string)aValues[5];
            record.rule_active = (bool)aValues[6];
            record.original_rag = (int)aValues[7];

            return record;

        }

        /// <summary>
        /// Declares the eight parameters in column order; 512 and 128 are the sizes given for
        /// description and rule_identifier, and 0 for the fixed-size types.
        /// </summary>
        protected static void BindParams(BaseLayer.Transaction aTran)
        {
            BindParam(aTran, "@rule_customisation_id", DbType.Int32, 0);
            BindParam(aTran, "@description", DbType.String, 512);
            BindParam(aTran, "@rag", DbType.Int32, 0);
            BindParam(aTran, "@hidden", DbType.Boolean, 0);
            BindParam(aTran, "@report_customisation_id", DbType.Int32, 0);
            BindParam(aTran, "@rule_identifier", DbType.String, 128);
            BindParam(aTran, "@rule_active", DbType.Boolean, 0);
            BindParam(aTran, "@original_rag", DbType.Int32, 0);
        }

        /// <summary>
        /// Passes each property with the same index ObjectFactory reads it from; reordering one of
        /// these lists without the others would put values in the wrong columns.
        /// </summary>
        protected override void Marshal(BaseLayer.Transaction aTran)
        {
            base.Marshal(aTran, 0, rule_customisation_id);
            base.Marshal(aTran, 1, description);
            base.Marshal(aTran, 2, rag);
            base.Marshal(aTran, 3, hidden);
            base.Marshal(aTran, 4, report_customisation_id);
            base.Marshal(aTran, 5, rule_identifier);
            base.Marshal(aTran, 6, rule_active);
            base.Marshal(aTran, 7, original_rag);
        }
	
        /// <summary>
        /// Writes straight into the backing fields by ref, so unlike ObjectFactory it bypasses the
        /// property setters and SetProp.
        /// </summary>
        protected override void Unmarshal(BaseLayer.Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_rule_customisation_id, 0);
            base.Unmarshal(aTran, ref m_description, 1);
            base.Unmarshal(aTran, ref m_rag, 2);
            base.Unmarshal(aTran, ref m_hidden, 3);
            base.Unmarshal(aTran, ref m_report_customisation_id, 4);
            base.Unmarshal(aTran, ref m_rule_identifier, 5);
            base.Unmarshal(aTran, ref m_rule_active, 6);
            base.Unmarshal(aTran, ref m_original_rag, 7);
        }

        /// <summary>
        /// Replaces aTran.Cmd with a new provider command, loads the retrieve-all script registered
        /// for this entity and lets the base execute it and build the array.
        /// </summary>
        public static asm_rule_customisation[] RetrieveAll(BaseLayer.Transaction aTran)
        {
            aTran.Cmd = aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = BaseLayer.SqlScripts.Singleton.GetSqlScript(asm_rule_customisation.Namespace, RetrieveAllSQL);
            aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
        }
        #endregion
		
        #region DataRow Select
        /// <summary>
        /// Walks customisation to rule by identifier, rule to rule group and group to module,
        /// keeping rows whose module has the given GUID. Columns come back in ObjectFactory's
        /// order; a module with no customisations gives an empty table. The GUID is sent as its
        /// default string form with DbType.String, so comparing it with rm.guid is left to the
        /// server's conversion.
        /// </summary>
        public static System.Data.DataTable SelectTable(BaseLayer.Transaction tran, Guid moduleGUID)
        {
            DbDataAdapter da = tran.ProviderFactory.CreateDataAdapter();
            da.SelectCommand = tran.CreateCommand();

            da.SelectCommand.CommandText = @"SELECT rc.[rule_customisation_id], rc.[description], rc.[rag], rc.[hidden], rc.[report_customisation_id], rc.[rule_identifier], rc.[rule_active], rc.[original_rag]
    FROM [dbo].[asm_rule_customisation] as rc
        JOIN [dbo].[asm_rule] as r         ON rc.[rule_identifier] = r.[identifier]
        JOIN [dbo].[asm_rule_group] as rg  ON r.[rule_group_id] = rg.[rule_group_id]
        JOIN [dbo].[asm_rule_module] as rm ON rg.[rule_module_id] = rm.[rule_module_id]
    WHERE rm.[guid] = @module_guid";

            DbParameter dbParam = da.SelectCommand.CreateParameter();
            dbParam.ParameterName = "@module_guid";
            dbParam.Direction = ParameterDirection.Input;
            dbParam.DbType = DbType.String;
            dbParam.Value = moduleGUID.ToString();
            da.SelectCommand.Parameters.Add(dbParam);

            System.Data.DataTable table = new System.Data.DataTable();
            da.Fill(table);

            return table;
        }
        #endregion

        #region Fake Cloning
        /// <summary>
        /// Copies each customisation row of old_identifier to new_identifier, remapping its report
        /// customisation to one in module new_module_id. A match is sought by description; failing
        /// that, a module with exactly one report customisation has it renamed and used; otherwise
        /// that customisation is not copied. Any failure, including Single finding no or several
        /// rows, is rethrown as a plain Exception whose message carries both identifiers and the
        /// original message.
        /// </summary>
        public static void CloneByRuleIdentifier(BaseLayer.Transaction tran,
                                                  string old_identifier, string new_identifier, int new_module_id)
        {
            try
            {
                // Single throws unless exactly one module has this id; its identifier then selects
                // the candidate report customisations.
                var newRuleModule = (new asm_rule_module()).LookupWhere(tran, BaseLayer.ClauseBuilder.MakeClause<asm_rule_module>(r => r.rule_module_id == new_module_id)).Single();

                // Get all the existing rule customisations for the old rule
                asm_rule_customisation rc = new asm_rule_customisation();
                rc.rule_identifier = old_identifier;
                asm_rule_customisation[] rule_customisations = rc.Lookup(tran);

                // Select all the possible report customisations for the new rule module
                var reportCustomisations = (new asm_report_customisation()).LookupWhere(tran, BaseLayer.ClauseBuilder.MakeClause<asm_report_customisation>(c => c.rule_module_identifier == newRuleModule.identifier));

                // For each rule customisation
                foreach(var customisation in rule_customisations)
                {
                    // Get the matching report customisation
                    var reportCustomisation = (new asm_report_customisation()).LookupWhere(tran, BaseLayer.ClauseBuilder.MakeClause<asm_report_customisation>(c => c.report_customisation_id == customisation.report_customisation_id)).Single();

                    // Check if the report_customisation exists in the current rule_module
                    var matchingCustomisation = reportCustomisations.SingleOrDefault(arc => arc.description == reportCustomisation.description);

                    // Example: an old customisation on report customisation 5 described "Summary"
                    // meets a new-module report customisation "Summary" with id 20, so a row is
                    // inserted with report_customisation_id 20 and rule_identifier new_identifier.
                    // SingleOrDefault throws if two candidates share that description.
                    if (matchingCustomisation != null)
                    {
                        // INSERT ... SELECT copies description, RAG values and flags from every
                        // old-rule row on that report customisation; the two integer ids are
                        // written into the text while both identifiers go in as parameters.
                        string sqlInserCommand = @"INSERT INTO [dbo].[asm_rule_customisation] (description, rag, hidden, report_customisation_id, rule_identifier, rule_active, original_rag) SELECT [description], [rag], [hidden], " +
                                matchingCustomisation.report_customisation_id + ", @new_identifier, [rule_active], [original_rag] FROM [dbo].[asm_rule_customisation] WHERE rule_identifier = @old_identifier" +
                                " AND [report_customisation_id] = " + customisation.report_customisation_id;
                        tran.CreateCommand();
                        tran.Cmd.CommandText = sqlInserCommand;
                        tran.Cmd.CommandType = CommandType.Text;
                        AddStringParam(tran, "@new_identifier", new_identifier);
                        AddStringParam(tran, "@old_identifier", old_identifier);
                        tran.Cmd.ExecuteNonQuery();
                    }
                    else if (reportCustomisations.Count() == 1)
                    {
                        // The single candidate takes the old description and is saved before the
                        // copy, so a later customisation with the same description then finds it
                        // through the description match.
                        var oldCustomisation = reportCustomisations.Single();
                        oldCustomisation.description = reportCustomisation.description;
                        oldCustomisation.Update(tran);

                        string sqlInserCommand = @"INSERT INTO [dbo].[asm_rule_customisation] (description, rag, hidden, report_customisation_id, rule_identifier, rule_active, original_rag) SELECT [description], [rag], [hidden], " +
                            oldCustomisation.report_customisation_id + ", @new_identifier, [rule_active], [original_rag] FROM [dbo].[asm_rule_customisation] WHERE rule_identifier = @old_identifier" +
                            " AND [report_customisation_id] = " + customisation.report_customisation_id;
                        tran.CreateCommand();
                        tran.Cmd.CommandText = sqlInserCommand;
                        tran.Cmd.CommandType = CommandType.Text;
                        AddStringParam(tran, "@new_identifier", new_identifier);
                        AddStringParam(tran, "@old_identifier", old_identifier);
                        tran.Cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception exception)
            {
                throw new Exception("Unable to Clone the Rule Customisation given old_identifier: " + old_identifier + ", new_identifier: " + new_identifier + " because of the following exception: " + exception.Message);
            }
        }

        /// <summary>
        /// Attaches to the current tran.Cmd, so it must follow tran.CreateCommand(); a null value
        /// is sent as "", so a null identifier matches and stores the empty string rather than
        /// NULL.
        /// </summary>
        private static void AddStringParam(BaseLayer.Transaction tran, string name, string value)
        {
            var dbParam = tran.Cmd.CreateParameter();
            dbParam.ParameterName = name;
            dbParam.DbType = DbType.String;
            dbParam.Value = value ?? "";
            tran.Cmd.Parameters.Add(dbParam);
        }
        #endregion
    }
}
