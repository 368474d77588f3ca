/*
 * Represents one msi_launchcondition row: an id, application_id, and condition and description
 * text. ObjectFactory, Marshal and Unmarshal all address the four columns by position 0 to 3, and
 * BindParams declares parameters in that order, so the positions have to agree across them.
 * RetrieveAll looks up its SQL by the IDs registered in the static constructor.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  [Serializable]
  public class msi_launchcondition : Entity<msi_launchcondition>
  {
		private int m_launchcondition_id;
    private int m_application_id;
    private string m_condition;
    private string m_description;
 	  static msi_launchcondition()
		{
          Namespace = SqlScripts.BriveTorNamespace;
          CreateSQL = 13893889;
          RetrieveSQL = 13894145;
          RetrieveAllSQL = 13894401;
          RetrieveByValAndSQL = 13894402;
          RetrieveByValOrSQL = 13894403;
          UpdateSQL = 13894657;
          DeleteSQL = 13894913;
		}
       [SqlField]
	   public int launchcondition_id
	   {
	      get {return m_launchcondition_id;}
	      set
	      {
	        m_launchcondition_id = value;
	        SetProp("launchcondition_id");
	      }
	   }
       /// <summary>
       /// Ties the base key to launchcondition_id; setting key_id runs that setter and SetProp.
       /// </summary>
       public override int key_id
       {
          get { return launchcondition_id; }
		  set { launchcondition_id = value; }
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
	   public string condition
	   {
	      get {return m_condition;}
	      set
	      {
	        m_condition = value;
	        SetProp("condition");
	      }
	   }

       [SqlField]
	   public string description
	   {
	      get {return m_description;}
	      set
	      {
	        m_description = value;
	        SetProp("description");
	      }
	   }


 	  public msi_launchcondition() : base()
		{
		}
        /// <summary>
        /// Averages BIGINT row checksums scaled by 0x10000 into an NVARCHAR(32) string; an empty
        /// table gives a NULL average and the return value "null".
        /// </summary>
        public static String Hash( Transaction aTran )
        {
           // Creates the command that the following lines configure and run.
           aTran.CreateCommand();
           String Sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_launchcondition] WITH (nolock)";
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
		/// condition and description map DBNull to null; the id columns are cast directly, so
		/// DBNull there throws InvalidCastException.
		/// </summary>
		protected static msi_launchcondition ObjectFactory(object[] aValues)
		{
			msi_launchcondition t = new msi_launchcondition() ;
			t.launchcondition_id = (int)aValues[0];
			t.application_id = (int)aValues[1];
			t.condition = aValues[2] == System.DBNull.Value?null:(String)aValues[2];
			t.description = aValues[3] == System.DBNull.Value?null:(String)aValues[3];
			return t;
		}

		/// <summary>
		/// condition accepts up to 4000 characters and description up to 1024; the order matches
		/// the Marshal indexes.
		/// </summary>
		protected static void BindParams( Transaction aTran)
		{
			BindParam(aTran, "@launchcondition_id", System.Data.DbType.Int32,0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32,0);
			BindParam(aTran, "@condition", System.Data.DbType.String,4000);
			BindParam(aTran, "@description", System.Data.DbType.String,1024);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, launchcondition_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, condition);
			base.Marshal(aTran, 3, description);
		}

		/// <summary>
		/// Assigns through ref to the backing fields, so no SetProp calls happen here.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_launchcondition_id, (int)0);
			base.Unmarshal(aTran, ref m_application_id, (int)1);
			base.Unmarshal(aTran, ref m_condition, (int)2);
			base.Unmarshal(aTran, ref m_description, (int)3);
		}

      /// <summary>
      /// Creates a new command on aTran before loading the RetrieveAllSQL script;
      /// ExecuteAndConstructArray runs it and builds the array.
      /// </summary>
      public static msi_launchcondition[] RetrieveAll(Transaction aTran)
      {
          aTran.Cmd = aTran.ProviderFactory.CreateCommand();
          aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
          aTran.Cmd.CommandType = System.Data.CommandType.Text;
          return ExecuteAndConstructArray(aTran);
      }
  }
}
