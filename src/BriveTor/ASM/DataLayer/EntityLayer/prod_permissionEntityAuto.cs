/*
 * Maps rows of table prod_permission to id and name pairs and resolves three named permission ids.
 * Besides the usual script ids, RetrieveAll, ObjectFactory, Marshal and Unmarshal, the class keeps
 * a per-database cache. Enabled, Disabled and NotSet each call GetConstants. On first use for a
 * DBConfiguration, GetConstants loads every row under a lock, picks out the ids by name and stores
 * them for later calls.
 */
#pragma warning disable 1591

#region Using directives

using System;
using System.Data;
using System.Threading;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

using prod_permission = BriveTor.ASM.DataLayer.EntityLayer.prod_permission;

#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// An instance of class <c>prod_permission</c> holds all the values for a record in table
  /// <c>prod_permission</c>
  /// </summary>
  [Serializable()]
  public class prod_permission : Entity<prod_permission>
  {
    private Int32 m_permission_id;

    public override Int32 key_id
    {
      get { return permission_id; }
      set { permission_id = value; }
    }

    [SqlField]
    public Int32 permission_id
    {
      get { return m_permission_id; }
      set
      {
        m_permission_id = value;
        SetProp("permission_id");
      }
    }

    private String m_name;

    [SqlField]
    public String name
    {
      get { return m_name; }
      set
      {
        m_name = value;
        SetProp("name");
      }
    }

    /// <summary>
    /// Static cache shared by all callers, keyed by the transaction's DBConfiguration so that each
    /// database configuration gets its own Constants.
    /// </summary>
    private static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();

    static prod_permission()
    {
      prod_permission.Namespace = SqlScripts.BriveTorNamespace;
      // These are lookup ids handed to SqlScripts with Namespace, not SQL text.
      prod_permission.CreateSQL = 0x011A3801;
      prod_permission.RetrieveSQL = 0x011A3901;
      prod_permission.RetrieveAllSQL = 0x011A3A01;
      prod_permission.RetrieveByValAndSQL = 0x011A3A02;
      prod_permission.RetrieveByValOrSQL = 0x011A3A03;
      prod_permission.UpdateSQL = 0x011A3B01;
      prod_permission.DeleteSQL = 0x011A3C01;
    }

    public prod_permission() { }

    /// <summary>
    /// Calculates a hash value for the state of the table in the current context.
    /// The Hash does not include LOB values.
    /// </summary>
    /// <param name="aTran">Transaction</param>
    /// <returns>String containing an integer in decimal, or "null"</returns>
    public static string Hash(Transaction aTran)
    {
      aTran.CreateCommand();
      string lSqlStr =
        "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_permission] WITH (nolock)";
      aTran.Cmd.CommandText = lSqlStr;
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      // An empty table makes AVG return NULL, which is reported as "null"; otherwise the scaled
      // average comes back as text.
      Object lRes = aTran.Cmd.ExecuteScalar();
      if (lRes == DBNull.Value) return "null";
      return (string) lRes;
    }
    protected static prod_permission ObjectFactory(Object[] aValues)
    {
      prod_permission _prod_permission_ = new prod_permission();
      // Assigns through the setters, so SetProp runs for both fields; a DBNull name would make the
      // String cast throw.
      _prod_permission_.permission_id = (Int32) aValues[0];
      _prod_permission_.name = (String) aValues[1];
      return _prod_permission_;
    }

    protected static void BindParams(Transaction aTran)
    {
      EntityBase.BindParam(aTran, "@permission_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@name", DbType.String, 128);
    }

    protected override void Marshal(Transaction aTran)
    {
      Marshal(aTran, 0, permission_id);
      Marshal(aTran, 1, name);
    }

    protected override void Unmarshal(Transaction aTran)
    {
      Unmarshal(aTran, ref m_permission_id, 0);
      Unmarshal(aTran, ref m_name, 1);
    }

    /// <summary>
    /// Retrieve all records of table <c>prod_permission</c>
    /// </summary>
    /// <param name="aTran">Transaction</param>
    public static prod_permission[] RetrieveAll(Transaction aTran)
    {
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }
    internal static Constants GetConstants(Transaction aTran)
    {
      Constants constants;
      // Fast path without locking; only a cache miss takes the lock.
      if (!_constants.TryGetData(aTran.DBConfiguration, out constants) )
      {
        bool locked = false;
        try
        {
          // Enter sets locked only once the lock is held, so the finally block releases it only
          // when it was acquired. The lock object is typeof(asm_manifest_type), which is shared
          // with any other code that locks on that type.
          Monitor.Enter(typeof(asm_manifest_type), ref locked);
          // Checked again under the lock, so a thread that waited behind another thread's load
          // reuses that result instead of reloading.
          if (!_constants.TryGetData(aTran.DBConfiguration, out constants))
          {
            constants = new Constants();
            prod_permission[] lProducts = RetrieveAll(aTran);
            foreach (prod_permission lP in lProducts)
            {
              // CompareTo is a case-sensitive, culture-aware match; if two rows share a name, the
              // later row's id wins.
              if (lP.name.CompareTo("Enabled")==0)
              {
                constants.mEnabled = lP.key_id;
              }
              else if (lP.name.CompareTo("Disabled")==0)
              {
                constants.mDisabled = lP.key_id;
              }
              else if (lP.name.CompareTo("Not set")==0)
              {
                constants.mNotSet = lP.key_id;
              }
            }
            // Fields start at 0, so a missing name, or a row whose id is 0, leaves 0 here and
            // stops the load before anything is cached.
            if (constants.mEnabled == 0 || constants.mDisabled == 0 || constants.mNotSet == 0)
              throw new DataBasedException("Table prod_permission has invalid data");

            _constants.SetData(aTran.DBConfiguration, constants, false);
          }
        }
        finally
        {
          if (locked)
            Monitor.Exit(typeof(asm_manifest_type));
        }
      }

      return constants;
    }

    public static Int32 Enabled(Transaction aTran)
    {
      return GetConstants(aTran).mEnabled;
    }
    public static Int32 Disabled(Transaction aTran)
    {
      return GetConstants(aTran).mDisabled;
    }
    public static Int32 NotSet(Transaction aTran)
    {
      return GetConstants(aTran).mNotSet;
    }
    /// <summary>
    /// Holds the three ids resolved by GetConstants for one database configuration.
    /// </summary>
    internal class Constants {
      public int mEnabled;
      public int mDisabled;
      public int mNotSet;
    }
  }
}
