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
    public class data_data : Entity<data_data>
	{
		public override int key_id { get { return data_id; } set { data_id = value; } }

		private int m_data_id;
		[SqlField] public int data_id { get { return m_data_id; } set { m_data_id = value; SetProp( "data_id" ); } }

        private string m_datum;
        [SqlField] public string datum { get { return m_datum; } set { m_datum = value; SetProp("datum"); } }


		// constructor
        public data_data() { }
		

        /// <summary>
        /// Returns a checksum over the rows of this table, to test whether the 
        /// table is the same on different databases.
        /// </summary>
        /// <returns>Checksum of the table, or "null" if it is empty.</returns>
        public static string Hash(Transaction aTran) 
        { 
            aTran.CreateCommand();
            string sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_data] WITH (nolock)";
			aTran.Cmd.CommandText = sql;
			aTran.Cmd.CommandType = CommandType.Text;

			Object cs = aTran.Cmd.ExecuteScalar();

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
		static data_data()
		{
			Namespace = SqlScripts.BriveTorNamespace;

            CreateSQL = 6029569;	// dbo/create_data_data
            RetrieveSQL = 6029825;	// dbo/retrieve_data_data
            RetrieveAllSQL = 6030081;	// dbo/retrieve_all_data_data
            RetrieveByValAndSQL = 6030082;	// dbo/retrieve_by_val_and_data_data
            RetrieveByValOrSQL = 6030083;	// dbo/retrieve_by_val_or_data_data
            UpdateSQL = 6030337;	// dbo/update_data_data
            DeleteSQL = 6030593;	// dbo/delete_data_data
		}

		/// <summary>
		/// Helper method for building one instance of this object from a row of values.
		/// </summary>
		/// <param name="aValues"></param>
		/// <returns></returns>
		protected static data_data ObjectFactory(object[] aValues)
		{
            // datum may be NULL in the table and is mapped to a C# null; data_id has no such guard
            // and must be present.
            data_data aObject =
                new data_data()
					{
                        data_id = (int)aValues[0],
                        datum = (aValues[1] == DBNull.Value) ? null : (string)aValues[1]
					};

			return aObject;
		}
		protected override void Marshal(Transaction aTran)
		{
			Marshal(aTran, 0, this.data_id);
			Marshal(aTran, 1, this.datum);
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@data_id", DbType.Int32, 0);
			// 0x7fffffff is int.MaxValue, the size given so that long datum text is not cut by the
			// parameter.
			EntityBase.BindParam(aTran, "@datum", DbType.String, 0x7fffffff);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			Unmarshal(aTran, out m_data_id, 0);
			Unmarshal(aTran, out m_datum, 1);
		}

		#endregion


		#region Class-Specific Retrieves



        public static data_data[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd				= aTran.ProviderFactory.CreateCommand();
            aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Entity<data_data>.Namespace, Entity<data_data>.RetrieveAllSQL);
			aTran.Cmd.CommandType	= CommandType.Text;
			return ExecuteAndConstructArray(aTran);
		}


        /// <summary>
        /// Retrieves data_data's by the actual datum text.
        /// </summary>
        /// <param name="tr">The transaction.</param>
        /// <param name="datum">The datum text to look for.</param>
        /// <returns>The data_data's found (or an array of size 0).</returns>
        public data_data[] FindByDatum(Transaction tr, string datum)
        {
            // The CAST compares only the first 4000 characters, so two data that differ only
            // beyond that point count as equal. ExecuteScalar hands back only the first matching
            // data_id.
            string sql =
                "SELECT data_id FROM data_data where CAST(datum as nvarchar(4000)) = @datum";

            tr.Cmd.CommandText = sql;
            tr.Cmd.CommandType = CommandType.Text;
            // Clears parameters left on tr.Cmd by an earlier command, so that only @datum is
            // bound.
            tr.Cmd.Parameters.Clear();
            IDbDataParameter datumParam = tr.Cmd.CreateParameter();
            datumParam.ParameterName = "@datum";
            datumParam.DbType = DbType.String;
            // A null argument is searched as an empty string, so it finds rows holding empty text,
            // not NULL ones.
            datumParam.Value = datum ?? string.Empty;
            tr.Cmd.Parameters.Add(datumParam);

            // ExecuteScalar returns null when no row matches, and the int? cast keeps that as
            // null.
            int? key = (int?)tr.Cmd.ExecuteScalar();

            if (key == null)
            {
                // If it can't be found, return an empty array.
                return new data_data[0];
            }
            else
            {
                // Overwrites this instance's data_id as a side effect. The datum argument, not the
                // datum field, drives the search.
                this.data_id = (int)key;

                return this.Lookup(tr);
            }
        }

		#endregion
	}
}
