/*
 * Maps the db_audit_action table, an int key and a nullable name of up to 128 characters, to
 * objects driven by the shared Entity base. The static constructor sets the script namespace and
 * keys that RetrieveAll uses to load all rows. Hash returns a fingerprint of the table's contents.
 * ObjectFactory, BindParams, Marshal and Unmarshal agree on positions 0 for the id and 1 for the
 * name.
 */
using System;
using System.Data;
using BriveTor.ASM.DataLayer.BaseLayer;
namespace BriveTor.ASM.DataLayer.EntityLayer
{
#region db_audit_action_T_ABSTRACT
	[Serializable]
	public class db_audit_action : Entity<db_audit_action>
    {
        static db_audit_action()
        {
            //init static vars 
            db_audit_action.Namespace = SqlScripts.BriveTorNamespace;
            // Script keys paired with Namespace for SqlScripts.GetSqlScript lookups, such as
            // RetrieveAllSQL in RetrieveAll.
            db_audit_action.CreateSQL = 6619393;
            db_audit_action.RetrieveSQL = 6619649;
            db_audit_action.RetrieveAllSQL = 6619905;
            db_audit_action.RetrieveByValAndSQL = 6619906;
            db_audit_action.RetrieveByValOrSQL = 6619907;
            db_audit_action.UpdateSQL = 6620161;
            db_audit_action.DeleteSQL = 6620417;

        }

		//----PROPERTIES SECTION (DATA FIELDS)-----
        public override int key_id
        {
            // Writes to the generic key pass through audit_action_id's setter, so SetProp names
            // that column.
            get { return audit_action_id; }
            set { this.audit_action_id = value; } 
        }
				
		private int m_audit_action_id;
		private string m_name;
		[SqlField]  public int audit_action_id
		{
			get{ return m_audit_action_id; }
			set{ m_audit_action_id = value; this.SetProp("audit_action_id");}
		}
		[SqlField]  public string name
		{
			get{ return m_name; }
			set{ m_name = value; this.SetProp("name");}
		}

		#region Ctors
        //Explicite default ctor
        public db_audit_action()
        {
        }

		#endregion 

        public static string Hash(Transaction aTran)
        {
            aTran.CreateCommand();
            // Each checksum is cast to BIGINT and multiplied by 65536 before averaging, so
            // checksums 2 and 3 give 131072 and 196608 with an average of 163840, returned as
            // text. The read uses NOLOCK.
            string SQL = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[db_audit_action] WITH (nolock)";
            aTran.Cmd.CommandText = SQL;
            aTran.Cmd.CommandType = CommandType.Text;


            object retObj = aTran.Cmd.ExecuteScalar();

            // An empty table yields NULL from AVG, so the method returns the text "null".
            if (DBNull.Value == retObj) return "null";
            return (string)retObj;

        }

		//CONSTRUCTOR FROM DBMS
		protected static db_audit_action ObjectFactory(object[] aValues)
		{
			// A DBNull name maps to a C# null, and the setters run, so SetProp fires for both
			// fields.
			return new db_audit_action(){ audit_action_id = (int) aValues[0], name = aValues[1] == DBNull.Value ? null : (string) aValues[1]};
		}

		protected static void BindParams(Transaction aTran)
		{
			EntityBase.BindParam(aTran, "@audit_action_id", DbType.Int32);
			// name is bound with size 128 as the second parameter, matching Marshal index 1.
			EntityBase.BindParam(aTran, "@name", DbType.String, 128);

		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, this.audit_action_id);
			base.Marshal(aTran, 1, this.name);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref this.m_audit_action_id,0);
			base.Unmarshal(aTran, ref this.m_name,1);
		}
		#region RetrieveAll
        public static db_audit_action[] RetrieveAll(Transaction aTran)
		{
			aTran.Cmd = aTran.ProviderFactory.CreateCommand();

			// The SQL text comes from the script store by namespace and the RetrieveAllSQL key,
			// not from inline text as in Hash.
			aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(db_audit_action.Namespace, Entity<db_audit_action>.RetrieveAllSQL);
			aTran.Cmd.CommandType = CommandType.Text;
			
			return Entity<db_audit_action>.ExecuteAndConstructArray(aTran);
		}
		#endregion
	}
	#endregion
}
