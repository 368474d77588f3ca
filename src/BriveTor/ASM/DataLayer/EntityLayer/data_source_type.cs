/*
 * Maps the data_source_type table, an int key and a nullable type text of up to 50 characters, to
 * objects handled by the shared Entity base. The static constructor registers the script namespace
 * and keys. RetrieveAll uses RetrieveAllSQL to fetch every row and build the array, and Hash
 * returns a checksum-based fingerprint of the table. FindByType uses this instance's type as its
 * filter.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region data_source_type_T_ABSTRACT
	[Serializable]
	public class data_source_type : Entity<data_source_type>
    {
        static data_source_type()
        {
            //init static vars 
            data_source_type.Namespace = SqlScripts.BriveTorNamespace;
            // Script keys resolved with Namespace through SqlScripts.GetSqlScript, as RetrieveAll
            // does for RetrieveAllSQL.
            data_source_type.CreateSQL = 6553857;
            data_source_type.RetrieveSQL = 6554113;
            data_source_type.RetrieveAllSQL = 6554369;
            data_source_type.RetrieveByValAndSQL = 6554370;
            data_source_type.RetrieveByValOrSQL = 6554371;
            data_source_type.UpdateSQL = 6554625;
            data_source_type.DeleteSQL = 6554881;

        }

		//----PROPERTIES SECTION (DATA FIELDS)-----
        public override int key_id
        {
            // The generic key is stored through source_type_id, so SetProp records that column's
            // name.
            get { return source_type_id; }
            set { this.source_type_id = value; } 
        }
				
		private int m_source_type_id;
		private string m_type;
		[SqlField]  public int source_type_id
		{
			get{ return m_source_type_id; }
			set{ m_source_type_id = value; this.SetProp("source_type_id");}
		}
		[SqlField]  public string type
		{
			get{ return m_type; }
			set{ m_type = value; this.SetProp("type");}
		}

		#region Ctors
        //Explicite default ctor
        public data_source_type()
        {
        }

		#endregion 

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Scaling each BIGINT checksum by 65536 before AVG keeps a fractional part: checksums
            // 0 and 1 give 0 and 65536, averaging 32768. NOLOCK avoids shared locks during the
            // read.
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_source_type] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;


            object retObj = aTran.Cmd.ExecuteScalar();

            // No rows means a NULL average, returned as the text "null".
            if (DBNull.Value == retObj) return "null";
            return (string)retObj;

        }

		//CONSTRUCTOR FROM DBMS
		protected static data_source_type ObjectFactory(object[] aValues)
		{
			// Position 1 may be DBNull, which becomes a null type; position 0 is cast straight to
			// int.
			return new data_source_type(){ source_type_id = (int) aValues[0], type = aValues[1] == DBNull.Value ? null : (string) aValues[1]};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@source_type_id", DbType.Int32);
			// type is a string parameter of size 50, bound second to match Marshal index 1.
			EntityBase.BindParam(aTran, "@type", DbType.String, 50);

		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.source_type_id);
			base.Marshal(aTran, 1, this.type);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref this.m_source_type_id,0);
			base.Unmarshal(aTran, ref this.m_type,1);
		}
		#region RetrieveAll
        public static data_source_type[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(data_source_type.Namespace, Entity<data_source_type>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return Entity<data_source_type>.ExecuteAndConstructArray(aTran);
		}
		#endregion

		#region More SPROCS and ADHOC
		
		//STORED PROCEDURE AND ADHOC
		public data_source_type[] FindByType(Transaction tr)
		{
			// A null type throws ArgumentException before the command is built.
			if(  this.type == null) throw(new ArgumentException("Please fill in the type field"));
            
			ClauseBuilder cb = new ClauseBuilder(this);

            // Returns every row whose type column equals this instance's type, or an empty result
            // if none match.
            return base.LookupWhere(tr, cb.MakeClause("type", "=", this.type));
		}
		#endregion
	}
	#endregion
}
