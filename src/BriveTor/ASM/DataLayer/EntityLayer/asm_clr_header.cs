/*
 * Maps rows of the asm_clr_header table, seven columns per row, to objects through the Entity base
 * in the same way as the other entity classes here: script ids registered in the static
 * constructor, position-based reading in ObjectFactory, and index-based copying in Marshal and
 * Unmarshal. Indexes 0 to 6 must refer to the same column in all three and in BindParams.
 */
namespace BriveTor.ASM.DataLayer.EntityLayer
{
  using System;
  using System.Data;
  using BriveTor.ASM.DataLayer.BaseLayer;

  [Serializable()]
  public class asm_clr_header : BriveTor.ASM.DataLayer.BaseLayer.Entity<asm_clr_header>
  {
    private int m_clr_header_id;
    private int m_fileinfo_id;
    /// <summary>
    /// Both runtime version fields are 16-bit, bound as DbType.Int16 and read back with a (short)
    /// cast.
    /// </summary>
    private short m_major_runtime_version;
    private short m_minor_runtime_version;
    private int m_flags;
    private int m_entry_point_token;
    /// <summary>
    /// Bound with DbType.Boolean and unboxed with a (bool) cast.
    /// </summary>
    private bool m_has_strong_name;
    static asm_clr_header()
    {
      Namespace = BriveTor.ASM.DataLayer.BaseLayer.SqlScripts.BriveTorNamespace;
      CreateSQL = 0X001F0101;
      RetrieveSQL = 0X001F0201;
      RetrieveAllSQL = 0X001F0301;
      RetrieveByValAndSQL = 0X001F0302;
      RetrieveByValOrSQL = 0X001F0303;
      UpdateSQL = 0X001F0401;
      DeleteSQL = 0X001F0501;
    }

    /// <summary>
    /// Template method hook to get and set primary key.
    /// </summary>
    public override int key_id
    {
      // Forwards the base-class primary key hook to clr_header_id.
      get { return this.clr_header_id; }
      set { this.clr_header_id = value; }
    }

    [SqlField()]
    public int clr_header_id
    {
      get { return m_clr_header_id; }
      set
      {
        m_clr_header_id = value;
        this.SetProp(nameof(clr_header_id));
      }
    }


    [SqlField()]
    public int fileinfo_id
    {
      get { return m_fileinfo_id; }
      set
      {
        m_fileinfo_id = value;
        this.SetProp(nameof(fileinfo_id));
      }
    }


    [SqlField()]
    public short major_runtime_version
    {
      get { return m_major_runtime_version; }
      set
      {
        m_major_runtime_version = value;
        this.SetProp(nameof(major_runtime_version));
      }
    }


    [SqlField()]
    public short minor_runtime_version
    {
      get { return m_minor_runtime_version; }
      set
      {
        m_minor_runtime_version = value;
        this.SetProp(nameof(minor_runtime_version));
      }
    }


    [SqlField()]
    public int flags
    {
      get { return m_flags; }
      set
      {
        m_flags = value;
        this.SetProp(nameof(flags));
      }
    }


    [SqlField()]
    public int entry_point_token
    {
      get { return m_entry_point_token; }
      set
      {
        m_entry_point_token = value;
        this.SetProp(nameof(entry_point_token));
      }
    }


    [SqlField()]
    public bool has_strong_name
    {
      get { return m_has_strong_name; }
      set
      {
        m_has_strong_name = value;
        this.SetProp(nameof(has_strong_name));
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

      // The same checksum average as the other entities, over this table: widened to BIGINT,
      // scaled by 0x10000, averaged, returned as text and read without locks.
      string lQuery = "SELECT CAST( AVG( CAST( BINARY_CHECKSUM(*) AS BIGINT ) * 0x10000 ) AS NVARCHAR(32) ) FROM [dbo].[asm_clr_header] WITH (nolock)";

      aTran.Cmd.CommandText = lQuery;
      aTran.Cmd.CommandType = CommandType.Text;

      object aHash = aTran.Cmd.ExecuteScalar();
      // An empty table averages to NULL, reported as the text null.
      if (DBNull.Value == aHash)
        return "null";
      else
        return (string)aHash;
    }

    protected static asm_clr_header ObjectFactory(object[] aValues)
    {
      asm_clr_header a = new asm_clr_header();
      a.clr_header_id = (int)aValues[0];
      a.fileinfo_id = (int)aValues[1];
      // Unboxing needs the exact boxed type, so columns 2 and 3 must arrive as Int16 and column 6
      // as Boolean; an Int32 here throws InvalidCastException even for a small value such as 4.
      a.major_runtime_version = (short)aValues[2];
      a.minor_runtime_version = (short)aValues[3];
      a.flags = (int)aValues[4];
      a.entry_point_token = (int)aValues[5];
      a.has_strong_name = (bool)aValues[6];
      return a;
    }

    protected static void BindParams(Transaction aTran)
    {
      BindParam(aTran, "@clr_header_id", DbType.Int32);
      BindParam(aTran, "@fileinfo_id", DbType.Int32);
      // The DbType of each parameter matches the C# field type, with Int16 for the two version
      // numbers.
      BindParam(aTran, "@major_runtime_version", DbType.Int16);
      BindParam(aTran, "@minor_runtime_version", DbType.Int16);
      BindParam(aTran, "@flags", DbType.Int32);
      BindParam(aTran, "@entry_point_token", DbType.Int32);
      BindParam(aTran, "@has_strong_name", DbType.Boolean);
    }

    protected override void Marshal(Transaction aTran)
    {
      // Marshal and Unmarshal use the same indexes 0 to 6 as ObjectFactory; Unmarshal writes the
      // fields by ref and so skips the SetProp calls in the setters.
      base.Marshal(aTran, 0, this.clr_header_id);
      base.Marshal(aTran, 1, this.fileinfo_id);
      base.Marshal(aTran, 2, this.major_runtime_version);
      base.Marshal(aTran, 3, this.minor_runtime_version);
      base.Marshal(aTran, 4, this.flags);
      base.Marshal(aTran, 5, this.entry_point_token);
      base.Marshal(aTran, 6, this.has_strong_name);
    }

    protected override void Unmarshal(Transaction aTran)
    {
      base.Unmarshal(aTran, ref this.m_clr_header_id, 0);
      base.Unmarshal(aTran, ref this.m_fileinfo_id, 1);
      base.Unmarshal(aTran, ref this.m_major_runtime_version, 2);
      base.Unmarshal(aTran, ref this.m_minor_runtime_version, 3);
      base.Unmarshal(aTran, ref this.m_flags, 4);
      base.Unmarshal(aTran, ref this.m_entry_point_token, 5);
      base.Unmarshal(aTran, ref this.m_has_strong_name, 6);
    }

    public static asm_clr_header[] RetrieveAll(Transaction aTran)
    {
      // Creates its own command from ProviderFactory, so any command already in Cmd is replaced.
      aTran.Cmd = aTran.ProviderFactory.CreateCommand();
      aTran.Cmd.CommandText = SqlScripts.Singleton.GetSqlScript(Namespace, RetrieveAllSQL);
      aTran.Cmd.CommandType = CommandType.Text;
      return ExecuteAndConstructArray(aTran);
    }
  }
}
