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
	public class data_column_mapping : Entity<data_column_mapping>
	{
		/// <summary>
		/// key_id is the key the Entity base works with. Here it forwards to column_mapping_id, so
		/// setting key_id also goes through that setter and its SetProp.
		/// </summary>
		public override int key_id { get { return column_mapping_id; } set { column_mapping_id = value; } }

		private int m_column_mapping_id;
		[SqlField] public int column_mapping_id { get { return m_column_mapping_id; } set { m_column_mapping_id = value; SetProp( "column_mapping_id" ); } }

		private int m_column_id;
		[SqlField] public int column_id { get { return m_column_id; } set { m_column_id = value; SetProp( "column_id" ); } }

		private Int16 m_precedence;
		[SqlField] public Int16 precedence { get { return m_precedence; } set { m_precedence = value; SetProp( "precedence" ); } }

		private Boolean m_case_insensitive;
		[SqlField] public Boolean case_insensitive { get { return m_case_insensitive; } set { m_case_insensitive = value; SetProp( "case_insensitive" ); } }

		private Boolean m_whitespace_insensitive;
		[SqlField] public Boolean whitespace_insensitive { get { return m_whitespace_insensitive; } set { m_whitespace_insensitive = value; SetProp( "whitespace_insensitive" ); } }

		private int m_match_col_id;
		[SqlField] public int match_col_id { get { return m_match_col_id; } set { m_match_col_id = value; SetProp( "match_col_id" ); } }

		private int m_source_id;
		[SqlField] public int source_id { get { return m_source_id; } set { m_source_id = value; SetProp( "source_id" ); } }


		// constructor
		public data_column_mapping( ) { }
		

        /// <summary>
        /// Returns a checksum over the rows of this table, to test whether the 
        /// table is the same on different databases.
        /// </summary>
        /// <returns>Checksum of the table, or "null" if it is empty.</returns>
        public static string Hash(Transaction aTran) 
        { 
            aTran.CreateCommand();
            // BINARY_CHECKSUM is widened to BIGINT and multiplied by 0x10000 (65536) before AVG,
            // because AVG over integers drops the fraction. Checksums 1 and 2 average to 1
            // unscaled, but scaled they give 98304 (1.5 × 65536), so small differences survive.
            // WITH (nolock) reads without waiting on locks, so uncommitted rows can count toward
            // the result.
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_column_mapping] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			Object cs = aTran.Cmd.ExecuteScalar();

            // AVG over no rows yields SQL NULL, which arrives as DBNull, so an empty table reports
            // the literal string "null".
            if (DBNull.Value == cs)
            {
                return "null";
            }
            else
            {
                // The cast to NVARCHAR(32) in the query is what lets this be a plain string cast.
                return (string)cs; 
            }
        }


		#region BaseLayer boiler plate code you must provide in derived class

		// You must setup the namespace value below before the Entity static
		// constructor is ever called.
		// values for BriveTor
		static data_column_mapping()
		{
			// Namespace and the script ids together select the SQL text through
			// SqlScripts.GetSqlScript, as RetrieveAll shows. Each id must match the script named
			// beside it.
			Namespace = SqlScripts.BriveTorNamespace;

			CreateSQL				= 5964033;	// dbo/create_data_column_mapping
			RetrieveSQL				= 5964289;	// dbo/retrieve_data_column_mapping
			RetrieveAllSQL			= 5964545;	// dbo/retrieve_all_data_column_mapping
			RetrieveByValAndSQL		= 5964546;	// dbo/retrieve_by_val_and_data_column_mapping
			RetrieveByValOrSQL		= 5964547;	// dbo/retrieve_by_val_or_data_column_mapping
			UpdateSQL				= 5964801;	// dbo/update_data_column_mapping
			DeleteSQL				= 5965057;	// dbo/delete_data_column_mapping
		}

		/// <summary>
		/// Helper method for building one instance of this object from a row of values.
		/// </summary>
		/// <param name="aValues"></param>
		/// <returns></returns>
		protected static data_column_mapping ObjectFactory(object[] aValues)
		{
			// Positions follow the column order of the retrieve scripts. Unboxing needs the exact
			// type, so precedence must arrive as a boxed Int16. A DBNull in any column makes its
			// cast throw InvalidCastException. The initializer goes through the setters, so
			// SetProp runs for every field.
			data_column_mapping aObject =
				new data_column_mapping()
					{
						column_mapping_id            = (int)aValues[0],
						column_id                    = (int)aValues[1],
						precedence                   = (Int16)aValues[2],
						case_insensitive             = (Boolean)aValues[3],
						whitespace_insensitive       = (Boolean)aValues[4],
						match_col_id                 = (int)aValues[5],
						source_id                    = (int)aValues[6]
					};

			return aObject;
		}
		protected override void Marshal(Transaction aTran)
		{
			// Indexes 0 to 6 follow the same column order as ObjectFactory and BindParams. Add or
			// reorder fields in all three together.
			Marshal(aTran, 0, this.column_mapping_id);
			Marshal(aTran, 1, this.column_id);
			Marshal(aTran, 2, this.precedence);
			Marshal(aTran, 3, this.case_insensitive);
			Marshal(aTran, 4, this.whitespace_insensitive);
			Marshal(aTran, 5, this.match_col_id);
			Marshal(aTran, 6, this.source_id);
		}

		protected static void BindParams(Transaction aTran)
		{
			// Size 0 is given for the fixed-width types, where no length applies.
			EntityBase.BindParam(aTran, "@column_mapping_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@column_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@precedence", DbType.Int16, 0);
			EntityBase.BindParam(aTran, "@case_insensitive", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@whitespace_insensitive", DbType.Boolean, 0);
			EntityBase.BindParam(aTran, "@match_col_id", DbType.Int32, 0);
			EntityBase.BindParam(aTran, "@source_id", DbType.Int32, 0);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// Writes the backing fields directly, so unlike ObjectFactory no SetProp is called for
			// loaded values.
			Unmarshal(aTran, out m_column_mapping_id, 0);
			Unmarshal(aTran, out m_column_id, 1);
			Unmarshal(aTran, out m_precedence, 2);
			Unmarshal(aTran, out m_case_insensitive, 3);
			Unmarshal(aTran, out m_whitespace_insensitive, 4);
			Unmarshal(aTran, out m_match_col_id, 5);
			Unmarshal(aTran, out m_source_id, 6);
		}

		#endregion


		#region Class-Specific Retrieves



		public static data_column_mapping[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd				= aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText	= SqlScripts.Singleton.GetSqlScript(Entity<data_column_mapping>.Namespace, Entity<data_column_mapping>.RetrieveAllSQL);
			aTran.Cmd.CommandType	= CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}




        /// <summary>
        /// Retrieves data_column_mapping's with a particular match type which is present in a given source
        /// </summary>
        /// <param name="tr">The transaction.</param>
        /// <returns>The data_column_mapping's found (or an array of size 0).</returns>
        public data_column_mapping[] FindByMatchColumnSourceID(Transaction tr)
        {
            data_column_mapping[] result;

            ClauseBuilder cb  = new ClauseBuilder(this);
            // All three fields are matched as they stand. An unset int is 0, so it matches rows
            // holding 0 rather than being left out of the filter.
            result = this.LookupWhere(tr, ClauseOperator.AND(
                                                cb.MakeClause("source_id", "=", this.source_id),
                                                cb.MakeClause("column_id", "=", this.column_id),
                                                cb.MakeClause("match_col_id", "=", this.match_col_id)
                                                ));

            return result;
        }

		/// <summary>
		/// Retrieves data_column_mapping's by column_id (possibly an array of them).
		/// </summary>
		/// <param name="tr">The transaction.</param>
		/// <returns>The data_column_mapping's found (or an array of size 0).</returns>
		public data_column_mapping[] FindByColumnID(Transaction tr)
		{
			ClauseBuilder cb  = new ClauseBuilder(this);
            // column_id is an int and cannot be null; left unset it searches for 0.
            return this.LookupWhere(tr, cb.MakeClause("column_id", "=", this.column_id));
		}

		#endregion
	}
}
