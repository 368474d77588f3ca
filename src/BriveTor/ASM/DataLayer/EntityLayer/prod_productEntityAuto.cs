/*
 * Maps rows of table prod_product to id and name pairs and resolves one product id by name. ASM
 * calls GetConstants, which checks a static per-database cache. On a miss, it loads every row
 * under a lock, keeps the id of the row whose name matches the literal "lanroNia" ignoring case,
 * and caches the result for that DBConfiguration.
 */
#pragma warning disable 1591

#region Using directives

using System;
using System.Data;
using System.Threading;

using BriveTor.ASM.Common;
using BriveTor.ASM.DataLayer.BaseLayer;

using prod_product = BriveTor.ASM.DataLayer.EntityLayer.prod_product;

#endregion

namespace BriveTor.ASM.DataLayer.EntityLayer
{
  /// <summary>
  /// An instance of class <c>prod_product</c> holds all the values for a record in table
  /// <c>prod_product</c>
  /// </summary>
  [Serializable()]
  public class prod_product : Entity<prod_product>
  {
    private Int32 m_product_id;

    public override Int32 key_id
    {
      get { return product_id; }
      set { product_id = value; }
    }

    [SqlField]
    public Int32 product_id
    {
      get { return m_product_id; }
      set
      {
        m_product_id = value;
        SetProp("product_id");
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
    /// Shared across all callers and keyed by DBConfiguration, so separate databases keep separate
    /// Constants.
    /// </summary>
    private static PerDBCacheData<Constants> _constants = new PerDBCacheData<Constants>();

    static prod_product()
    {
      prod_product.Namespace = SqlScripts.BriveTorNamespace;
      // These are lookup ids for the script store, not SQL text.
      prod_product.CreateSQL = 0x011A4701;
      prod_product.RetrieveSQL = 0x011A4801;
      prod_product.RetrieveAllSQL = 0x011A4901;
      prod_product.RetrieveByValAndSQL = 0x011A4902;
      prod_product.RetrieveByValOrSQL = 0x011A4903;
      prod_product.UpdateSQL = 0x011A4A01;
      prod_product.DeleteSQL = 0x011A4B01;
    }

    public prod_product() { }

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
        "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[prod_product] WITH (nolock)";
      aTran.Cmd.CommandText = lSqlStr;
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      Object lRes = aTran.Cmd.ExecuteScalar();
      if (lRes == DBNull.Value) return "null";
      // Same table-wide checksum as the other entities; an empty table gives "null".
      return (string) lRes;
    }
    protected static prod_product ObjectFactory(Object[] aValues)
    {
      prod_product _prod_product_ = new prod_product();
      // The setters run, so SetProp is called for both fields.
      _prod_product_.product_id = (Int32) aValues[0];
      _prod_product_.name = (String) aValues[1];
      return _prod_product_;
    }

    protected static void BindParams(Transaction aTran)
    {
      EntityBase.BindParam(aTran, "@product_id", DbType.Int32, 0);
      EntityBase.BindParam(aTran, "@name", DbType.String, 128);
    }

    protected override void Marshal(Transaction aTran)
    {
      Marshal(aTran, 0, product_id);
      Marshal(aTran, 1, name);
    }

    protected override void Unmarshal(Transaction aTran)
    {
      Unmarshal(aTran, ref m_product_id, 0);
      Unmarshal(aTran, ref m_name, 1);
    }

    /// <summary>
    /// Retrieve all records of table <c>prod_product</c>
    /// </summary>
    /// <param name="aTran">Transaction</param>
    public static prod_product[] RetrieveAll(Transaction aTran)
    {
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = System.Data.CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }
    internal static Constants GetConstants(Transaction aTran)
    {
      Constants constants;
      if (!_constants.TryGetData(aTran.DBConfiguration, out constants) )
      {
        bool locked = false;
        try
        {
          // Uses the same typeof(asm_manifest_type) lock as prod_permission, so loads in the two
          // classes wait on each other; locked tells the finally block whether to release.
          Monitor.Enter(typeof(asm_manifest_type), ref locked);
          // Repeated under the lock so that threads queued behind a load reuse the cached result.
          if (!_constants.TryGetData(aTran.DBConfiguration, out constants))
          {
            constants = new Constants();
            prod_product[] lProducts = RetrieveAll(aTran);
            foreach (prod_product lP in lProducts)
            {
              // The third argument makes the comparison ignore case, so "LANRONIA" also matches;
              // with several matching rows, the last one read wins.
              if (String.Compare(lP.name, "lanroNia", true) == 0)
              {
                constants.mASM = lP.product_id;
              }
            }
            // mASM starts at Int32.MaxValue, so if it still holds that value no row matched and
            // nothing gets cached. A row whose id really is Int32.MaxValue would be rejected the
            // same way.
            if (constants.mASM == Int32.MaxValue)
              throw new DataBasedException("Table prod_product has invalid data");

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

    public static Int32 ASM(Transaction aTran)
    {
      // Every call goes through GetConstants, which reads the cache and loads only on a miss.
      return GetConstants(aTran).mASM;
    }
    internal class Constants {
      /// <summary>
      /// Int32.MaxValue marks the id as not yet found.
      /// </summary>
      public int mASM = Int32.MaxValue;
    }
  }
}
