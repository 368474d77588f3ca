/*
 * Maps rows of rep_axis_three, which has the rep_axis_one layout plus a seventh column,
 * group_identifier, at position 6 in every positional method. AddAxis holds the one piece of
 * logic. It looks up rows by report and rule identifier, then updates, creates or deletes rows so
 * that the rule ends up in the requested group. For its order query it reuses the caller's
 * Transaction command.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
    using System;
    using System.Data;
    using BriveTor.ASM.Common;
    using BriveTor.ASM.DataLayer.BaseLayer;

    [Serializable]
    public class rep_axis_three : Entity< rep_axis_three>
    {
        private int m_axis_three_id;
        private int m_report_id;
        private string m_identifier;
        private string m_name;
        private string m_description;
        private int m_order;
        /// <summary>
        /// Holds the group a rule row belongs to. AddAxis moves rows between groups by rewriting
        /// this value.
        /// </summary>
        private string m_group_identifier;

        /// <summary>
        /// Sets the script namespace and the ids used to fetch each operation's SQL for this table.
        /// </summary>
        static rep_axis_three()
        {
            Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;

            CreateSQL = 20906241;
            RetrieveSQL = 20906497;
            RetrieveAllSQL = 20906753;
            RetrieveByValAndSQL = 20906754;
            RetrieveByValOrSQL = 20906755;
            UpdateSQL = 20907009;
            DeleteSQL = 20907265;
        }

        /// <summary>
        /// Exposes axis_three_id as the generic key.
        /// </summary>
        public override int key_id
        {
            get {return axis_three_id;}
            set {axis_three_id = value;}
        }

        [SqlField]
        public int axis_three_id
        {
            get { return m_axis_three_id;}
            set
            {
                m_axis_three_id = value;
                SetProp("axis_three_id");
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

        [SqlField]
        public string group_identifier
        {
            get { return m_group_identifier;}
            set
            {
                m_group_identifier = value;
                SetProp("group_identifier");
            }
        }

        public rep_axis_three()
            :base()
        {
        }   

        #region Entity Factory
        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Computes the same checksum fingerprint as rep_axis_one.Hash, here over
            // rep_axis_three. An empty table gives "null".
            string command  = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[rep_axis_three] WITH (nolock)";

            aTran.Cmd.CommandText = command;
            aTran.Cmd.CommandType = CommandType.Text;
            object scalar = aTran.Cmd.ExecuteScalar();

            if(DBNull.Value == scalar)
                return "null";
            else
                return (string) scalar;
        }

		/// <summary>
		/// Unlike rep_axis_one, identifier may be DBNull here and becomes null, as do name,
		/// description and group_identifier. The two ids and order are cast directly and throw on
		/// DBNull.
		/// </summary>
		protected static rep_axis_three ObjectFactory(object[] aValues)
		{
            return new rep_axis_three
                       {
                           axis_three_id = (int)aValues[0],
                           report_id = (int)aValues[1],
						   identifier = aValues[2] == DBNull.Value ? null : (string)aValues[2],
						   name = aValues[3] == DBNull.Value ? null : (string)aValues[3],
						   description = aValues[4] == DBNull.Value ? null : (string)aValues[4],
                           order = (int)aValues[5],
						   group_identifier = aValues[6] == DBNull.Value ? null : (string)aValues[6],
                        
                       };
		}
		
		/// <summary>
		/// group_identifier is bound last, at up to 128 characters, to keep the positional order
		/// shared with Marshal and Unmarshal.
		/// </summary>
		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@axis_three_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@report_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@identifier", DbType.String, 128);
			EntityBase.BindParam(aTran, "@name", DbType.String, 512);
			EntityBase.BindParam(aTran, "@description", DbType.String, 512);
			EntityBase.BindParam(aTran, "@order", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@group_identifier", DbType.String, 128);
        }

        /// <summary>
        /// Position 6 carries group_identifier, and it must stay aligned with Unmarshal and
        /// ObjectFactory.
        /// </summary>
        protected override void Marshal(Transaction aTran)
        {
            base.Marshal(aTran, 0, axis_three_id);
            base.Marshal(aTran, 1, report_id);
            base.Marshal(aTran, 2, identifier);
            base.Marshal(aTran, 3, name);
            base.Marshal(aTran, 4, description);
            base.Marshal(aTran, 5, order);
            base.Marshal(aTran, 6, group_identifier);
        }

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_axis_three_id, 0);
			base.Unmarshal(aTran, ref m_report_id, 1);
			base.Unmarshal(aTran, ref m_identifier, 2);
			base.Unmarshal(aTran, ref m_name, 3);
			base.Unmarshal(aTran, ref m_description, 4);
			base.Unmarshal(aTran, ref m_order, 5);
			base.Unmarshal(aTran, ref m_group_identifier, 6);
		}
		#endregion

		public static rep_axis_three[] RetrieveAll(Transaction aTran)
		{
			// Uses a fresh command from the provider factory, so state from earlier commands on
			// the transaction does not carry over.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;

            return ExecuteAndConstructArray(aTran);
		}
       
        #region Misc. Functions
        /// <summary>
        /// Places rule_id in group group_id for the given report. The result depends on how many
        /// rows match. With one match, its group is updated if it differs. With none, a row is
        /// created. With several, only rows already in the target group survive, or the first other
        /// row is moved there when none was.
        /// </summary>
        public static void AddAxis(Transaction tran, int report_id, string group_id, string rule_id)
        {
            // Lookup based on rule and report id
            rep_axis_three axis_three = new rep_axis_three {report_id = report_id, identifier = rule_id};
            rep_axis_three[] rep_axis_three_objs = axis_three.Lookup(tran);
            
            // Update group for result
            axis_three.group_identifier = group_id;
            // From here the template carries group_id only for the comparisons in the clean-up
            // branch, and it is never saved. A single match that is already in group_id is left
            // untouched.
            if (rep_axis_three_objs.Length == 1 && rep_axis_three_objs[0].group_identifier != group_id)
            {
                rep_axis_three_objs[0].group_identifier = group_id;
                rep_axis_three_objs[0].Update(tran);
            }

            // Create new if doesn't currently exist
            if (rep_axis_three_objs.Length <= 0)
            {
                // The new row's order is the current maximum within this report and group, or 0
                // when the group is empty. For example, with orders 0, 1 and 2 present, the new
                // row gets 2. The group value goes in as a parameter.
                string max_cmd = string.Format("SELECT CASE WHEN MAX([order]) IS NULL THEN 0 ELSE MAX([order]) END FROM rep_axis_three WHERE report_id={0} AND group_identifier = @axis_group_identifier", report_id);
                // Reuses the transaction's current command, replacing only its text and adding one
                // parameter to its collection.
                tran.Cmd.CommandText = max_cmd;
                var group_param = tran.Cmd.CreateParameter();
                group_param.ParameterName = "@axis_group_identifier";
                group_param.DbType = DbType.String;
                // A comparison with NULL never matches in SQL, so a null group is sent as an empty
                // string. Rows stored with a NULL group are then not counted.
                group_param.Value = group_id ?? string.Empty;
                tran.Cmd.Parameters.Add(group_param);
                // The CASE turns the NULL that MAX returns over no rows into 0, so the scalar is
                // never DBNull.
                int max_rule_order = (int)(tran.Cmd.ExecuteScalar());

                rep_axis_three aTable = new rep_axis_three{identifier = rule_id, report_id = report_id, group_identifier = group_id, order = max_rule_order};
                aTable.Create(tran);
            }

            // Handle Clean Up - only want rule id in one group and one report
            if (rep_axis_three_objs.Length > 1)
            {
                // kept is true when some match already sits in the target group and report. The
                // loop never touches those rows.
                bool kept = Array.Exists(rep_axis_three_objs, a => a.group_identifier == axis_three.group_identifier && a.report_id == axis_three.report_id);
                foreach (rep_axis_three axis in rep_axis_three_objs)
                {
                    if (axis.group_identifier != axis_three.group_identifier || axis.report_id != axis_three.report_id)
                    {
                        // A row outside the target is moved into it only when no row was there
                        // yet, and every later mismatch is deleted. Example: with matches in
                        // groups A, B and C and target B, B stays and A and C are deleted. With
                        // target D, A moves to D and B and C are deleted.
                        if (!kept)
                        {
                            axis.group_identifier = axis_three.group_identifier;
                            axis.Update(tran);
                            kept = true;
                        }
                        else
                        {
                            axis.Delete(tran);
                        }
                    }
                }
            }
        }
        #endregion

    }
}
