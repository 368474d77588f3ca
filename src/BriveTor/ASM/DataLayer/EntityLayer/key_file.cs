using System;
using System.Data;
using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
	/// <summary>
	/// This is the template for creating an object that inherits from
	/// the Entity base class.  	The SqlField attributes specify how the
	/// method base.Marshal() will persist the objects.
	/// </summary>
	[Serializable()]
    public class data_match_col : Entity<data_match_col>
	{
		/// <summary>
		/// Forwards to match_col_id through its setter, so SetProp also runs when key_id is
		/// written.
		/// </summary>
		public override int key_id { get { return match_col_id; } set { match_col_id = value; } }

		private int m_match_col_id;
		[SqlField] public int match_col_id { get { return m_match_col_id; } set { m_match_col_id = value; SetProp( "match_col_id" ); } }

        private string m_type;
        [SqlField] public string type { get { return m_type; } set { m_type = value; SetProp("type"); } }

        private string m_user_description;
        [SqlField] public string user_description { get { return m_user_description; } set { m_user_description = value; SetProp("user_description"); } }

        private string m_target_value;
        [SqlField] public string target_value { get { return m_target_value; } set { m_target_value = value; SetProp("target_value"); } }

        private string m_target_column;
        [SqlField] public string target_column { get { return m_target_column; } set { m_target_column = value; SetProp("target_column"); } }

        private string m_target_type;
        [SqlField] public string target_type { get { return m_target_type; } set { m_target_type = value; SetProp("target_type"); } }

        private string m_return_type;
        [SqlField] public string return_type { get { return m_return_type; } set { m_return_type = value; SetProp("return_type"); } }


		// constructor
        public data_match_col() { }
		

        /// <summary>
        /// Returns a checksum over the rows of this table, to test whether the 
        /// table is the same on different databases.
        /// </summary>
        /// <returns>Checksum of the table, or "null" if it is empty.</returns>
        public static string Hash(Transaction aTran) 
        { 
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_match_col] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			Object cs = aTran.Cmd.ExecuteScalar();

            // AVG over an empty table yields NULL, reported as the string "null". The 0x10000
            // scale keeps the fraction of the average, as for data_column_mapping.
            if (DBNull.Value == cs)
            {
                return "null";
            }
            else
            {
                return (string)cs; 
            }
        }


		#region BaseLayer boiler plate code you must provide in derived class

		// You must setup the namespace value below before the Entity static
		// constructor is ever called.
		// values for BriveTor
		static data_match_col()
		{
			Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 6095105;	// dbo/create_data_match_col
            RetrieveSQL = 6095361;	// dbo/retrieve_data_match_col
            RetrieveAllSQL = 6095617;	// dbo/retrieve_all_data_match_col
            RetrieveByValAndSQL = 6095618;	// dbo/retrieve_by_val_and_data_match_col
            RetrieveByValOrSQL = 6095619;	// dbo/retrieve_by_val_or_data_match_col
            UpdateSQL = 6095873;	// dbo/update_data_match_col
            DeleteSQL = 6096129;	// dbo/delete_data_match_col
		}

		/// <summary>
		/// Helper method for building one instance of this object from a row of values.
		/// </summary>
		/// <param name="aValues"></param>
		/// <returns></returns>
		protected static data_match_col ObjectFactory(object[] aValues)
		{
            // Every text column may be NULL and is mapped to a C# null. Only match_col_id is cast
            // without a guard, so it must always be present.
            data_match_col aObject =
                new data_match_col()
					{
                        match_col_id = (int)aValues[0],
                        type = (aValues[1] == DBNull.Value) ? null : (string)aValues[1],
                        user_description = (aValues[2] == DBNull.Value) ? null : (string)aValues[2],
                        target_value = (aValues[3] == DBNull.Value) ? null : (string)aValues[3],
                        target_column = (aValues[4] == DBNull.Value) ? null : (string)aValues[4],
                        target_type = (aValues[5] == DBNull.Value) ? null : (string)aValues[5],
                        return_type = (aValues[6] == DBNull.Value) ? null : (string)aValues[6]
					};

			return aObject;
		}
		protected override void Marshal(Transaction aTran)
		{
			// Same column order as ObjectFactory and BindParams; change all three together.
			Marshal(aTran, 0, this.match_col_id);
			Marshal(aTran, 1, this.type);
			Marshal(aTran, 2, this.user_description);
			Marshal(aTran, 3, this.target_value);
			Marshal(aTran, 4, this.target_column);
			Marshal(aTran, 5, this.target_type);
			Marshal(aTran, 6, this.return_type);
		}

		protected static void BindParams(Transaction aTran)
		{
			// String sizes are in characters: 50, 4000, 50, 100 and 20, with 0x7fffffff
			// (int.MaxValue) for return_type. The int key takes 0 as a fixed-width type.
			EntityBase.BindParam(aTran, "@match_col_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@type", DbType.String, 50);
			EntityBase.BindParam(aTran, "@user_description", DbType.String, 4000);
			EntityBase.BindParam(aTran, "@target_value", DbType.String, 50);
			EntityBase.BindParam(aTran, "@target_column", DbType.String, 100);
			EntityBase.BindParam(aTran, "@target_type", DbType.String, 20);
			EntityBase.BindParam(aTran, "@return_type", DbType.String, 0x7fffffff);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// Writes the backing fields directly, so SetProp is not called for loaded values.
			Unmarshal(aTran, out m_match_col_id, 0);
			Unmarshal(aTran, out m_type, 1);
			Unmarshal(aTran, out m_user_description, 2);
			Unmarshal(aTran, out m_target_value, 3);
			Unmarshal(aTran, out m_target_column, 4);
			Unmarshal(aTran, out m_target_type, 5);
			Unmarshal(aTran, out m_return_type, 6);
		}

		#endregion


		#region Class-Specific Retrieves



        /// <summary>
        /// Replaces aTran.Cmd with a new command before loading the script text, so no earlier
        /// command text or parameters carry over.
        /// </summary>
        public static data_match_col[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd				= aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<data_match_col>.Namespace, Entity<data_match_col>.RetrieveAllSQL);
			aTran.Cmd.CommandType	= CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}




        /// <summary>
        /// Retrieves a data_match_col using all match_col data (possibly an array of them).
        /// </summary>
        /// <param name="tr">The transaction.</param>
        /// <returns>The data_match_col's found (or an array of size 0).</returns>
        public data_match_col[] FindByTypeDescTarget(Transaction tr)
        {
            // A null in any checked field throws ArgumentException before a query is built. An
            // empty string passes and is matched literally.
            if (this.type == null ||
                this.user_description == null ||
                this.target_value == null ||
                this.target_column == null ||
                this.return_type == null)
            {
                throw new System.ArgumentException("Please fill in the type, user_description, target_value, target_column fields");
            }



            // The clauses are ANDed, so a row must equal all four values exactly to be returned.
            ClauseBuilder cb = new ClauseBuilder(this);

            // Notice how we're using an AND clause here. Just construct whatever
            // kind of where clause you need.
            return this.LookupWhere(tr, ClauseOperator.AND(
                                            cb.MakeClause("type", "=", this.type),
                                            cb.MakeClause("user_description", "=", this.user_description),
                                            cb.MakeClause("target_value", "=", this.target_value),
                                            cb.MakeClause("target_column", "=", this.target_column)
                                        ));
        }


        /// <summary>
        /// Retrieves data_match_col's by target_column (possibly an array of them).
        /// </summary>
        /// <param name="tr">The transaction.</param>
        /// <returns>The data_match_col's found (or an array of size 0).</returns>
        public data_match_col[] FindByTargetColumn(Transaction tr)
        {
            // A null target_column throws before any query. An empty string matches only rows
            // whose target_column is empty.
            if (this.target_column == null)
            {
                throw new System.ArgumentException("Please fill in the name field");
            }
            else
            {
                ClauseBuilder cb = new ClauseBuilder(this);
                return this.LookupWhere(tr, cb.MakeClause("target_column", "=", this.target_column));
            }
        }






        /// <summary>
        /// Retrieves data_match_col's by user_description (possibly an array of them).
        /// </summary>
        /// <param name="tr">The transaction.</param>
        /// <returns>The data_match_col's found (or an array of size 0).</returns>
        public data_match_col[] FindByUserDescription(Transaction tr)
        {
            // A null user_description throws. Any other value, including an empty one, is matched
            // exactly against the stored text.
            if (this.user_description == null)
            {
                throw new System.ArgumentException("Please fill in the user description field");
            }
            else
            {
                ClauseBuilder cb = new ClauseBuilder(this);
                return this.LookupWhere(tr, cb.MakeClause("user_description", "=", this.user_description));
            }
        }




        #endregion
	}
}
