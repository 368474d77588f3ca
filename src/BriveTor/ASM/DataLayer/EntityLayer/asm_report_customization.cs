using System;
using System.Data;
using System.Data.SqlClient;

using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// Represents the asm_report_customisation entity
	/// </summary>

	[Serializable]
	public class asm_report_customisation : Entity<asm_report_customisation>
	{
		#region Private Members

		private int m_report_customisation_id;
		private string m_name;
		private string m_description;
		private string m_rule_module_identifier;

		/// <summary>
		/// Null means no value; ObjectFactory maps a database NULL to it.
		/// </summary>
		private bool? m_rule_module_active = null;
		#endregion
        /// <summary>
        /// As with other entities, these ids sit on Entity&lt;asm_report_customisation&gt;. They
        /// are set only once this class's own static members or constructor are first used.
        /// </summary>
        static asm_report_customisation()
        {
            Entity<asm_report_customisation>.Namespace = SqlScripts.BriveTorNamespace;
                        Entity<asm_report_customisation>.CreateSQL = 0x470101;
            Entity<asm_report_customisation>.RetrieveSQL = 0x470201;
            Entity<asm_report_customisation>.RetrieveAllSQL = 0x470301;
            Entity<asm_report_customisation>.RetrieveByValAndSQL = 0x470302;
            Entity<asm_report_customisation>.RetrieveByValOrSQL = 0x470303;
            Entity<asm_report_customisation>.UpdateSQL = 0x470401;
            Entity<asm_report_customisation>.DeleteSQL = 0x470501;

                    }

        #region Class Properties

        /// <summary>
        /// The primary key member that is unique to every record in storage.
        /// </summary>
        public override int key_id
        {
            // Routes through report_customisation_id, so SetProp runs for that column too.
            get { return report_customisation_id; }
            set { report_customisation_id = value; }
        }

        /// <summary>
        /// Gets/Sets the report_customisation_id property/column.
        /// </summary>
		[SqlField]
		public int report_customisation_id
		{
			get
			{
				return m_report_customisation_id;
			}
			set
			{
				m_report_customisation_id = value;
				SetProp("report_customisation_id");
			}
		}

        /// <summary>
        /// Gets/Sets the name property/column.
        /// </summary>
		[SqlField]
		public string name
		{
			get
			{
				return m_name;
			}
			set
			{
				m_name = value;
				SetProp("name");
			}
		}

        /// <summary>
        /// Gets/Sets the description property/column.
        /// </summary>
		[SqlField]
		public string description
		{
			get
			{
				return m_description;
			}
			set
			{
				m_description = value;
				SetProp("description");
			}
		}

        /// <summary>
        /// Gets/Sets the rule_module_identifier property/column.
        /// </summary>
		[SqlField]
		public string rule_module_identifier
		{
			get
			{
				return m_rule_module_identifier;
			}
			set
			{
				m_rule_module_identifier = value;
				SetProp("rule_module_identifier");
			}
		}

        /// <summary>
        /// Gets/Sets the rule_module_active property/column.
        /// </summary>
		[SqlField]
		public bool? rule_module_active
		{
			get
			{
				return m_rule_module_active;
			}
			set
			{
				m_rule_module_active = value;
				SetProp("rule_module_active");
			}
		}
		#endregion

		#region Contructor
		/// <summary>
		/// Default constructor.
		/// </summary>
		public asm_report_customisation()
		{
        }
        #endregion

        #region Utility Members

        /// <summary>
        /// Gets a hash of all data in the table
        /// </summary>
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Same scheme as the other entity hashes: per-row checksums are scaled by 0x10000,
            // averaged and returned as text, or as "null" when the table is empty. Since it
            // averages, the result does not depend on row order.
            string strSQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_report_customisation] WITH (nolock)";
            aTran.Cmd.CommandText = strSQL;
            aTran.Cmd.CommandType = CommandType.Text;
            object o = aTran.Cmd.ExecuteScalar();
            if (DBNull.Value == o)
            {
                return "null";
            }
            return (string)o;
        }

        /// <summary>
        /// A factory method to create an entity from the values passed in.
        /// </summary>
        /// <param name="aValues">The "row" of values that will be used to 
        /// initialize the entity.</param>
        protected static asm_report_customisation ObjectFactory(object[] aValues)
        {
            // Only columns 3 and 4 are checked for DBNull. A NULL in report_customisation_id, name
            // or description makes the cast throw InvalidCastException. Indexes follow the
            // RetrieveAll script's column order.
            return new asm_report_customisation
            {
				report_customisation_id = (int)aValues[0],
				name = (string)aValues[1],
				description = (string)aValues[2],
				rule_module_identifier = (aValues[3] == DBNull.Value ? null : (string)aValues[3]),
				rule_module_active = (aValues[4] == DBNull.Value ? null : (bool?)aValues[4]),
				};
        }

        /// <summary>
        /// A shared method to bind entity class properties to the database
        /// stored procedures.
        /// </summary>
        /// <param name="aTran">The Transaction instance which includes 
        /// the DbCommand that will be used to make the database call.
        /// </param>
        protected static void BindParams(Transaction aTran)
        {
            // Order must match the indexes 0 to 4 in Marshal and Unmarshal.
            // @rule_module_identifier is bound with length 128, unlike the 512 used for the other
            // strings.
            BindParam(aTran, "@report_customisation_id", DbType.Int32, 0);
            BindParam(aTran, "@name", DbType.String, 512);
            BindParam(aTran, "@description", DbType.String, 512);
            BindParam(aTran, "@rule_module_identifier", DbType.String, 128);
            BindParam(aTran, "@rule_module_active", DbType.Boolean, 0);
        }

        /// <summary>
        /// An instance method to be called before saving the entity,
        /// it marshals values in the entity into the PrepareCommand 
        /// of the Transaction instance passed in.
        /// </summary>
        /// <param name="aTran">The Transaction instance which includes 
        /// the DbCommand that will be used to make the database call.
        /// </param>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, report_customisation_id);
            base.Marshal(aTran, 1, name);
            base.Marshal(aTran, 2, description);
            base.Marshal(aTran, 3, rule_module_identifier);
            base.Marshal(aTran, 4, rule_module_active);
        }

        /// <summary>
        /// An instance method to be called after loading the entity,
        /// it unmarshals values out of the result records and into 
        /// the local entity variables. The values unmarshalled out of 
        /// the result stream are used to populate this instance.
        /// </summary>
        /// <param name="aTran">The Transaction instance which includes 
        /// the DbCommand that will be used to make the database call.
        /// </param>
        protected override void Unmarshal(Transaction aTran)
        {
            base.Unmarshal(aTran, ref m_report_customisation_id, 0);
            base.Unmarshal(aTran, ref m_name, 1);
            base.Unmarshal(aTran, ref m_description, 2);
            base.Unmarshal(aTran, ref m_rule_module_identifier, 3);
            base.Unmarshal(aTran, ref m_rule_module_active, 4);
        }
        #endregion

		#region Static Retrieve Methods



		/// <summary>
		/// Retrieves a list of all the asm_report_customisation entities stored.
		/// </summary>
		/// <param name="aTran">The Transaction instance which includes 
		/// the DbCommand that will be used to make the database call.
		/// </param>
		/// <returns>An array of entities constructed by the Retrieval.
		/// </returns>
		public static asm_report_customisation[] RetrieveAll(Transaction aTran)
		{
			// A fresh command keeps parameters added by an earlier Retrieve call on this
			// transaction from being sent again.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
		    return ExecuteAndConstructArray(aTran);
		}


    /// <summary>
    /// Gets the report customisation with the specified name and rule module identifier.
    /// </summary>
    public static asm_report_customisation Retrieve(Transaction aTran, string Name, string RuleModuleIdentifier)
    {
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      // The filter is appended to the RetrieveAll script. That script must therefore end where a
      // WHERE clause can follow, with no WHERE, GROUP BY or ORDER BY of its own.
      aTran.Cmd.CommandText = string.Format("{0} WHERE name=@name AND  rule_module_identifier=@rule_module_identifier", SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL));
      aTran.Cmd.CommandType = CommandType.Text;
      var nameParam = aTran.Cmd.CreateParameter();
      nameParam.ParameterName = "@name";
      // A null argument becomes an empty string, so it matches only rows whose name is empty. Rows
      // holding NULL never match an equality test.
      nameParam.Value = Name ?? string.Empty;
      aTran.Cmd.Parameters.Add(nameParam);
      var ruleModuleParam = aTran.Cmd.CreateParameter();
      ruleModuleParam.ParameterName = "@rule_module_identifier";
      // The same mapping applies to a null identifier. Customisations stored with a NULL
      // rule_module_identifier cannot be found by this method.
      ruleModuleParam.Value = RuleModuleIdentifier ?? string.Empty;
      aTran.Cmd.Parameters.Add(ruleModuleParam);
      asm_report_customisation[] retArr = ExecuteAndConstructArray(aTran);
      // If several rows share the name and identifier, only the first is returned, in whatever
      // order the script yields. No match gives null.
      if(retArr.Length > 0)
      {
        return retArr[0];
      }
      else
      {
        return null;
      }
    }   
		#endregion
	}

}
