/*
 * Maps the data_source_trust table, an int key and a nullable name of up to 50 characters, to
 * objects managed by the shared Entity base. The static constructor supplies the script namespace
 * and keys, and RetrieveAll uses RetrieveAllSQL to load every row into an array. Hash fingerprints
 * the table's contents. FindByName and FindByID read their filter value from this instance, so
 * callers set that property first.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region data_source_trust_T_ABSTRACT
	[Serializable]
	public class data_source_trust : Entity<data_source_trust>
    {
        static data_source_trust()
        {
            //init static vars 
            data_source_trust.Namespace = SqlScripts.BriveTorNamespace;
            // Script keys for this entity, looked up together with Namespace, as RetrieveAll shows
            // for RetrieveAllSQL.
            data_source_trust.CreateSQL = 6488321;
            data_source_trust.RetrieveSQL = 6488577;
            data_source_trust.RetrieveAllSQL = 6488833;
            data_source_trust.RetrieveByValAndSQL = 6488834;
            data_source_trust.RetrieveByValOrSQL = 6488835;
            data_source_trust.UpdateSQL = 6489089;
            data_source_trust.DeleteSQL = 6489345;

        }

		//----PROPERTIES SECTION (DATA FIELDS)-----
        public override int key_id
        {
            // Maps the base class's generic key onto source_trust_id through its setter, so
            // SetProp fires for that column.
            get { return source_trust_id; }
            set { this.source_trust_id = value; } 
        }
				
		private int m_source_trust_id;
		private string m_name;
		[SqlField]  public int source_trust_id
		{
			get{ return m_source_trust_id; }
			set{ m_source_trust_id = value; this.SetProp("source_trust_id");}
		}
		[SqlField]  public string name
		{
			get{ return m_name; }
			set{ m_name = value; this.SetProp("name");}
		}

		#region Ctors
        //Explicite default ctor
        public data_source_trust()
        {
        }

		#endregion 

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Averages each row's checksum scaled by 65536 as BIGINT; rows with checksums 10 and
            // 11 give 655360 and 720896, averaging 688128, which is returned as text. NOLOCK reads
            // the table without shared locks.
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_source_trust] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;


            object retObj = aTran.Cmd.ExecuteScalar();

            // With no rows AVG is NULL, and the method returns the text "null".
            if (DBNull.Value == retObj) return "null";
            return (string)retObj;

        }

		//CONSTRUCTOR FROM DBMS
		protected static data_source_trust ObjectFactory(object[] aValues)
		{
			// A DBNull name becomes a C# null; position 0 must hold an int.
			return new data_source_trust(){ source_trust_id = (int) aValues[0], name = aValues[1] == DBNull.Value ? null : (string) aValues[1]};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@source_trust_id", DbType.Int32);
			// name is bound as a string of size 50, in the same order as the Marshal indexes.
			EntityBase.BindParam(aTran, "@name", DbType.String, 50);

		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.source_trust_id);
			base.Marshal(aTran, 1, this.name);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref this.m_source_trust_id,0);
			base.Unmarshal(aTran, ref this.m_name,1);
		}
		#region RetrieveAll
        public static data_source_trust[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(data_source_trust.Namespace, Entity<data_source_trust>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return Entity<data_source_trust>.ExecuteAndConstructArray(aTran);
		}
		#endregion

		#region More SPROCS and ADHOC
		
		//STORED PROCEDURE AND ADHOC
		public data_source_trust[] FindByName(Transaction tr)
		{
			// Rejects a null name with ArgumentException before any query; an empty string still
			// goes through as a filter.
			if(  this.name == null) throw(new ArgumentException("Please fill in the name field"));
            
			ClauseBuilder cb = new ClauseBuilder(this);

            return base.LookupWhere(tr, cb.MakeClause("name", "=", this.name));
		}


		public data_source_trust[] FindByID(Transaction tr)
		{
			
            ClauseBuilder cb = new ClauseBuilder(this);

            // Filters on the key column, so it returns at most the rows with that id, and none if
            // the id is unset and no row has id 0.
            return base.LookupWhere(tr, cb.MakeClause("source_trust_id", "=", this.source_trust_id));
		}
		#endregion
	}
	#endregion
}
