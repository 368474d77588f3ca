/*
 * Maps rows of rep_axis_two, with the same six-column layout and positional order as rep_axis_one.
 * AddAxis records a group for a report. It looks up a row with that report and an identifier equal
 * to the group id, and only when none is found does it append one at the report's current highest
 * order. Hash, RetrieveAll and AddAxis all issue their commands on the caller's Transaction.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using System;
    using System.Data;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;

    [Serializable]
    public class rep_axis_two : Entity< rep_axis_two>
    {
        private int m_axis_two_id;
        private int m_report_id;
        private string m_identifier;
        private string m_name;
        private string m_description;
        private int m_order;

        /// <summary>
        /// Sets the script namespace and the ids used to fetch each operation's SQL for this table.
        /// </summary>
        static rep_axis_two()
        {
            Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;

            CreateSQL = 20971777;
            RetrieveSQL = 20972033;
            RetrieveAllSQL = 20972289;
            RetrieveByValAndSQL = 20972290;
            RetrieveByValOrSQL = 20972291;
            UpdateSQL = 20972545;
            DeleteSQL = 20972801;
        }

        /// <summary>
        /// Exposes axis_two_id as the generic key.
        /// </summary>
        public override int key_id
        {
            get {return axis_two_id;}
            set {axis_two_id = value;}
        }

        [SqlField]
        public int axis_two_id
        {
            get { return m_axis_two_id;}
            set
            {
                m_axis_two_id = value;
                SetProp("axis_two_id");
            }
        }

        [SqlField]
        public int report_id
        {
            get { return m_report_id;}
            set
            {
                m_report_id = value;
                SetProp("report_id");
            }
        }

        [SqlField]
        public string identifier
        {
            get { return m_identifier;}
            set
            {
                m_identifier = value;
                SetProp("identifier");
            }
        }

        [SqlField]
        public string name
        {
            get { return m_name;}
            set
            {
                m_name = value;
                SetProp("name");
            }
        }

        [SqlField]
        public string description
        {
            get { return m_description;}
            set
            {
                m_description = value;
                SetProp("description");
            }
        }

        [SqlField]
        public int order
        {
            get { return m_order;}
            set
            {
                m_order = value;
                SetProp("order");
            }
        }

        public rep_axis_two()
            :base()
        {
        }   

        #region Entity Factory
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Computes the same checksum fingerprint as rep_axis_one.Hash, over rep_axis_two.
            string command  = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_axis_two] WITH (nolock)";

            aTran.Cmd.CommandText = command;
            aTran.Cmd.CommandType = CommandType.Text;
            object scalar = aTran.Cmd.ExecuteScalar();

            // An empty table yields DBNull, returned as the text "null".
            if(DBNull.Value == scalar)
                return "null";
            else
                return (string) scalar;
        }

		/// <summary>
		/// Identifier is cast directly and must not be DBNull. Only name and description map DBNull
		/// to null.
		/// </summary>
		protected static rep_axis_two ObjectFactory(object[] aValues)
		{
            return new rep_axis_two
                       {
                           axis_two_id = (int)aValues[0],
                           report_id = (int)aValues[1],
                           identifier = (string)aValues[2],
						   name = aValues[3] == DBNull.Value ? null : (string)aValues[3],
						   description = aValues[4] == DBNull.Value ? null : (string)aValues[4],
                           order = (int)aValues[5],
                        
                       };
		}
		
		/// <summary>
		/// Parameter order and sizes match rep_axis_one: 128 characters for identifier and 512 for
		/// name and description.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@axis_two_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@report_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@identifier", DbType.String, 128);
			EntityBase.BindParam(aTran, "@name", DbType.String, 512);
			EntityBase.BindParam(aTran, "@description", DbType.String, 512);
			EntityBase.BindParam(aTran, "@order", DbType.Int32, 0);
        }

        /// <summary>
        /// Positions 0 to 5 must match ObjectFactory and BindParams.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, axis_two_id);
            base.Marshal(aTran, 1, report_id);
            base.Marshal(aTran, 2, identifier);
            base.Marshal(aTran, 3, name);
            base.Marshal(aTran, 4, description);
            base.Marshal(aTran, 5, order);
        }

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_axis_two_id, 0);
			base.Unmarshal(aTran, ref m_report_id, 1);
			base.Unmarshal(aTran, ref m_identifier, 2);
			base.Unmarshal(aTran, ref m_name, 3);
			base.Unmarshal(aTran, ref m_description, 4);
			base.Unmarshal(aTran, ref m_order, 5);
		}
		#endregion

		public static rep_axis_two[] RetrieveAll(Transaction aTran)
		{
			// Uses a fresh command from the provider factory, so no earlier text or parameters
			// remain.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
		}
       
        #region Misc. Functions
        /// <summary>
        /// Existing matches are left as they are. Unlike rep_axis_three.AddAxis, nothing is updated
        /// or deleted here, so a second call with the same report and group adds nothing when
        /// Lookup finds the first row.
        /// </summary>
        public static void AddAxis(Transaction tran, int report_id, string group_id)
        {
            // Lookup based on group and report id
            rep_axis_two axis_two = new rep_axis_two { report_id = report_id, identifier = group_id };
            rep_axis_two[] rep_axis_two_objs = axis_two.Lookup(tran);

            // Create new if doesn't currently exist
            if (rep_axis_two_objs.Length <= 0)
            {
                // Order is the maximum over the whole report, not per group, and 0 for a report
                // with no rows. For example, with orders 0 and 3 present, the new row gets 3. The
                // report id is concatenated in before string.Format, which finds no placeholders
                // and returns the text as given.
                string max_cmd = string.Format("SELECT CASE WHEN MAX([order]) IS NULL THEN 0 ELSE MAX([order]) END FROM [dbo].[rep_axis_two] WHERE report_id=" + report_id);
                tran.Cmd.CommandText = max_cmd;
                // Reuses the transaction's current command with only its text replaced, and adds
                // no parameter. The CASE keeps the scalar from being DBNull.
                int max_rule_order = (int)(tran.Cmd.ExecuteScalar());

                // The group id is stored as the row's identifier, and name and description stay
                // null.
                rep_axis_two aTable = new rep_axis_two { identifier = group_id, report_id = report_id, order = max_rule_order };
                aTable.Create(tran);
            }
        }
        #endregion

    }
}
