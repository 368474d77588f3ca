/*
 * Maps the msi_key_path_type lookup table, which pairs an id with a key path type name, and turns
 * three known names into cached ids. GetConstants loads every row for a database configuration,
 * picks out the ids named Registry, File and ODBCDataSource, checks that all three were found, and
 * stores them in a shared per-configuration cache. Registry, File and ODBCDataSource each read
 * that cache, so after a successful load later calls for the same configuration do not query the
 * table again.
 */
using System;
using BriveTor.ASM.DataLayer.BaseLayer;
using BriveTor.ASM.Common;

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  [Serializable]
  public class msi_key_path_type : Entity<msi_key_path_type>
  {
		private int m_key_path_type_id;
    private string m_key_path_type;
 	  static msi_key_path_type()
		{
          Namespace = SqlScripts.BriveTorNamespace;
          CreateSQL = 13828353;
          RetrieveSQL = 13828609;
          RetrieveAllSQL = 13828865;
          RetrieveByValAndSQL = 13828866;
          RetrieveByValOrSQL = 13828867;
          UpdateSQL = 13829121;
          DeleteSQL = 13829377;
		}
       [SqlField]
	   public int key_path_type_id
	   {
	      get {return m_key_path_type_id;}
	      set
	      {
	        m_key_path_type_id = value;
	        SetProp("key_path_type_id");
	      }
	   }
       public override int key_id
       {
          get { return key_path_type_id; }
		  set { key_path_type_id = value; }
       }

       [SqlField]
	   public string key_path_type
	   {
	      get {return m_key_path_type;}
	      set
	      {
	        m_key_path_type = value;
	        SetProp("key_path_type");
	      }
	   }


 	  public msi_key_path_type() : base()
		{
		}
        public static String Hash( Transaction aTran )
        {
           aTran.CreateCommand();
           String Sql = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[msi_key_path_type] WITH (nolock)";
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
		/// Neither column is checked for DBNull; a NULL value fails its cast with
		/// InvalidCastException.
		/// </summary>
		protected static msi_key_path_type ObjectFactory(object[] aValues)
		{
			msi_key_path_type t = new msi_key_path_type() ;
			t.key_path_type_id = (int)aValues[0];
			t.key_path_type = (String)aValues[1];
			return t;
		}

		protected static void BindParams( Transaction aTran)
		{
			BindParam(aTran, "@key_path_type_id", System.Data.DbType.Int32,0);
			BindParam(aTran, "@key_path_type", System.Data.DbType.String,128);
		}

		protected override void Marshal(Transaction aTran)
		{
			base.Marshal(aTran, 0, key_path_type_id);
			base.Marshal(aTran, 1, key_path_type);
		}

		protected override void Unmarshal(Transaction aTran)
		{
			base.Unmarshal(aTran, ref m_key_path_type_id, (int)0);
			base.Unmarshal(aTran, ref m_key_path_type, (int)1);
		}

      public static msi_key_path_type[] RetrieveAll(Transaction aTran)
      {
          aTran.Cmd = aTran.ProviderFactory.CreateCommand();
          aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace,RetrieveAllSQL);
          aTran.Cmd.CommandType = System.Data.CommandType.Text;
          return ExecuteAndConstructArray(aTran);
      }


      /// <summary>
      /// Holds the three resolved ids; 0 means the name was not found.
      /// </summary>
      internal class Constants
      {
         public int mRegistry = 0;
         public int mFile = 0;
         public int mODBCDataSource = 0;
      }

      /// <summary>
      /// Shared by all threads and keyed by the transaction's DBConfiguration, so each database
      /// gets its own Constants.
      /// </summary>
      private static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();

      internal static Constants GetConstants(Transaction aTran)
      {
          Constants consts;
          // Fast path without locking; the check repeats inside the lock so only one thread loads
          // a given configuration.
          if (!_constants.TryGetData(aTran.DBConfiguration, out consts))
          {
              // Locks on the asm_manifest_type type object, so loading here is serialized with any
              // other code locking on that same object.
              lock (typeof(asm_manifest_type))
              {
                  if (!_constants.TryGetData(aTran.DBConfiguration, out consts))
                  {
                      consts = new Constants();
                      msi_key_path_type[] tempConsts = RetrieveAll(aTran);
                      foreach (msi_key_path_type item in tempConsts)
                      {
                          // Names are compared with culture-sensitive CompareTo; rows with other
                          // names are ignored, and a repeated name keeps the last row's id.
                          if (0 == item.key_path_type.CompareTo("Registry"))
                              consts.mRegistry = item.key_path_type_id;
                          else if (0 == item.key_path_type.CompareTo("File"))
                              consts.mFile = item.key_path_type_id;
                          else if (0 == item.key_path_type.CompareTo("ODBCDataSource"))
                              consts.mODBCDataSource = item.key_path_type_id;
                      }
                      // An id of 0 counts as missing, so a table lacking any of the three names,
                      // or storing one under id 0, throws here before anything is cached, and the
                      // next call tries the load again.
                      if (0 == consts.mRegistry || 0 == consts.mFile || 0 == consts.mODBCDataSource)
                          throw new DataBasedException("Table msi_key_path_type has invalid data");

                      _constants.SetData(aTran.DBConfiguration, consts, false);
                  }
              }
          }

          return consts;
      }

      /// <summary>
      /// For example, if the Registry row has id 2, this returns 2 on every call for that database
      /// configuration.
      /// </summary>
      public static int Registry(Transaction aTran)
      {
          return GetConstants(aTran).mRegistry;
      }

      public static int File(Transaction aTran)
      {
          return GetConstants(aTran).mFile;
      }

      public static int ODBCDataSource(Transaction aTran)
      {
          return GetConstants(aTran).mODBCDataSource;
      }

  }
}
