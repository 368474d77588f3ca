/*
 * Maps rows of the asm_application_threshold_complexity table to objects through the generic
 * Entity base. The static constructor stores script ids that, together with Namespace, pick SQL
 * from SqlScripts, as RetrieveAll does with RetrieveAllSQL. ObjectFactory reads columns by
 * position, and Marshal and Unmarshal copy them by the same indexes, so indexes 0 to 3 must name
 * the same column in all three and in BindParams. Hash and GetComplexities build their own SQL
 * text instead of using the registered scripts.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
  using System;
  using System.Data;
  using BriveTor.ASM.DataLayer.BaseLayer;
  using System.Collections.Generic;
  using System.Linq;

  [Serializable()]
  public class asm_application_threshold_complexity : BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_application_threshold_complexity>
  {
    private int m_application_complexity_id;
    private int m_application_id;
    /// <summary>
    /// The only nullable column; ObjectFactory turns a DBNull value into null here.
    /// </summary>
    private int? m_threshold_id = null;
    private int m_complexity_rag;
    static asm_application_threshold_complexity()
    {
      Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
      CreateSQL = 0X001E0101;
      RetrieveSQL = 0X001E0201;
      RetrieveAllSQL = 0X001E0301;
      RetrieveByValAndSQL = 0X001E0302;
      RetrieveByValOrSQL = 0X001E0303;
      UpdateSQL = 0X001E0401;
      DeleteSQL = 0X001E0501;
    }

    /// <summary>
    /// Template method hook to get and set primary key.
    /// </summary>
    public override int key_id
    {
      // Lets base-class code read and write the primary key without knowing its column name; here
      // it forwards to application_complexity_id.
      get { return this.application_complexity_id; }
      set { this.application_complexity_id = value; }
    }

    [SqlField()]
    public int application_complexity_id
    {
      get { return m_application_complexity_id; }
      set
      {
        m_application_complexity_id = value;
        // Each setter stores the field first and then reports the property name through SetProp,
        // so assignments in ObjectFactory pass through it, while Unmarshal writes the fields by
        // ref and skips it.
        this.SetProp(nameof(application_complexity_id));
      }
    }

    [SqlField()]
    public int application_id
    {
      get { return m_application_id; }
      set
      {
        m_application_id = value;
        this.SetProp(nameof(application_id));
      }
    }

    [SqlField()]
    public int? threshold_id
    {
      get { return m_threshold_id; }
      set
      {
        m_threshold_id = value;
        this.SetProp(nameof(threshold_id));
      }
    }

    [SqlField()]
    public int complexity_rag
    {
      get { return m_complexity_rag; }
      set
      {
        m_complexity_rag = value;
        this.SetProp(nameof(complexity_rag));
      }
    }

    /// <summary>
    /// Returns a hash of the entire list using BINARY_CHECKSUM.
    /// Can be used for comparisons.
    /// Expects an OPEN aTran with its Cmd set to NULL.
    /// </summary>
    public static string Hash(Transaction aTran)
    {
      aTran.CreateCommand();

      // Each row's BINARY_CHECKSUM is widened to BIGINT before being scaled by 0x10000 (65536) and
      // averaged, so the product cannot overflow int and the integer AVG keeps part of the
      // fraction it would otherwise drop: checksums 1 and 2 average to 98304 rather than 1. AVG
      // ignores row order, and WITH (nolock) reads uncommitted rows, so the value can reflect
      // changes still in flight.
      string lQuery = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_application_threshold_complexity] WITH (nolock)";

      aTran.Cmd.CommandText = lQuery;
      aTran.Cmd.CommandType = CommandType.Text;

      object aHash = aTran.Cmd.ExecuteScalar();
      // AVG over an empty table yields NULL, which arrives as DBNull and is reported as the text
      // null.
      if (DBNull.Value == aHash)
        return "null";
      else
        return (string)aHash;
    }

    protected static asm_application_threshold_complexity ObjectFactory(object[] aValues)
    {
      asm_application_threshold_complexity a = new asm_application_threshold_complexity();
      a.application_complexity_id = (int)aValues[0];
      a.application_id = (int)aValues[1];
      a.threshold_id = (aValues[2] != DBNull.Value)
                        ? (int?)aValues[2]
                        : null;
      a.complexity_rag = (int)aValues[3];
      return a;
    }

    protected static void BindParams(Transaction aTran)
    {
      BindParam(aTran, "@application_complexity_id", DbType.Int32);
      BindParam(aTran, "@application_id", DbType.Int32);
      BindParam(aTran, "@threshold_id", DbType.Int32);
      BindParam(aTran, "@complexity_rag", DbType.Int32);
    }

    protected override void Marshal(Transaction aTran)
    {
      base.Marshal(aTran, 0, this.application_complexity_id);
      base.Marshal(aTran, 1, this.application_id);
      base.Marshal(aTran, 2, this.threshold_id);
      base.Marshal(aTran, 3, this.complexity_rag);
    }

    protected override void Unmarshal(Transaction aTran)
    {
      base.Unmarshal(aTran, ref this.m_application_complexity_id, 0);
      base.Unmarshal(aTran, ref this.m_application_id, 1);
      base.Unmarshal(aTran, ref this.m_threshold_id, 2);
      base.Unmarshal(aTran, ref this.m_complexity_rag, 3);
    }

    public static asm_application_threshold_complexity[] RetrieveAll(Transaction aTran)
    {
      // Unlike Hash, this assigns a new command from the provider factory itself, so whatever Cmd
      // held before is replaced.
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }

    /// <summary>
    /// Gets the highest complexity RAG of each application behind the given sticky applications,
    /// or -1 where none is recorded.
    /// </summary>
    public static IDictionary<int, int> GetComplexities(Transaction transaction, int[] stickyApplicationIds)
    {
      // The subquery takes the highest complexity_rag per application, and the LEFT OUTER JOIN
      // keeps applications with no rows, whose NULL becomes -1 through ISNULL; an application with
      // rows rated 1 and 3 gives 3, one with none gives -1. The ids are joined as integers into
      // the IN list, so at least one is needed to form it.
      string query = string.Format(
        @"
SELECT aa.application_id as application_id,
       asa.sticky_application_id as sticky_application_id,
       (ISNULL(atc.complexity_rag, -1)) AS app_complexity_rag
FROM dbo.asm_application aa 
    INNER JOIN dbo.asm_sticky_application asa ON aa.application_id = asa.application_id
    LEFT OUTER JOIN
    (
        SELECT a.application_id, MAX(atc.complexity_rag) complexity_rag
        FROM asm_application a
            INNER JOIN asm_application_threshold_complexity atc ON atc.application_id = a.application_id
        GROUP BY a.application_id
    ) atc ON atc.application_id = asa.application_id
WHERE asa.sticky_application_id IN ({0})
",
        string.Join(", ", stickyApplicationIds.Select(id => id.ToString())));

      // ISNULL keeps app_complexity_rag from being DBNull, so the int cast holds. The dictionary
      // is keyed by sticky application id; ids with no matching row are absent, and ToDictionary
      // throws if two rows share a sticky id.
      var result =
        QueryTable(transaction, query)
          .Rows.Cast<DataRow>()
          .Select(r => new
          {
            StickyApplicationId = (int)r["sticky_application_id"],
            ComplexityRag = (int)r["app_complexity_rag"]
          })
          .ToDictionary(r => r.StickyApplicationId, r => r.ComplexityRag);

      return result;
    }
  }
}
