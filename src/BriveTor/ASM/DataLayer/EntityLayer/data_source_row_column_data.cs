/*
 * Maps rows of the data_source_row_column_data table to objects with five int columns and a
 * nullable tag, and reads and writes them through the shared Entity base. The static constructor
 * gives the base class the script namespace and script keys. RetrieveAll looks up its SQL by one
 * of those keys, runs it on the transaction's command and builds an array. ObjectFactory,
 * BindParams, Marshal and Unmarshal all use one column order, positions 0 to 5. Hash returns a
 * fingerprint of the whole table, and FindByDataId uses this instance's data_id as its filter.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region data_source_row_column_data_T_ABSTRACT
	[Serializable]
	public class data_source_row_column_data : Entity<data_source_row_column_data>
    {
        static data_source_row_column_data()
        {
            //init static vars 
            data_source_row_column_data.Namespace = SqlScripts.BriveTorNamespace;
            // These numbers are script keys that go with Namespace to SqlScripts.GetSqlScript, as
            // RetrieveAll does with RetrieveAllSQL, so each must match a key the script store
            // holds.
            data_source_row_column_data.CreateSQL = 6357249;
            data_source_row_column_data.RetrieveSQL = 6357505;
            data_source_row_column_data.RetrieveAllSQL = 6357761;
            data_source_row_column_data.RetrieveByValAndSQL = 6357762;
            data_source_row_column_data.RetrieveByValOrSQL = 6357763;
            data_source_row_column_data.UpdateSQL = 6358017;
            data_source_row_column_data.DeleteSQL = 6358273;

        }

		//----PROPERTIES SECTION (DATA FIELDS)-----
        public override int key_id
        {
            // Routes the base class's generic key to source_row_column_data; the setter goes
            // through that property, so SetProp records source_row_column_data rather than key_id.
            get { return source_row_column_data; }
            set { this.source_row_column_data = value; } 
        }
				
		private int m_source_row_column_data;
		private int m_source_id;
		private int m_column_id;
		private int m_row_id;
		private int m_data_id;
		/// <summary>
		/// Only tag can be null and it starts as null, while the int fields start at 0.
		/// </summary>
		private Nullable<int> m_tag = default(Nullable<int>);
		[SqlField]  public int source_row_column_data
		{
			get{ return m_source_row_column_data; }
			// Each setter stores the value and then reports the column name to SetProp, whereas
			// Unmarshal writes the m_ fields by reference and skips SetProp.
			set{ m_source_row_column_data = value; this.SetProp("source_row_column_data");}
		}
		[SqlField]  public int source_id
		{
			get{ return m_source_id; }
			set{ m_source_id = value; this.SetProp("source_id");}
		}
		[SqlField]  public int column_id
		{
			get{ return m_column_id; }
			set{ m_column_id = value; this.SetProp("column_id");}
		}
		[SqlField]  public int row_id
		{
			get{ return m_row_id; }
			set{ m_row_id = value; this.SetProp("row_id");}
		}
		[SqlField]  public int data_id
		{
			get{ return m_data_id; }
			set{ m_data_id = value; this.SetProp("data_id");}
		}
		[SqlField]  public Nullable<int> tag
		{
			get{ return m_tag; }
			set{ m_tag = value; this.SetProp("tag");}
		}

		#region Ctors
        //Explicite default ctor
        public data_source_row_column_data()
        {
        }

		#endregion 

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each row's BINARY_CHECKSUM is widened to BIGINT and multiplied by 65536 before AVG,
            // so the integer average keeps part of the fraction: checksums 1 and 2 give 65536 and
            // 131072, whose average of 98304 is returned as the text "98304". NOLOCK reads the
            // table without taking shared locks.
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_source_row_column_data] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;


            object retObj = aTran.Cmd.ExecuteScalar();

            // On an empty table AVG yields NULL, which arrives as DBNull, so the literal text
            // "null" is returned instead of a number.
            if (DBNull.Value == retObj) return "null";
            return (string)retObj;

        }

		//CONSTRUCTOR FROM DBMS
		protected static data_source_row_column_data ObjectFactory(object[] aValues)
		{
			// Reads the values by position 0 to 5 and assigns them through the setters, so SetProp
			// runs for every field. Only tag checks for DBNull; the other positions are cast
			// straight to int and need a value.
			return new data_source_row_column_data(){ source_row_column_data = (int) aValues[0], source_id = (int) aValues[1], column_id = (int) aValues[2], row_id = (int) aValues[3], data_id = (int) aValues[4], tag = aValues[5] == DBNull.Value ? (int?) null : (int?) aValues[5]};
		}

		protected static void BindParams(Transaction aTran)
		{
			// The parameters are added in the same order as Marshal's indexes, so index 0 is
			// @source_row_column_data and index 5 is @tag.
			EntityBase.BindParam(aTran, "@source_row_column_data", DbType.Int32);
			EntityBase.BindParam(aTran, "@source_id", DbType.Int32);
			EntityBase.BindParam(aTran, "@column_id", DbType.Int32);
			EntityBase.BindParam(aTran, "@row_id", DbType.Int32);
			EntityBase.BindParam(aTran, "@data_id", DbType.Int32);
			EntityBase.BindParam(aTran, "@tag", DbType.Int32);

		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.source_row_column_data);
			base.Marshal(aTran, 1, this.source_id);
			base.Marshal(aTran, 2, this.column_id);
			base.Marshal(aTran, 3, this.row_id);
			base.Marshal(aTran, 4, this.data_id);
			base.Marshal(aTran, 5, this.tag);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			// Fills the fields by reference from positions 0 to 5, the same order that Marshal
			// writes.
			base.Unmarshal(aTran, ref this.m_source_row_column_data,0);
			base.Unmarshal(aTran, ref this.m_source_id,1);
			base.Unmarshal(aTran, ref this.m_column_id,2);
			base.Unmarshal(aTran, ref this.m_row_id,3);
			base.Unmarshal(aTran, ref this.m_data_id,4);
			base.Unmarshal(aTran, ref this.m_tag,5);
		}
		#region RetrieveAll
        public static data_source_row_column_data[] RetrieveAll(Transaction aTran)
		{
			// A new command from the provider factory replaces the one the transaction held, so no
			// earlier command text carries over.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(data_source_row_column_data.Namespace, Entity<data_source_row_column_data>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return Entity<data_source_row_column_data>.ExecuteAndConstructArray(aTran);
		}
		#endregion

		#region More SPROCS and ADHOC
		
		//STORED PROCEDURE AND ADHOC
		public data_source_row_column_data[] FindByDataId(Transaction tr)
		{

            // Filters only on this object's data_id, which is 0 if it was never set. The result
            // can hold several rows or none.
            ClauseBuilder cb = new ClauseBuilder(this);

            return base.LookupWhere(tr, cb.MakeClause("data_id", "=", this.data_id));
		}
		#endregion
	}
	#endregion
}
