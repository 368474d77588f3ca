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
	[Serializable]
	public class data_column : Entity<data_column>
	{
		/// <summary>
		/// Forwards to column_id, so setting key_id goes through the column_id setter and its
		/// SetProp.
		/// </summary>
		public override int key_id { get { return column_id; } set { column_id = value; } }

		private int m_column_id;
		[SqlField] public int column_id { get { return m_column_id; } set { m_column_id = value; SetProp( "column_id" ); } }

		private string m_name;
		[SqlField] public string name { get { return m_name; } set { m_name = value; SetProp( "name" ); } }


		// constructor
		public data_column( ) { }
		

        /// <summary>
        /// Returns a checksum over the rows of this table, to test whether the 
        /// table is the same on different databases.
        /// </summary>
        /// <returns>Checksum of the table, or "null" if it is empty.</returns>
        public static string Hash(Transaction aTran) 
        { 
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_column] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			Object cs = aTran.Cmd.ExecuteScalar();

            // An empty table gives SQL NULL from AVG, returned here as the string "null". The
            // 0x10000 scaling in the query keeps the fraction of the average, as for the other
            // tables.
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
		static data_column()
		{
			Namespace = SqlScripts.BriveTorNamespace;

			CreateSQL				= 5898497;	// dbo/create_data_column
			RetrieveSQL				= 5898753;	// dbo/retrieve_data_column
			RetrieveAllSQL			= 5899009;	// dbo/retrieve_all_data_column
			RetrieveByValAndSQL		= 5899010;	// dbo/retrieve_by_val_and_data_column
			RetrieveByValOrSQL		= 5899011;	// dbo/retrieve_by_val_or_data_column
			UpdateSQL				= 5899265;	// dbo/update_data_column
			DeleteSQL				= 5899521;	// dbo/delete_data_column
		}

		/// <summary>
		/// Helper method for building one instance of this object from a row of values.
		/// </summary>
		/// <param name="aValues"></param>
		/// <returns></returns>
		protected static data_column ObjectFactory(object[] aValues)
		{
			// Casting DBNull to string throws InvalidCastException, so name must be non-null in
			// every row read here.
			data_column aObject =
				new data_column()
					{
						column_id                    = (int)aValues[0],
						name                         = (string)aValues[1]
					};

			return aObject;
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, this.column_id);
			Marshal(aTran, 1, this.name);
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@column_id", DbType.Int32, 0);
			// name is bound with a size of 100 characters; column_id takes 0 as a fixed-width
			// type.
			EntityBase.BindParam(aTran, "@name", DbType.String, 100);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, out m_column_id, 0);
			// Writes the backing fields directly, so SetProp is not called for loaded values.
			Unmarshal(aTran, out m_name, 1);
		}

		#endregion


		#region Class-Specific Retrieves



		public static data_column[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd				= aTran.ProviderFactory.CreateCommand();
			aTran.Cmd.CommandText	= SqlScripts.Singleton.GetSqlScript(Entity<data_column>.Namespace, Entity<data_column>.RetrieveAllSQL);
			aTran.Cmd.CommandType	= CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}




		/// <summary>
		/// Retrieves data_column's by name (possibly an array of them).
		/// </summary>
		/// <param name="tr">The transaction.</param>
		/// <returns>The data_column's found (or an array of size 0).</returns>
		public data_column[] FindByName(Transaction tr)
		{
			// A null name throws before any query is built. An empty string passes and matches
			// only empty names.
			if (this.name == null)
			{
				throw new System.ArgumentException("Please fill in the name field");
			}
			else
			{
				ClauseBuilder cb  = new ClauseBuilder(this);
				return this.LookupWhere(tr, cb.MakeClause("name", "=", this.name));
			}
		}

		#endregion
	}
}
