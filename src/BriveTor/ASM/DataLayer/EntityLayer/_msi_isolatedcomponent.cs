/*
 * Holds one msi_isolatedcomponent row, linking an application_id to a pair of component strings,
 * and converts it to and from database commands. The methods share a column order of four:
 * ObjectFactory reads values 0 to 3, Marshal and Unmarshal use the same indexes, and BindParams
 * declares parameters in that sequence. RetrieveAll gets its SQL from SqlScripts by the IDs set in
 * the static constructor.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  [Serializable]
  public class msi_isolatedcomponent : Entity<msi_isolatedcomponent>
  {
		private int m_isolatedcomponent_id;
    private int m_application_id;
    private string m_component_shared;
    private string m_component_application;
 	  static msi_isolatedcomponent()
		{
          Namespace = SqlScripts.BriveTorNamespace;
          CreateSQL = 13762817;
          RetrieveSQL = 13763073;
          RetrieveAllSQL = 13763329;
          RetrieveByValAndSQL = 13763330;
          RetrieveByValOrSQL = 13763331;
          UpdateSQL = 13763585;
          DeleteSQL = 13763841;
		}
       [SqlField]
	   public int isolatedcomponent_id
	   {
	      get {return m_isolatedcomponent_id;}
	      set
	      {
	        m_isolatedcomponent_id = value;
	        SetProp("isolatedcomponent_id");
	      }
	   }
       /// <summary>
       /// Lets base-class code use isolatedcomponent_id as the key; assigning key_id runs that
       /// property's setter, including SetProp.
       /// </summary>
       public override int key_id
       {
          get { return isolatedcomponent_id; }
		  set { isolatedcomponent_id = value; }
       }

       [SqlField]
	   public int application_id
	   {
	      get {return m_application_id;}
	      set
	      {
	        m_application_id = value;
	        SetProp("application_id");
	      }
	   }

       [SqlField]
	   public string component_shared
	   {
	      get {return m_component_shared;}
	      set
	      {
	        m_component_shared = value;
	        SetProp("component_shared");
	      }
	   }

       [SqlField]
	   public string component_application
	   {
	      get {return m_component_application;}
	      set
	      {
	        m_component_application = value;
	        SetProp("component_application");
	      }
	   }


 	  public msi_isolatedcomponent() : base()
		{
		}
        /// <summary>
        /// Computes a content fingerprint: BINARY_CHECKSUM per row as BIGINT, times 0x10000,
        /// averaged and returned as text; when the table is empty the average is NULL and "null" is
        /// returned.
        /// </summary>
        public static String Hash( Transaction aTran )
        {
           aTran.CreateCommand();
           String Sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_isolatedcomponent] WITH (nolock)";
           aTran.Cmd.CommandText = Sql ;
           aTran.Cmd.CommandType = System.Data.CommandType.Text ;
           System.Object ret = aTran.Cmd.ExecuteScalar() ;
           if (System.DBNull.Value == ret)
           {
              return "null";
           }
           else
           {
             return (String)ret;
           }
        }

		/// <summary>
		/// Only the two string columns accept DBNull, becoming null; a DBNull in either id column
		/// makes the int cast throw InvalidCastException.
		/// </summary>
		protected static msi_isolatedcomponent ObjectFactory(object[] aValues)
		{
			msi_isolatedcomponent t = new msi_isolatedcomponent() ;
			t.isolatedcomponent_id = (int)aValues[0];
			t.application_id = (int)aValues[1];
			t.component_shared = aValues[2] == System.DBNull.Value?null:(String)aValues[2];
			t.component_application = aValues[3] == System.DBNull.Value?null:(String)aValues[3];
			return t;
		}

		/// <summary>
		/// Both string parameters allow 512 characters; declaration order follows the Marshal
		/// indexes 0 to 3.
		/// </summary>
		protected static void BindParams( Transaction aTran)
		{
			BindParam(aTran, "@isolatedcomponent_id", System.Data.DbType.Int32,0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32,0);
			BindParam(aTran, "@component_shared", System.Data.DbType.String,512);
			BindParam(aTran, "@component_application", System.Data.DbType.String,512);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, isolatedcomponent_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, component_shared);
			base.Marshal(aTran, 3, component_application);
		}

		/// <summary>
		/// Reads by ref into the m_ fields, so the setters and their SetProp calls are skipped.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_isolatedcomponent_id, (int)0);
			base.Unmarshal(aTran, ref m_application_id, (int)1);
			base.Unmarshal(aTran, ref m_component_shared, (int)2);
			base.Unmarshal(aTran, ref m_component_application, (int)3);
		}

      /// <summary>
      /// Replaces aTran.Cmd rather than reusing it, sets the script found under RetrieveAllSQL, and
      /// lets ExecuteAndConstructArray run it and build the result array.
      /// </summary>
      public static msi_isolatedcomponent[] RetrieveAll(Transaction aTran)
      {
          aTran.Cmd = aTran.ProviderFactory.CreateCommand();
          aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
          aTran.Cmd.CommandType = System.Data.CommandType.Text;
          return ExecuteAndConstructArray(aTran);
      }
  }
}
