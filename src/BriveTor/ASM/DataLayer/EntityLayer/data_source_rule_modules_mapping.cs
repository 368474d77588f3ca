/*
 * Maps the data_source_rule_modules_mapping table, with an int key, a text identifier and an int
 * source_id, to objects handled by the shared Entity base. The static constructor registers the
 * namespace and script keys, which RetrieveAll uses to fetch the SQL that returns every row. Hash
 * returns a fingerprint of the table. The three finders treat this instance as a query template:
 * callers set identifier, source_id or both, and the lookup returns every matching row. Positions
 * 0 to 2 mean the same columns in ObjectFactory, BindParams, Marshal and Unmarshal.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region data_source_rule_modules_mapping_T_ABSTRACT
	[Serializable]
	public class data_source_rule_modules_mapping : Entity<data_source_rule_modules_mapping>
    {
        static data_source_rule_modules_mapping()
        {
            //init static vars 
            data_source_rule_modules_mapping.Namespace = SqlScripts.BriveTorNamespace;
            // Script keys that are paired with Namespace when SqlScripts.GetSqlScript is called,
            // as RetrieveAll does for RetrieveAllSQL.
            data_source_rule_modules_mapping.CreateSQL = 6422785;
            data_source_rule_modules_mapping.RetrieveSQL = 6423041;
            data_source_rule_modules_mapping.RetrieveAllSQL = 6423297;
            data_source_rule_modules_mapping.RetrieveByValAndSQL = 6423298;
            data_source_rule_modules_mapping.RetrieveByValOrSQL = 6423299;
            data_source_rule_modules_mapping.UpdateSQL = 6423553;
            data_source_rule_modules_mapping.DeleteSQL = 6423809;

        }

		//----PROPERTIES SECTION (DATA FIELDS)-----
        public override int key_id
        {
            get { return source_rule_modules_mapping_id; }
            // Setting the generic key goes through source_rule_modules_mapping_id, so SetProp is
            // told that column's name.
            set { this.source_rule_modules_mapping_id = value; } 
        }
				
		private int m_source_rule_modules_mapping_id;
		private string m_identifier;
		private int m_source_id;
		[SqlField]  public int source_rule_modules_mapping_id
		{
			get{ return m_source_rule_modules_mapping_id; }
			set{ m_source_rule_modules_mapping_id = value; this.SetProp("source_rule_modules_mapping_id");}
		}
		[SqlField]  public string identifier
		{
			get{ return m_identifier; }
			set{ m_identifier = value; this.SetProp("identifier");}
		}
		[SqlField]  public int source_id
		{
			get{ return m_source_id; }
			set{ m_source_id = value; this.SetProp("source_id");}
		}

		#region Ctors
        //Explicite default ctor
        public data_source_rule_modules_mapping()
        {
        }

		#endregion 

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Multiplies each row checksum by 65536 before AVG, so the integer mean keeps detail
            // below one unit. For example, checksums 3 and 4 become 196608 and 262144, and the
            // average 229376 is returned as text. NOLOCK skips shared locks while reading.
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[data_source_rule_modules_mapping] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;


            object retObj = aTran.Cmd.ExecuteScalar();

            // An empty table averages to NULL, so the method returns the text "null" in that case.
            if (DBNull.Value == retObj) return "null";
            return (string)retObj;

        }

		//CONSTRUCTOR FROM DBMS
		protected static data_source_rule_modules_mapping ObjectFactory(object[] aValues)
		{
			// Position 1 is cast straight to string with no DBNull check, unlike the name columns
			// of the other entities, so this factory expects identifier to hold a value. The
			// setters run, so SetProp fires for all three fields.
			return new data_source_rule_modules_mapping(){ source_rule_modules_mapping_id = (int) aValues[0], identifier = (string) aValues[1], source_id = (int) aValues[2]};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@source_rule_modules_mapping_id", DbType.Int32);
			// The 128 is the declared size of the identifier parameter. Parameter order matches
			// the Marshal indexes 0 to 2.
			EntityBase.BindParam(aTran, "@identifier", DbType.String, 128);
			EntityBase.BindParam(aTran, "@source_id", DbType.Int32);

		}

		protected override void Marshal(Transaction aTran)
		{
			// Index 1 carries identifier, matching the second BindParams entry.
			base.Marshal(aTran, 0, this.source_rule_modules_mapping_id);
			base.Marshal(aTran, 1, this.identifier);
			base.Marshal(aTran, 2, this.source_id);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref this.m_source_rule_modules_mapping_id,0);
			base.Unmarshal(aTran, ref this.m_identifier,1);
			base.Unmarshal(aTran, ref this.m_source_id,2);
		}
		#region RetrieveAll
        public static data_source_rule_modules_mapping[] RetrieveAll(Transaction aTran)
		{
			// Starts from a fresh provider command so that no text left on the transaction's
			// command is reused.
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(data_source_rule_modules_mapping.Namespace, Entity<data_source_rule_modules_mapping>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return Entity<data_source_rule_modules_mapping>.ExecuteAndConstructArray(aTran);
		}
		#endregion

		#region More SPROCS and ADHOC
		
		//STORED PROCEDURE AND ADHOC
		public data_source_rule_modules_mapping[] FindBySourceRMIdentifier(Transaction tr)
		{
			// A null identifier throws before any database work. source_id is not checked, so an
			// unset value filters on 0.
			if(  this.identifier == null) throw(new ArgumentException("Please fill in the identifier field"));
            
			ClauseBuilder cb = new ClauseBuilder(this);

            // Both conditions must hold: source_id = 5 with identifier "x" returns only rows that
            // have both values.
            return base.LookupWhere(tr, ClauseOperator.AND(new Clause[] {cb.MakeClause("source_id", "=", this.source_id)
                                                                        , cb.MakeClause("identifier", "=", this.identifier)
                                                                        }));
		}
		public data_source_rule_modules_mapping[] FindByRMIdentifier(Transaction tr)
		{
			if(  this.identifier == null) throw(new ArgumentException("Please fill in the identifier field"));
            
			
		    ClauseBuilder cb = new ClauseBuilder(this);

            // Matches on identifier alone, across every source_id.
            return base.LookupWhere(tr, cb.MakeClause("identifier", "=", this.identifier))
                                                                        ;
		}


		public data_source_rule_modules_mapping[] FindBySourceID(Transaction tr)
		{
			
            ClauseBuilder cb = new ClauseBuilder(this);

            // Filters on source_id alone; an unset source_id filters on 0.
            return base.LookupWhere(tr, cb.MakeClause("source_id", "=", this.source_id));
		}
		#endregion
	}
	#endregion
}
