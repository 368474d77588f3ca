/*
 * Maps one row of the msi_installexecutesequence table to an object and moves it to and from
 * database commands. Column position ties the methods together: ObjectFactory reads values 0 to 4,
 * Marshal and Unmarshal use the same indexes, and BindParams declares parameters in that order.
 * The script IDs set in the static constructor let RetrieveAll fetch its SQL from SqlScripts,
 * while Hash builds its query inline.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  [Serializable]
  public class msi_installexecutesequence : Entity<msi_installexecutesequence>
  {
		private int m_installexecutesequence_id;
    private int m_application_id;
    private string m_action;
    private string m_condition;
    /// <summary>
    /// Nullable, so a row with no sequence keeps null here rather than becoming 0.
    /// </summary>
    private int? m_sequence = null;
 	  static msi_installexecutesequence()
		{
          Namespace = SqlScripts.BriveTorNamespace;
          CreateSQL = 13631745;
          RetrieveSQL = 13632001;
          RetrieveAllSQL = 13632257;
          RetrieveByValAndSQL = 13632258;
          RetrieveByValOrSQL = 13632259;
          UpdateSQL = 13632513;
          DeleteSQL = 13632769;
		}
       [SqlField]
	   public int installexecutesequence_id
	   {
	      get {return m_installexecutesequence_id;}
	      set
	      {
	        m_installexecutesequence_id = value;
	        SetProp("installexecutesequence_id");
	      }
	   }
       /// <summary>
       /// Exposes the id as the base key; its setter goes through installexecutesequence_id, so
       /// SetProp still runs.
       /// </summary>
       public override int key_id
       {
          get { return installexecutesequence_id; }
		  set { installexecutesequence_id = value; }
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
	   public string action
	   {
	      get {return m_action;}
	      set
	      {
	        m_action = value;
	        SetProp("action");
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
	   public int? sequence
	   {
	      get {return m_sequence;}
	      set
	      {
	        m_sequence = value;
	        SetProp("sequence");
	      }
	   }


 	  public msi_installexecutesequence() : base()
		{
		}
        /// <summary>
        /// Returns the table's average BINARY_CHECKSUM, scaled by 0x10000, as text; for an empty
        /// table AVG gives NULL and the method returns the string "null".
        /// </summary>
        public static String Hash( Transaction aTran )
        {
           // Must run first, because the lines below set the text and type on aTran.Cmd.
           aTran.CreateCommand();
           String Sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_installexecutesequence] WITH (nolock)";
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
		/// The two id columns are cast straight to int, so a DBNull there throws
		/// InvalidCastException; DBNull in the other columns becomes null.
		/// </summary>
		protected static msi_installexecutesequence ObjectFactory(object[] aValues)
		{
			msi_installexecutesequence t = new msi_installexecutesequence() ;
			t.installexecutesequence_id = (int)aValues[0];
			t.application_id = (int)aValues[1];
			t.action = aValues[2] == System.DBNull.Value?null:(String)aValues[2];
			t.condition = aValues[3] == System.DBNull.Value?null:(String)aValues[3];
			// The (int?) cast gives both branches one type so the conditional compiles.
			t.sequence = aValues[4] == System.DBNull.Value?(int?)null:(int)aValues[4];
			return t;
		}

		protected static void BindParams( Transaction aTran)
		{
			BindParam(aTran, "@installexecutesequence_id", System.Data.DbType.Int32,0);
			BindParam(aTran, "@application_id", System.Data.DbType.Int32,0);
			BindParam(aTran, "@action", System.Data.DbType.String,512);
			BindParam(aTran, "@condition", System.Data.DbType.String,4000);
			BindParam(aTran, "@sequence", System.Data.DbType.Int32,0);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, installexecutesequence_id);
			base.Marshal(aTran, 1, application_id);
			base.Marshal(aTran, 2, action);
			base.Marshal(aTran, 3, condition);
			base.Marshal(aTran, 4, sequence);
		}

		/// <summary>
		/// Writes into the backing fields by ref, so unlike the property setters it never calls
		/// SetProp.
		/// </summary>
		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_installexecutesequence_id, (int)0);
			base.Unmarshal(aTran, ref m_application_id, (int)1);
			base.Unmarshal(aTran, ref m_action, (int)2);
			base.Unmarshal(aTran, ref m_condition, (int)3);
			base.Unmarshal(aTran, ref m_sequence, (int)4);
		}

      /// <summary>
      /// Assigns a fresh command to aTran.Cmd, loads the script registered under RetrieveAllSQL and
      /// hands execution and row building to ExecuteAndConstructArray.
      /// </summary>
      public static msi_installexecutesequence[] RetrieveAll(Transaction aTran)
      {
          aTran.Cmd = aTran.ProviderFactory.CreateCommand();
          aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
          aTran.Cmd.CommandType = System.Data.CommandType.Text;
          return ExecuteAndConstructArray(aTran);
      }
  }
}
